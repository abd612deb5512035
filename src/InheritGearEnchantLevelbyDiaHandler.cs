/*
 * Handles the Dia variant of the gear enchant level inherit reply. On success it deserializes an
 * InheritGearEnchantLevelbyDiaResponseBody and passes it to the controller method named
 * ResponseInheritGearEnchantLevel, as the non-Dia handler does. A 101 code calls
 * TradeExceptionMessage(99).
 */
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;
using UnityEngine;

public class InheritGearEnchantLevelbyDiaHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public InheritGearEnchantLevelbyDiaHandler (GameUIController controller) : base (null)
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
        Debug.Log ("InheritGearEnchantLevelbyDiaHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        if (response.ReturnCode == (int)ReturnCode.Success) {
            InheritGearEnchantLevelbyDiaResponseBody response_body
                = Body.DeserializeRaw<InheritGearEnchantLevelbyDiaResponseBody> (
                    (byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            // Reuses the non-Dia handler's controller method name, but with the Dia body type.
            this._controller.ResponseInheritGearEnchantLevel (response_body);
        }else if(response.ReturnCode == 101){
            // Any code other than Success or 101 produces no controller call.
            this._controller.TradeExceptionMessage(99);
        }else {
        }
    }
}
