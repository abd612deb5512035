/*
 * Handles a gear attribute enchant level inherit reply. Success deserializes an
 * InheritGearAttrEnchantLevelResponseBody for ResponseInheritGearAttrEnchantLevel. Return code 101
 * calls TradeExceptionMessage, and other codes produce only the log line.
 */
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;
using UnityEngine;

public class InheritGearAttrEnchantLevelHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public InheritGearAttrEnchantLevelHandler (GameUIController controller) : base (null)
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
        Debug.Log ("InheritGearAttrEnchantLevelHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        if (response.ReturnCode == (int)ReturnCode.Success) {
            // The body is read only on success, so failed replies never touch the Body parameter.
            InheritGearAttrEnchantLevelResponseBody response_body
                = Body.DeserializeRaw<InheritGearAttrEnchantLevelResponseBody> (
                    (byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            this._controller.ResponseInheritGearAttrEnchantLevel (response_body);
        }  else if(response.ReturnCode == 101){
            // Return code 101 maps to a fixed argument of 99, and no body is read.
            this._controller.TradeExceptionMessage(99);
        }else {
        }
    }
}
