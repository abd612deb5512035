/*
 * Deserializes a monster kill event and forwards the whole body to the controller's player kill
 * handler.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MonsterKillEventHandler : PhotonEventHandler
{
    public MonsterKillEventHandler(InGameController controller) :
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
        // A controller of another type leaves this null, and the handler does nothing.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The EventBody parameter must hold a byte[], because the explicit cast throws
            // otherwise.
            SEBMonsterKillEventBody parameter = Body.DeserializeRaw<SEBMonsterKillEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // The controller method is named for a player kill, although the body type is a
            // monster kill.
            innerController.ReceivePlayerMonsterKillEvent(parameter);
        }
    }
}
