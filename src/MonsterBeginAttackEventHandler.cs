/*
 * Tells the in-game controller that a monster has started an attack, passing its facing angle,
 * attack motion number and instance id taken from the deserialized event body.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MonsterBeginAttackEventHandler : PhotonEventHandler
{
    public MonsterBeginAttackEventHandler(InGameController controller) :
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
        // If this cast yields null, the event is ignored.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            SEBMonsterBeginAttackEventBody parameter = Body.DeserializeRaw<SEBMonsterBeginAttackEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // The argument order is rotationY, then attackMotionNo, then monsterInstanceId. The id
            // comes last here, unlike the id-first calls of other monster handlers.
            innerController.ReceiveMonsterBeginAttackEvent(parameter.rotationY, parameter.attackMotionNo, parameter.monsterInstanceId);
        }
    }
}
