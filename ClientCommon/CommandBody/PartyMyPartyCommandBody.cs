/*
 * Declares no fields; asking for one's own party needs no arguments here.
 */
namespace ClientCommon.CommandBody
{
	public class PartyMyPartyCommandBody : Body
	{
	}
}
