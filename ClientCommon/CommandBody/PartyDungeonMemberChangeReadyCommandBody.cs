/*
 * No fields: the command carries no value, only whatever Body holds.
 */
namespace ClientCommon.CommandBody
{
	public class PartyDungeonMemberChangeReadyCommandBody : Body
	{
	}
}
