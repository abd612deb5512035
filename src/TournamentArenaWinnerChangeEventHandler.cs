/*
 * Forwards a tournament-arena winner change to the controller. When the event names a winner, it
 * also shows the winner's name using the description of the TournamentArenaWinner system message.
 */
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class TournamentArenaWinnerChangeEventHandler : PhotonEventHandler
{
	public TournamentArenaWinnerChangeEventHandler(InGameController controller) : base(controller)
	{
	}
	
	public override byte Code
	{
		get { return 0;}
	}

	public override int? SubCode
	{
		get { return base.SubCode; }
	}

	public override void OnHandleEvent(EventData eventData)
	{
		Debug.Log("TournamentArenaWinnerChangeEventHandler::OnHandleEvent");
		InGameController controller = this.Controller as InGameController;
		if( controller != null )
		{
			SEBTournamentArenaWinnerChangeEventBody serverEventBody = ClientCommon.Body.DeserializeRaw<SEBTournamentArenaWinnerChangeEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

			controller.ReceiveTournamentArenaWinnerChangeEvent(serverEventBody);

			// With a winnerId of 0 the controller still gets the event above, but no winner
			// message is shown.
			if (serverEventBody.winnerId != 0)
			{
				// The message text is searched by id in the configured system message list on each
				// event.
				SystemMessage message = Config.instance.SystemMessageList.Find(id => id.MessageId == (int)SystemMessageId.TournamentArenaWinner);
				// List.Find returns null when no entry has that id, and in that case the display
				// is skipped.
				if (message != null)
				{
					(this.Controller as InGameController).DisplayWinner(message.Description, serverEventBody.name);
				}
			}
		}		
	}
}
