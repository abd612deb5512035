/*
 * Maps an elementalLevel to a single integer value.
 */
namespace WebCommon
{
	public class WPDGearElementalLevel
	{
		public int elementalLevel;
		public int value;
	}
}
