/*
 * Handles the server event reporting that a tournament arena trial is complete: it deserializes
 * the event body and hands it to the trial controller. The controller is stored by the base class
 * and recovered through Controller with an as cast.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TournamentArenaTrialCompleteEventHandler : PhotonEventHandler
{
    public TournamentArenaTrialCompleteEventHandler( TournamentArenaTrialController controller )
        : base( controller )
    {
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return base.SubCode; }
    }

    //-----------------------------
    // SEBTournamentArenaTrialCompleteEventBody 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        // If Controller is null or not a TournamentArenaTrialController, the cast yields null and
        // the event is dropped without being deserialized.
        TournamentArenaTrialController newController = this.Controller as TournamentArenaTrialController;

        Debug.Log( "SEBTournamentArenaTrialCompleteEventBody::OnHandleEvent : " + eventData.Code );
        
        if ( newController != null )
        {
            var body =
    ClientCommon.Body.DeserializeRaw
    <SEBTournamentArenaTrialCompleteEventBody>( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );

            newController.ReceiveTournamentArenaTrialComplete( body );
        }
    }
}
