/*
 * Handles another hero entering the dungeon. Registered under the OtherHeroEnter subcode, it logs
 * the event code, deserializes the hero-enter body from the EventBody parameter and passes its
 * account hero to ReceiveEnterUser.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class EnterDungeonEventHandler : PhotonEventHandler
{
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

	public EnterDungeonEventHandler(DungeonController controller) : base(controller)
	{
	}

	public override void OnHandleEvent(EventData eventData)
	{
        UnityEngine.Debug.Log("EnterDungeonEventHandler :: " + eventData.Code);
        // Any other controller type yields null, and the event is then only logged.
        DungeonController dungeonController = this.Controller as DungeonController;
		if (dungeonController != null)
		{
			SEBHeroEnterEventBody body = ClientCommon.Body.DeserializeRaw<SEBHeroEnterEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
			dungeonController.ReceiveEnterUser(body.accountHero);
		}
	}
}
