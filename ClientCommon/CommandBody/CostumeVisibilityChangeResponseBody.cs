/*
 * Empty Body subclass that declares no fields at all.
 */
namespace ClientCommon.CommandBody
{
	public class CostumeVisibilityChangeResponseBody : Body
	{
	}
}
