/*
 * Handles a gear enchant level inherit reply. Success deserializes the Body bytes into an
 * InheritGearEnchantLevelResponseBody for ResponseInheritGearEnchantLevel. Return code 101 calls
 * TradeExceptionMessage with 99, and any other code is only logged.
 */
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;
using UnityEngine;

public class InheritGearEnchantLevelHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public InheritGearEnchantLevelHandler (GameUIController controller) : base (null)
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
        Debug.Log ("InheritGearEnchantLevelHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        if (response.ReturnCode == (int)ReturnCode.Success) {
            // Deserialization sits inside the success branch, so only successful replies are
            // parsed.
            InheritGearEnchantLevelResponseBody response_body
                = Body.DeserializeRaw<InheritGearEnchantLevelResponseBody> (
                    (byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            this._controller.ResponseInheritGearEnchantLevel (response_body);
        }else if(response.ReturnCode == 101){
            // Sends the fixed value 99 regardless of the reply's content.
            this._controller.TradeExceptionMessage(99);
        }else {
        }
    }
}
