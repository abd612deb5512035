/*
 * Body subclass that pairs a winner id with a name string.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBTournamentArenaWinnerChangeEventBody : Body
	{
		public int winnerId;
		public string name;
	}
}
