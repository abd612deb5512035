/*
 * Empty Body subclass with no fields, so the type is the message.
 */
namespace ClientCommon.CommandBody
{
	public class CostumeUnequipCommandBody : Body
	{
	}
}
