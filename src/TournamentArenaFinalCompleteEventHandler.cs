/*
 * Reacts to the event that the tournament arena final is complete. The controller is handed to the
 * base constructor and read back through the Controller property. The event body is decoded and
 * passed on only when that property casts to a TournamentArenaFinalController.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;

public class TournamentArenaFinalCompleteEventHandler : PhotonEventHandler
{
	public TournamentArenaFinalCompleteEventHandler(TournamentArenaFinalController controller)
		:base(controller)
	{
	}
	
	public override byte Code
	{
		get { return 0; }
	}	
	
	public override int? SubCode
	{
		get { return base.SubCode; }
	}
	
	public override void OnHandleEvent(EventData eventData)
	{
		TournamentArenaFinalController controller = this.Controller as TournamentArenaFinalController;
		UnityEngine.Debug.Log("SEBTournamentArenaFinalCompleteEventBody::OnHandleEvent : "+eventData.Code);
		// The as cast yields null instead of throwing for a missing controller or one of another
		// type, and such an event is logged but never decoded.
		if(controller != null)
		{
			SEBTournamentArenaFinalCompleteEventBody body = Body.DeserializeRaw<SEBTournamentArenaFinalCompleteEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
			controller.ReceiveTournamentArenaFinalComplete(body);
		}
	}
}
