/*
 * Handles the trade-ship start event by deserializing its EventBody parameter, starting the
 * dungeon on a TradeShipController and counting one more entry in the daily activity list. Code
 * returns 0 and SubCode defers to the base class.
 */
using ClientCommon;
using UnityEngine;
using ExitGames.Client.Photon;

public class TradeShipStartEventHandler : PhotonEventHandler
{
	public TradeShipStartEventHandler(TradeShipController controller) : base ( controller )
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
		Debug.Log("TradeShipStartEventHandler :: " + eventData.Code);
		TradeShipController controller = this.Controller as TradeShipController;
		if(controller != null)
		{
			ClientCommon.ServerEventBody.SEBTradeShipStartEventBody body = (ClientCommon.ServerEventBody.SEBTradeShipStartEventBody)ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBTradeShipStartEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
			controller.ReceiveTradeShipStartEvent();
			// Each start event increments the daily entry whose ObjectType is 7.
			Config.instance.DailyActiveEntryList.Find(a => a.ObjectType == 7).CurrentObjectCount++;
		}
	}
}
