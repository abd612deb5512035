/*
 * Carries one int, enchantId, naming the enchant the request refers to.
 */
namespace ClientCommon.CommandBody
{
	public class MountAdditionalEnchantCommandBody : Body
	{
		public int enchantId;
	}
}
