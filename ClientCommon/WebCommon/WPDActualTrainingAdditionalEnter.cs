/*
 * Plain class that pairs a turn number with an unOwnDia integer.
 */
namespace WebCommon
{
	public class WPDActualTrainingAdditionalEnter
	{
		public int turn;
		public int unOwnDia;
	}
}
