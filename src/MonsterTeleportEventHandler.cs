/*
 * Deserializes a monster teleport event and hands the whole body to the in-game controller.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MonsterTeleportEventHandler : PhotonEventHandler
{
    public MonsterTeleportEventHandler(InGameController controller):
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
        // When the controller is not an InGameController, `as` yields null and nothing happens.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The EventBody parameter must hold a byte[], and the whole body is passed on so the
            // controller can read the monster and its destination.
            SEBMonsterTeleportEventBody parameter = Body.DeserializeRaw<SEBMonsterTeleportEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            innerController.ReceiveMonsterTeleportEvent(parameter);
        }
    }
}
