/*
 * Handles the trade-ship remove-all-monsters event. Code returns 0 and SubCode defers to the base
 * class. The EventBody parameter is deserialized and forwarded to
 * ReceiveTradeShipRemoveAllMonsterEvent, but only when the controller is a TradeShipController.
 */
using ClientCommon;
using UnityEngine;
using ExitGames.Client.Photon;

public class TradeShipRemoveAllMonsterEventHandler : PhotonEventHandler
{
	public TradeShipRemoveAllMonsterEventHandler(TradeShipController controller) : base ( controller )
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
		Debug.Log("TradeShipRemoveAllMonsterEventHandler :: " + eventData.Code);
		TradeShipController controller = this.Controller as TradeShipController;
		if(controller != null)
		{
			ClientCommon.ServerEventBody.SEBTradeShipRemoveAllMonsterEventBody body = (ClientCommon.ServerEventBody.SEBTradeShipRemoveAllMonsterEventBody)ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBTradeShipRemoveAllMonsterEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
			controller.ReceiveTradeShipRemoveAllMonsterEvent(body);
		}
	}
}
