/*
 * Returns nearby parties as one array of PDPartyInstance entries, in the partyInsts field.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PartySurroundingPartyListResponseBody : Body
	{
		public PDPartyInstance[] partyInsts;
	}
}
