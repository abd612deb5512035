/*
 * Float value and attrId for one trophy, switch and entry combination.
 */
namespace WebCommon
{
	public class WPDFameTrophySwitchEntryBuff
	{
		public int trophyId;
		public int switchId;
		public int entryId;
		public int attrId;
		public float value;
	}
}
