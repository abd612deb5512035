/*
 * Receives the server-pushed game notice event, which has no return code to check. Its EventBody
 * parameter is decoded as an SEBGameNoticeEventBody and passed to EventGameNotice on the
 * GameUIController.
 */
using UnityEngine;
using ClientCommon;

public class GameNoticeEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public GameNoticeEventHandler(GameUIController controller) : base()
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

    /// <summary>
    /// Returns the base value unchanged.
    /// </summary>
    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }

    public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        Debug.Log("GameNoticeEventHandler::OnHandleEvent : " + eventData.Code);

        // The event body sits under ParameterCode.EventBody, not the Body key used by operation
        // replies.
        ClientCommon.ServerEventBody.SEBGameNoticeEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBGameNoticeEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
        _controller.EventGameNotice(body);
    }
}
