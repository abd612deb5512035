/*
 * Connects Photon replies and server events for the abyss tower to AbyssTowerController. The two
 * operation handlers log each reply and, only when ReturnCode is 0, read the byte array under
 * ParameterCode.Body, deserialize it into the matching response body and pass it on; other return
 * codes stop after the log. The three event handlers read ParameterCode.EventBody instead, and do
 * nothing when their controller is not an AbyssTowerController. Each handler reports Code 0 and
 * returns the base SubCode unchanged.
 */
using UnityEngine;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

public class AbyssTowerChallengeHandler : PhotonOperationHandler
{
    public AbyssTowerChallengeHandler(AbyssTowerController controller) : base(controller)
    {
    }

    #region Properties

    /// <summary>
    /// Fixed at 0; AbyssTowerController registers this handler under the AbyssTowerChallenge
    /// command name.
    /// </summary>
    public override byte Code
    {
        get { return 0; }
    }

    #endregion

    #region Functions

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("AbyssTowerChallengeHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == 0)
        {
            var controller = (this.Controller as AbyssTowerController);
            // The body parameter is raw bytes, so it must be cast to byte[] before DeserializeRaw
            // can build the response type from it.
            var body = Body.DeserializeRaw<AbyssTowerChallengeResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            controller.ReceiveAbyssTowerChallenge(body);
        }
    }

    #endregion
}

public class AbyssTowerClearEventHandler : PhotonEventHandler
{
    public AbyssTowerClearEventHandler(AbyssTowerController controller) : base( controller )
    {

    }

    #region Properties

    public override byte Code
    {
        get { return 0; }
    }

    /// <summary>
    /// Passes the base value through; the controller registers this handler under
    /// EventSubCode.AbyssTowerClear.
    /// </summary>
    public override int? SubCode
    {
        get { return base.SubCode; }
    }

    #endregion

    #region Functions

    public override void OnHandleEvent(EventData eventData)
    {
        var controller = this.Controller as AbyssTowerController;
        // The as-cast gives null for any other controller type, and then the event is dropped
        // without reading its body.
        if (controller != null)
        {
            var body = Body.DeserializeRaw<SEBAbyssTowerClearEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            controller.ReceiveAbyssTowerClearEvent(body);
        }

    }

    #endregion
}

public class AbyssTowerExitHandler : PhotonOperationHandler
{
    public AbyssTowerExitHandler(AbyssTowerController controller) : base(controller)
    {
    }

    #region Properties

    public override byte Code
    {
        get { return 0; }
    }

    #endregion

    #region Functions

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("AbyssTowerExit::OnHandleResponse : " +response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == 0)
        {
            var controller = (this.Controller as AbyssTowerController);
            // Unpacked the same way as the challenge reply; this body carries the HP and continent
            // id the controller uses to leave the tower.
            var body = Body.DeserializeRaw<AbyssTowerExitResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            controller.ReceiveAbyssTowerExit(body);
        }
    }

    #endregion
}

public class AbyssTowerFailEventHandler : PhotonEventHandler
{
    public AbyssTowerFailEventHandler(AbyssTowerController controller) : base( controller )
    {

    }

    #region Properties

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return base.SubCode; }
    }

    #endregion

    #region Functions

    public override void OnHandleEvent(EventData eventData)
    {
        var controller = this.Controller as AbyssTowerController;
        if (controller != null)
        {
            var body = Body.DeserializeRaw<SEBAbyssTowerFailEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            controller.ReceiveAbyssTowerFailEvent(body);
        }
    }

    #endregion
}

public class AbyssTowerStartEventHandler : PhotonEventHandler
{
    public AbyssTowerStartEventHandler(AbyssTowerController controller) : base( controller )
    {

    }

    #region Properties

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return base.SubCode; }
    }

    #endregion

    #region Functions

    public override void OnHandleEvent(EventData eventData)
    {
        var controller = this.Controller as AbyssTowerController;
        if (controller != null)
        {
            // The start body carries the monster array that the controller spawns and counts.
            var body = Body.DeserializeRaw<SEBAbyssTowerStartEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            controller.ReceiveAbyssTowerStartEvent(body);
        }
    }

    #endregion
}
