/*
 * Empty Body subclass, so the type alone is the request.
 */
namespace ClientCommon.CommandBody
{
	public class EnchantFameTrophyCommandBody : Body
	{
	}
}
