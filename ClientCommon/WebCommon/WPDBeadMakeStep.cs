/*
 * Plain class with a step id and bead powder amounts for 1x and 10x making.
 */
namespace WebCommon
{
	public class WPDBeadMakeStep
	{
		public int stepId;
		public int make1xBeadPowder;
		public int make10xBeadPowder;
	}
}
