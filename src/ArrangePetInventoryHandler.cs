/*
 * Delivers the pet inventory arrange result to the game UI controller on every response, success
 * or not, so the controller always learns the outcome. Code 0 passes the deserialized body. Any
 * other code passes null, and the return code goes along in both cases.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class ArrangePetInventoryHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public ArrangePetInventoryHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
		// if response code == Success

        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.ArrangePetInventoryResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.ArrangePetInventoryResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseArrangePetInventory(body, response.ReturnCode);
        }
        else            // 정렬 실패시 UI서버에서 막혀 있던 상황 풀어줌.
        {
            _controller.ResponseArrangePetInventory(null, response.ReturnCode);
        }
	}
}
