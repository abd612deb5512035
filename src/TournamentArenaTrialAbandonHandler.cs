/*
 * Handles the server's reply to a request to abandon a tournament arena trial. On return code 0 it
 * deserializes the abandon response body from the Body parameter and passes it to the trial
 * controller. Any other code is only logged, so the controller hears nothing on failure.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.CommandBody;

public class TournamentArenaTrialAbandonHandler : PhotonOperationHandler
{
    private TournamentArenaTrialController _controller;

    public TournamentArenaTrialAbandonHandler( TournamentArenaTrialController controller )
        : base( null )
    {
        // The base gets null, so this field is the only route back to the controller.
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse( ExitGames.Client.Photon.OperationResponse response )
    {
        Debug.Log( "TournamentArenaTrialAbandonHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );

        switch ( response.ReturnCode )
        {
            case 0:
                TournamentArenaTrialAbandonResponseBody responseBody =
                    ClientCommon.Body.DeserializeRaw<TournamentArenaTrialAbandonResponseBody>( (byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body] );

                _controller.ReceiveTournamentArenaTrialAbandon( responseBody );
                break;
            default:
                break;
        }
    }
}
