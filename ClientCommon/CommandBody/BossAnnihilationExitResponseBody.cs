/*
 * Response holding continentId written before hp.
 */
namespace ClientCommon.CommandBody
{
	public class BossAnnihilationExitResponseBody : Body
	{
		public int continentId;
		public int hp;
	}
}
