namespace ClientCommon.PacketData
{
	public class PDMarketProductItem
	{
		public int productId;
		public int type;
		public int eq_GearId;
		public bool identified;
		public int eq_GearGrade;
		public bool blessed;
		public int eq_GearEnchantLevel;
		public int eq_GearAwakeningLevel;
		public bool equipRequirementIgnored;
		public int cm_ItemId;
		public int cm_Count;
		public long unOwnGold;
		public int petId;
		public int petGrade;
		public int petLevel;
		public int paymentMoneyType;
		public long price;
		public int unitPrice;
		public int status;
	}
}
