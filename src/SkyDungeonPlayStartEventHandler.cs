/*
 * Routes the play-start event to SkyDungeonController.ReceiveSkyDungeonPlayStart, which sets the
 * Playing state, spawns every monster in the body and starts the dungeon UI.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class SkyDungeonPlayStartEventHandler : PhotonEventHandler
{
    public SkyDungeonPlayStartEventHandler(SkyDungeonController controller) : base(controller)
    {
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return (int)EventSubCode.SkyDungeonPlayStart; }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        // A controller of any other type drops the event before deserialization.
        SkyDungeonController _controller = this.Controller as SkyDungeonController;
        if (_controller != null)
        {
            SEBSkyDungeonPlayStartEventBody body = Body.DeserializeRaw<SEBSkyDungeonPlayStartEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            _controller.ReceiveSkyDungeonPlayStart(body);

        }
    }
}
