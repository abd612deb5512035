/*
 * Count of essence submitted for one monster character id.
 */
namespace ClientCommon.PacketData
{
	public class PDSubmittedMonsterEssence
	{
		public int monsterCharacterId;
		public int count;
	}
}
