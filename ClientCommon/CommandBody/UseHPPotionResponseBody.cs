/*
 * Returns the current hp and the amount restored, restoredHP.
 */
namespace ClientCommon.CommandBody
{
	public class UseHPPotionResponseBody : Body
	{
		public int hp;
		public int restoredHP;
	}
}
