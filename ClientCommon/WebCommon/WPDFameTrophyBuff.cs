/*
 * Attaches an attrId and a float value to a trophyId.
 */
namespace WebCommon
{
	public class WPDFameTrophyBuff
	{
		public int trophyId;
		public int attrId;
		public float value;
	}
}
