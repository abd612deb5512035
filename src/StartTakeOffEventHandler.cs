/*
 * Relays a server-pushed take-off event to the in-game controller, decoding the EventBody byte
 * array into its body type first.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

public class StartTakeOffEventHandler : PhotonEventHandler 
{
	public StartTakeOffEventHandler(InGameController controller) : base(controller)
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

		// Without an InGameController the event is ignored and its body is never read.
		if (controller != null)
		{
			SEBStartTakeOffEventBody serverEventBody = ClientCommon.Body.DeserializeRaw<SEBStartTakeOffEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
			controller.ReceiveStartTakeOffEvent(serverEventBody);
		}
	}
}
