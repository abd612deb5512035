/*
 * Trade ship object, held as a PDMonsterInstance plus a step id and an object id.
 */
namespace ClientCommon.PacketData
{
	public class PDTradeShipObjectInstance : PDMonsterInstance
	{
		public int stepId;
		public int objectId;
	}
}
