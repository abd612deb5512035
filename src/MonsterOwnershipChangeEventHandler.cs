/*
 * Forwards a change of monster ownership from the server to the in-game controller as the full
 * deserialized event body.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MonsterOwnershipChangeEventHandler : PhotonEventHandler
{
    public MonsterOwnershipChangeEventHandler(InGameController controller):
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
        // A null result, from a controller of another type, means the event is skipped.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The explicit byte[] cast on the EventBody parameter throws for any other non-null
            // type.
            SEBMonsterOwnershipChangeEventBody parameter = Body.DeserializeRaw<SEBMonsterOwnershipChangeEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // The whole body is passed so that the controller can read both the monster and its
            // new owner.
            innerController.ReceiveMonsterOwnershipChangeEvent(parameter);
        }
    }
}
