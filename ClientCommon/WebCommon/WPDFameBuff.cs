/*
 * Attaches an attrId and a float value to a fameId.
 */
namespace WebCommon
{
	public class WPDFameBuff
	{
		public int fameId;
		public int attrId;
		public float value;
	}
}
