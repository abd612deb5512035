/*
 * Tells the in-game controller that a monster has left the interest area, passing only its
 * instance id taken from the deserialized event body.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MonsterInterestAreaExitHandler : PhotonEventHandler
{
    public MonsterInterestAreaExitHandler(InGameController controller) :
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
        // When this is null, the event is skipped and no body is read.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The body must be stored as a byte[] under ParameterCode.EventBody.
            SEBMonsterInterestAreaExitEventBody parameter = Body.DeserializeRaw<SEBMonsterInterestAreaExitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // The controller is given nothing but monsterInstanceId, so it has to find the monster
            // by id alone.
            innerController.ReceiveMonsterInterestTargetExit(parameter.monsterInstanceId);
        }
    }
}
