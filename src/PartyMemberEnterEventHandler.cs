/*
 * Forwards a party member enter event to GameUIController, deserializing the EventBody bytes into
 * SEBPartyMemberEnterEventBody and passing the whole object.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class PartyMemberEnterEventHandler : PhotonEventHandler
{
	private GameUIController _controller;

	public PartyMemberEnterEventHandler(GameUIController controller) : base(null)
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
		Debug.Log("SEBPartyMemberEnterEventBody::OnHandleEvent : " + eventData.Code);
		// EventBody must hold a byte array; the cast runs before deserialization and before the
		// controller is reached.
		var subCodeBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
		var eventBody = Body.DeserializeRaw<SEBPartyMemberEnterEventBody>(subCodeBody);
		_controller.EventPartyMemberEnter(eventBody);
	}
}
