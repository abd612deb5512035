/*
 * On the fallen city clear event, keeps the local play count in step with the server's day and
 * then lets the FallenCityController show the clear. The current server time is estimated as the
 * last synced time plus the realtime elapsed since that sync. If the clear's date differs from
 * that day, dungeon counts are reset before one play is added, so the new play survives the reset.
 */
using System;
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class FallenCityClearEventHandler : PhotonEventHandler
{
    public FallenCityClearEventHandler(FallenCityController controller)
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
        DateTime serverTime = Config.instance.GameConfig.ServerTime + TimeSpan.FromSeconds((double)(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup));

        FallenCityController controller = this.Controller as FallenCityController;

        if (controller != null)
        {
            ClientCommon.ServerEventBody.SEBFallenCityClearEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBFallenCityClearEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            if (body.date != serverTime.Date)
            {
                Config.instance.ResetDungeonCounts();
            }
            Config.instance.FallenCity.AddPlayCount();

            controller.ReceiveFallenCityClearEvent(body);
        }
    }
}
