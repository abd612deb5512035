/*
 * Decodes a successful mount breath evolve reply and passes it to
 * GameUIController.ResponseMountBreathEvolve. Failure codes are only logged.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class MountBreathEvolveHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public MountBreathEvolveHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("MountBreathEvolveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The body is read only on success, so the controller is never called for a failure.
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.MountBreathEvolveResponseBody mountBreathEvolveResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.MountBreathEvolveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseMountBreathEvolve(mountBreathEvolveResponseBody);
		}
	}
}
