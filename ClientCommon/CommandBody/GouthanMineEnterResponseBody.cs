/*
 * Holds myAccountHero apart from the accountHeroes array, plus PDGouthanMineMineralInstance
 * entries and an int mineId.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GouthanMineEnterResponseBody : Body
	{
		public PDAccountHero myAccountHero;
		public PDAccountHero[] accountHeroes;
		public PDGouthanMineMineralInstance[] mineralInsts;
		public int mineId;
	}
}
