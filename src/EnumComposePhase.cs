/// <summary>
/// Enum compose phase values, as the game code names them.
/// </summary>
public enum EnumComposePhase
{
    SELECT_MAIN_GEAR,
    SELECT_MATERIAL_GEAR,
}
