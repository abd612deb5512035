/*
 * Takes the reply to an equipment purchase and only logs its return code and debug message;
 * nothing is deserialized and the controller is not called.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class BuyEquipmentProductHandler : PhotonOperationHandler
{

    private GameUIController _controller;

    public BuyEquipmentProductHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        // This log line is all the handling, so success and failure look the same to the UI.
        Debug.Log("BuyEquipmentProductHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
    }
}
