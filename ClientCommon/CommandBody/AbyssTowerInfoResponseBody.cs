/*
 * Response holding one int, topRankingFloor.
 */
namespace ClientCommon.CommandBody
{
	public class AbyssTowerInfoResponseBody : Body
	{
		public int topRankingFloor;
	}
}
