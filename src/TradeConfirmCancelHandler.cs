/*
 * Handles the reply to a request to withdraw a trade confirmation. Code 0 deserializes the body
 * and calls ResponseTradeConfirmCancel. Codes 101 and 102 map to INVALID_CONFORM and INVALID_LOCK
 * and go to TradeExceptionMessage as integers, and any other code is only logged.
 */
using ExitGames.Client.Photon;
using System;
using UnityEngine;
using ClientCommon.CommandBody;

public class TradeConfirmCancelHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public TradeConfirmCancelHandler( GameUIController controller )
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
        Debug.Log( "tradeConfirmCancel::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );

        if ( response.ReturnCode == 0 )
        {
            TradeConfirmCancelResponseBody responseBody =
                ClientCommon.Body.DeserializeRaw<TradeConfirmCancelResponseBody>( (byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body] );

            _controller.ResponseTradeConfirmCancel();
        }
        else
        {
            // The same server number means different things per operation: 102 here becomes
            // INVALID_LOCK, while in the trade begin reply it becomes INVALID_GEM.
            switch ( response.ReturnCode )
            {
                case 101:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.INVALID_CONFORM ) );
                    break;
                case 102:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.INVALID_LOCK ) );
                    break;
            }
        }
    }
}
