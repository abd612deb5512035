/*
 * Forwards the pick warehouse arrange response to the game UI controller only on return code 0,
 * and deserializes the body only after that check. Other codes reach just the log line and leave
 * the controller uncalled.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class ArrangePickWarehouseHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public ArrangePickWarehouseHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("arrangePickWarehouse::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.ArrangePickWarehouseResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.ArrangePickWarehouseResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseArrangePickWarehouse(body);
        }
	}
}
