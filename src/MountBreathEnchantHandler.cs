/*
 * Decodes a successful mount breath enchant reply and passes it to
 * GameUIController.ResponseMountBreathEnchant. Non-zero codes get only the log line.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class MountBreathEnchantHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public MountBreathEnchantHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("MountBreathEnchantHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The body is read only on success, so the controller is never called for a failure.
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.MountBreathEnchantResponseBody mountBreathEnchantResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.MountBreathEnchantResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseMountBreathEnchant(mountBreathEnchantResponseBody);
		}
	}
}
