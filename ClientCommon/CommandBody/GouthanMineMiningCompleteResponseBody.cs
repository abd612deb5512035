/*
 * Bundles mined amounts of magic powder, own gold, own dia and exp with a DateTime, hp, exp,
 * level, and five stat ints.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class GouthanMineMiningCompleteResponseBody : Body
	{
		public long minedMagicPowder;
		public int minedOwnGold;
		public int minedOwnDia;
		public DateTime date;
		public int hp;
		public long exp;
		public long minedExp;
		public int level;
		public int statPoint;
		public int statStamina;
		public int statStrength;
		public int statAgility;
		public int statIntelligence;
	}
}
