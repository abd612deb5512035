/*
 * Carries ping statistics: int maximum and minimum plus a float average.
 */
namespace ClientCommon.CommandBody
{
	public class PingLogAddCommandBody : Body
	{
		public int pingMax;
		public int pingMin;
		public float pingAvg;
	}
}
