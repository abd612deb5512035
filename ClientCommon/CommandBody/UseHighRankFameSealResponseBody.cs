/*
 * Returns famePoint without the DateTime the plain seal reply includes.
 */
namespace ClientCommon.CommandBody
{
	public class UseHighRankFameSealResponseBody : Body
	{
		public int famePoint;
	}
}
