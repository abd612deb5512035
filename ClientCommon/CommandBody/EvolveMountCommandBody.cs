/*
 * Empty Body subclass, so the type alone forms the request.
 */
namespace ClientCommon.CommandBody
{
	public class EvolveMountCommandBody : Body
	{
	}
}
