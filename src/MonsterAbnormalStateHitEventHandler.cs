/*
 * Relays an abnormal-state hit on a monster to the in-game controller. When the reported hp shows
 * that the monster died, the monster and killer ids are logged first, and then the full body is
 * forwarded either way.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;

public class MonsterAbnormalStateHitEventHandler : PhotonEventHandler
{
    public MonsterAbnormalStateHitEventHandler(InGameController controller) :
        base(controller)
    {
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return base.SubCode; }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            SEBMonsterAbnormalStateHitEventBody parameter = Body.DeserializeRaw<SEBMonsterAbnormalStateHitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // An hp of 0 or less, for example 0 or -5, counts as a kill for logging, while an hp
            // of 1 does not.
            if (parameter.hp <= 0)
            {
                // This branch requires attacker to be a non-null PDHeroAttacker. Otherwise the
                // cast or the member access throws, and the controller call below is not reached.
                Debug.Log("Monster Dead :: " + parameter.monsterInstanceId + " Killer :: " + ((PDHeroAttacker)parameter.attacker).accountHeroId);
            }
            innerController.ReceiveMonsterAbnormalStateHitEvent(parameter);
        }
    }
}
