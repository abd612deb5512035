/*
 * Handles a stat reset reply. It deserializes the Body parameter into an InitStatResponseBody
 * before checking the result. On success it passes six of the body's fields separately to
 * UpdateCharacterStats.
 */
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;
using UnityEngine;

public class InitStatHandler : PhotonOperationHandler
{
    private GameUIController _controller;
	
    public InitStatHandler (GameUIController controller) : base (null)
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
        Debug.Log ("InitStatHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // This runs before the return-code check, so every reply, failed or not, is expected to
        // carry a Body byte array.
        InitStatResponseBody response_body
            = Body.DeserializeRaw<InitStatResponseBody> (
                (byte[])response.Parameters [(byte)ParameterCode.Body]);
        if (response.ReturnCode == (int)ReturnCode.Success) {
            // The argument order is strength, agility, stamina, intelligence, stat points, then
            // dia, and it must match UpdateCharacterStats' parameters.
            this._controller.UpdateCharacterStats (response_body.statStrength, response_body.statAgility, response_body.statStamina, response_body.statIntelligence, response_body.statPoint, response_body.dia);
        } else {
        }
    }
}
