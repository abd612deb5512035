/*
 * Handles the reply to a fallen city start request. It refills the shared fallen city monster list
 * from the reply and marks a matching main quest objective complete. When the auto battle setting
 * is on, it also flags the character as teleporting. It does not test the return code; it goes
 * ahead whenever the Body parameter holds bytes.
 */
using System;
using UnityEngine;

using LitJson;
using ClientCommon;

public class FallenCityStartHandler : PhotonOperationHandler
{
    private FallenCityController _controller;

    public FallenCityStartHandler(FallenCityController controller) : base(controller)
    {
        _controller = controller;
    }

    public override byte Code { get { return 0; } }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("FallenCityStartHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // The current server time is the stored server time plus the real seconds that have passed
        // since it was stored. A gap of 30 s in realtimeSinceStartup adds 30 seconds.
        System.TimeSpan diffTime = System.TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        DateTime nowTime = Config.instance.GameConfig.ServerTime + diffTime;

        byte[] rawBody = null;
        // A null value under the Body key casts to a null array, which skips every update below.
        rawBody = (byte[])response.Parameters[(byte)ParameterCode.Body];

        if (rawBody != null)
        {
            FallenCityController controller = _controller;
            if (controller != null)
            {
                ClientCommon.CommandBody.FallenCityStartResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.FallenCityStartResponseBody>(rawBody);

                // The list is cleared before the quest check and the refill, so entries from an
                // earlier reply never mix with the new ones.
                Config.instance.FallenCity.MonsterList.Clear();
                // The quest is touched only when one exists and its target continent id is -10.
                // The null test comes first, so a missing quest is never dereferenced.
                if (Config.instance.SelectedPlayCharacter.MainQuest != null &&
                        Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -10)
                {
                    Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted = true;
                }

                for (int i = 0; i < body.monsters.Length; i++)
                {
                    Config.instance.FallenCity.MonsterList.Add(body.monsters[i]);
                }

                // Without the auto battle setting, IsTeleport keeps whatever value it already had.
                if (Config.instance.GameConfig.AutoBattleBaseSetting)
                {
                    Config.instance.SelectedPlayCharacter.IsTeleport = true;
                }
            }
        }
    }
}
