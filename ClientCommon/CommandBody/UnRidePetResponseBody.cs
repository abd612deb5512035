/*
 * Empty Body subclass; the reply carries no fields beyond its type.
 */
namespace ClientCommon.CommandBody
{
	public class UnRidePetResponseBody : Body
	{
	}
}
