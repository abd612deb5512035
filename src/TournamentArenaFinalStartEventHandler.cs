/*
 * Handles the server event that starts a tournament arena final. It unpacks the event body from
 * the EventBody parameter and tells the controller that the final has started. The controller goes
 * to the base class and is read back through Controller.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TournamentArenaFinalStartEventHandler : PhotonEventHandler
{
    public TournamentArenaFinalStartEventHandler( TournamentArenaFinalController controller )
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
    // SEBTournamentArenaFinalStartEventBody 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        // The as cast gives null when Controller is missing or of another type, and the null check
        // below then skips the whole event.
        TournamentArenaFinalController newController = this.Controller as TournamentArenaFinalController;

        Debug.Log( "SEBTournamentArenaFinalStartEventBody::OnHandleEvent : " + eventData.Code );

        if ( newController != null )
        {
            var body =
    ClientCommon.Body.DeserializeRaw
    <SEBTournamentArenaFinalStartEventBody>( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );

            newController.ReceiveTournamentArenaFinalStart();
        }
    }
}
