/*
 * Handles the reply to a request to register inventory in a trade. Code 0 deserializes the
 * response body and passes it on to ResponseTradeRegisterInventory, unlike the gold reply, which
 * passes nothing. Codes 101 and 102 both report INVALID_LOCK through TradeExceptionMessage, and
 * other codes are only logged.
 */
using ExitGames.Client.Photon;
using System;
using UnityEngine;
using ClientCommon.CommandBody;

public class TradeRegisterInventoryHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public TradeRegisterInventoryHandler( GameUIController controller )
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
        Debug.Log( "tradeRegisterInventory::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );

        if ( response.ReturnCode == 0 )
        {
            TradeRegisterInventoryResponseBody responseBody =
                ClientCommon.Body.DeserializeRaw<TradeRegisterInventoryResponseBody>( (byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body] );

            _controller.ResponseTradeRegisterInventory( responseBody );
        }
        else
        {
            // Either failure code gives the same integer from Convert.ToInt32 on INVALID_LOCK, so
            // the controller gets one result for both.
            switch ( response.ReturnCode )
            {
                case 101:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.INVALID_LOCK ) );
                    break;
                case 102:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.INVALID_LOCK) );
                    break;
            }
        }
    }
}
