/*
 * Handles the reply to a revival request in the tournament arena final. On code 0 the body is
 * decoded as a TournamentArenaFinalRevivalResponseBody for ReceiveTournamentArenaFinalRevival, and
 * the empty else means a failed revival changes nothing beyond the log.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class TournamentArenaFinalRevivalHandler : PhotonOperationHandler
{
	private TournamentArenaFinalController _controller;
	public TournamentArenaFinalRevivalHandler(TournamentArenaFinalController controller)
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
		UnityEngine.Debug.Log("TournamentArenaFinalRevivalHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		if(response.ReturnCode == 0)
		{
			TournamentArenaFinalRevivalResponseBody body = Body.DeserializeRaw<TournamentArenaFinalRevivalResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ReceiveTournamentArenaFinalRevival(body);
		}
		else
		{
			
		}
	}
}
