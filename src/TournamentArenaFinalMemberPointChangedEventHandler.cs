/*
 * Reacts to an event that changes a member's points in the tournament arena final. Like the
 * complete event handler, it reads its controller back from the base Controller property. It
 * decodes and forwards the event body only when that cast succeeds.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;

public class TournamentArenaFinalMemberPointChangedEventHandler : PhotonEventHandler
{
	public TournamentArenaFinalMemberPointChangedEventHandler(TournamentArenaFinalController controller)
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
		UnityEngine.Debug.Log("SEBTournamentArenaFinalMemberPointChangedEventBody::OnHandleEvent : "+eventData.Code);
		// A null result here covers both a missing controller and one of a different type, and in
		// either case the event body stays undecoded.
		if(controller != null)
		{
			SEBTournamentArenaFinalMemberPointChangedEventBody body = Body.DeserializeRaw<SEBTournamentArenaFinalMemberPointChangedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
			controller.ReceiveTournamentArenaFinalMemberPointChanged(body);
		}
	}
}
