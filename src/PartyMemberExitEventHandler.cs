/*
 * Forwards a party member exit event to GameUIController, deserializing the EventBody bytes into
 * SEBPartyMemberExitEventBody and passing it unchanged.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.ServerEventBody;
using UnityEngine;

public class PartyMemberExitEventHandler : PhotonEventHandler
{
	private GameUIController _controller;

	public PartyMemberExitEventHandler(GameUIController controller) : base(null)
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
		Debug.Log("SEBPartyMemberExitEventBody::OnHandleEvent : " + eventData.Code);
		var subCodeBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
		var eventBody = Body.DeserializeRaw<SEBPartyMemberExitEventBody>(subCodeBody);
		// The body object is handed over as is; this handler reads none of its fields.
		_controller.EventPartyMemberExit(eventBody);
	}
}
