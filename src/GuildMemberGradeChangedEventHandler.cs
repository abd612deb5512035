/*
 * Handles one server event by turning the raw EventBody parameter into a
 * SEBGuildMemberGradeChangedEventBody and passing it to the controller's
 * ResponseGuildMemberGradeChangedEvent.
 */
using ExitGames.Client.Photon;
using ClientCommon.ServerEventBody;
using ClientCommon;

public class GuildMemberGradeChangedEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public GuildMemberGradeChangedEventHandler (GameUIController controller) : base (null)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// Passes the base class's sub-code through unchanged.
    /// </summary>
    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }

    public override void OnHandleEvent (EventData eventData)
    {
        // If no controller is attached, the event is dropped before any deserialization happens.
        if (this._controller != null) {
            SEBGuildMemberGradeChangedEventBody event_body
                = Body.DeserializeRaw<SEBGuildMemberGradeChangedEventBody> ((byte[])eventData.Parameters [
                    (byte)ParameterCode.EventBody]);

            this._controller.ResponseGuildMemberGradeChangedEvent (event_body);
        }
    }
}
