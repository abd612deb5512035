/*
 * Routes a party drop-object acquisition event to the game UI controller rather than the in-game
 * controller. The raw event body is deserialized, and the whole body is passed to the UI.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class PartyDropObjectAcquiredEventHandler : PhotonEventHandler
{
    /// <summary>
    /// This is the only controller the handler uses, because the base class receives null.
    /// </summary>
    GameUIController _controller;

    /// <summary>
    /// Passing null to the base means this.Controller is not used. The null check in OnHandleEvent
    /// therefore tests this field instead.
    /// </summary>
    public PartyDropObjectAcquiredEventHandler(GameUIController controller):
        base(null)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return base.SubCode; }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        // With a null GameUIController, the event is ignored and the body is not read.
        if (_controller != null)
        {
            SEBPartyDropObjectAcquiredEventBody parameter = Body.DeserializeRaw<SEBPartyDropObjectAcquiredEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            _controller.ReceivePartyDropObjectAcquiredEvent(parameter);
        }
    }
}
