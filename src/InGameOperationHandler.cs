/*
 * Handles the server's answer to the gold dungeon play command. An empty body sends the player
 * back to the previous scene. Otherwise the daily entry count is updated or reset, and the local
 * hero is entered into the dungeon.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;
using System;
using UnityEngine;

using ExitGames.Client.Photon;

public class EnterGoldDungeonHandler : PhotonOperationHandler
{
    public EnterGoldDungeonHandler(GoldDungeonController controller) : base(controller) { }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("EnterGoldDungeonHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        GoldDungeonController controller = base.Controller as GoldDungeonController;

        if ((byte[])response.Parameters[(byte)ParameterCode.Body] == null)
        {
            controller.MovePrevScene();
            return;
        }

        // Estimates the current server time as the stored server time plus the real time elapsed
        // since it was recorded. For example, a stored 10:00 at 100 s with now at 160 s gives
        // 10:01.
        TimeSpan timeSpan = System.TimeSpan.FromSeconds(Time.realtimeSinceStartup -
                Config.instance.GameConfig.RealtimeSinceStartup);
        DateTime nowServerTime = Config.instance.GameConfig.ServerTime + timeSpan;

        if (controller != null)
        {
            GoldDungeonPlayResponseBody success = Body.DeserializeRaw<GoldDungeonPlayResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            // If the response date is the same server day, UpdateGoldDungeonCount is called; any
            // other date calls ResetDungeonCounts instead.
            if (success.date == nowServerTime.Date)
            {
                Config.instance.GoldDungeonList[0].UpdateGoldDungeonCount();
            }
            else
            {
                Config.instance.ResetDungeonCounts();
            }
                
            ((InGame)controller.ControlledView).gameUI.SetMainQuestComplete((int)WorldPosition.GoldDungeon);
            // No other heroes are passed, only this player's own hero.
            controller.ReceiveEnterPlayer(success.myAccountHero, null);
            if (Config.instance.GameConfig.AutoBattleBaseSetting)
            {
                Config.instance.SelectedPlayCharacter.IsTeleport = true;
            }
        }
    }
}

public class ExitGoldDungeonHandler : PhotonOperationHandler
{
    public ExitGoldDungeonHandler(GoldDungeonController controller) : base(controller) { }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        
    }
}
