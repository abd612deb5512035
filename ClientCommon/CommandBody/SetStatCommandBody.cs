/*
 * Carries the points to add to each of four stats, as ints.
 */
namespace ClientCommon.CommandBody
{
	public class SetStatCommandBody : Body
	{
		public int strengthToAdd;
		public int agilityToAdd;
		public int staminaToAdd;
		public int intelligenceToAdd;
	}
}
