/*
 * Body payload with an int myRanking and an array of rankers.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FieldOfHonorTopRankerListResponseBody : Body
	{
		public int myRanking;
		public PDFieldOfHonorRanker[] rankers;
	}
}
