/*
 * Handles the server event that completes a trade. EventTradeComplete on the game UI controller is
 * called in every case: with the deserialized complete body when the EventBody parameter holds a
 * non-null array, and with null when it does not.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TradeCompleteEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public TradeCompleteEventHandler( GameUIController controller )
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
    // TradeCompleteEvent 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        Debug.Log( "TradeAcceptEventHandler::OnHandleEvent : " + eventData.Code + " " + "ParameterCode.Body :: " + ClientCommon.ParameterCode.EventBody );

         if ( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] != null )
         {
             var body = ClientCommon.Body.DeserializeRaw<SEBTradeCompleteEventBody>(
                     (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );

             _controller.EventTradeComplete( body );
         }
         else
         {
             // The controller is still called, with null, so it learns of the event even when no
             // body arrived.
             _controller.EventTradeComplete( null );
         }            
    }
}
