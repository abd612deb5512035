/*
 * Handles the server event that withdraws a trade confirmation by reading its body from the
 * EventBody parameter when that parameter holds a non-null array. The game UI controller passed in
 * is kept in a field.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TradeConfirmCancelEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public TradeConfirmCancelEventHandler( GameUIController controller )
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
    // TradeConfirmCancelEvent 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        Debug.Log( "TradeConfirmCancelEventHandler::OnHandleEvent : " + eventData.Code + " " + "ParameterCode.Body :: " + ClientCommon.ParameterCode.EventBody );

        // Casting a null parameter value to byte[] gives null, so an EventBody entry that is
        // present but null skips deserialization.
        if ( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] != null )
        {
            var body = ClientCommon.Body.DeserializeRaw<SEBTradeConfirmCancelEventBody>( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );
        }
    }
}
