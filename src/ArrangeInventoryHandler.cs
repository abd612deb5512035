/*
 * Handles the inventory arrange response. Code 0 hands the arranged inventory slots to the game UI
 * controller. Code 101 shows a centered toast with the text under key A22_TXT_039. Any other code
 * is only logged.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class ArrangeInventoryHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public ArrangeInventoryHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("ArrangeInventoryHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        ClientCommon.CommandBody.ArrangeInventoryResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.ArrangeInventoryResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseArrangeInventory(body.inventorySlots);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
	}
}
