/*
 * Names the sky dungeon to enter by its long instance id.
 */
namespace ClientCommon.CommandBody
{
	public class SkyDungeonEnterCommandBody : Body
	{
		public long instanceId;
	}
}
