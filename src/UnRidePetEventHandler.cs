/*
 * Relays a server-pushed pet-dismount event to the in-game controller by decoding the EventBody
 * parameter into its body type.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

public class UnRidePetEventHandler : PhotonEventHandler 
{	
	public UnRidePetEventHandler(InGameController controller) : base(controller)
	{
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
		InGameController controller = this.Controller as InGameController;

		// Any other controller type causes the event to be dropped unread.
		if (controller != null)
		{
			SEBUnRidePetEventBody serverEventBody = ClientCommon.Body.DeserializeRaw<SEBUnRidePetEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
			controller.ReceiveUnRidePetEvent(serverEventBody);
		}
	}
}
