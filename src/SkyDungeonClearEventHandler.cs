/*
 * Routes the sky dungeon clear event to SkyDungeonController.ReceiveSkyDungeonClearEvent, which
 * revives dead heroes, updates inventory and shows the clear result. The body is read from the
 * EventBody parameter.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class SkyDungeonClearEventHandler : PhotonEventHandler
{
    public SkyDungeonClearEventHandler(SkyDungeonController controller) : base(controller)
    {
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return (int)EventSubCode.SkyDungeonClear; }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        Debug.Log("ClearEvent");

        // A controller of another type means the event is logged but nothing is deserialized or
        // forwarded.
        SkyDungeonController _controller = this.Controller as SkyDungeonController;
        if (_controller != null)
        {
            SEBSkyDungeonClearEventBody body = Body.DeserializeRaw<SEBSkyDungeonClearEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            _controller.ReceiveSkyDungeonClearEvent(body);

        }
    }
}
