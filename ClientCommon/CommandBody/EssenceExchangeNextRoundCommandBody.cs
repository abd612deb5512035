/*
 * Body payload carrying a single int continentId field only.
 */
namespace ClientCommon.CommandBody
{
	public class EssenceExchangeNextRoundCommandBody : Body
	{
		public int continentId;
	}
}
