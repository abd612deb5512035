/*
 * Adds no fields to Body, so the payload is only the inherited data.
 */
namespace ClientCommon.CommandBody
{
	public class PartyDungeonAdvertiseCommandBody : Body
	{
	}
}
