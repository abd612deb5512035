/*
 * Handles a hero starting a basic attack by deserializing an SEBHeroBeginAttackEventBody and
 * unpacking three of its fields into the controller call.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

using UnityEngine;

public class HeroBeginAttackEventHandler : PhotonEventHandler{
	public HeroBeginAttackEventHandler(InGameController controller):base(controller){

	}

	public override byte Code{
		get{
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
		if (controller != null)
		{
			var body = Body.DeserializeRaw<SEBHeroBeginAttackEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			// The arguments are hero id, attack motion number and Y rotation, in that order,
			// matching ReceiveHeroBeginAttackEvent's parameters.
			controller.ReceiveHeroBeginAttackEvent(body.accountHeroId, body.attackMotionNo, body.rotationY);
		}
	}
}
