/*
 * Handles the reply to abandoning the tournament arena final and reports to a
 * TournamentArenaFinalController. Code 0 decodes the body and passes it to
 * ReceiveTournamentArenaFinalAbandon, and the empty else leaves failures with just the log line.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class TournamentArenaFinalAbandonHandler : PhotonOperationHandler
{
	private TournamentArenaFinalController _controller;
	public TournamentArenaFinalAbandonHandler(TournamentArenaFinalController controller)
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
		UnityEngine.Debug.Log("TournamentArenaFinalAbandonHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		if(response.ReturnCode == 0)
		{
			TournamentArenaFinalAbandonResponseBody body = Body.DeserializeRaw<TournamentArenaFinalAbandonResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ReceiveTournamentArenaFinalAbandon(body);
		}
		else
		{
			
		}
	}
}
