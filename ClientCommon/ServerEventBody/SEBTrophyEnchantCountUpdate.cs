/*
 * Body subclass with an account hero id and two trophy enchant counts, one for achieve and one for
 * fame.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBTrophyEnchantCountUpdate : Body
	{
		public int accountHeroId;
		public int achieveTrophyEnchantCount;
		public int fameTrophyEnchantCount;
	}
}
