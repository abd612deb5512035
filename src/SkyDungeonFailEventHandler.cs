/*
 * Routes the sky dungeon fail event to SkyDungeonController.ReceiveSkyDungeonFailEvent, which
 * revives dead heroes, shows the fail result and stops auto play.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class SkyDungeonFailEventHandler : PhotonEventHandler
{
    public SkyDungeonFailEventHandler(SkyDungeonController controller) : base(controller)
    {
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return (int)EventSubCode.SkyDungeonFail; }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        // When the stored controller is not a SkyDungeonController, the event is ignored before
        // its body is read.
        SkyDungeonController _controller = this.Controller as SkyDungeonController;
        if (_controller != null)
        {
            SEBSkyDungeonFailEventBody body = Body.DeserializeRaw<SEBSkyDungeonFailEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            _controller.ReceiveSkyDungeonFailEvent(body);
        }
    }
}
