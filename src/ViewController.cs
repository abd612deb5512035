/*
 * Sends operations through the PhotonEngine instance and routes what comes back to handlers
 * registered under short keys. The constructor registers the controller with PhotonEngine, which
 * then calls OnOperationResponse and OnEvent. Responses other than GenericCommand are ignored. For
 * the rest, the command name both removes the entry from Config.instance.ListSendedCommands and
 * selects a handler, while events are routed by their sub-code.
 */
using System;
using System.Collections.Generic;
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// 뷰의 컨트롤러: 서버로 오퍼레이션을 보내고, PhotonEngine이 넘겨준 응답과 이벤트를 그 안에 실린 이름으로
/// 등록된 핸들러에 나눠 준다. 응답은 명령 이름(ParameterCode.OperationSubCode), 이벤트는 이벤트 서브코드
/// (ParameterCode.EventSubCode)로 찾는다. 답이 온 명령은 Config.ListSendedCommands에서 뺀다.
/// </summary>
public class ViewController : IViewController
{
    private readonly View _controlledView;
    protected readonly byte _subOperationCode;

    /// <summary>
    /// 명령 이름((short)ClientCommandName) → 응답 핸들러
    /// </summary>
    public readonly Dictionary<short, PhotonOperationHandler> OperationHandlers = new Dictionary<short, PhotonOperationHandler>();

    /// <summary>
    /// 이벤트 서브코드((short)EventSubCode) → 이벤트 핸들러
    /// </summary>
    public readonly Dictionary<short, PhotonEventHandler> EventSubCodeHandlers = new Dictionary<short, PhotonEventHandler>();

    public ViewController(View controlledView, byte subOperationCode = 0)
    {
        _controlledView = controlledView;
        _subOperationCode = subOperationCode;

        // Registration happens in the constructor, so every instance receives engine callbacks.
        PhotonEngine.AddController(this);
    }

    public View ControlledView
    {
        get { return _controlledView; }
    }

    public bool IsConnected
    {
        // This is false when no engine exists, as well as when the peer is not connected.
        get { return PhotonEngine.Instance != null && PhotonEngine.Instance.State == PeerStateValue.Connected; }
    }

    public void AddEventSubCodeHandler(short subCode, PhotonEventHandler handler)
    {
        // Dictionary.Add throws if the sub-code is already registered.
        EventSubCodeHandlers.Add(subCode, handler);
    }

    public void SendOperation(OperationRequest request, bool sendReliable, byte channelId, bool encrypt)
    {
        // Without an engine the request is logged and dropped, not queued.
        if (PhotonEngine.Instance == null)
        {
            Debug.LogError("ViewController: no PhotonEngine, operation " + request.OperationCode + " not sent");
            return;
        }
        PhotonEngine.Instance.SendOp(request, sendReliable, channelId, encrypt);
    }

    public virtual void OnOperationResponse(OperationResponse response)
    {
        object name = null;
        PhotonOperationHandler handler;

        // A response with any other operation code returns here without being logged.
        if (response.OperationCode != (byte)OperationCode.GenericCommand)
            return;

        // 답이 온 명령은 보낸 명령 목록(GameUIController.SendGenericCommand가 넣는다)에서 뺀다.
        if (response.Parameters != null && response.Parameters.TryGetValue((byte)ParameterCode.OperationSubCode, out name) && name != null)
            Config.instance.ListSendedCommands.Remove(Convert.ToInt16(name));

        // The name is converted with Convert.ToInt16 to match the dictionary keys. A response that
        // has no name, or no handler for its name, is only logged, after its sent entry has
        // already been removed.
        if (name != null && OperationHandlers.TryGetValue(Convert.ToInt16(name), out handler))
        {
            handler.OnHandleResponse(response);
        }
        else
        {
            Debug.Log("ViewController: no handler for the response " + name + " (return code " + response.ReturnCode + ")");
        }
    }

    public virtual void OnEvent(EventData eventData)
    {
        object subCode = null;
        PhotonEventHandler handler;

        // An event without a sub-code parameter, or whose sub-code has no handler, is logged and
        // skipped.
        if (eventData.Parameters != null && eventData.Parameters.TryGetValue((byte)ParameterCode.EventSubCode, out subCode) && subCode != null
            && EventSubCodeHandlers.TryGetValue(Convert.ToInt16(subCode), out handler))
        {
            handler.OnHandleEvent(eventData);
        }
        else
        {
            Debug.Log("ViewController: no handler for the event " + subCode);
        }
    }
}
