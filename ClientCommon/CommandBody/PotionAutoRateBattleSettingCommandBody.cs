/*
 * Carries one float, the auto-use rate setting for HP potions in battle.
 */
namespace ClientCommon.CommandBody
{
	public class PotionAutoRateBattleSettingCommandBody : Body
	{
		public float hpPotionAutoRate;
	}
}
