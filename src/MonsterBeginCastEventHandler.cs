/*
 * Deserializes a monster begin-cast event and hands the whole body to the in-game controller.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MonsterBeginCastEventHandler : PhotonEventHandler
{
    public MonsterBeginCastEventHandler(InGameController controller) :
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
        // When the controller is not an InGameController, `as` gives null and nothing further
        // runs.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The body is read from ParameterCode.EventBody and must be a byte[], or the explicit
            // cast throws.
            SEBMonsterBeginCastEventBody parameter = Body.DeserializeRaw<SEBMonsterBeginCastEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            innerController.ReceiveMonsterBeginCastEvent(parameter);
        }
    }
}
