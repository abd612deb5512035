/*
 * Handles the server event that opens a trade with this client. It deserializes the event body and
 * passes it to the game UI controller's EventTradeBegin.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TradeBeginEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public TradeBeginEventHandler( GameUIController controller )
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
    // TradeBeginEvent 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        Debug.Log( "TradeBeginEventHandler::OnHandleEvent : " + eventData.Code + " " + "ParameterCode.Body :: " + ClientCommon.ParameterCode.EventBody );

        // Every event is deserialized and forwarded, and there is no branch for a missing body.
        var body = ClientCommon.Body.DeserializeRaw<SEBTradeBeginEventBody>( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );

        _controller.EventTradeBegin( body );
    }
}
