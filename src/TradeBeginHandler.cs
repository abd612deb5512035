/*
 * Handles the reply to a request to begin a trade. Code 0 deserializes the begin body and calls
 * ResponseTradeBegin. Codes 101 to 106 are each mapped to a TradeCode.TRADE_RESULT_CODE value,
 * converted to int and passed to TradeExceptionMessage. Codes outside 0 and 101 to 106 reach the
 * log only.
 */
using ExitGames.Client.Photon;
using System;
using UnityEngine;
using ClientCommon.CommandBody;

public class TradeBeginHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public TradeBeginHandler( GameUIController controller )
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
        Debug.Log( "tradeBegin::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );

        if ( response.ReturnCode == 0 )
        {
            TradeBeginResponseBody responseBody =
                ClientCommon.Body.DeserializeRaw<TradeBeginResponseBody>( (byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body] );

            _controller.ResponseTradeBegin();
        }
        else
        {
            // Each case maps one server code to one result code. For example, 101 becomes
            // INVALID_GOLD and 104 becomes TRADING, and Convert.ToInt32 then turns the enum value
            // into its integer before it goes to TradeExceptionMessage.
            switch ( response.ReturnCode )
            {
                case 101:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.INVALID_GOLD ) );
                    break;
                case 102:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.INVALID_GEM ) );
                    break;
                case 103:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.INVALID_INVENTORY ) );
                    break;
                case 104:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.TRADING ) );
                    break;
                case 105:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.INVALID_TRADER ) );
                    break;
                case 106:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.NOT_TRADE_BEHAVIOR ) );
                    break;
            }
        }
    }
}
