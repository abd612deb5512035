/*
 * Handles the reply to this client's trade lock request. Code 0 deserializes the lock body and
 * calls ResponseTradeLock, which takes no arguments. Code 101 reports INVALID_LOCK through
 * TradeExceptionMessage, and every other nonzero code is only logged.
 */
using ExitGames.Client.Photon;
using System;
using UnityEngine;
using ClientCommon.CommandBody;

public class TradeLockHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public TradeLockHandler( GameUIController controller )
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
        Debug.Log( "tradeLock::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );

        if ( response.ReturnCode == 0 )
        {
            TradeLockResponseBody responseBody =
                ClientCommon.Body.DeserializeRaw<TradeLockResponseBody>( (byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body] );

            _controller.ResponseTradeLock();
        }
        else
        {
            switch ( response.ReturnCode )
            {
                // 101 is the only failure code mapped here, and Convert.ToInt32 passes the enum's
                // integer value.
                case 101:
                    _controller.TradeExceptionMessage( System.Convert.ToInt32( TradeCode.TRADE_RESULT_CODE.INVALID_LOCK ) );
                    break;
            }
        }
    }
}
