/*
 * Handles the sky dungeon start event on the UI side. It stores the event's fp on the selected
 * character, passes the body to GameUIController.UpdateSkyDungeonStart and then sets IsTeleport.
 */
using System;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class SkyDungeonStartEventHandler : PhotonEventHandler
{
    private GameUIController _controller = null;

    public SkyDungeonStartEventHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return (int)EventSubCode.SkyDungeonStart; }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        DateTime time = Config.instance.GameConfig.ServerTime
            + TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);

        // With no UI controller the whole event is ignored, fp included.
        if (_controller != null)
        {
            SEBSkyDungeonStartEventBody body = Body.DeserializeRaw<SEBSkyDungeonStartEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            // Fp is written before UpdateSkyDungeonStart runs, so anything it reads from the
            // selected character already holds the new value.
            Config.instance.SelectedPlayCharacter.Fp = body.fp;
            _controller.UpdateSkyDungeonStart(body);
            Config.instance.SelectedPlayCharacter.IsTeleport = true;
        }
    }
}
