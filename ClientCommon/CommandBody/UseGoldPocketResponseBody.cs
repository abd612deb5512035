/*
 * Returns ownGold as int, without the DateTime the gold bar reply adds.
 */
namespace ClientCommon.CommandBody
{
	public class UseGoldPocketResponseBody : Body
	{
		public int ownGold;
	}
}
