/*
 * Forwards a party invite event to GameUIController.EventPartyInvite after deserializing the
 * EventBody bytes into SEBPartyInviteEventBody.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.ServerEventBody;
using UnityEngine;

public class PartyInviteEventHandler : PhotonEventHandler
{
	private GameUIController _controller;

	public PartyInviteEventHandler(GameUIController controller) : base(null)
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
		Debug.Log("PartyInviteEventHandler::OnHandleEvent : " + eventData.Code);
		var subCodeBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
		var eventBody = Body.DeserializeRaw<SEBPartyInviteEventBody>(subCodeBody);

        // Unlike the reject event, this call is not gated on
        // GameConfig.PartyInvitationPopupDisplayed.
        _controller.EventPartyInvite(eventBody);
	}
}
