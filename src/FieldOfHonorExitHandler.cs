/*
 * Turns a Photon operation reply into a call on the FieldOfHonorController. A successful reply has
 * its Body parameter decoded as a FieldOfHonorExitResponseBody and handed to
 * ResponseFieldOfHonorExit. Any other return code is only logged.
 */
using UnityEngine;
using ClientCommon;

public class FieldOfHonorExitHandler : PhotonOperationHandler
{
    /// <summary>
    /// Set once by the constructor, and read only when a reply succeeds.
    /// </summary>
    private FieldOfHonorController _controller;

    public FieldOfHonorExitHandler(FieldOfHonorController controller) : base()
    {
        _controller = controller;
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
        Debug.Log("FieldOfHonorExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // A failure code reaches the empty branch below, so the log line above is its only trace.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FieldOfHonorExitResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FieldOfHonorExitResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseFieldOfHonorExit(body);
        }
        else
        {
			
        }
    }
}
