/*
 * Receives the reply to setting monster ownership in the cursed dock for the CursedDockController.
 * The response body bytes are decoded as UTF-8 text before the controller type is checked.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System.Text;
using ClientCommon;

public class SetMonsterCursedDockOwnershipHandler : PhotonOperationHandler
{

    public SetMonsterCursedDockOwnershipHandler(CursedDockController controller)
        : base(controller)
    {
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        string jsonStr = Encoding.UTF8.GetString((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (jsonStr != null)
        {
            CursedDockController controller = this.Controller as CursedDockController;
            if (controller != null)
            {
            }
        }
    }
}
