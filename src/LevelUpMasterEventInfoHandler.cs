/*
 * Decodes a successful level-up master event info reply and passes it to
 * GameUIController.ReceiveLevelUpMasterEventInfo.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class LevelUpMasterEventInfoHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public LevelUpMasterEventInfoHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("LevelUpMasterEventInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Non-zero return codes get only the log line above: no toast, and no controller call.
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.LevelUpMasterEventInfoResponseBody levelUpMasterEventInfoResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.LevelUpMasterEventInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ReceiveLevelUpMasterEventInfo(levelUpMasterEventInfoResponseBody);
		}
	}
}
