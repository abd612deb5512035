/*
 * Handles the trade ship fail event. The raw EventBody bytes are deserialized into the fail body,
 * which goes unchanged to the controller's ReceiveTradeShipFailEvent.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public class TradeShipFailEventHandler : PhotonEventHandler
{
    public TradeShipFailEventHandler(TradeShipController controller)
        : base(controller)
    { }

    /// <summary>
    /// Code is fixed at 0 and SubCode defers to the base class, as in the other trade ship
    /// handlers.
    /// </summary>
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
        Debug.Log("TradeShipFailEventHandler :: " + eventData.Code);
        TradeShipController controller = Controller as TradeShipController;
        // Other controller types get only the log line.
        if (controller != null)
        {
            byte[] bytes = (byte[])((Dictionary<byte, object>)eventData.Parameters)[(byte)ClientCommon.ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBTradeShipFailEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBTradeShipFailEventBody>
                (bytes);

            controller.ReceiveTradeShipFailEvent(body);
        }
    }
}
