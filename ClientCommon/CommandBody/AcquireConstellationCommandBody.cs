/*
 * Command body of four ints: constellationId, step, cycle and entryId.
 */
namespace ClientCommon.CommandBody
{
	public class AcquireConstellationCommandBody : Body
	{
		public int constellationId;
		public int step;
		public int cycle;
		public int entryId;
	}
}
