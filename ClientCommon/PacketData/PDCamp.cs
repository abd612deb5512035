/*
 * A camp identified by Guid, with a display name.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDCamp
	{
		public Guid id;
		public string name;
	}
}
