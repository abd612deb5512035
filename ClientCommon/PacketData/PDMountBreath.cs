/*
 * Mount breath record holding a breath id, a tier and a level.
 */
namespace ClientCommon.PacketData
{
	public class PDMountBreath
	{
		public int breathId;
		public int tier;
		public int level;
	}
}
