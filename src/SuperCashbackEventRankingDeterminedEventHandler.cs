/*
 * Reacts to the server event that fixes a super cashback ranking. The event body is decoded, and
 * three of its fields, entryId, ranking and cashbackBonusUnOwnDia, go to the controller as
 * separate arguments.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;

public class SuperCashbackEventRankingDeterminedEventHandler : PhotonEventHandler
{
	private GameUIController _controller;
	
	// constructor
	public SuperCashbackEventRankingDeterminedEventHandler(GameUIController controller)
		:base(null)
	{
		_controller = controller;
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
		UnityEngine.Debug.Log("SuperCashbackEventRankingDeterminedEvent::OnHandleEvent : "+eventData.Code);
		// Events are read from the EventBody parameter rather than Body, and they have no return
		// code to check, so decoding always happens.
		SEBSuperCashbackEventRankingDeterminedEventBody body = Body.DeserializeRaw<SEBSuperCashbackEventRankingDeterminedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
        
		_controller.EventSuperCashbackEventRankingDetermined(
			body.entryId
            ,body.ranking
           ,body.cashbackBonusUnOwnDia
            );
	}
}
