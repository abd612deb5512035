/*
 * Adds another hero to the cursed dock when the server reports that hero entering. The event body
 * is deserialized into an SEBHeroEnterEventBody, and its accountHero is passed to the
 * CursedDockController's ReceiveEnterUser. With any other controller type, the event is only
 * logged.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class EnterCursedDockEventHandler : PhotonEventHandler
{
    public EnterCursedDockEventHandler(CursedDockController controller)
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
            ClientCommon.ServerEventBody.SEBHeroEnterEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBHeroEnterEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            controller.ReceiveEnterUser(body.accountHero);
        }
    }
}
