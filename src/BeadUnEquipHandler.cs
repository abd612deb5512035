/*
 * Handles the bead unequip response. Return code 0 deserializes the body and forwards it to
 * ResponseBeadUnEquip on the game UI controller. Any other code reaches the empty else and changes
 * no state.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class BeadUnEquipHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public BeadUnEquipHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BeadUnEquipHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.BeadUnEquipResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.BeadUnEquipResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseBeadUnEquip(body);
        }
        else
        {
        }
	}
}
