/*
 * Handles a server-pushed DungeonKingEventClearCountChanged event rather than a request reply.
 * When the controller reference is non-null, the handler deserializes the EventBody parameter into
 * a SEBDungeonKingEventClearCountChangedEventBody and passes it to
 * ReceiveDungeonKingEventClearCountChanged. Nothing is logged, and there is no return code to
 * check.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;

public class DungeonKingEventClearCountChangedEventHandler : PhotonEventHandler
{
    #region Private Variables
    private GameUIController _controller;
    #endregion

    #region Constructor
    public DungeonKingEventClearCountChangedEventHandler(GameUIController controller) : base()
    {
        this._controller = controller;
    }
    #endregion

    #region Public Properties
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    /// <summary>
    /// The override simply returns the base class value, so sub-code matching is whatever
    /// PhotonEventHandler defines.
    /// </summary>
    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }
    #endregion

    #region Public Functions
    public override void OnHandleEvent(EventData eventData)
    {
        GameUIController controller = this._controller;
        // If no controller was supplied, the event is dropped without reading its body.
        if (controller != null)
        {
            // Events carry their payload under EventBody, not under the Body key that the
            // operation replies use.
            SEBDungeonKingEventClearCountChangedEventBody responseBody = Body.DeserializeRaw<SEBDungeonKingEventClearCountChangedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            this._controller.ReceiveDungeonKingEventClearCountChanged(responseBody);
        }
    }
    #endregion
}
