/*
 * Forwards a party damage change to BossAnnihilationController. The event code is logged, and the
 * EventBody parameter is deserialized as SEBBossAnnihilationPartyDamageChangeEventBody.
 * ReceiveBossAnnihilationPartyDamageChangeEvent then passes the party id, damage and update time
 * to the UI party table. Nothing happens when the inherited Controller is not a
 * BossAnnihilationController.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public class BossAnnihilationPartyDamageChangeEventHandler : PhotonEventHandler
{
    public BossAnnihilationPartyDamageChangeEventHandler(BossAnnihilationController controller)
        : base(controller)
    {
    }

    public override byte Code { get { return 0; } }

    public override int? SubCode
    {
        get { return base.SubCode; }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        Debug.Log("BossAnnihilationPartyDamageChangeEventHandler :: " + eventData.Code);
        var controller = this.Controller as BossAnnihilationController;
        if (controller != null)
        {
            var body =
                ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBBossAnnihilationPartyDamageChangeEventBody
                    >((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

            controller.ReceiveBossAnnihilationPartyDamageChangeEvent(body);
        }
    }
}
