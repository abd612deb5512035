/*
 * Reacts to the server's secret chamber start event. Unless the character is already in the secret
 * chamber, it loads the scene of the first floor listed in Config. In either case it then flags
 * the character as teleporting.
 */
using System;
using UnityEngine;

using LitJson;
using ClientCommon;

public class SecretChamberStartEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public SecretChamberStartEventHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
    }

    override public byte Code { get { return 0; } }
    override public int? SubCode { get { return base.SubCode; } }

    override public void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        // The current server time is estimated as the stored server time plus the real seconds
        // since it was stored.
        System.TimeSpan diffTime = System.TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        DateTime nowTime = Config.instance.GameConfig.ServerTime + diffTime;

        if (_controller != null)
        {
            byte[] rawBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBSecretChamberStartEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBSecretChamberStartEventBody>(rawBody);
            // A repeated event while already inside skips the scene load but still reaches the
            // teleport flag below.
            if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.SecretChamber)
            {
                // Index 0 requires a non-empty floor list, and an empty list throws here.
                _controller._view.StartCoroutine("LoadScene", Config.instance.SecretChamber.SecretChamberFloorList[0].SceneName);
            }
            // Unlike the fallen city start event, this flag is set even when no scene load was
            // started.
            Config.instance.SelectedPlayCharacter.IsTeleport = true;
        }
    }
}
