/// <summary> 일반창고 슬롯 확장 레시피 </summary>
public class WarehouseSlotExtendRecipe
{
	/// <summary>
	/// The units of RequiredTime are not set here.
	/// </summary>
	public WarehouseSlotExtendRecipe(int nSlotNo, int nUnOwnDia, int nRequiredTime)
	{
		SlotNo = nSlotNo;
		UnOwnDia = nUnOwnDia;
		RequiredTime = nRequiredTime;
	}
	/// <summary> 슬롯 번호 </summary>
	public int SlotNo
	{
		get;
		private set;
	}

	/// <summary> 무료다이아 </summary>
	public int UnOwnDia
	{
		get;
		private set;
	}

	/// <summary> 필요 시간 </summary>
	public int RequiredTime
	{
		get;
		private set;
	}
};
