/*
 * Body payload with an int myRanking, an array of rankers and an abnormalPlayLogRewarded flag.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FieldOfHonorMatchingRankerListResponseBody : Body
	{
		public int myRanking;
		public PDFieldOfHonorRanker[] rankers;
		public bool abnormalPlayLogRewarded;
	}
}
