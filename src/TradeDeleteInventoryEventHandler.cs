/*
 * Handles the server trade delete-inventory event: it deserializes the event body from the
 * EventBody parameter and passes it to EventDeleteInventory on the game UI controller.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TradeDeleteInventoryEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public TradeDeleteInventoryEventHandler( GameUIController controller )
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
    // TradeDeleteInventoryEvent 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        Debug.Log( "TradeDeleteInventoryEventHandler::OnHandleEvent : " + eventData.Code + " " + "ParameterCode.Body :: " + ClientCommon.ParameterCode.EventBody );

        // Unlike the cancel and complete events, there is no null branch here, so each event is
        // deserialized and forwarded.
        var body = ClientCommon.Body.DeserializeRaw<SEBTradeDeleteInventoryEventBody>( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );

        _controller.EventDeleteInventory( body );
    }
}
