/*
 * Forwards the server's reply to a cursed dock abandon request to the CursedDockController. The
 * reply's body bytes are deserialized into a CursedDockAbandonResponseBody and handed to
 * ReceiveCursedDockAbandonCommand.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class CursedDockAbandonHandler : PhotonOperationHandler
{
    public CursedDockAbandonHandler(CursedDockController controller)
        : base(controller)
    {

    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        byte[] bodyBin = (byte[])response.Parameters[(byte)ParameterCode.Body];
        // The return code is not checked. A reply is forwarded whenever it carries body bytes and
        // the handler's controller is a CursedDockController.
        if (bodyBin != null)
        {
            CursedDockController controller = this.Controller as CursedDockController;
            if (controller != null)
            {
                ClientCommon.CommandBody.CursedDockAbandonResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.CursedDockAbandonResponseBody>(bodyBin);
                controller.ReceiveCursedDockAbandonCommand(body);
            }
        }
    }
}
