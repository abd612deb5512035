/*
 * Handles the reply to entering a team battlefield. On code 0 the body goes to
 * ResponseTeamBattlefieldEnter, and if AutoBattleBaseSetting is on, the selected play character
 * gets IsTeleport set. Any failure sends the controller back to the previous scene.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class TeamBattlefieldEnterHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public TeamBattlefieldEnterHandler(GameUIController controller)
		:base(null)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return 0; }
	}
		
	
	public override void OnHandleResponse(OperationResponse response)
	{
		UnityEngine.Debug.Log("TeamBattlefieldEnterHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		if(response.ReturnCode == 0)
		{
			TeamBattlefieldEnterResponseBody body = Body.DeserializeRaw<TeamBattlefieldEnterResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseTeamBattlefieldEnter(body);
			// The flag is set only after the controller has handled the entry, so that call still
			// sees IsTeleport in its earlier state.
			if(Config.instance.GameConfig.AutoBattleBaseSetting)
			{
				Config.instance.SelectedPlayCharacter.IsTeleport = true;
			}
		}
		else	// return to previous scene 
		{
			// The scene change runs for every failure code before the switch, whose cases only
			// break.
			_controller.MovePrevScene();	
			switch(response.ReturnCode)
			{
			case 101:
				break;
			case 102:
				break;
			case 103:
				break;
			case 104:
				break;
			}
		}
	}
}
