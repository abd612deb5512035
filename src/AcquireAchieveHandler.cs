/*
 * Decodes the Body parameter of each operation response before looking at the return code. It then
 * passes the AcquireAchieveResponseBody to GameUIController.ResponseAcquireAchieve only when the
 * code is Success, and other codes are only logged.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AcquireAchieveHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AcquireAchieveHandler(GameUIController controller)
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
        UnityEngine.Debug.Log("AcquireAchieveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Deserialization runs for every return code, so the Body parameter is read even for
        // non-success responses.
        ClientCommon.CommandBody.AcquireAchieveResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AcquireAchieveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            this._controller.ResponseAcquireAchieve(body);
        }
    }
}
