/*
 * Plain class with loginCount, magicPowder and receivedLoginCount integers.
 */
namespace WebCommon
{
	public class WPDAccumulateLoginReward
	{
		public int loginCount;
		public int magicPowder;
		public int receivedLoginCount;
	}
}
