/*
 * Handles a monster entering the interest area by sending its monster data to
 * ReceiveMonsterAddEvent. This is the same controller method the monster add event uses, so both
 * events share one client path.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MonsterInterestAreaEnterHandler : PhotonEventHandler
{
    public MonsterInterestAreaEnterHandler(InGameController controller) :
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
        // A controller of another type yields null, and the event is ignored.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            SEBMonsterInterestAreaEnterEventBody parameter = Body.DeserializeRaw<SEBMonsterInterestAreaEnterEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // Only the monster field is forwarded, which matches what the add event passes.
            innerController.ReceiveMonsterAddEvent(parameter.monster);
        }
    }
}
