/*
 * Removes another hero from the cursed dock when the server reports that hero leaving. After
 * logging the event code, the body is deserialized into an SEBHeroExitEventBody. Only its
 * accountHeroId is passed to the CursedDockController's ReceiveExitUser.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class ExitCursedDockEventHandler : PhotonEventHandler
{
    public ExitCursedDockEventHandler(CursedDockController controller)
        : base(controller)
    {
    }

    public override byte Code
    {
        get { return 0; }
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

        CursedDockController controller = this.Controller as CursedDockController;
        if (controller != null)
        {
            ClientCommon.ServerEventBody.SEBHeroExitEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBHeroExitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            controller.ReceiveExitUser(body.accountHeroId);
        }
    }
}
