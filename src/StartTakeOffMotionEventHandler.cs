/*
 * Relays a server-pushed take-off-motion event to the in-game controller once the EventBody
 * parameter is decoded into its body type.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

public class StartTakeOffMotionEventHandler : PhotonEventHandler 
{	
	public StartTakeOffMotionEventHandler(InGameController controller) : base(controller)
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

		// A base Controller of any other type means the event is skipped entirely.
		if (controller != null)
		{
			SEBStartTakeOffMotionEventBody serverEventBody = ClientCommon.Body.DeserializeRaw<SEBStartTakeOffMotionEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
			controller.ReceiveStartTakeOffMotionEvent(serverEventBody);
		}
	}
}
