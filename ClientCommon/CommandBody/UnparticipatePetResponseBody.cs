/*
 * Empty Body subclass with no fields; its type is the whole reply.
 */
namespace ClientCommon.CommandBody
{
	public class UnparticipatePetResponseBody : Body
	{
	}
}
