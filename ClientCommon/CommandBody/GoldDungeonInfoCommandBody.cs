/*
 * Empty Body subclass; no fields are declared on this type.
 */
namespace ClientCommon.CommandBody
{
	public class GoldDungeonInfoCommandBody : Body
	{
	}
}
