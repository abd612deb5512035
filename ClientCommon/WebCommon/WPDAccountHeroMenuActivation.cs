/*
 * Plain class that pairs an activation number with an openTime held as a string.
 */
namespace WebCommon
{
	public class WPDAccountHeroMenuActivation
	{
		public int activationNo;
		public string openTime;
	}
}
