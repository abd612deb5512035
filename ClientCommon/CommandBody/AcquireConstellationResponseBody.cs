/*
 * Response holding ownGold, a 64-bit unOwnGold, starEssense, an isSuccess flag, cycle, entryId and
 * failPoint.
 */
namespace ClientCommon.CommandBody
{
	public class AcquireConstellationResponseBody : Body
	{
		public int ownGold;
		public long unOwnGold;
		public int starEssense;
		public bool isSuccess;
		public int cycle;
		public int entryId;
		public int failPoint;
	}
}
