/*
 * Turns the server's reply to a ride-pet request into controller calls. A reply that is both a
 * GenericCommand and a Success is decoded from its Body parameter and passed to ReceiveRidePet.
 * Every other reply hands its return code to ReceiveRidePetError.
 */
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class RidePetHandler : PhotonOperationHandler
{
	/// <summary>
	/// A typed copy of the controller, so replies reach it without casting the base Controller.
	/// </summary>
	private InGameController _controller;
	public RidePetHandler(InGameController controller) : base(controller)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return 0;}
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("RidePetHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Both checks must pass, so a Success reply carrying a different operation code still goes
		// to the error path.
		if ((short)ClientCommon.OperationCode.GenericCommand == response.OperationCode && response.ReturnCode == (short)ClientCommon.ReturnCode.Success )
		{
			RidePetResponseBody responseBody = ClientCommon.Body.DeserializeRaw<RidePetResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
			_controller.ReceiveRidePet(responseBody);
		} 
		else
		{
			_controller.ReceiveRidePetError(response.ReturnCode);
		}
	}
}
