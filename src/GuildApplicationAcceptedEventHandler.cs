/*
 * Receives the server event for an accepted guild application. If a GameUIController is present,
 * it decodes the EventBody parameter as an SEBGuildApplicationAcceptedEventBody and passes it to
 * ResponseGuildApplicationAcceptEvent.
 */
using UnityEngine;
using ClientCommon;

public class GuildApplicationAcceptedEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public GuildApplicationAcceptedEventHandler(GameUIController controller) : base()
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
        Debug.Log("SEBGuildApplicationAcceptedEventBody::OnHandleEvent : " + eventData.Code);

        // When the controller is null, the event is dropped without its body ever being decoded.
        if(_controller != null)
        {
            ClientCommon.ServerEventBody.SEBGuildApplicationAcceptedEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBGuildApplicationAcceptedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            _controller.ResponseGuildApplicationAcceptEvent(body);
        }
    }
}
