/*
 * Deserializes the dungeon clear event body and marks the selected character's main quest
 * objective as completed when its target continent is MONSTER_ARENA. It then passes the body to
 * AnkouTombController.ReceiveAnkouTombClearEvent.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class AnkouTombClearEventHandler : PhotonEventHandler
{
	public AnkouTombClearEventHandler(AnkouTombController controller) : base(controller)
	{}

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
		Debug.Log("AnkouTombClearEventHandler :: " + eventData.Code);

		AnkouTombController controller = this.Controller as AnkouTombController;

		if (controller != null)
		{
			SEBAnkouTombClearEventBody body = Body.DeserializeRaw<SEBAnkouTombClearEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            #region Acquest Complite
			// The quest flag is set before the controller runs its clear sequence.
			// HandleAnkouTombExit checks the same target continent when it decides whether to
			// resume auto questing.
			if (
				Config.instance.SelectedPlayCharacter.MainQuest != null
				&& Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == (int)MainQuestTargetContinentId.MONSTER_ARENA
			)
			{
				Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted = true;
			}
            #endregion
            
			controller.ReceiveAnkouTombClearEvent(body);
		}
	}
}
