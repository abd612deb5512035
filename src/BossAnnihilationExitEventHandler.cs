/*
 * Handles the server's boss annihilation exit event by reading the target continent from the body
 * and leaving through HandleBossAnnihilationExit, which clears the rankings and loads the Town or
 * Region scene.
 */
using UnityEngine;

public class BossAnnihilationExitEventHandler : PhotonEventHandler
{
	public BossAnnihilationExitEventHandler(BossAnnihilationController controller) : base(controller)
	{ }

	public override byte Code { get { return 0; } }
	public override int? SubCode
	{
		get { return base.SubCode; }
	}

    public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        Debug.Log("BossAnnihilationExitEventHandler :: " + eventData.Code);
        var controller = this.Controller as BossAnnihilationController;
        if (controller != null)
        {
            var body =
                ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBBossAnnihilationExitEventBody>(
                    (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

            // The exit goes through the static Inst, not this handler's own controller. It is
            // called without hp, so the character's hp is left unchanged. When Inst is null, only
            // a log line is written.
            if (BossAnnihilationController.Inst != null)
            {
                BossAnnihilationController.Inst.HandleBossAnnihilationExit(body.continentId);
            }
            else
            {
                Debug.Log("Receive Failed : BossAnnihilationController is NULL");
            }
        }
    }
}
