/*
 * Handles a continent boss death event. It looks up the continent and its boss monster in Config
 * and fills system message 29 with the killer's name and the boss name. The text is shown as a
 * system message and added as a chat line, and then the field boss of that continent is marked as
 * absent.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using RTLService;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ContinentBossMonsterDeadEventHandler : PhotonEventHandler
{
	private GameUIController _controller;

	public ContinentBossMonsterDeadEventHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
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
		// Only events whose code equals 0 are handled; any other code does nothing.
		if (eventData.Code == 0)
		{
			SEBContinentBossMonsterDeadEventBody body = ClientCommon.Body.DeserializeRaw<SEBContinentBossMonsterDeadEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

			// List.Find returns null when nothing matches, and the next member read would then
			// throw, so the event's continentId and that continent's BossMonsterId must both exist
			// in the Config lists.
			Continent spawnContinent = Config.instance.ContinentList.Find(match => match.ContinentId == body.continentId);
			string continentName = spawnContinent.Name;
			string bossName = Config.instance.MonsterList.Find(match => match.MonsterId == spawnContinent.BossMonsterId).Name;

			SystemMessage systemMessage = Config.instance.SystemMessageList.Find(id => id.MessageId == 29);
			if (systemMessage != null)
			{
                // The killer name goes through RTL.Convert, keeping numbers, before formatting;
                // the boss name is inserted unchanged.
                string message = string.Format(systemMessage.Description, RTL.Convert(body.killerName, RTL.NumberFormat.Keep, false), bossName);
                _controller._view.EventSystemMessage(message);

				Chat chat = new Chat();
				chat.ChatType = (int)ServerString.ChatTypeSystemBossMonsterDefeat;
				chat.Message = message;
				chat.ChatItemList = new ClientCommon.PacketData.PDChatItem[0];
				_controller.EventChat(chat);
			}

			// Runs even when message 29 is absent, so the boss status changes whether or not the
			// message table has that entry.
			_controller.ChangeFieldBossStatus(false, body.continentId);
		}
	}
}
