/*
 * Handles the reply to a request for tournament arena trial information, forwarding the
 * deserialized info body to the game UI controller on code 0. Unlike the other trial handlers, it
 * reports to GameUIController. Other codes are logged and ignored.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.CommandBody;

public class TournamentArenaTrialInfoHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public TournamentArenaTrialInfoHandler( GameUIController controller )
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
        Debug.Log( "TournamentArenaTrialInfoHandler::OnHandlerResponse : " + response.ReturnCode + ":" + response.DebugMessage );

        switch ( response.ReturnCode )
        {
            case 0:
                TournamentArenaTrialInfoResponseBody responseBody =
                    ClientCommon.Body.DeserializeRaw<TournamentArenaTrialInfoResponseBody>( (byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body] );

                _controller.ResponseTournamentArenaTrialInfo( responseBody );
                break;
            // Nonzero codes leave the UI untouched, and only the Debug.Log above records them.
            default:
                break;
        }
    }
}
