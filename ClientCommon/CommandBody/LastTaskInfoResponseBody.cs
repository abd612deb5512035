/*
 * Holds one array of PDLastTaskEntry values in lastTaskEntries.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class LastTaskInfoResponseBody : Body
	{
		public PDLastTaskEntry[] lastTaskEntries;
	}
}
