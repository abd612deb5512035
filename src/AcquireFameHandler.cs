/*
 * Logs each operation response. On Success, it decodes the Body parameter into an
 * AcquireFameResponseBody for GameUIController.ResponseAcquireFame, and failure codes produce no
 * controller call or message.
 */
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
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("AcquireFameHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // The Body parameter must hold a byte array, since it is cast to byte[] before
            // DeserializeRaw rebuilds the typed body.
            ClientCommon.CommandBody.AcquireFameResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AcquireFameResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAcquireFame(body);
        }
    }
}
