/*
 * One market listing with a Guid product id, status, type, long prices and an int unit price;
 * fields prefixed eq_ hold gear id, grade, enchant and awakening levels, fields prefixed cm_ hold
 * an item id and count, and separate fields hold pet id, grade and level.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDMarketProductItem
	{
		public int status;
		public int type;
		public long unOwnGold;
		public long price;
		public Guid productId;
		public int eq_GearId;
		public bool identified;
		public int eq_GearGrade;
		public bool blessed;
		public int eq_GearEnchantLevel;
		public int eq_GearAwakeningLevel;
		public bool equipRequirementIgnored;
		public int cm_ItemId;
		public int cm_Count;
		public int petId;
		public int petGrade;
		public int petLevel;
		public int paymentMoneyType;
		public int unitPrice;
	}
}
