/*
 * One market history entry with an int product id, eq_ gear fields, cm_ item fields, pet fields, a
 * name, a registration time kept as a string rather than a DateTime, a log type, payment money
 * type and long price.
 */
namespace ClientCommon.PacketData
{
	public class PDMarketProductLogItem
	{
		public int productId;
		public int productType;
		public int eq_GearId;
		public bool identified;
		public int eq_GearGrade;
		public bool blessed;
		public int eq_GearEnchantLevel;
		public int eq_GearAwakeningLevel;
		public int cm_ItemId;
		public int cm_Count;
		public long unOwnGold;
		public int petId;
		public int petGrade;
		public int petLevel;
		public string name;
		public string regTime;
		public int paymentMoneyType;
		public int logType;
		public long price;
	}
}
