/*
 * Links a trophyId to one switchId and holds nothing else.
 */
namespace WebCommon
{
	public class WPDFameTrophySwitch
	{
		public int trophyId;
		public int switchId;
	}
}
