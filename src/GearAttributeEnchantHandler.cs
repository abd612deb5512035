/*
 * Handles the gear attribute enchant reply in three ways. Success hands the decoded
 * GearAttributeEnchantResponseBody to ResponseGearAttributeEnchant. Return code 101 shows a
 * centered toast from the Config text table, and any other code shows a centered toast reading
 * ERROR.
 */
using UnityEngine;
using ClientCommon;

public class GearAttributeEnchantHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GearAttributeEnchantHandler(GameUIController controller) : base()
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
        Debug.Log("GearAttributeEnchantHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        ClientCommon.CommandBody.GearAttributeEnchantResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.GearAttributeEnchantResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // The body is passed on only in this branch; the failure branches use the view
            // directly.
            _controller.ResponseGearAttributeEnchant(body);
        }
        else if (response.ReturnCode == 101)
        {
			// The rune enchant and first-charge handlers use the same text key for code 101.
			_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
        else
        {
        	_controller._view.DisplayToastMessage("ERROR", 0, ToastPosition.Center);
        }
    }
}
