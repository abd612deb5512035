/*
 * Handles the bead enchant response. Only return code 0 deserializes the body and forwards it to
 * ResponseBeadEnchant on the game UI controller. Any failure code leaves the UI untouched apart
 * from the log line written first.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class BeadEnchantHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public BeadEnchantHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BeadEnchantHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.BeadEnchantResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.BeadEnchantResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseBeadEnchant(body);
        }
        else
        {

        }
	}
}
