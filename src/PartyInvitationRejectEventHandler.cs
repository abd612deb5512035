/*
 * Forwards an invitation reject event to GameUIController, but only while the
 * PartyInvitationPopupDisplayed flag in GameConfig is set.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class PartyInvitationRejectEventHandler : PhotonEventHandler
{
	private GameUIController _controller;

	public PartyInvitationRejectEventHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	public override byte Code { get { return 0; } }
    public override int? SubCode
    {
        get { return base.SubCode; }
    }
	public override void OnHandleEvent(EventData eventData)
	{
		Debug.Log("PartyInvitationRejectEventHandler::OnHandleEvent : " + eventData.Code);
		var subCodeBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
		var eventBody = Body.DeserializeRaw<SEBPartyInvitationRejectEventBody>(subCodeBody);

       // The body is deserialized before this check, so it is parsed even when the event is then
       // dropped; the unbraced if governs only the next call.
       if ( Config.instance.GameConfig.PartyInvitationPopupDisplayed )
	    _controller.PartyInvitationRejectEvent(eventBody);
	}
}
