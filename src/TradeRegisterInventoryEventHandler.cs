using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

/// <summary>
/// Passes an item registered in the trade to the UI.
/// </summary>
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
        Debug.Log( "TradeRegisterInventoryEventHandler::OnHandleEvent : " + eventData.Code + " " + "ParameterCode.Body :: " + ExitGames.Client.Photon.ParameterCode.Body );

        // This is decoded without a null check, so the event must carry a body.
        var body = ClientCommon.Body.DeserializeRaw<SEBTradeRegisterInventoryEventBody>( (byte[])eventData.Parameters[(byte)ExitGames.Client.Photon.ParameterCode.Body] );

        _controller.EventTradeRegisterInventory( body );
    }
}
