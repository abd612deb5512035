/*
 * Returns starEssense as int, without the DateTime the normal pocket reply adds.
 */
namespace ClientCommon.CommandBody
{
	public class UseStarEssensePocketResponseBody : Body
	{
		public int starEssense;
	}
}
