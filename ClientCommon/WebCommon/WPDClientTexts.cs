/*
 * Wraps an array of WPDClientText and derives from the WebPacketData base type.
 */
namespace WebCommon
{
	public class WPDClientTexts : WebPacketData
	{
		public WPDClientText[] clientTexts;
	}
}
