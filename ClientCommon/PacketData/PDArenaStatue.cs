using System;

namespace ClientCommon.PacketData
{
	public class PDArenaStatue
	{
		public int heroId;
		public PDArenaStatueEquippedGear[] equippedGears;
		public int mountTier;
		public int costumeId;
		public bool costumeVisible;
		public int accountHeroId;
		public int battlePower;
		public Guid id;
		public int level;
		public int tradition;
		public string name;
	}
}
