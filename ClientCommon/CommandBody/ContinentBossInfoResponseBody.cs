/*
 * Body payload pairing an int continentId with a bool spawned flag.
 */
namespace ClientCommon.CommandBody
{
	public class ContinentBossInfoResponseBody : Body
	{
		public int continentId;
		public bool spawned;
	}
}
