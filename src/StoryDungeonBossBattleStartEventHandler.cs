/*
 * Handles event subcode 51 for DungeonController: it deserializes the boss-battle start body from
 * the EventBody parameter and passes its monster list to ReceiveMonstersAddEvent, which begins the
 * delayed boss appearance.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class StoryDungeonBossBattleStartEventHandler : PhotonEventHandler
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

	public StoryDungeonBossBattleStartEventHandler(DungeonController controller) : base(controller)
	{
	}

	public override void OnHandleEvent(EventData eventData)
	{
        // Any other controller type yields null, and the event is then ignored.
        DungeonController dungeonController = this.Controller as DungeonController;
		if (dungeonController != null)
		{
			SEBStoryDungeonBossBattleStartEventBody body = ClientCommon.Body.DeserializeRaw<SEBStoryDungeonBossBattleStartEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
			dungeonController.ReceiveMonstersAddEvent(body.monsters);
        }
	}
}
