/*
 * Holds the four stat ints, the statPoint count, and an int dia.
 */
namespace ClientCommon.CommandBody
{
	public class InitStatResponseBody : Body
	{
		public int statStrength;
		public int statAgility;
		public int statStamina;
		public int statIntelligence;
		public int statPoint;
		public int dia;
	}
}
