/*
 * Relays a server-pushed start-landing event to the in-game controller after decoding the
 * EventBody parameter into its body type.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

public class StartLandingEventHandler : PhotonEventHandler 
{
	public StartLandingEventHandler(InGameController controller) : base(controller)
	{
	}
	
	public override byte Code
	{
		get { return 0;}
	}

	public override int? SubCode
	{
		get { return base.SubCode; }
	}

	public override void OnHandleEvent(EventData eventData)
	{
		InGameController controller = this.Controller as InGameController;

		// If the base Controller is not an InGameController, the event is dropped without reading
		// its parameters.
		if (controller != null)
		{
			SEBStartLandingEventBody serverEventBody = ClientCommon.Body.DeserializeRaw<SEBStartLandingEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
			controller.ReceiveStartLandingEvent(serverEventBody);
		}
	}
}
