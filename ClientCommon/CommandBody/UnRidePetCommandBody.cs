/*
 * Empty Body subclass; the request is its type, with no fields.
 */
namespace ClientCommon.CommandBody
{
	public class UnRidePetCommandBody : Body
	{
	}
}
