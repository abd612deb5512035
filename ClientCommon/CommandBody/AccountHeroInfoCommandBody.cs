/*
 * Command body carrying one int, accountHeroId.
 */
namespace ClientCommon.CommandBody
{
	public class AccountHeroInfoCommandBody : Body
	{
		public int accountHeroId;
	}
}
