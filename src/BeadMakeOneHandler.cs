/*
 * Handles the bead make-one response. On return code 0 the body is deserialized and passed to
 * ResponseBeadMakeOne on the game UI controller. Any other code stops after the log line with no
 * controller call.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class BeadMakeOneHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public BeadMakeOneHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BeadMakeOneHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.BeadMakeOneResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.BeadMakeOneResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseBeadMakeOne(body);
        }
        else
        {

        }
	}
}
