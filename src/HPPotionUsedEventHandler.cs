/*
 * Handles a server event by deserializing the EventBody parameter into a SEBHPPotionUsedEventBody
 * and passing it to the controller's EventHPPotionUsed.
 */
using ExitGames.Client.Photon;
using ClientCommon.ServerEventBody;
using ClientCommon;

public class HPPotionUsedEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public HPPotionUsedEventHandler (GameUIController controller) : base (null)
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

    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }

    /// <summary>
    /// The controller must already be set when an event arrives, because this method calls it
    /// directly.
    /// </summary>
    public override void OnHandleEvent (EventData eventData)
    {
        SEBHPPotionUsedEventBody hpPotionUsedBody 
            = Body.DeserializeRaw<SEBHPPotionUsedEventBody> ((byte[])eventData.Parameters [
                    (byte)ParameterCode.EventBody]);

        this._controller.EventHPPotionUsed (hpPotionUsedBody);

    }
}
