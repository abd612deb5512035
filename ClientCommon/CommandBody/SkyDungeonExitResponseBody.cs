/*
 * Returns the int continent id reached after exiting.
 */
namespace ClientCommon.CommandBody
{
	public class SkyDungeonExitResponseBody : Body
	{
		public int continentId;
	}
}
