/*
 * Trophy row that names its requiredFameId and holds nothing else.
 */
namespace WebCommon
{
	public class WPDFameTrophy
	{
		public int trophyId;
		public int requiredFameId;
	}
}
