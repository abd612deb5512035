/*
 * Handles the server event that rejects a trade. The body is deserialized only when the EventBody
 * parameter holds a non-null array, and EventTradeReject on the game UI controller is called
 * without arguments in every case.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TradeRejectEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public TradeRejectEventHandler( GameUIController controller )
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
    // TradeRejectResponseBody 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        Debug.Log( "TradeRejectEventHandler::OnHandleEvent : " + eventData.Code + " " + "ParameterCode.Body :: " + ClientCommon.ParameterCode.EventBody );

        if ( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] != null )
        {
            var body = ClientCommon.Body.DeserializeRaw<SEBTradeRejectEventBody>( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );
        }

        // This call sits outside the if, so a reject with no body still reaches the controller.
        _controller.EventTradeReject();
    }
}
