/*
 * Deserializes the payload as an SEBHeroBeginCastEventBody and passes it to
 * ReceiveHeroBeginCastEvent, so a skill start travels as a cast event.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class HeroBeginSkillEventHandler : PhotonEventHandler
{
	public HeroBeginSkillEventHandler(InGameController controller) : base(controller)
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
			var body = Body.DeserializeRaw<SEBHeroBeginCastEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			controller.ReceiveHeroBeginCastEvent(body);
		}
	}
}
