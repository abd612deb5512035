/*
 * Body payload carrying a single int continentId field, and nothing else.
 */
namespace ClientCommon.CommandBody
{
	public class ContinentBossInfoCommandBody : Body
	{
		public int continentId;
	}
}
