/*
 * Handles the server event for gold registered to a trade: the body is deserialized from the
 * EventBody parameter and passed to EventTradeRegisterGold on the game UI controller.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TradeRegisterGoldEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public TradeRegisterGoldEventHandler( GameUIController controller )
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
    // TradeRegisterGoldEvent 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        Debug.Log( "TradeRegisterGoldEventHandler::OnHandleEvent : " + eventData.Code + " " + "ParameterCode.Body :: " + ClientCommon.ParameterCode.EventBody );

        // Each event reaches the controller with a deserialized body, and there is no path that
        // passes null.
        var body = ClientCommon.Body.DeserializeRaw<SEBTradeRegisterGoldEventBody>( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );

        _controller.EventTradeRegisterGold( body );
    }
}
