/*
 * Carries one int, breathId, naming the breath the request refers to.
 */
namespace ClientCommon.CommandBody
{
	public class MountBreathEvolveCommandBody : Body
	{
		public int breathId;
	}
}
