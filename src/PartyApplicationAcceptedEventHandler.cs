/*
 * Forwards the server event saying a party application was accepted: the EventBody bytes are
 * deserialized and the whole body object is passed to EventPartyApplicationAccepted.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class PartyApplicationAcceptedEventHandler : PhotonEventHandler
{
	private GameUIController _controller;

	public PartyApplicationAcceptedEventHandler(GameUIController controller) : base(null)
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
		Debug.Log("SEBPartyApplicationAcceptedEventBody::OnHandleEvent : " + eventData.Code);
		// EventBody must hold a byte array; this cast runs before deserialization and before the
		// controller is reached.
		var subCodeBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
		var eventBody = Body.DeserializeRaw<SEBPartyApplicationAcceptedEventBody>(subCodeBody);
		_controller.EventPartyApplicationAccepted(eventBody);
	}
}
