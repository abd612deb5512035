/*
 * Handles event subcode 52: it passes the clear body to ReceiveClearDungeonEvent, then advances
 * daily activity progress and may mark the main quest objective as complete.
 */
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class StoryDungeonClearEventHandler : PhotonEventHandler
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

	public StoryDungeonClearEventHandler(DungeonController controller) : base(controller)
	{
	}

	public override void OnHandleEvent(EventData eventData)
	{
		Debug.Log("StoryDungeonClearEventHandler :: " + eventData.Code);
        DungeonController dungeonController = this.Controller as DungeonController;

		if (dungeonController != null)
		{
			SEBStoryDungeonClearEventBody body = ClientCommon.Body.DeserializeRaw<SEBStoryDungeonClearEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
			dungeonController.ReceiveClearDungeonEvent(body);

            // Every daily active entry with ObjectType 4 gains one on each clear.
            List<DailyActiveEntry> entryList = Config.instance.DailyActiveEntryList.FindAll((DailyActiveEntry a) => a.ObjectType == 4);
            for (int i = 0; i < entryList.Count; i++)
            {
                entryList[i].CurrentObjectCount++;
            }

            // Only main quests whose TargetContinentId is -1 are checked.
            if (Config.instance.SelectedPlayCharacter.MainQuest != null && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId < 0 && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -1)
            {
                // The dungeon is looked up in the character's current continent only; a missing
                // continent or dungeon makes this line throw.
                StoryDungeon dungeon = Config.instance.ContinentList.Find((Continent a) => a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId).StoryDungeonList.Find((StoryDungeon a) => a.StoryDungeonId == Config.instance.SelectedPlayCharacter.StoryDungeonId);

                // Completion needs an exact match, so MainQuestId 12 completes a dungeon that
                // requires 12, but 13 does not.
                if (Config.instance.SelectedPlayCharacter.MainQuestId == dungeon.RequiredMainQuestId)
                {
                    Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted = true;
                }
            }
        }
	}
}
