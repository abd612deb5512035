/*
 * Declares no fields, so it carries only what Body itself holds.
 */
namespace ClientCommon.CommandBody
{
	public class PartyCreateCommandBody : Body
	{
	}
}
