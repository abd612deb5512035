/*
 * Handles the reply to this client's trade confirm request. Code 0 deserializes the confirm body
 * and calls ResponseTradeConfirm. Codes 101, 102 and 103 map to INVALID_LOCK, TRADING and
 * INVALID_CONFORM_OTHERTRADER and are passed as integers to TradeExceptionMessage. Any other
 * nonzero code only reaches the log.
 */
using ExitGames.Client.Photon;
using System;
using UnityEngine;
using ClientCommon.CommandBody;

public class TradeConfirmHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    
    public TradeConfirmHandler( GameUIController controller ) 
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
        Debug.Log( "tradeConfirm::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
        
        if ( response.ReturnCode == 0 )
        {
            TradeConfirmResponseBody responseBody =
                ClientCommon.Body.DeserializeRaw<TradeConfirmResponseBody>( (byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body] );

            _controller.ResponseTradeConfirm();
        }
        else
        {
            // This table differs from the other trade replies: here 102 maps to TRADING, whereas
            // the trade begin reply uses 104 for TRADING and 102 for INVALID_GEM.
            switch ( response.ReturnCode )
            {
                case 101:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.INVALID_LOCK ) );
                    break;
                case 102:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.TRADING ) );
                    break;
                case 103:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.INVALID_CONFORM_OTHERTRADER ) );
                    break;
            }
        }
    }
}
