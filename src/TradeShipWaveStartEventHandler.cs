/*
 * Handles the trade-ship wave-start event. The EventBody parameter is deserialized as a step-start
 * body and passed to ReceiveTradeShipStepStartEvent, but only when the controller is a
 * TradeShipController. Code returns 0 and SubCode defers to the base class.
 */
using ClientCommon;
using UnityEngine;
using ExitGames.Client.Photon;

public class TradeShipWaveStartEventHandler : PhotonEventHandler
{
	public TradeShipWaveStartEventHandler(TradeShipController controller) : base ( controller )
	{
	}

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public override int? SubCode
	{
		get
		{
			return base.SubCode;
		}
	}

	public override void OnHandleEvent(EventData eventData)
	{
		Debug.Log("TradeShipWaveStartEventHandler :: " + eventData.Code);
		TradeShipController controller = this.Controller as TradeShipController;
		if(controller != null)
		{
			ClientCommon.ServerEventBody.SEBTradeShipStepStartEventBody body = (ClientCommon.ServerEventBody.SEBTradeShipStepStartEventBody)ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBTradeShipStepStartEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
			controller.ReceiveTradeShipStepStartEvent(body);
		}
	}
}
