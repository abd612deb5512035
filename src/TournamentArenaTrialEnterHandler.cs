/*
 * Handles the reply to a request to enter a tournament arena trial. Success passes the
 * deserialized enter body to the trial controller. Every failure sends the controller back to the
 * previous scene, and code 102 first marks the selected play character's arena as full.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.CommandBody;

public class TournamentArenaTrialEnterHandler : PhotonOperationHandler
{
    private TournamentArenaTrialController _controller;

    public TournamentArenaTrialEnterHandler( TournamentArenaTrialController controller )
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
        Debug.Log( "TournamentArenaTrialEnterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );

        switch ( response.ReturnCode )
        {
            case 0:             // 정상 입장
                TournamentArenaTrialEnterResponseBody responseBody =
                    ClientCommon.Body.DeserializeRaw<TournamentArenaTrialEnterResponseBody>( (byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body] );

                _controller.ReceiveTournamentArenaTrialEnter( responseBody );
                break;
            default:
                // 102 is the only failure code given extra handling, and the flag on the selected
                // play character in Config is set before the scene is left.
                if ( response.ReturnCode == 102 )
                {
                    Config.instance.SelectedPlayCharacter.IsArenaMemberCountFull = true;
                }

                // Reached for every nonzero code, including 102, so a failed entry always leaves
                // the trial scene.
                _controller.MovePrevScene();
                break;
        }
    }
}
