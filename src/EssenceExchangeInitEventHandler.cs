/*
 * Handles a server-pushed EssenceExchangeInit event. When a controller is present, the handler
 * deserializes the EventBody parameter into a SEBEssenceExchangeInitEventBody and passes it to
 * UpdateEssenceExchangeInit. There is no return code or logging, and the SubCode override defers
 * to the base class.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;

public class EssenceExchangeInitEventHandler : PhotonEventHandler
{
    #region Private Variables
    private GameUIController _controller;
    #endregion

    #region Constructor
    public EssenceExchangeInitEventHandler(GameUIController controller) : base()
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
    public override int? SubCode
    {
        get
        {
            // Returns the base value unchanged, so this handler does not set its own sub-code.
            return base.SubCode;
        }
    }
    #endregion

    #region Public Functions
    public override void OnHandleEvent(EventData eventData)
    {
        GameUIController controller = this._controller;
        // With no controller, the event is ignored and its body is never deserialized.
        if (controller != null)
        {
            // Events use the EventBody key rather than the Body key of operation replies.
            SEBEssenceExchangeInitEventBody responseBody = Body.DeserializeRaw<SEBEssenceExchangeInitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            this._controller.UpdateEssenceExchangeInit(responseBody);
        }
    }
    #endregion
}
