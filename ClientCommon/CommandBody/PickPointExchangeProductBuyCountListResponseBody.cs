/*
 * Holds a DateTime date together with an array of PDBuyCount entries.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PickPointExchangeProductBuyCountListResponseBody : Body
	{
		public DateTime date;
		public PDBuyCount[] buyCounts;
	}
}
