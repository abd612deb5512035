/*
 * Empty Body subclass with no fields, so its type is the request.
 */
namespace ClientCommon.CommandBody
{
	public class CursedDockListCommandBody : Body
	{
	}
}
