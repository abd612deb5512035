/*
 * Logs every operation response. Only when it reports Success does it decode the Body bytes into
 * an AcquireConstellationStepResponseBody and hand it to
 * GameUIController.ResponseAcquireConstellationStep, and unlike AcquireConstellationHandler it
 * changes no daily-active counts.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AcquireConstellationStepHandler : PhotonOperationHandler 
{
    /// <summary>
    /// Set once by the constructor, and the handler keeps no other state.
    /// </summary>
    GameUIController _controller;
   
    public AcquireConstellationStepHandler(GameUIController controller)
       : base(null)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("AcquireConstellationStepHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.AcquireConstellationStepResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AcquireConstellationStepResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAcquireConstellationStep(body);
        }

    }
}
