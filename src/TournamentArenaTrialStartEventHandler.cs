/*
 * Handles the server event that starts a tournament arena trial round. Before notifying the trial
 * controller, it increments the play count kept on Config.instance.TournamentArenaTrial, so the
 * count is already updated when the controller's start handling runs.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class TournamentArenaTrialStartEventHandler : PhotonEventHandler
{
    public TournamentArenaTrialStartEventHandler( TournamentArenaTrialController controller )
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
    // SEBTournamentArenaTrialStartEventBody 이벤트
    //-----------------------------
    public override void OnHandleEvent( EventData eventData )
    {
        TournamentArenaTrialController newController = this.Controller as TournamentArenaTrialController;

        Debug.Log( "SEBTournamentArenaTrialStartEventBody::OnHandleEvent : " + eventData.Code );

        if ( newController != null )
        {
            var body =
    ClientCommon.Body.DeserializeRaw
    <SEBTournamentArenaTrialStartEventBody>( (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody] );

            // Runs only when the controller cast succeeds, so an event arriving without a trial
            // controller leaves the play count unchanged. Each handled start adds exactly one.
            Config.instance.TournamentArenaTrial.PlayCount++;

            newController.ReceiveTournamentArenaTrialStart();
        }
    }
}
