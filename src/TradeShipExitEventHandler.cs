/*
 * Handles the trade ship exit event by deserializing its body and passing only the destination
 * continent id to the controller's ResponseTradeShipExit.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public class TradeShipExitEventHandler : PhotonEventHandler
{
    public TradeShipExitEventHandler(TradeShipController controller)
        : base(controller)
    { }

    public override byte Code
    {
        get { return 0; }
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
        Debug.Log("TradeShipExitEventHandler :: " + eventData.Code);
        TradeShipController controller = Controller as TradeShipController;
        // For any other controller type, nothing happens beyond the log line.
        if (controller != null)
        {
            // The body arrives as raw bytes under the EventBody key of the event parameters.
            byte[] bytes = (byte[])((Dictionary<byte, object>)eventData.Parameters)[(byte)ClientCommon.ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBTradeShipExitEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBTradeShipExitEventBody>(bytes);

            controller.ResponseTradeShipExit(body.continentId);
        }
    }
}
