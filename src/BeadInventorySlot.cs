using UnityEngine;

/// <summary>
/// Pairs a bead with its inventory position; only the slot number can change after construction.
/// </summary>
public class BeadInventorySlot
{
	public BeadInventorySlot (int nSlotNo, HeroBead heroBead)
	{
		SlotNo = nSlotNo;
		this.HeroBead = heroBead;
	}

	/// <summary>
	/// 슬롯 인덱스
	/// </summary>
	public int SlotNo
	{
		get;
		private set;
	}

	/// <summary>
	/// 보석 객체
	/// </summary>
	public HeroBead HeroBead
	{
		get;
		private set;
	}

	/// <summary>
	/// 슬롯 인덱스 변경 
	/// </summary>
	/// <param name="nSlotNo">슬롯인덱스.</param>
	public void SetSlotNo (int nSlotNo)
	{
		SlotNo = nSlotNo;
	}
}
