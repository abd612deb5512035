/*
 * Command body carrying one int, advanceHeroId.
 */
namespace ClientCommon.CommandBody
{
	public class AccountHeroAdvanceCommandBody : Body
	{
		public int advanceHeroId;
	}
}
