using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;
using LocalCommon;

/// <summary>
/// Removes a hero who has left the dungeon, using the account hero id from the event.
/// </summary>
public class ExitCursedDockEventHandler : PhotonEventHandler
{
    public ExitCursedDockEventHandler(CursedDockController controller)
        : base(controller)
    {
    }

    public override byte Code
    {
        get { return (byte)CommonDataName.ExitDungeonEvent; }
    }

    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        Debug.Log("EnterDungeonEventHandler :: " + eventData.Code);

        CursedDockController controller = this.controller as CursedDockController;
        if (controller != null)
        {
            ServerEventBody.SEBHeroExitEventBody body = Body.DeserializeRaw<ServerEventBody.SEBHeroExitEventBody>((byte[])eventData.Parameters[1]);
            controller.ReceiveExitUser(body.accountHeroId);
        }
    }
}
