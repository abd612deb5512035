/*
 * Command body holding two ints, constellationId and step.
 */
namespace ClientCommon.CommandBody
{
	public class AcquireConstellationStepCommandBody : Body
	{
		public int constellationId;
		public int step;
	}
}
