/*
 * Handles a server event rather than an operation response. Every event it receives is logged by
 * code, and its EventBody parameter is decoded into an SEBAchieveAccomplishedEventBody and passed
 * to GameUIController.EventAchieveAccomplishedEventHandler with no condition checked.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

public class AchieveAccomplishedEventHandler : PhotonEventHandler
{
    GameUIController _controller;

    public AchieveAccomplishedEventHandler(GameUIController controller)
       : base(null)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return base.SubCode; }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        UnityEngine.Debug.Log("AchieveAccomplishedEventHandler::OnHandleEvent : " + eventData.Code);

        // Events carry their payload under ParameterCode.EventBody, not the Body key that
        // responses use.
        SEBAchieveAccomplishedEventBody body = Body.DeserializeRaw<SEBAchieveAccomplishedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
        this._controller.EventAchieveAccomplishedEventHandler(body);

    }
}
