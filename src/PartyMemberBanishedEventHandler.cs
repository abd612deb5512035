/*
 * Notifies GameUIController that a party member was banished; the event body is never read, so the
 * call carries no member data.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class PartyMemberBanishedEventHandler : PhotonEventHandler
{
	private GameUIController _controller;

	public PartyMemberBanishedEventHandler(GameUIController controller) : base(null)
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
		Debug.Log("PartyMemberBanishedEventHandler::OnHandleEvent : " + eventData.Code);
		_controller.EventPartyMemberBanished();
	}
}
