/*
 * Handles the bead equip response. The body is deserialized only on return code 0 and then handed
 * to ResponseBeadEquip on the game UI controller. Failure codes reach the empty else and change
 * nothing.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class BeadEquipHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public BeadEquipHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BeadEquipHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.BeadEquipResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.BeadEquipResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseBeadEquip(body);
        }
        else
        {

        }
	}
}
