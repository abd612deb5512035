/*
 * Pairs a tradition value with a recommendPower integer and holds fields only.
 */
namespace WebCommon
{
	public class WPDBossAnnihilationDifficulty
	{
		public int tradition;
		public int recommendPower;
	}
}
