/*
 * Response holding one int, receivedCheerCount.
 */
namespace ClientCommon.CommandBody
{
	public class AccountHeroCheerCountResponseBody : Body
	{
		public int receivedCheerCount;
	}
}
