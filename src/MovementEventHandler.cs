/*
 * Moves a hero on the client from a server movement event by turning the body's position into a
 * Unity Vector3 and sending it with the hero id to the in-game controller.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MovementEventHandler : PhotonEventHandler
{
    public MovementEventHandler(InGameController controller) : base(controller)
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
        // If the controller is not an InGameController, the movement is ignored.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            SEBHeroMoveEventBody parameter = Body.DeserializeRaw<SEBHeroMoveEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            // Only the position is passed, with no rotation. For example, a body position of (2,
            // 0, 5) arrives as Vector3(2, 0, 5).
            innerController.ReceiveMoveHeroEvent(parameter.accountHeroId, new Vector3(parameter.position.x, parameter.position.y, parameter.position.z));
        }
    }
}
