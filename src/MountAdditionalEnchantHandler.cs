/*
 * Decodes a successful mount additional enchant reply and passes it to
 * GameUIController.ResponseMountAdditionalEnchant. Failure codes are only logged.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class MountAdditionalEnchantHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public MountAdditionalEnchantHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("MountAdditionalEnchantHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The body is cast only when the code is zero, so failure replies may come without it.
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.MountAdditionalEnchantResponseBody mountEnchantResponse = Body.DeserializeRaw<ClientCommon.CommandBody.MountAdditionalEnchantResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseMountAdditionalEnchant(mountEnchantResponse);
		}
	}
}
