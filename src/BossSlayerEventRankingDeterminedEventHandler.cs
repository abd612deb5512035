/*
 * Receives the server event announcing the boss slayer event's determined ranking. It deserializes
 * the body each time the event arrives and hands only the ranking field to the game UI
 * controller's EventBossSlayerEventRankingDetermined.
 */
using UnityEngine;
using ClientCommon;
using ClientCommon.ServerEventBody;

public class BossSlayerEventRankingDeterminedEventHandler : PhotonEventHandler
{
	GameUIController _controller;
	
	public BossSlayerEventRankingDeterminedEventHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}
	
	public override byte Code { get { return 0; } }
	public override int? SubCode { get { return base.SubCode; } }
	
	public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
	{
		Debug.Log("BossSlayerEventRankingDeterminedEvent::OnHandleEvent : " + eventData.Code);
		SEBBossSlayerEventRankingDeterminedEventBody body = Body.DeserializeRaw<SEBBossSlayerEventRankingDeterminedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
        _controller.EventBossSlayerEventRankingDetermined(body.ranking);
	}
}
