/*
 * Plain class with an exp dungeon id, tradition and an integer bestPlayTime.
 */
namespace WebCommon
{
	public class WPDAHExpDungeonDifficulty
	{
		public int expDungeonId;
		public int tradition;
		public int bestPlayTime;
	}
}
