/*
 * Handles the reply to starting a secret chamber. On return code 0, and when a controller is
 * present, it completes a main quest objective that targets continent id -10. If the auto battle
 * setting is on, it also flags the character as teleporting. The reply body is not read, and a
 * non-zero code changes nothing beyond the log line.
 */
using System;
using UnityEngine;

using LitJson;
using ClientCommon;

public class SecretChamberStartHandler : PhotonOperationHandler
{
    private SecretChamberController _controller;

    public SecretChamberStartHandler(SecretChamberController controller) : base(controller)
    {
        _controller = controller;
    }

    public override byte Code { get { return 0; } }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("SecretChamberStartResponseBody :: " + response.ReturnCode + " :: " + response.DebugMessage);

        // The current server time is the stored server time plus the real seconds elapsed since it
        // was stored; a 45 s gap adds 45 seconds.
        System.TimeSpan diffTime = System.TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        DateTime nowTime = Config.instance.GameConfig.ServerTime + diffTime;

        if (response.ReturnCode == 0)
        {
            SecretChamberController controller = _controller;
            if (controller != null)
            {
                // MainQuest is tested for null first, so the continent comparison never runs on a
                // missing quest.
                if (Config.instance.SelectedPlayCharacter.MainQuest != null &&
                        Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -10)
                {
                    Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted = true;
                }
                // Without the auto battle setting, IsTeleport keeps its previous value.
                if (Config.instance.GameConfig.AutoBattleBaseSetting)
                {
                    Config.instance.SelectedPlayCharacter.IsTeleport = true;
                }
            }
        }
    }
}
