/*
 * Purchase product entry: product and in-app ids, name and name key, own and unOwn dia amounts to
 * add, discount rate, event limit count, tag type, sort order, a start and end time window, type,
 * image file name, and saleable and display flags.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDPurchaseProduct
	{
		public int productId;
		public int inAppProductId;
		public string name;
		public string nameKey;
		public int addOwnDia;
		public int addUnOwnDia;
		public int discountRate;
		public int eventLimitCount;
		public int tagType;
		public int sortNo;
		public DateTime startTime;
		public DateTime endTime;
		public int type;
		public string imgFileName;
		public bool saleable;
		public bool display;
	}
}
