/*
 * Handles the reply to a pet-dismount request. Every reply is logged with its code and debug
 * message, and only a Success reply is decoded and passed to ReceiveUnRidePet.
 */
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class UnRidePetHandler : PhotonOperationHandler
{
	private InGameController _controller;
	public UnRidePetHandler(InGameController controller) : base(controller)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return 0;}
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("UnRidePet::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Unlike the ride-pet reply, the operation code is not checked here, only the return code.
		if (response.ReturnCode == (short)ClientCommon.ReturnCode.Success )
		{
			UnRidePetResponseBody responseBody = ClientCommon.Body.DeserializeRaw<UnRidePetResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
			_controller.ReceiveUnRidePet(responseBody);
		}
		else
		{
		}
	}
}
