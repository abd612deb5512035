/*
 * Handles the reply to a request to delete inventory from a trade. Code 0 deserializes the
 * response body and passes it to ResponseTradeDeleteInventory. Codes 101 and 102 both report
 * INVALID_LOCK through TradeExceptionMessage, and other codes are only logged.
 */
using ExitGames.Client.Photon;
using System;
using UnityEngine;
using ClientCommon.CommandBody;

public class TradeDeleteInventoryHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public TradeDeleteInventoryHandler( GameUIController controller )
           : base( null )
    {
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse( ExitGames.Client.Photon.OperationResponse response )
    {
        Debug.Log( "tradeDeleteInventory::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );

        if ( response.ReturnCode == 0 )
        {
            TradeDeleteInventoryResponseBody responseBody =
                ClientCommon.Body.DeserializeRaw<TradeDeleteInventoryResponseBody>( (byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body] );

            _controller.ResponseTradeDeleteInventory( responseBody );
        }
        else
        {
            // Both server codes lead to the same result code, so TradeExceptionMessage receives
            // INVALID_LOCK's integer for either 101 or 102.
            switch ( response.ReturnCode )
            {
                case 101:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.INVALID_LOCK ) );
                    break;
                case 102:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.INVALID_LOCK ) );
                    break;
            }
        }
    }
}
