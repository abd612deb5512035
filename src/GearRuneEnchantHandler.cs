/*
 * Handles the gear rune enchant reply. On Success the decoded body goes to
 * ResponseGearRuneEnchant. Return code 101 shows a centered toast from the Config text table, and
 * any other code shows a centered ERROR toast through the controller's view.
 */
using UnityEngine;
using ClientCommon;

public class GearRuneEnchantHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GearRuneEnchantHandler(GameUIController controller) : base()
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

    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("GearRuneEnchantHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Decoded only on success, as a failed reply may carry no Body parameter.
        ClientCommon.CommandBody.GearRuneEnchantResponseBody body = response.ReturnCode == (short)ReturnCode.Success ? Body.DeserializeRaw<ClientCommon.CommandBody.GearRuneEnchantResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]) : default(ClientCommon.CommandBody.GearRuneEnchantResponseBody);

        // On failure, body holds its default value, but neither failure branch reads it, so only
        // this branch depends on the decoded data.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            _controller.ResponseGearRuneEnchant(body);
        }
        else if (response.ReturnCode == 101)
        {
			_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
        else
        {
        	// This covers every code except Success and 101, and shows fixed text rather than a
        	// Config entry.
        	_controller._view.DisplayToastMessage("ERROR", 0, ToastPosition.Center);
        }
    }
}
