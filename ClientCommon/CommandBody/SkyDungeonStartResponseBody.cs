/*
 * Returns a single int fp value after the start.
 */
namespace ClientCommon.CommandBody
{
	public class SkyDungeonStartResponseBody : Body
	{
		public int fp;
	}
}
