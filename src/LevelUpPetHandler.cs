/*
 * Decodes a successful pet level-up reply and hands it to GameUIController.ResponseLevelUpPet. A
 * failure code gets only the log line.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class LevelUpPetHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public LevelUpPetHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("LevelUpPetHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The body parameter is read only in this branch, so a failure reply's parameters are
		// never cast.
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.LevelUpPetResponseBody levelUpPetResponse = Body.DeserializeRaw<ClientCommon.CommandBody.LevelUpPetResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseLevelUpPet(levelUpPetResponse);
		}
	}
}
