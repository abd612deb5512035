/*
 * Hero advance event body: account hero id and the new hero id.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBHeroAdvanceEventBody : Body
	{
		public int accountHeroId;
		public int heroId;
	}
}
