/// <summary>
/// Default gear ids: the broom's default model is gear 15000 (SwitchEquipment.ChangeEquipment's broom case, which
/// SetEquipments repeats with this name).
/// </summary>
public enum DefaultGear
{
    Broomstick = 15000,
}
