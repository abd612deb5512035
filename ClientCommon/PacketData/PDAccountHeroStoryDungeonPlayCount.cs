/*
 * Pairs a story dungeon id with a play count.
 */
namespace ClientCommon.PacketData
{
	public class PDAccountHeroStoryDungeonPlayCount
	{
		public int storyDungeonId;
		public int count;
	}
}
