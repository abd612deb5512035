/*
 * Moves a monster on the client from a server movement event. The event body's position is copied
 * into a Unity Vector3, and it is passed with the monster id and the Y rotation to the in-game
 * controller.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MonsterMovementHandler : PhotonEventHandler
{
    public MonsterMovementHandler(InGameController controller) :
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
        // If the controller is not an InGameController, the movement is dropped.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            SEBMonsterMoveEventBody parameter = Body.DeserializeRaw<SEBMonsterMoveEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            // The x, y and z values are copied one by one into a new Vector3. For example, a
            // position of (1, 0, 3) becomes Vector3(1, 0, 3), with rotationY passed on separately.
            innerController.ReceiveMoveMonsterEvent(parameter.monsterInstanceId, new Vector3(parameter.position.x, parameter.position.y, parameter.position.z), parameter.rotationY);
        }
    }
}
