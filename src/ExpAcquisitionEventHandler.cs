/*
 * Deserializes the experience-acquisition event body into an SEBExpAcquisitionEventBody and
 * forwards it to InGameController.ReceivePlayerExpAcquisitionEvent.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class ExpAcquisitionEventHandler : PhotonEventHandler
{
	public ExpAcquisitionEventHandler(InGameController controller) : base(controller)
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
			var body = Body.DeserializeRaw<SEBExpAcquisitionEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			controller.ReceivePlayerExpAcquisitionEvent(body);
		}
	}
}
