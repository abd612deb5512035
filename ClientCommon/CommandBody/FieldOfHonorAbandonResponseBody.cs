/*
 * Body payload of famePoint, exp as a long, level, statPoint and the four stat ints.
 */
namespace ClientCommon.CommandBody
{
	public class FieldOfHonorAbandonResponseBody : Body
	{
		public int famePoint;
		public long exp;
		public int level;
		public int statAgility;
		public int statIntelligence;
		public int statPoint;
		public int statStamina;
		public int statStrength;
	}
}
