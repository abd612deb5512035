/*
 * Handles the reply to this client's trade cancel request. On code 0 the cancel response body is
 * deserialized and passed to ResponseTradeCancel on the game UI controller. Nonzero codes have no
 * branch and are only logged.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.CommandBody;

public class TradeCancelHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    
    public TradeCancelHandler( GameUIController controller ) 
        : base( null )
    {
        // The base gets null, so callbacks go through this field.
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse( ExitGames.Client.Photon.OperationResponse response )
    {
        Debug.Log( "tradeCancel::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
        
        if ( response.ReturnCode == 0 )
        {
            TradeCancelResponseBody responseBody =
                ClientCommon.Body.DeserializeRaw<TradeCancelResponseBody>( (byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body] );

            _controller.ResponseTradeCancel( responseBody );
        }
    }
}
