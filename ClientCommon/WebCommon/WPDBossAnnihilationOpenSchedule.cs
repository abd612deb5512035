/*
 * Pairs a scheduleId with an integer openTime and holds data only.
 */
namespace WebCommon
{
	public class WPDBossAnnihilationOpenSchedule
	{
		public int scheduleId;
		public int openTime;
	}
}
