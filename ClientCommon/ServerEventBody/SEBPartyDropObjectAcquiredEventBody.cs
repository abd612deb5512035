/*
 * Body subclass with a member id, a PDDropObject, and two dice values: diceNumber and
 * myDiceNumber.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBPartyDropObjectAcquiredEventBody : Body
	{
		public int memberId;
		public PDDropObject dropObject;
		public int diceNumber;
		public int myDiceNumber;
	}
}
