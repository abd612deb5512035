/*
 * Body subclass with account hero id, tradition and level integers.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBTraditionAcquisitionEventBody : Body
	{
		public int accountHeroId;
		public int tradition;
		public int level;
	}
}
