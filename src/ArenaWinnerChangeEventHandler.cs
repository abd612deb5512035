/*
 * Forwards an arena winner change to the controller. When a winner is set, it also shows a winner
 * notice built from a configured system message and the winner's name.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;
using RTLService;
using System;

public class ArenaWinnerChangeEventHandler : PhotonEventHandler
{
	public ArenaWinnerChangeEventHandler(InGameController controller) : base(controller)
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
			var body = Body.DeserializeRaw<SEBArenaWinnerChangeEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			// The controller is updated before the winner check, so it also receives bodies whose
			// winnerId is 0, which skip the notice.
			controller.ReceiveArenaWinnerChangeEvent(body);
			if (body.winnerId != 0)
			{
				// System message 36 is searched for on each event. If the configured list lacks
				// it, Find returns null and no notice is shown. The name goes through RTL.Convert
				// before display.
				SystemMessage systemMessage = Config.instance.SystemMessageList.Find(id => id.MessageId == 36);
				if (systemMessage != null) controller.DisplayWinner(systemMessage.Description, RTL.Convert(body.name));
			}
		}
	}
}
