/*
 * Handles another hero leaving the dungeon. Registered under the OtherHeroExit subcode, it
 * deserializes the hero-exit body from the EventBody parameter and, when the controller is a
 * DungeonController, passes the account hero id to ReceiveExitUser.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class ExitDungeonEventHandler : PhotonEventHandler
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

	public ExitDungeonEventHandler(DungeonController controller) : base(controller)
	{
	}

	public override void OnHandleEvent(EventData eventData)
	{
		UnityEngine.Debug.Log("EnterDungeonEventHandler :: " + eventData.Code);
        DungeonController dungeonController = this.Controller as DungeonController;
		if (dungeonController != null)
		{
			SEBHeroExitEventBody body = ClientCommon.Body.DeserializeRaw<SEBHeroExitEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
			dungeonController.ReceiveExitUser(body.accountHeroId);
		}
	}
}
