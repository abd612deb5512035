/*
 * Handles the reply to an HP potion setting operation. Each reply is logged. On success the Body
 * parameter is deserialized into an HpPotionSettingResponseBody, and the controller's
 * ResponsePotionSetting is then called with no arguments.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class HpPotionSettingHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public HpPotionSettingHandler (GameUIController controller) : base (null)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    public override void OnHandleResponse (OperationResponse response)
    {
        Debug.Log ("HpPotionSettingHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        // operation result ok
        if (response.ReturnCode == (int)ReturnCode.Success) {
            HpPotionSettingResponseBody response_body
                = Body.DeserializeRaw<HpPotionSettingResponseBody>
                ((byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            // The controller call takes no parameters, so nothing from the reply reaches it.
            this._controller.ResponsePotionSetting ();

        }
    }
}
