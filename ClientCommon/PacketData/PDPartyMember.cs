/*
 * One party member with account hero, hero and face ids, name, level, tradition, battle power,
 * location id, a same-place flag and a position.
 */
namespace ClientCommon.PacketData
{
	public class PDPartyMember
	{
		public int accountHeroId;
		public int heroId;
		public int faceId;
		public string name;
		public int level;
		public int tradition;
		public int battlePower;
		public int locationId;
		public bool isSamePlace;
		public PDVector3 position;
	}
}
