/*
 * Handles the reply to a revival request inside a tournament arena trial. Code 0 deserializes the
 * revival response body and gives it to the trial controller, and any other code is logged and
 * dropped. The controller is held in a field here because the base class receives null.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.CommandBody;

public class TournamentArenaTrialRevivalHandler : PhotonOperationHandler
{
    private TournamentArenaTrialController _controller;

    public TournamentArenaTrialRevivalHandler( TournamentArenaTrialController controller )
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
        Debug.Log( "TournamentArenaTrialRevivalHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );

        switch ( response.ReturnCode )
        {
            case 0:
                TournamentArenaTrialRevivalResponseBody responseBody =
                    ClientCommon.Body.DeserializeRaw<TournamentArenaTrialRevivalResponseBody>( (byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body] );

                _controller.ReceiveTournamentArenaTrialRevival( responseBody );
                break;
            // No failure path calls the controller, so a refused revival produces only the log
            // line.
            default:
                break;
        }
    }
}
