/*
 * Handles a gear rune inherit reply. Success deserializes an InheritGearRuneResponseBody from the
 * Body parameter and gives it to ResponseInheritGearRune. Return code 101 calls
 * TradeExceptionMessage(99). Other codes only log.
 */
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;
using UnityEngine;

public class InheritGearRuneHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public InheritGearRuneHandler (GameUIController controller) : base (null)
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
        Debug.Log ("InheritGearRuneHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        if (response.ReturnCode == (int)ReturnCode.Success) {
            // Parsed only inside the success branch. A failed reply leaves the Body parameter
            // unread.
            InheritGearRuneResponseBody response_body
                = Body.DeserializeRaw<InheritGearRuneResponseBody> (
                    (byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            this._controller.ResponseInheritGearRune (response_body);
        }else if(response.ReturnCode == 101){
            // Uses the same fixed 99 argument as the other inherit handlers.
            this._controller.TradeExceptionMessage(99);
        }else {
        }
    }
}
