/*
 * Handles a continent boss spawn event. It looks up the continent and its boss monster in Config
 * and fills system message 28 with the continent name and the boss name. The text is shown as a
 * system message and added as a chat line, and then the field boss status of that continent is set
 * to present.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using RTLService;
using UnityEngine;
using UnityEngine.UI;

public class ContinentBossMonsterSpawnedEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public ContinentBossMonsterSpawnedEventHandler(GameUIController controller) : base(null)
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
            SEBContinentBossMonsterSpawnedEventBody body = ClientCommon.Body.DeserializeRaw<SEBContinentBossMonsterSpawnedEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

            // Find returns null on no match and the following reads then throw, so the continent
            // and its BossMonsterId must be present in Config.
            Continent spawnContinent = Config.instance.ContinentList.Find(match => match.ContinentId == body.continentId);
            string continentName = spawnContinent.Name;
           
            string bossName = Config.instance.MonsterList.Find(match => match.MonsterId == spawnContinent.BossMonsterId).Name;

            SystemMessage systemMessage = Config.instance.SystemMessageList.Find(id => id.MessageId == 28);
            if (systemMessage != null)
            {
                // Placeholder {0} receives the continent name and {1} the boss name. Unlike the
                // death handler, neither value goes through RTL.Convert.
                string message = string.Format(systemMessage.Description, continentName, bossName);
                _controller._view.EventSystemMessage(message);

                Chat chat = new Chat();
                // System chat lines get an empty item array, so chat code can go through
                // ChatItemList without a null check.
                chat.ChatType = (int)ServerString.ChatTypeSystemBossMonsterAppear;
                chat.Message = message;
                chat.ChatItemList = new ClientCommon.PacketData.PDChatItem[0];
                _controller.EventChat(chat);
            }

            // Called outside the message check, so the spawn status changes even when message 28
            // is missing.
            _controller.ChangeFieldBossStatus(true, body.continentId);
        }
    }
}
