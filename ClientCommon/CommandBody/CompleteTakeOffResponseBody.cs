/*
 * Empty Body subclass with no fields, so only its type identifies it.
 */
namespace ClientCommon.CommandBody
{
	public class CompleteTakeOffResponseBody : Body
	{
	}
}
