/*
 * A costume given as id and level.
 */
namespace ClientCommon.PacketData
{
	public class PDCostume
	{
		public int id;
		public int level;
	}
}
