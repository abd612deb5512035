/*
 * Declares no fields of its own beyond those inherited from Body.
 */
namespace ClientCommon.CommandBody
{
	public class PartyDungeonChangeMasterResponseBody : Body
	{
	}
}
