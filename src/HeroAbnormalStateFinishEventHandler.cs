/*
 * Deserializes the hero abnormal-state-finished event body into an
 * SEBHeroAbnormalStateFinishedEventBody and forwards it to
 * InGameController.ReceiveHeroAbnormalStateFinishEvent.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class HeroAbnormalStateFinishEventHandler : PhotonEventHandler
{
	public HeroAbnormalStateFinishEventHandler(InGameController controller) : base(controller)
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
			var body = Body.DeserializeRaw<SEBHeroAbnormalStateFinishedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			controller.ReceiveHeroAbnormalStateFinishEvent(body);
		}
	}
}
