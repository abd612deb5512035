using ClientCommon;

using ExitGames.Client.Photon;

public class AcquireConstellationStepHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AcquireConstellationStepHandler(GameUIController controller)
       : base(null)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        get { return (byte)OpCode.AcquireConstellationStep; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("AcquireConstellationStepHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Only successful step acquisitions reach the controller.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            CommandBody.AcquireConstellationStepResponseBody body = Body.DeserializeRaw<CommandBody.AcquireConstellationStepResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAcquireConstellationStep(body);
        }

    }
}
