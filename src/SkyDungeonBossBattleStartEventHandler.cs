/*
 * Reacts to the boss-battle-start event subcode by deserializing its body and handing the monster
 * list to SkyDungeonController.ReceiveMonstersAddEvent. That method sets the boss state, stops
 * auto play and starts the view's boss wait coroutine.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class SkyDungeonBossBattleStartEventHandler : PhotonEventHandler
{
    public SkyDungeonBossBattleStartEventHandler(SkyDungeonController controller) : base(controller)
    {
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return (int)EventSubCode.SkyDungeonBossBattleStart; }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        // If the stored controller is not a SkyDungeonController, the event is dropped unread.
        SkyDungeonController _controller = this.Controller as SkyDungeonController;
        if (_controller != null)
        {
            SEBSkyDungeonBossBattleStartEventBody body = Body.DeserializeRaw<SEBSkyDungeonBossBattleStartEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            _controller.ReceiveMonstersAddEvent(body.monsters);

        }
    }
}
