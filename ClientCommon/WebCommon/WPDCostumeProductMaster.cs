/*
 * Pairs a product masterId with an image file name string.
 */
namespace WebCommon
{
	public class WPDCostumeProductMaster
	{
		public int masterId;
		public string imgFileName;
	}
}
