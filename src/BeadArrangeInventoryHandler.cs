/*
 * Handles the bead inventory arrange response. On return code 0 the body is deserialized and
 * passed to ResponseBeadArrangeInventory on the game UI controller. Every other code lands in the
 * empty else, which leaves the controller uncalled and the log line as the only trace.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class BeadArrangeInventoryHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public BeadArrangeInventoryHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BeadArrangeInventoryHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.BeadArrangeInventoryResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.BeadArrangeInventoryResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseBeadArrangeInventory(body);
        }
        else
        {

        }
	}
}
