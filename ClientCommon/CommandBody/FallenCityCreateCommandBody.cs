/*
 * Body payload with a bool autoStart and an int requiredBattlePower.
 */
namespace ClientCommon.CommandBody
{
	public class FallenCityCreateCommandBody : Body
	{
		public bool autoStart;
		public int requiredBattlePower;
	}
}
