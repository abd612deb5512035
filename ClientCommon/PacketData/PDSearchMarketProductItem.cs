namespace ClientCommon.PacketData
{
	public class PDSearchMarketProductItem
	{
		public int productId;
		public int type;
		public int gearId;
		public bool identified;
		public int grade;
		public bool blessed;
		public int enchantLevel;
		public int awakeningLevel;
		public int battlePower;
		public bool equipRequirementIgnored;
		public int ItemId;
		public long Count;
		public long unOwnGold;
		public int petId;
		public int petGrade;
		public int petLevel;
		public int petBattlePower;
		public int paymentMoneyType;
		public long price;
		public int unitPrice;
	}
}
