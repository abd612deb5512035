/*
 * Handles the guild dungeon clear event. It marks the selected character's main quest objective as
 * completed when that quest targets the guild dungeon, then passes the decoded body to
 * GuildDungeonController.ReceiveGuildDungeonClearEvent.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class GuildDungeonClearEventHandler : PhotonEventHandler
{
	public GuildDungeonClearEventHandler(GuildDungeonController controller)
		: base(controller)
	{ }
	
	public override byte Code
	{
		get { return 0; }
	}
	
	public override int? SubCode
	{
		get { return base.SubCode; }
	}
	
	public override void OnHandleEvent(EventData eventData)
	{
		GuildDungeonController controller = base.Controller as GuildDungeonController;
		if (controller != null)
		{
            SEBGuildDungeonClearEventBody body = 
				Body.DeserializeRaw<SEBGuildDungeonClearEventBody>(
					(byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			// The flag is set before the controller call, whose last step is
			// gameUI.OnUpdateMainQuest. A null MainQuest, or one aimed at another continent,
			// leaves the flag unchanged.
			if (Config.instance.SelectedPlayCharacter.MainQuest != null && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == (int)PlayerLocation.GuildDungeon)
			{
				Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted = true;
			}

			controller.ReceiveGuildDungeonClearEvent(body);
		}
	}
}
