/*
 * Handles the server event reporting that a trade was accepted. The body is deserialized only when
 * the EventBody parameter holds a non-null array, and the game UI controller is notified with no
 * arguments either way.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TradeAcceptEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public TradeAcceptEventHandler( GameUIController controller )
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
    // TradeAcceptResponseBody 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        Debug.Log( "TradeAcceptEventHandler::OnHandleEvent : " + eventData.Code + " " + "ParameterCode.Body :: " + ClientCommon.ParameterCode.EventBody );

        if ( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] != null )
        {
            var body = ClientCommon.Body.DeserializeRaw<SEBTradeAcceptEventBody>( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );
        }

        // This call sits outside the if, so EventTradeAccept runs whether or not a body came with
        // the event.
        _controller.EventTradeAccept();
    }
}
