/*
 * Handles the server event announcing that a trial member's points changed. It deserializes the
 * event body and hands it to the tournament arena trial controller, which the base class holds and
 * which is recovered through Controller.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TournamentArenaTrialMemberPointChangedEventHandler : PhotonEventHandler
{
    public TournamentArenaTrialMemberPointChangedEventHandler( TournamentArenaTrialController controller )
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
    // SEBTournamentArenaTrialMemberPointChangedEventBody 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        // A failed cast leaves newController null, and the event is then skipped entirely, body
        // included.
        TournamentArenaTrialController newController = this.Controller as TournamentArenaTrialController;

        Debug.Log( "SEBTournamentArenaTrialMemberPointChangedEventBody::OnHandleEvent : " + eventData.Code );

        if ( newController != null )
        {
            // The EventBody entry is cast to byte[], and the cast throws if that entry holds any
            // other type.
            var body =
    ClientCommon.Body.DeserializeRaw
    <SEBTournamentArenaTrialMemberPointChangedEventBody>( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );

            newController.ReceiveTournamentArenaTrialMemberPointChanged( body );
        }
    }
}
