/*
 * Carries auto-start flag, required battle power and the int dungeon id.
 */
namespace ClientCommon.CommandBody
{
	public class SkyDungeonCreateCommandBody : Body
	{
		public bool autoStart;
		public int requiredBattlePower;
		public int dungeonId;
	}
}
