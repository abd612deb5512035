/*
 * Handles the boss annihilation fail event. After logging, it adds one to the shared boss
 * annihilation play count and passes the body to ReceiveBossAnnihilationFailEvent, which revives
 * heroes, adds fame and gold and shows the fail result.
 */
using UnityEngine;

public class BossAnnihilationFailEventHandler : PhotonEventHandler
{
	public BossAnnihilationFailEventHandler(BossAnnihilationController controller) : base(controller)
	{ }

	public override byte Code { get { return 0; } }
	public override int? SubCode
	{
		get { return base.SubCode; }
	}

    public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        Debug.Log("BossAnnihilationFailEventHandler :: " + eventData.Code);
        var controller = this.Controller as BossAnnihilationController;
        if (controller != null)
        {
            var body =
                ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBBossAnnihilationFailEventBody>(
                    (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

            Config.instance.BossAnnihilation.PlayCount++;

            controller.ReceiveBossAnnihilationFailEvent(body);
        }
    }
}
