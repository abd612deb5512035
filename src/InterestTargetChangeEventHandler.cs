/*
 * Applies a server change to the set of objects in this client's interest area. One event carries
 * both additions and removals for heroes, drop objects and monsters, and all six collections go to
 * the controller in a single call.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class InterestTargetChangeEventHandler : PhotonEventHandler
{
    public InterestTargetChangeEventHandler(InGameController controller) :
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
            // The body must arrive as a byte[] under ParameterCode.EventBody.
            SEBInterestTargetChangeEventBody parameter = Body.DeserializeRaw<SEBInterestTargetChangeEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // The argument order is fixed: added heroes, drops and monsters, then removed heroes,
            // drops and monsters. Swapping any two of them passes one collection where the other
            // is expected.
            innerController.ReceiveInterestTargetChagneEvent(parameter.addedAccountHeroes, parameter.addedDropObjects, parameter.addedMonsters, parameter.removedAccountHeroes, parameter.removedDropObjects, parameter.removedMonsters);
        }
    }
}
