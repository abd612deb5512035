/*
 * Handles a server event whose body is a SEBHeroAdvanceQuestClearCountChangedEventBody. It logs
 * the event code, then, when a controller is attached, deserializes the EventBody parameter and
 * passes it to ResponseHeroAdvanceQuestClearCountChanged.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.ServerEventBody;
using ClientCommon;

public class HeroAdvanceQuestClearCountChangedHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public HeroAdvanceQuestClearCountChangedHandler (GameUIController controller) : base (null)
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
        // This log line comes before the controller check, so it is written even when the event is
        // then dropped.
        Debug.Log("SEBHeroAdvanceQuestClearCountChangedEventBody::OnHandleEvent : " + eventData.Code);

        if (this._controller != null)
        {
            SEBHeroAdvanceQuestClearCountChangedEventBody event_body
                = Body.DeserializeRaw<SEBHeroAdvanceQuestClearCountChangedEventBody> ((byte[])eventData.Parameters [
                        (byte)ParameterCode.EventBody]);

            this._controller.ResponseHeroAdvanceQuestClearCountChanged(event_body);
        }
    }
}   
