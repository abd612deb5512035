using ClientCommon;

using ExitGames.Client.Photon;

public class AcquireFameHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AcquireFameHandler(GameUIController controller)
       : base(null)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        get { return (byte)OpCode.AcquireFame; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("AcquireFameHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // Fame is forwarded only on success, and failures are logged.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            CommandBody.AcquireFameResponseBody body = Body.DeserializeRaw<CommandBody.AcquireFameResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAcquireFame(body);
        }
    }
}
