/*
 * Turns a server achievement-acquisition push into a controller call. The raw event-body bytes are
 * deserialized into an SEBAchieveAcquisitionEventBody and handed to
 * InGameController.ReceiveAchieveAcquisition.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;
using RTLService;

public class AchieveAcquisitionEventHandler : PhotonEventHandler
{
	public AchieveAcquisitionEventHandler(InGameController controller) : base(controller)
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
		// The as-cast yields null when the attached controller is not an InGameController, and the
		// event is then dropped without being deserialized.
		InGameController controller = base.Controller as InGameController;
		if (controller != null)
		{
			var body = Body.DeserializeRaw<SEBAchieveAcquisitionEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
			controller.ReceiveAchieveAcquisition(body);
		}
	}
}
