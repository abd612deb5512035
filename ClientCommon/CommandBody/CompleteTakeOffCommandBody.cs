/*
 * Empty Body subclass, so its type alone is the whole message content.
 */
namespace ClientCommon.CommandBody
{
	public class CompleteTakeOffCommandBody : Body
	{
	}
}
