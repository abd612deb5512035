/*
 * Passes a monster HP-restoration event to the in-game controller as three separate values read
 * from the deserialized body.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MonsterHPRestorationEventHandler : PhotonEventHandler
{
    public MonsterHPRestorationEventHandler(InGameController controller) :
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
        // A null here, from a controller of another type, means the event is skipped.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            SEBMonsterHPRestorationEventBody parameter = Body.DeserializeRaw<SEBMonsterHPRestorationEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // The order is monsterInstanceId, hp, restoredHP. Both HP values are ints read
            // straight from the body, so swapping the last two would go unnoticed by the compiler.
            innerController.ReceiveMonsterHPRestorationEvent(parameter.monsterInstanceId, parameter.hp, parameter.restoredHP);
        }
    }
}
