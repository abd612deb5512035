/*
 * Deserializes the HP-restoration event body into an SEBHeroHPRestorationEventBody and passes it
 * to ReceiveHeroHPChangedEvent, the controller's general HP-change entry point.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class HeroHPRestorationEventHandler : PhotonEventHandler
{
	public HeroHPRestorationEventHandler(InGameController controller) : base(controller)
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
			var body = Body.DeserializeRaw<SEBHeroHPRestorationEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			controller.ReceiveHeroHPChangedEvent(body);
		}
	}
}
