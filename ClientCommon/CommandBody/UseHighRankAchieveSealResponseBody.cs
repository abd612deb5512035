/*
 * Returns achievePoint without the DateTime the plain seal reply includes.
 */
namespace ClientCommon.CommandBody
{
	public class UseHighRankAchieveSealResponseBody : Body
	{
		public int achievePoint;
	}
}
