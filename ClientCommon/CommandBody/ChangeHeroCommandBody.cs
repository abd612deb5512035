/*
 * Command body carrying one int, targetAccountHeroId.
 */
namespace ClientCommon.CommandBody
{
	public class ChangeHeroCommandBody : Body
	{
		public int targetAccountHeroId;
	}
}
