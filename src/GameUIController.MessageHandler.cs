/*
 * Photon handlers that pass server replies and pushed events to the GameUIController. The
 * operation handlers for experience tickets, elixirs and whisper chat use the same
 * decode-then-forward flow as the item handlers. The two event handlers instead read the EventBody
 * parameter of an EventData that the server sends unprompted. Each handler keeps only the
 * controller given to its constructor.
 */
using System;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;
using Random = UnityEngine.Random;

//exp티켓 핸들러(5)
public class UseExpTicketHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UseExpTicketHandler(GameUIController controller) : base(null)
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
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        UnityEngine.Debug.Log("UseExpTicketHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // The body is read before the return code is checked, so every reply must carry the Body
        // parameter.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseExpTicketResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseExpTicket(body as ClientCommon.CommandBody.UseExpTicketResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
        else
        {

        }
    }
}

//<아이템 관리>

//엘릭서 핸들러(8)
public class UseElixrHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UseElixrHandler(GameUIController controller) : base(null)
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
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        UnityEngine.Debug.Log("UseElixrHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);



        // The body type is UseElixirResponseBody; it is decoded for every reply and forwarded only
        // on code 0.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseElixirResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseElixir(body as ClientCommon.CommandBody.UseElixirResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            // Code 101 shows the same dictionary text as the item handlers; other codes are only
            // logged.
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);

        }
        else
        {

        }
    }

}

public class WhisperChatHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public WhisperChatHandler(GameUIController controller) : base(null)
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
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        UnityEngine.Debug.Log("WhisperChatHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Passes just the return code, so ResponseWhisperChat decides the UI for both success and
        // failure.
        _controller.ResponseWhisperChat(response.ReturnCode);
    }
}


//<아이템 관리>

//<이벤트 핸들러>
/// <summary>
/// 유저 중복 로그인 이벤트(9002)
/// </summary>
public class UserLoginDuplicatedEventHandler : PhotonEventHandler
{
    GameUIController _controller;
    public UserLoginDuplicatedEventHandler(GameUIController controller) : base(null)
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
    /// Defers to the base class's SubCode rather than supplying one of its own.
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
        // Events carry their payload under ParameterCode.EventBody rather than ParameterCode.Body,
        // so the parameter must be present before the controller is notified.
        var body = ClientCommon.Body.DeserializeRaw<SEBUserLoginDuplicatedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
        // EventLoginDuplicatedEvent takes no arguments, so the decoded body is not passed on.
        _controller.EventLoginDuplicatedEvent();
    }
}

#region Lunch
//이벤트 핸들러

public class UserVipLevelChangedHandler : PhotonEventHandler
{
    GameUIController _controller;

    public UserVipLevelChangedHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("SEBUserVipLevelChangedEventBody::OnHandleEvent : " + eventData.Code);
        // The controller is null-checked only in this handler, and the event body is decoded only
        // when one is attached.
        if (_controller != null)
        {
            var vipbody = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBUserVipLevelChangedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
        }
    }
}
#endregion Lunch
