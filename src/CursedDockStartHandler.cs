/*
 * Handles the reply to starting a cursed dock and works against the CursedDockController rather
 * than the game UI controller. On return code 0, with a controller present, it deserializes the
 * Body. It marks the main quest objective complete when the quest targets continent id -10, and
 * sets the teleport flag when GameConfig's AutoBattleBaseSetting is on.
 */
using System;
using ClientCommon;
using ClientCommon.CommandBody;

/// <summary>
/// 저주받은 부두 시작
/// </summary>
public class CursedDockStartHandler : PhotonOperationHandler 
{
	CursedDockController _controller;
	
	public CursedDockStartHandler(CursedDockController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log("CursedDockStartResponseBody :: " + response.ReturnCode + " :: " + response.DebugMessage);

		if(response.ReturnCode == 0){
			CursedDockController _controller = this._controller;
			
			//서버 기준 현재 시각
			TimeSpan timeDiffConfigAndRealtime = TimeSpan.FromSeconds((UnityEngine.Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup));
			DateTime serverNow = Config.instance.GameConfig.ServerTime + timeDiffConfigAndRealtime;
			
			if( _controller != null ) {
				
				CursedDockStartResponseBody response_body =  Body.DeserializeRaw<CursedDockStartResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
				
				// MainQuest is tested for null first, so characters without a main quest skip the
				// continent comparison instead of failing on it.
				if(Config.instance.SelectedPlayCharacter.MainQuest != null && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -10) {
					Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted = true;
				}
				
				if(Config.instance.GameConfig.AutoBattleBaseSetting)
				{
					Config.instance.SelectedPlayCharacter.IsTeleport = true;
				}
			}
		}
	}
}
