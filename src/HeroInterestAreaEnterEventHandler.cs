/*
 * Handles a hero entering the interest area by deserializing an SEBHeroInterestAreaEnterEventBody
 * and passing its accountHero to ReceiveEnterUser.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class HeroInterestAreaEnterEventHandler : PhotonEventHandler
{
	public HeroInterestAreaEnterEventHandler(InGameController controller) : base(controller)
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
		if (controller != null)
		{
			var body = Body.DeserializeRaw<SEBHeroInterestAreaEnterEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			// Same call HeroEnterEventHandler makes outside party dungeons, but made here without
			// any location check.
			controller.ReceiveEnterUser(body.accountHero);
		}
	}
}
