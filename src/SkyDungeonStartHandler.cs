/*
 * Handles the reply to the start command that SkyDungeonController sends when the local player is
 * party master. On success it stores the returned fp and refreshes the FP display. It marks the
 * main quest objective complete when the quest's target continent id is -10, and sets IsTeleport
 * when AutoBattleBaseSetting is on. A non-zero code goes to the controller's ResponseError.
 */
using UnityEngine;
using System;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;

public class SkyDungeonStartHandler : PhotonOperationHandler
{
    private SkyDungeonController _controller = null;

    #region Constructor
    public SkyDungeonStartHandler(SkyDungeonController controller)
        : base(controller)
    {
        _controller = controller;
    }
    #endregion

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("SkyDungeonStartResponseBody :: " + response.ReturnCode + " :: " + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            SkyDungeonStartResponseBody body = Body.DeserializeRaw<SkyDungeonStartResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            TimeSpan differenceTime = TimeSpan.FromSeconds(Time.realtimeSinceStartup
                                - Config.instance.GameConfig.RealtimeSinceStartup);
            DateTime time = Config.instance.GameConfig.ServerTime + differenceTime;

            if (_controller != null)
            {
                // Fp is stored before SetFP asks the UI to refresh its display.
                Config.instance.SelectedPlayCharacter.Fp = body.fp;
                _controller.SetFP();
                // MainQuest is checked for null first, since the character may have no main quest.
                if (Config.instance.SelectedPlayCharacter.MainQuest != null && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -10)
                {
                    Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted = true;
                }
                if (Config.instance.GameConfig.AutoBattleBaseSetting)
                {
                    Config.instance.SelectedPlayCharacter.IsTeleport = true;
                }
            }
        }
        else
        {
            _controller.ResponseError(response.ReturnCode);
        }
    }
}
