/*
 * Deserializes the mount-FP consumption event body into an SEBConsumeMountFPEventBody and hands it
 * whole to InGameController.ReceiveConsumeMountFPEvent.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;
public class ConsumeMountFPEventHandler : PhotonEventHandler
{
	public ConsumeMountFPEventHandler(InGameController controller) : base(controller)
	{

	}

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public override int? SubCode
	{
		get
		{
			return base.SubCode;
		}
	}

	public override void OnHandleEvent(EventData eventData)
	{
		InGameController controller = base.Controller as InGameController;
		// Null when the attached controller is not an InGameController, in which case the event is
		// ignored before deserialization.
		if (controller != null)
		{
			var body = Body.DeserializeRaw<SEBConsumeMountFPEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			controller.ReceiveConsumeMountFPEvent(body);
		}
	}
}
