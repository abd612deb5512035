using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Handles the reply to this client's dismount request.
/// </summary>
public class UnRidePetHandler : PhotonOperationHandler
{
	private InGameController _controller;
	public UnRidePetHandler(InGameController controller) : base(controller)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return (byte)OperationCode.Objective;}
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("UnRidePet::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Only success reaches the controller; failures are logged above and otherwise ignored, so
		// the client keeps its current mount state.
		if (response.ReturnCode == (short)ReturnCode.Success )
		{
			UnRidePetResponseBody responseBody = Body.DeserializeRaw<UnRidePetResponseBody>((byte[])response.Parameters[(byte)ClientCommon.Parameter.ResponseBody]);
			_controller.ReceiveUnRidePet(responseBody);
		}
		else
		{
		}
	}
}
