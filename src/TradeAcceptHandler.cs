/*
 * Handles the reply to this client's trade accept request: on code 0 it deserializes the accept
 * body and calls ResponseTradeAccept on the game UI controller, which takes no arguments. Any
 * other code only reaches the log.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.CommandBody;

public class TradeAcceptHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    
    public TradeAcceptHandler( GameUIController controller ) 
        : base( null )
    {
        // The base gets null, so this field is the only link to the UI.
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse( ExitGames.Client.Photon.OperationResponse response )
    {
        Debug.Log( "tradeAccept::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
        
        if ( response.ReturnCode == 0 )
        {
            TradeAcceptResponseBody responseBody =
                ClientCommon.Body.DeserializeRaw<TradeAcceptResponseBody>( (byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body] );

            _controller.ResponseTradeAccept();
        }
        else
        {
        }
    }
}
