/*
 * Holds received gear, changed slots, ownGold, owndia and dia ints, and the receiveMailIds Guid
 * array.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class MailReceiveResponseBody : Body
	{
		public PDAccountHeroGearEx[] accountHeroGears;
		public PDInventorySlot[] changedInventorySlots;
		public int ownGold;
		public int owndia;
		public int dia;
		public Guid[] receiveMailIds;
	}
}
