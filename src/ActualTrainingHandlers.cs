/*
 * Connects Photon traffic for actual training to ActualTrainingController. The enter and exit
 * operation handlers log every reply. Only on ReturnCode 0 do they deserialize the raw body bytes
 * and hand the result to the controller. The date change and exit event handlers read the event
 * body and skip it when their controller is not an ActualTrainingController. All four report Code
 * 0 and pass SubCode through from the base class.
 */
using UnityEngine;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

public class ActualTrainingDateChange : PhotonEventHandler
{
    public ActualTrainingDateChange(ActualTrainingController controller) : base( controller )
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

    /// <summary>
    /// Registered for EventSubCode.ActualTrainingDateChange; its body only refreshes the remaining
    /// time display.
    /// </summary>
    public override void OnHandleEvent(EventData eventData)
    {
        var controller = this.Controller as ActualTrainingController;
        if (controller != null)
        {
            var body = Body.DeserializeRaw<SEBActualTrainingDateChangeEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            controller.ReceiveActualTrainingDateChangeEvent(body);
        }
    }

    #endregion
}

public class ActualTrainingEnterHandler : PhotonOperationHandler
{
    public ActualTrainingEnterHandler(ActualTrainingController controller) : base(controller)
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
        Debug.Log("ActualTrainingEnterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Other return codes are only logged, so Config keeps its earlier turn and remaining time.
        if (response.ReturnCode == 0)
        {
            var controller = (this.Controller as ActualTrainingController);
            var body = Body.DeserializeRaw<ActualTrainingEnterResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            controller.ReceiveAcutalTrainingEnter(body);
        }
    }

    #endregion
}

public class ActualTrainingExitEventHandler : PhotonEventHandler
{
    public ActualTrainingExitEventHandler(ActualTrainingController controller) : base( controller )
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

    /// <summary>
    /// Handles an exit started by the server, which the controller follows by zeroing the remaining
    /// time and loading a scene.
    /// </summary>
    public override void OnHandleEvent(EventData eventData)
    {
        var controller = this.Controller as ActualTrainingController;
        if (controller != null)
        {
            var body = Body.DeserializeRaw<SEBActualTrainingExitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            controller.ReceiveActualTrainingExitEvent(body);
        }
    }

    #endregion
}

public class ActualTrainingExitHandler : PhotonOperationHandler
{
    public ActualTrainingExitHandler(ActualTrainingController controller) : base(controller)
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
        Debug.Log("ActualTrainingExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Handles the reply to SendActualTrainingExit; its body carries HP, turn, date, remaining
        // time and continent id.
        if (response.ReturnCode == 0)
        {
            var controller = (this.Controller as ActualTrainingController);
            var body = Body.DeserializeRaw<ActualTrainingExitResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            controller.ReceiveActualTrainingExit(body);
        }
    }

    #endregion
}
