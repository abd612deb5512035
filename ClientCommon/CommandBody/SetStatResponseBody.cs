/*
 * Returns the four resulting stat values and the remaining stat points.
 */
namespace ClientCommon.CommandBody
{
	public class SetStatResponseBody : Body
	{
		public int statStrength;
		public int statAgility;
		public int statStamina;
		public int statIntelligence;
		public int statPoint;
	}
}
