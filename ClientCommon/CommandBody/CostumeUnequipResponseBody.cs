/*
 * Empty Body subclass with no fields, so only its type is sent.
 */
namespace ClientCommon.CommandBody
{
	public class CostumeUnequipResponseBody : Body
	{
	}
}
