/*
 * Handles the Dia variant of the gear rune inherit reply. On success it deserializes an
 * InheritGearRunebyDiaResponseBody and forwards it to the controller method named
 * ResponseInheritGearRune, the name the non-Dia rune handler also calls. Return code 101 calls
 * TradeExceptionMessage(99).
 */
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;
using UnityEngine;

public class InheritGearRunebyDiaHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public InheritGearRunebyDiaHandler (GameUIController controller) : base (null)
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
        Debug.Log ("InheritGearRunebyDiaHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        if (response.ReturnCode == (int)ReturnCode.Success) {
            InheritGearRunebyDiaResponseBody response_body
                = Body.DeserializeRaw<InheritGearRunebyDiaResponseBody> (
                    (byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            // Same method name as the non-Dia rune handler, with the Dia body type.
            this._controller.ResponseInheritGearRune (response_body);
        }else if(response.ReturnCode == 101){
            // Codes other than Success and 101 end after the log line.
            this._controller.TradeExceptionMessage(99);
        } else {
        }
    }
}
