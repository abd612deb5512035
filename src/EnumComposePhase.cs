/// <summary>
/// The compose page's filter phase: 1 picking the main gear, 2 picking the material (m_nFilterPhase's values).
/// </summary>
public enum EnumComposePhase
{
    SELECT_MAIN_GEAR = 1,
    SELECT_MATERIAL_GEAR = 2,
}
