using ClientCommon;
using UnityEngine;
using ExitGames.Client.Photon;

/// <summary>
/// Passes the point body from the server event to the controller, which adds the acquired points to
/// the dungeon score.
/// </summary>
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
		TradeShipController controller = this.controller as TradeShipController;
		if(controller != null)
		{
			// The body is deserialized only when the controller is a TradeShipController; for any
			// other controller the event is ignored.
			ServerEventBody.SEBTradeShipPointAcquisitionEventBody body = (ServerEventBody.SEBTradeShipPointAcquisitionEventBody)ClientCommon.Body.DeserializeRaw<ServerEventBody.SEBTradeShipPointAcquisitionEventBody>((byte[])eventData.Parameters[(byte)ParameterKey.Body]);
			controller.ReceiveTradeShipPointAcquisitionEvent(body);
		}
	}
}
