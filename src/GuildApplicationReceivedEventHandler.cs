/*
 * Receives the server event for a received guild application. With a GameUIController set, it
 * decodes the EventBody parameter into an SEBGuildApplicationReceivedEventBody and passes it to
 * ResponseGuildApplicationReceivedEvent.
 */
using UnityEngine;
using ClientCommon;

public class GuildApplicationReceivedEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public GuildApplicationReceivedEventHandler(GameUIController controller) : base()
    {
        _controller = controller;
    }

    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }

    public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        Debug.Log("SEBGuildApplicationReceivedEventBody::OnHandleEvent : " + eventData.Code);

        // A null controller skips both the decode and the call, so the event is lost rather than
        // queued.
        if(_controller != null)
        {
            ClientCommon.ServerEventBody.SEBGuildApplicationReceivedEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBGuildApplicationReceivedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            _controller.ResponseGuildApplicationReceivedEvent(body);
        }
    }
}
