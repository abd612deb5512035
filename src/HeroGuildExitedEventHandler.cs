/*
 * Handles a server event that carries a SEBHeroGuildExitedEventBody. It logs the event code. If a
 * controller is attached, it deserializes the EventBody bytes and forwards the result to
 * ResponseHeroGuildExitedEvent.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.ServerEventBody;
using ClientCommon;

public class HeroGuildExitedEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public HeroGuildExitedEventHandler (GameUIController controller) : base (null)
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
    
    public override void OnHandleEvent (EventData eventData)
    {
        Debug.Log("SEBHeroGuildExitedEventBody::OnHandleEvent : " + eventData.Code);

        // With no controller, the event is logged but not deserialized.
        if (this._controller != null)
        {
            SEBHeroGuildExitedEventBody event_body
                = Body.DeserializeRaw<SEBHeroGuildExitedEventBody> ((byte[])eventData.Parameters [
                        (byte)ParameterCode.EventBody]);

            this._controller.ResponseHeroGuildExitedEvent(event_body);
        }
    }
}   
