/*
 * Turns an arena statue change event into a TownController call. The raw body bytes stored under
 * the event-body parameter are deserialized and passed to ReceiveArenaStatueChange.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

/// <summary>
/// Handle <see cref="Code.InGame.ARENA_STATUE_CHANGED_EVENT"/>
/// </summary>
public class ArenaStatueChangeEventHandler : PhotonEventHandler
{
    public ArenaStatueChangeEventHandler( TownController controller )
        : base( controller )
    {
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }

    public override void OnHandleEvent( EventData eventData )
    {
        // The cast gives null when this handler's controller is not a TownController, and the
        // event is then dropped without being deserialized.
        var controller = this.Controller as TownController;
        if( controller != null )
        {
            var body = Body.DeserializeRaw<SEBArenaStatueChangeEventBody>( ( byte[] )eventData.Parameters[ ( byte )ParameterCode.EventBody ] );
            controller.ReceiveArenaStatueChange( body );
        }
    }
}
