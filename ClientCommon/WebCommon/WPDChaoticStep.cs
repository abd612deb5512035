/*
 * Step record with pk point values, a float factor, a punishable flag and a colorCode string.
 */
namespace WebCommon
{
	public class WPDChaoticStep
	{
		public int chaoticStepId;
		public int requiredPkPoint;
		public float factor;
		public int pkPoint;
		public bool punishable;
		public string colorCode;
	}
}
