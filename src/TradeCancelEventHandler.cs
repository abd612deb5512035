/*
 * Handles the server event that cancels a trade. It always calls EventTradeCancel on the game UI
 * controller: with the deserialized cancel body when the EventBody parameter holds a non-null
 * array, and with null otherwise.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TradeCancelEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public TradeCancelEventHandler( GameUIController controller )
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
    // TradeCancelResponseBody 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        Debug.Log( "TradeCancelEventHandler::OnHandleEvent : " + eventData.Code + " " + "ParameterCode.Body :: " + ClientCommon.ParameterCode.EventBody );

        if ( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] != null )
        {
            var body = ClientCommon.Body.DeserializeRaw<SEBTradeCancelEventBody>( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );

            _controller.EventTradeCancel( body );
        }
        else
        {
            // EventTradeCancel receives null here, so it has to cope with a cancel that carries no
            // body.
            _controller.EventTradeCancel( null );
        }
    }
}
