/*
 * Per-level costume row with material and disassemble item counts.
 */
namespace WebCommon
{
	public class WPDCostumeLevel
	{
		public int costumeId;
		public int level;
		public int materialItemCount;
		public int disassembleItemCount;
	}
}
