/*
 * Empty Body subclass with no fields; its type is the whole request.
 */
namespace ClientCommon.CommandBody
{
	public class UnparticipatePetCommandBody : Body
	{
	}
}
