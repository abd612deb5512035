/*
 * Delivers the pick pet warehouse arrange result to the game UI controller for every return code.
 * Code 0 sends the deserialized body and any other code sends null. The return code goes along in
 * both cases, so the controller can tell the two outcomes apart.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class ArrangePickPetWarehouseHandler : PhotonOperationHandler
{
    GameUIController _controller;

	
    public ArrangePickPetWarehouseHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
		// if response code == Success
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.ArrangePickPetWarehouseResponseBody body =Body.DeserializeRaw<ClientCommon.CommandBody.ArrangePickPetWarehouseResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]); 
            _controller.ResponseArrangePickPetWarehouse(body, response.ReturnCode);
        }
        else
        {
            _controller.ResponseArrangePickPetWarehouse(null, response.ReturnCode);
        }
	}
}
