/*
 * Carries whether to auto-start and the required battle power.
 */
namespace ClientCommon.CommandBody
{
	public class SecretChamberCreateCommandBody : Body
	{
		public bool autoStart;
		public int requiredBattlePower;
	}
}
