/*
 * Handles the bead make-dozen response. On return code 0 the deserialized body goes to
 * ResponseBeadMakeDozen on the game UI controller. Other codes are logged and ignored, so the UI
 * never receives a failed result from this handler.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class BeadMakeDozenHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public BeadMakeDozenHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BeadMakeDozenHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.BeadMakeDozenResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.BeadMakeDozenResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseBeadMakeDozen(body);
        }
        else
        {

        }
	}
}
