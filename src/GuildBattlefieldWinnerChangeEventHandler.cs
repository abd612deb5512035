/*
 * Forwards a guild battlefield winner change to the controller. When a winning guild is set, it
 * also shows a winner notice made from a configured system message and the guild name.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;
using RTLService;
using System;

public class GuildBattlefieldWinnerChangeEventHandler : PhotonEventHandler
{
	public GuildBattlefieldWinnerChangeEventHandler(InGameController controller) : base(controller)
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
			var body = Body.DeserializeRaw<SEBGuildBattlefieldWinnerChangeEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			// The controller always receives the body first, including bodies with an empty
			// guildId.
			controller.ReceiveGuildBattlefieldWinnerChangeEvent(body);
			// Guid.Empty marks no winning guild, so no notice is shown.
			if (body.guildId != Guid.Empty)
			{
				// Message 32 is searched for on each event. If it is missing, Find returns null
				// and the notice is skipped. The guild name goes through RTL.Convert before
				// display.
				SystemMessage systemMessage = Config.instance.SystemMessageList.Find(id => id.MessageId == 32);
				if (systemMessage != null) controller.DisplayWinner(systemMessage.Description, RTL.Convert(body.guildName));
			}
		}
	}
}
