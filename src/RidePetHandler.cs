using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Handles the server reply to a ride-pet request; both success and failure are passed to the
/// controller so it can settle its ride state either way.
/// </summary>
public class RidePetHandler : PhotonOperationHandler
{
	private InGameController _controller;
	public RidePetHandler(InGameController controller) : base(controller)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return (byte)OperationCode.Objective;}
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("RidePetHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Success needs both the operation code to match and a success return code; anything else,
		// including a mismatched code, goes to the error path.
		if ((short)OperationCode.Objective == response.OperationCode && response.ReturnCode == (short)ReturnCode.Success )
		{
			RidePetResponseBody responseBody = Body.DeserializeRaw<RidePetResponseBody>((byte[])response.Parameters[(byte)ClientCommon.Parameter.ResponseBody]);
			_controller.ReceiveRidePet(responseBody);
		} 
		else
		{
			_controller.ReceiveRidePetError(response.ReturnCode);
		}
	}
}
