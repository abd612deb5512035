/*
 * Exp gain event body: total exp and acquired exp, both long, plus level, stat points and the four
 * stat values.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBExpAcquisitionEventBody : Body
	{
		public long exp;
		public long acquiredExp;
		public int level;
		public int statPoint;
		public int statStamina;
		public int statStrength;
		public int statAgility;
		public int statIntelligence;
	}
}
