/*
 * Processes the secret chamber clear event. It resets dungeon counts when the event's date differs
 * from the estimated current server date, adds one play to the secret chamber count and then hands
 * the body to the SecretChamberController.
 */
using System;

using LitJson;
using ClientCommon;

public class SecretChamberClearEventHandler : PhotonEventHandler
{
    public SecretChamberClearEventHandler(SecretChamberController controller) : base(controller) { }

    override public byte Code { get { return 0; } }
    override public int? SubCode { get { return base.SubCode; } }

    override public void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        // The current server time is the stored server time plus the real seconds elapsed since it
        // was stored.
        System.TimeSpan diffTime = System.TimeSpan.FromSeconds(UnityEngine.Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        DateTime nowTime = Config.instance.GameConfig.ServerTime + diffTime;

        SecretChamberController controller = this.Controller as SecretChamberController;
        if (controller != null)
        {
            byte[] rawBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBSecretChamberClearEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBSecretChamberClearEventBody>(rawBody);

            // The comparison is against the date part of the estimate only, so an event dated any
            // other day triggers the reset.
            if (body.date != nowTime.Date)
            {
                Config.instance.ResetDungeonCounts();
            }
            
            // This runs after the reset, so the play being cleared is counted in the fresh totals
            // and is not wiped out by the reset.
            Config.instance.SecretChamber.AddPlayCount();
            
            controller.ReceiveSecretChamberClearEvent(body);
        }
    }
}
