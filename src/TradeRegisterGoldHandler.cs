/*
 * Handles the reply to a request to register gold in a trade. Code 0 deserializes the body and
 * calls ResponseTradeRegisterGold with no arguments. Codes 101 and 102 both map to INVALID_LOCK
 * for TradeExceptionMessage, and other codes are only logged.
 */
using ExitGames.Client.Photon;
using System;
using UnityEngine;
using ClientCommon.CommandBody;

public class TradeRegisterGoldHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public TradeRegisterGoldHandler( GameUIController controller )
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
        Debug.Log( "tradeRegisterGold::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );

        if ( response.ReturnCode == 0 )
        {
            TradeRegisterGoldResponseBody responseBody =
                ClientCommon.Body.DeserializeRaw<TradeRegisterGoldResponseBody>( (byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body] );

            _controller.ResponseTradeRegisterGold();
        }
        else
        {
            // Either code yields the same integer passed to TradeExceptionMessage, so the
            // controller cannot tell 101 from 102.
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
