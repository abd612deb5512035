/*
 * Handles the skill level-up reply in three ways. Success forwards the decoded body to
 * ResponseLevelUpSkill. Code 101 shows a centered, localized toast. Any other code is only logged.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class LevelUpSkillHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public LevelUpSkillHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("LevelUpSkillHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The body (parameter key 2) is decoded only on success, as a failure reply may carry none.
		ClientCommon.CommandBody.LevelUpSkillResponseBody levelUpSkillResponseBody = response.ReturnCode == 0 ? Body.DeserializeRaw<ClientCommon.CommandBody.LevelUpSkillResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]) : default(ClientCommon.CommandBody.LevelUpSkillResponseBody);
		// This repeats the check in the decode above. On failure the body stays at its default and
		// is never used.
		if (response.ReturnCode == 0)
		{
			_controller.ResponseLevelUpSkill(levelUpSkillResponseBody);
		}
		else if (response.ReturnCode == 101)
		{
			_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
		}
	}
}
