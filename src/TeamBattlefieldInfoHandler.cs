/*
 * Handles the reply that carries team battlefield info. Only code 0 decodes the body and passes it
 * to ResponseTeamBattlefieldInfo, and the empty else leaves any other code with just the log line.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class TeamBattlefieldInfoHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public TeamBattlefieldInfoHandler(GameUIController controller)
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
		UnityEngine.Debug.Log("TeamBattlefieldInfoHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		
		if(response.ReturnCode == 0)
		{
			TeamBattlefieldInfoResponseBody body = Body.DeserializeRaw<TeamBattlefieldInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseTeamBattlefieldInfo(body);
		}
		else
		{

		}
	}
}
