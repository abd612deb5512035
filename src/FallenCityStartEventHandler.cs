/*
 * Reacts to the server's fallen city start event. Unless the character is already in the fallen
 * city, it loads the event's monsters into the shared Config list, starts the scene load and flags
 * the character as teleporting. The GameUIController passed at construction supplies the view that
 * runs the LoadScene coroutine.
 */
using System;
using UnityEngine;

using LitJson;
using ClientCommon;

public class FallenCityStartEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public FallenCityStartEventHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
    }

    override public byte Code { get { return 0; } }

    override public void OnHandleEvent(ExitGames.Client.Photon.EventData response)
    {
        // The current server time is estimated as the stored server time plus the real seconds
        // elapsed since it was stored. For example, a time stored at 100 s and read at 160 s gives
        // the stored server time plus 60 s.
        System.TimeSpan diffTime = System.TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        DateTime nowTime = Config.instance.GameConfig.ServerTime + diffTime;

        if (_controller != null)
        {
            byte[] rawBody = (byte[])response.Parameters[(byte)ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBFallenCityStartEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBFallenCityStartEventBody>(rawBody);

            // A repeated event while already inside leaves the list as it is.
            if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.FallenCity)
            {
                // The list is cleared before it is refilled, so no monsters from an earlier entry
                // remain, and an empty monsters array leaves it empty.
                Config.instance.FallenCity.MonsterList.Clear();
                for (int i = 0; i < body.monsters.Length; i++)
                {
                    Config.instance.FallenCity.MonsterList.Add(body.monsters[i]);
                }

                // The scene name comes from Config, not from the event, and Unity finds the
                // coroutine by its method name on the view.
                _controller._view.StartCoroutine("LoadScene", Config.instance.FallenCity.SceneName);
                // IsTeleport is set only on this path, after the scene load has begun.
                Config.instance.SelectedPlayCharacter.IsTeleport = true;
            }
        }
    }
}
