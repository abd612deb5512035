/*
 * Forwards a monster drop event to the in-game controller as the full deserialized body.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MonsterDropEventHandler : PhotonEventHandler
{
    public MonsterDropEventHandler(InGameController controller) :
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
        // A handler built with a controller of another type leaves this null and skips the event.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The explicit byte[] cast throws if the EventBody parameter holds a different type.
            SEBMonsterDropEventBody parameter = Body.DeserializeRaw<SEBMonsterDropEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            innerController.ReceiveMonsterDrop(parameter);
        }
    }
}
