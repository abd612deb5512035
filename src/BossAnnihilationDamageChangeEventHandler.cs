/*
 * Turns a per-hero damage change event into a call to
 * BossAnnihilationController.ReceiveBossAnnihilationDamageChangeEvent, which updates that hero's
 * damage and redraws the ranking. The event code is logged first, and nothing else happens unless
 * the inherited Controller is a BossAnnihilationController.
 */
using UnityEngine;

public class BossAnnihilationDamageChangeEventHandler : PhotonEventHandler
{
	public BossAnnihilationDamageChangeEventHandler(BossAnnihilationController controller) : base(controller)
	{ }

	public override byte Code { get { return 0; } }
	public override int? SubCode
	{
		get { return base.SubCode; }
	}

    public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        Debug.Log("BossAnnihilationDamageChangeEventHandler :: " + eventData.Code);
        var controller = this.Controller as BossAnnihilationController;
        if (controller != null)
        {
            var body =
                ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBBossAnnihilationDamageChangeEventBody>(
                    (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

            controller.ReceiveBossAnnihilationDamageChangeEvent(body);
        }
    }
}
