/*
 * Groups an array of PDLimitedProduct under one master entry with its store id, name, banner
 * image, payment money type and a start and end time window.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDLimitedProductMaster
	{
		public int storeId;
		public int masterId;
		public string name;
		public string bannerImage;
		public int paymentMoneyType;
		public DateTime startTime;
		public DateTime endTime;
		public PDLimitedProduct[] limitedProducts;
	}
}
