/*
 * Handles the server trade confirm event by deserializing its body from the EventBody parameter
 * when that parameter holds a non-null array. The game UI controller passed in is kept in a field.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TradeConfirmEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public TradeConfirmEventHandler( GameUIController controller )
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
    // TradeConfirmResponseBody 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        Debug.Log( "TradeConfirmEventHandler::OnHandleEvent : " + eventData.Code + " " + "ParameterCode.Body :: " + ClientCommon.ParameterCode.EventBody );

        // A null parameter value casts to a null array and skips deserialization.
        if ( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] != null )
        {
            var body = ClientCommon.Body.DeserializeRaw<SEBTradeConfirmEventBody>( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );
        }
    }
}
