/*
 * Handles the trade-ship point-acquisition event. Code returns 0 and SubCode defers to the base
 * class. OnHandleEvent deserializes the EventBody parameter and passes it to the controller's
 * score update, but only when the controller is a TradeShipController.
 */
using ClientCommon;
using UnityEngine;
using ExitGames.Client.Photon;

public class TradeShipPointAcquisitionEventHandler : PhotonEventHandler
{
	public TradeShipPointAcquisitionEventHandler(TradeShipController controller) : base ( controller )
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
		Debug.Log("TradeShipPointAcquisitionEventHandler :: " + eventData.Code);
		TradeShipController controller = this.Controller as TradeShipController;
		if(controller != null)
		{
			ClientCommon.ServerEventBody.SEBTradeShipPointAcquisitionEventBody body = (ClientCommon.ServerEventBody.SEBTradeShipPointAcquisitionEventBody)ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBTradeShipPointAcquisitionEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
			controller.ReceiveTradeShipPointAcquisitionEvent(body);
		}
	}
}
