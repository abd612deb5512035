/*
 * Handles the reply to leaving the tournament arena final. Only code 0 decodes the body and
 * reaches ReceiveTournamentArenaFinalExit on the TournamentArenaFinalController kept in
 * _controller, and other codes are just logged.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class TournamentArenaFinalExitHandler : PhotonOperationHandler
{
	private TournamentArenaFinalController _controller;
	public TournamentArenaFinalExitHandler(TournamentArenaFinalController controller)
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
		UnityEngine.Debug.Log("TournamentArenaFinalExitHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		if(response.ReturnCode == 0)
		{
			TournamentArenaFinalExitResponseBody body = Body.DeserializeRaw<TournamentArenaFinalExitResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ReceiveTournamentArenaFinalExit(body);
		}
		else
		{
			
		}
	}
}
