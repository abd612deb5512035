/*
 * Acknowledges a looting battle setting request. Success calls ResponseLootingBattleSetting with
 * no payload, since no body is decoded, and failure gets only the log line.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class LootingBattleSettingHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public LootingBattleSettingHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("LootingBattleSettingHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == 0)
		{
			_controller.ResponseLootingBattleSetting();
		}
	}
}
