/*
 * Plain class with an attribute id, a name, a nameKey and an integer weightingFactor.
 */
namespace WebCommon
{
	public class WPDAttr
	{
		public int attrId;
		public string name;
		public string nameKey;
		public int weightingFactor;
	}
}
