/*
 * On the cursed dock clear event, brings the local dungeon play count up to date and then lets the
 * CursedDockController show the clear. It estimates the current server time and resets the dungeon
 * counts when the clear's date differs from that day. Only after that does it add one play, so the
 * play just added is never wiped by the reset.
 */
using System;
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class CursedDockClearEventHandler : PhotonEventHandler
{
    public CursedDockClearEventHandler(CursedDockController controller)
        : base(controller)
    {

    }

    public override byte Code
    {
        get { return 0; }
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
        // Server time is the last synced server time plus the real seconds elapsed since that
        // sync. For example, a sync at 23:59:50 taken at realtime 100 s, read again at 115 s,
        // gives 00:00:05 of the next day.
        DateTime serverTime = Config.instance.GameConfig.ServerTime + TimeSpan.FromSeconds((double)(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup));

        CursedDockController controller = this.Controller as CursedDockController;

        if (controller != null)
        {
            ClientCommon.ServerEventBody.SEBCursedDockClearEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBCursedDockClearEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            if (body.date != serverTime.Date)
            {
                Config.instance.ResetDungeonCounts();
            }
            Config.instance.CursedDock.AddCursedDockPlayCount();

            controller.ReceiveCursedDockClearEvent(body);
        }
    }
}
