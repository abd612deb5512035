/*
 * Handles the reply to entering the tournament arena final. On code 0 the body is decoded as a
 * TournamentArenaFinalEnterResponseBody and given to ReceiveTournamentArenaFinalEnter, and an
 * empty else leaves every failure with only the log line.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class TournamentArenaFinalEnterHandler : PhotonOperationHandler
{
	private TournamentArenaFinalController _controller;
	public TournamentArenaFinalEnterHandler(TournamentArenaFinalController controller)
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
		UnityEngine.Debug.Log("TournamentArenaFinalEnterHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		if(response.ReturnCode == 0)
		{
			TournamentArenaFinalEnterResponseBody body = Body.DeserializeRaw<TournamentArenaFinalEnterResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ReceiveTournamentArenaFinalEnter(body);
		}
		else
		{
			
		}
	}
}
