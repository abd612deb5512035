/*
 * Command body carrying one int, accountHeroId.
 */
namespace ClientCommon.CommandBody
{
	public class AccountHeroCheerCountCommandBody : Body
	{
		public int accountHeroId;
	}
}
