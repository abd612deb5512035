/*
 * Declares no fields, so an instance holds only what Body defines.
 */
namespace ClientCommon.CommandBody
{
	public class PartyApplicationListCommandBody : Body
	{
	}
}
