/*
 * Plain class that pairs a tradition value with an integer damage.
 */
namespace WebCommon
{
	public class WPDAHBossAnnihilationDifficulty
	{
		public int tradition;
		public int damage;
	}
}
