/*
 * On Success only, decodes the raw Body parameter into an AbyssTowerSweepResponseBody and forwards
 * it to GameUIController.ResponseAbyssTowerSweep. Every response, successful or not, is first
 * written to the Unity log with its return code and debug message.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AbyssTowerSweepHandler : PhotonOperationHandler
{
    /// <summary>
    /// Supplied through the constructor and used only to deliver the decoded result.
    /// </summary>
    GameUIController _controller;

    public AbyssTowerSweepHandler(GameUIController controller)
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
        UnityEngine.Debug.Log("AbyssTowerSweepHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.AbyssTowerSweepResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AbyssTowerSweepResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAbyssTowerSweep(body);
        }
    }
}
