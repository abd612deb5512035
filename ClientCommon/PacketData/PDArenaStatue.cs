/*
 * Arena statue of a hero, keyed by Guid, with battle power, level, appearance fields and its own
 * equipped gear records.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDArenaStatue
	{
		public int accountHeroId;
		public int battlePower;
		public PDArenaStatueEquippedGear[] equippedGears;
		public int heroId;
		public Guid id;
		public int level;
		public int tradition;
		public string name;
		public int costumeId;
		public bool costumeVisible;
		public int mountTier;
	}
}
