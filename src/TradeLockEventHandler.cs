/*
 * Handles the server trade lock event. The body is deserialized only when the EventBody parameter
 * holds a non-null array, and EventTradeLock on the game UI controller is called with no arguments
 * in every case.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TradeLockEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public TradeLockEventHandler( GameUIController controller )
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
    // TradeLockResponseBody 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        Debug.Log( "TradeLockEventHandler::OnHandleEvent : " + eventData.Code + " " + "ParameterCode.Body :: " + ClientCommon.ParameterCode.EventBody );

        if ( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] != null )
        {
            var body = ClientCommon.Body.DeserializeRaw<SEBTradeLockEventBody>( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );
        }

        // This call sits outside the null check, so the controller hears of the lock even when no
        // body arrived.
        _controller.EventTradeLock();
    }
}
