/*
 * Carries one int, breathId, naming the breath the request refers to.
 */
namespace ClientCommon.CommandBody
{
	public class MountBreathEnchantCommandBody : Body
	{
		public int breathId;
	}
}
