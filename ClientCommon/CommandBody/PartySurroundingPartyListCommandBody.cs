/*
 * No fields, so the surrounding-party list command takes no arguments here.
 */
namespace ClientCommon.CommandBody
{
	public class PartySurroundingPartyListCommandBody : Body
	{
	}
}
