/*
 * Handles the server event for inventory registered to a trade: it deserializes the body from the
 * EventBody parameter and passes it to EventTradeRegisterInventory on the game UI controller.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TradeRegisterInventoryEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public TradeRegisterInventoryEventHandler( GameUIController controller )
        : base( null )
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

    //-----------------------------
    // TradeRegisterItemEvent 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        Debug.Log( "TradeRegisterInventoryEventHandler::OnHandleEvent : " + eventData.Code + " " + "ParameterCode.Body :: " + ClientCommon.ParameterCode.EventBody );

        // There is no null branch: the cast and deserialization run for every event, and the
        // result always reaches the controller.
        var body = ClientCommon.Body.DeserializeRaw<SEBTradeRegisterInventoryEventBody>( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );

        _controller.EventTradeRegisterInventory( body );
    }
}
