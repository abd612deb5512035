/*
 * Name and value string pair for one client text entry.
 */
namespace WebCommon
{
	public class WPDClientText
	{
		public string name;
		public string value;
	}
}
