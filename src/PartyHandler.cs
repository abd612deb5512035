/*
 * Turns server replies to party operations, plus one pushed party-settings event, into calls on a
 * shared GameUIController. Each class stores the controller passed to its constructor and hands
 * null to its base class. A reply handler logs the return code and debug message. On return code 0
 * it decodes the byte array stored under ParameterCode.Body into the matching ClientCommon body
 * type and passes it to a controller Response method. Some non-zero codes become PartyException
 * calls with a number, and the rest end after the log line. The event handler reads
 * ParameterCode.EventBody instead and has no return code to check.
 */
using ClientCommon;

public class PartyMyPartyHandler : PhotonOperationHandler
{
    /// <summary>
    /// Receives every decoded result and error number from this handler; it is set once in the
    /// constructor and never reassigned.
    /// </summary>
    private GameUIController _controller;
    public PartyMyPartyHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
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
        UnityEngine.Debug.Log("PartyMyPartyHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // Non-zero codes are screened first, and only 0x65 leads anywhere, to PartyException(2);
        // any other failure code ends after the log line above.
        if (response.ReturnCode != 0)
        {
            if (response.ReturnCode == 0x65)
            {
                _controller.PartyException(2);
            }
        }
        else
        {
            // Reached only when ReturnCode is 0, so a body is decoded only for a successful reply.
            ClientCommon.CommandBody.PartyMyPartyResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PartyMyPartyResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseMyParty(body);
        }
    }
}

public class PartyRejectHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PartyRejectHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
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
        UnityEngine.Debug.Log("GameUIController::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // Each handled code maps to one outcome: 0 to ResponsePartyReject with no body to decode,
        // 0x65 to PartyException(2), 0x66 to 6 and 0x67 to 10. Codes outside these four do nothing
        // past the log.
        if (response.ReturnCode == 0)
        {
            _controller.ResponsePartyReject();
        }
        else if (response.ReturnCode == 0x65)
        {
            _controller.PartyException(2);
        }
        else if (response.ReturnCode == 0x66)
        {
            _controller.PartyException(6);
        }
        else if (response.ReturnCode == 0x67)
        {
            _controller.PartyException(10);
        }
    }
}

public class PartySettingChangeHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PartySettingChangeHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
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
        UnityEngine.Debug.Log("PartySettingChangeHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // Only 0x65 and 0x66 get their own branches here, with the same PartyException numbers 2
        // and 6 that PartyRejectHandler uses. Every other return code, 0 or not, goes to the else
        // branch and is decoded as a settings-change body.
        if (response.ReturnCode == 0x65)
        {
            _controller.PartyException(2);
        }
        else if (response.ReturnCode == 0x66)
        {
            _controller.PartyException(6);
        }
        else
        {
            ClientCommon.CommandBody.PartySettingsChangeResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PartySettingsChangeResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponsePartySettingsChange(body);
        }
    }
}

public class PartySettingsChangeEventHandler : PhotonEventHandler
{
    private GameUIController _controller;
    public PartySettingsChangeEventHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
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
        UnityEngine.Debug.Log("AchieveAccomplishedEventHandler::OnHandleEvent : " + eventData.Code);
        // An event carries no return code, so the body under ParameterCode.EventBody is decoded on
        // every call and forwarded straight to EventPartySettingsChange.
        ClientCommon.ServerEventBody.SEBPartySettingsChangeEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBPartySettingsChangeEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
        _controller.EventPartySettingsChange(body);
    }
}

public class PartySurroundingPartyListHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PartySurroundingPartyListHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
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
        UnityEngine.Debug.Log("PartySurroundingPartyListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // A failed reply is only logged, so the controller gets no call and no party list on
        // error.
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PartySurroundingPartyListResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PartySurroundingPartyListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponsePartySurroundingPartyList(body);
        }
    }
}

public class PartySurroundingUserListHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PartySurroundingUserListHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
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
        UnityEngine.Debug.Log("PartySurroundingUserListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // As with the party list, a non-zero code skips both the decode and the controller call.
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PartySurroundingUserListResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PartySurroundingUserListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponsePartySurroundingUserList(body);
        }
    }
}
