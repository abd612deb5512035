/*
 * Passes dungeon advertisement events from the server to GameUIController, first deserializing the
 * EventBody bytes into SEBPartyDungeonAdvertisementEventBody.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

public class PartyDungeonAdvertisementEventHandler : PhotonEventHandler
{
    GameUIController _controller;

    /// <summary>
    /// GameUIController가 _controller로 할당됨.
    /// </summary>
    /// <param name="controller">컨트롤러</param>
    public PartyDungeonAdvertisementEventHandler(GameUIController controller)
        : base(null) { _controller = controller; }
    public override byte Code { get { return 0; } }
    public override int? SubCode { get { return base.SubCode; } }

    public override void OnHandleEvent(EventData eventData)
    {
        // When no controller was supplied, the event is dropped before its body is read; of the
        // event handlers here, only this one checks the controller for null.
        if (_controller != null)
        {
            var subCodeBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
            var eventBody = Body.DeserializeRaw<SEBPartyDungeonAdvertisementEventBody>(subCodeBody);
            _controller.ResponsePartyDungeonAdvertisementEvent(eventBody);
        }
    }
}
