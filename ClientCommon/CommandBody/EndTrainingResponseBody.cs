/*
 * Empty Body subclass, so the type alone forms the reply.
 */
namespace ClientCommon.CommandBody
{
	public class EndTrainingResponseBody : Body
	{
	}
}
