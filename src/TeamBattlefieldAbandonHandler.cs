/*
 * Handles the reply to abandoning a team battlefield. On code 0 the decoded body goes to
 * ResponseTeamBattlefieldAbandon, while codes 101, 102 and 103 reach a switch whose cases all just
 * break, so failures change nothing beyond the log.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class TeamBattlefieldAbandonHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public TeamBattlefieldAbandonHandler(GameUIController controller)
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
		UnityEngine.Debug.Log("TeamBattlefieldAbandonHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		if(response.ReturnCode == 0)
		{
			TeamBattlefieldAbandonResponseBody body = Body.DeserializeRaw<TeamBattlefieldAbandonResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseTeamBattlefieldAbandon(body);
		}
		else
		{
			switch(response.ReturnCode)
			{
			case 101:
				break;
			case 102:
				break;
			case 103:
				break;
			}
		}
	}
}
