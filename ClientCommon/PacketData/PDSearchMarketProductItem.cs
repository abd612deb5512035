/*
 * One market search result with type, Guid product id, payment money type, long price and int unit
 * price, unprefixed gear fields for id, grade, enchant and awakening levels and battle power, pet
 * fields including pet battle power, and capitalised ItemId and Count, where Count is a long while
 * the other counts in this folder are int.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDSearchMarketProductItem
	{
		public int type;
		public Guid productId;
		public bool blessed;
		public int gearId;
		public int paymentMoneyType;
		public long price;
		public bool equipRequirementIgnored;
		public int ItemId;
		public long Count;
		public long unOwnGold;
		public int petId;
		public int petLevel;
		public int petGrade;
		public int petBattlePower;
		public bool identified;
		public int grade;
		public int enchantLevel;
		public int awakeningLevel;
		public int battlePower;
		public int unitPrice;
	}
}
