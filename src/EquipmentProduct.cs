using System;

/// <summary>
/// Game model: equipment product, with the members its users read.
/// </summary>
public class EquipmentProduct
{
    public DateTime EndTime { get; set; }
    public int MountId { get; set; }
    public int Price { get; set; }
    public DateTime StartTime { get; set; }
}
