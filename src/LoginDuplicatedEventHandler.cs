/*
 * Handles a Photon event reporting a duplicate login: OnHandleEvent deserializes the body from the
 * EventBody parameter and then calls the IntroController's EventLoginDuplicatedEvent.
 */
using ClientCommon;
using ClientCommon.ClientEventBody;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

public class LoginDuplicatedEventHandler : PhotonEventHandler
{
    private IntroController _controller;

    public LoginDuplicatedEventHandler(IntroController controller): base(null)
    {
        _controller = controller;
    }

    public override byte Code
    {
        // Event code 0; SubCode is left to the base class.
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return base.SubCode; }
    }

    public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        SEBUserLoginDuplicatedEventBody body = Body.DeserializeRaw<SEBUserLoginDuplicatedEventBody>((byte[])eventData.
            Parameters[(byte)ParameterCode.EventBody]);
        
        _controller.EventLoginDuplicatedEvent();

    }
}
