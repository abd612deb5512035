/*
 * Base killer record: an int type and a name.
 */
namespace ClientCommon.PacketData
{
	public class PDKiller
	{
		public int type;
		public string name;
	}
}
