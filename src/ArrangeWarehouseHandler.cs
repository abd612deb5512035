/*
 * Forwards the warehouse arrange response body to the game UI controller on return code 0.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class ArrangeWarehouseHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public ArrangeWarehouseHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        // The log label reads WarehouseWithdrawItem rather than this class's name, so search the
        // logs by that label. The body is deserialized before the code check, even for failed
        // responses.
        Debug.Log("WarehouseWithdrawItem::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        ClientCommon.CommandBody.ArrangeWarehouseResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.ArrangeWarehouseResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseArrangeWarehouse(body);
        }
	}
}
