/*
 * Handles the party create reply: success deserializes PartyCreateResponseBody for
 * ResponsePartyCreate, and the member-only code is reported through PartyException.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using LitJson;

public class PartyCreateHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public PartyCreateHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}
	public override byte Code { get { return 0; } }
	
	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("GameUIController::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Only the Success path reads the Body parameter.
		if (response.ReturnCode == (short)ReturnCode.Success)
		{
			var res = Body.DeserializeRaw<PartyCreateResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponsePartyCreate(res);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_MemberOnly)
		{
			// This is the only error code handled; every other failure is only logged.
			_controller.PartyException((int)ReturnCode.Party_MemberOnly);
		}
	}
}
