/*
 * Handles the bead make step change response. Return code 0 deserializes the body and passes it to
 * ResponseBeadMakeStepChange on the game UI controller. Every other code goes to the empty else,
 * so the controller never hears about a failed step change.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class BeadMakeStepChangeHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public BeadMakeStepChangeHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BeadMakeStepChangeHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.BeadMakeStepChangeResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.BeadMakeStepChangeResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseBeadMakeStepChange(body);
        }
        else
        {

        }
	}
}
