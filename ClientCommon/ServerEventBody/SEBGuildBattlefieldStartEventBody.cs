/*
 * Guild battlefield start event body: the member array and the camp array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBGuildBattlefieldStartEventBody : Body
	{
		public PDGuildBattlefieldMember[] members;
		public PDCamp[] camps;
	}
}
