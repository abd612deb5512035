/*
 * Carries one int, accountHeroId, naming the account hero the request refers to.
 */
namespace ClientCommon.CommandBody
{
	public class MyAccountHeroInfoCommandBody : Body
	{
		public int accountHeroId;
	}
}
