/*
 * Body subclass with a System.DateTime date and a PDAccountHero record.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBSecretChamberClearEventBody : Body
	{
		public DateTime date;
		public PDAccountHero accountHero;
	}
}
