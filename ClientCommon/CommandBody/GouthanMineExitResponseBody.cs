/*
 * Holds two ints, continentId and hp, both zero when left unset.
 */
namespace ClientCommon.CommandBody
{
	public class GouthanMineExitResponseBody : Body
	{
		public int continentId;
		public int hp;
	}
}
