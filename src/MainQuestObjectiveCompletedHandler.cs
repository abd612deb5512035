/*
 * Handles the main quest objective completed server event. It logs the event code, decodes the
 * event body and passes only its mainQuestId to GameUIController.EventMainQuestObjectiveCompleted.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class MainQuestObjectiveCompletedHandler : PhotonEventHandler
{
	private GameUIController _controller;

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

	public MainQuestObjectiveCompletedHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleEvent(EventData eventData)
	{
		Debug.Log("MainQuestObjectiveCompletedHandler::OnHandleEvent : " + eventData.Code);
		ClientCommon.ServerEventBody.SEBMainQuestObjectiveCompletedEventBody sEBMainQuestObjectiveCompletedEventBody = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBMainQuestObjectiveCompletedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
		// Only the quest id leaves this handler; the rest of the decoded body is not passed on.
		_controller.EventMainQuestObjectiveCompleted(sEBMainQuestObjectiveCompletedEventBody.mainQuestId);
	}
}
