/*
 * Handles a server event carrying a SEBHeroGuildJoinedEventBody. It logs the event code, then,
 * only if a controller is attached, deserializes the EventBody parameter and passes the result to
 * ResponseHeroGuildJoinedEvent.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.ServerEventBody;
using ClientCommon;

public class HeroGuildJoinedEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public HeroGuildJoinedEventHandler (GameUIController controller) : base (null)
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
        Debug.Log("SEBHeroGuildJoinedEventBody::OnHandleEvent : " + eventData.Code);

        // Skips deserialization entirely when no controller is set.
        if (this._controller != null)
        {
            SEBHeroGuildJoinedEventBody event_body
                = Body.DeserializeRaw<SEBHeroGuildJoinedEventBody> ((byte[])eventData.Parameters [
                        (byte)ParameterCode.EventBody]);

            this._controller.ResponseHeroGuildJoinedEvent(event_body);
        }
    }
}   
