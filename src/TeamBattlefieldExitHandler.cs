/*
 * Handles the reply to leaving a team battlefield. On code 0 the body is decoded and passed to
 * ResponseTeamBattlefieldExit, and on failure a switch matches code 101 only to break, so the log
 * line is the sole effect.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;


public class TeamBattlefieldExitHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public TeamBattlefieldExitHandler(GameUIController controller)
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
		UnityEngine.Debug.Log("TeamBattlefieldExitHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		if(response.ReturnCode == 0)
		{
			TeamBattlefieldExitResponseBody body = Body.DeserializeRaw<TeamBattlefieldExitResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseTeamBattlefieldExit(body);
		}
		else
		{		
			switch(response.ReturnCode)
			{
			case 101:
				break;
			}
		}
	}
}
