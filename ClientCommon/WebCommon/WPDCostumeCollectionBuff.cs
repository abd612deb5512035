/*
 * Attaches an attrId and a float value to a costumeCollectionId.
 */
namespace WebCommon
{
	public class WPDCostumeCollectionBuff
	{
		public int costumeCollectionId;
		public int attrId;
		public float value;
	}
}
