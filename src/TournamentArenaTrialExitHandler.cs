/*
 * Handles the reply to a request to exit a tournament arena trial. On code 0 the exit response
 * body is deserialized and forwarded to the trial controller, and all other codes are only written
 * to the log. The controller comes from the constructor rather than the base class.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.CommandBody;

public class TournamentArenaTrialExitHandler : PhotonOperationHandler
{
    private TournamentArenaTrialController _controller;

    public TournamentArenaTrialExitHandler( TournamentArenaTrialController controller )
        : base( null )
    {
        _controller = controller;
    }
    
    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse( ExitGames.Client.Photon.OperationResponse response )
    {
        Debug.Log( "TournamentArenaTrialExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
        
        switch ( response.ReturnCode )
        {
            case 0:
                TournamentArenaTrialExitResponseBody responseBody =
                    ClientCommon.Body.DeserializeRaw<TournamentArenaTrialExitResponseBody>( (byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body] );

                _controller.ReceiveTournamentArenaTrialExit( responseBody );
                break;
            // Failures reach no controller method, so the trial controller gets no exit callback
            // on error.
            default:
                break;
        }
    }
}
