/*
 * Relays a reflection-damage hit on a monster to the in-game controller. When the reported hp
 * shows the monster died, the monster and killer ids are logged first, and then the full body is
 * forwarded either way.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;

public class MonsterReflectionDamageHitEventHandler : PhotonEventHandler
{
    public MonsterReflectionDamageHitEventHandler(InGameController controller) :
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
            SEBMonsterReflectionDamageHitEventBody parameter = Body.DeserializeRaw<SEBMonsterReflectionDamageHitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // An hp of 0 or less, for example 0, is treated as a death for this log. Any positive
            // hp skips it.
            if (parameter.hp <= 0)
            {
                // This requires attacker to be a non-null PDHeroAttacker. Otherwise the cast or
                // the member access throws, and the controller is not called.
                Debug.Log("Monster Dead :: " + parameter.monsterInstanceId + " Killer :: " + ((PDHeroAttacker)parameter.attacker).accountHeroId);
            }
            innerController.ReceiveMonsterReflectionHitEvent(parameter);
        }
    }
}
