/*
 * Arena winner change: the winner's id and name.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBArenaWinnerChangeEventBody : Body
	{
		public int winnerId;
		public string name;
	}
}
