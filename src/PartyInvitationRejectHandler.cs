/*
 * Handles the reply to rejecting a party invitation; on Success it deserializes the body and then
 * calls ResponsePartyInvitationReject, which takes no arguments.
 */
using LitJson;
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
public class PartyInvitationRejectHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public PartyInvitationRejectHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}
	public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("PartyInvitationRejectHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Failed replies are only logged; no error reaches the controller.
		if (response.ReturnCode == (short)ReturnCode.Success)
		{
			var res = Body.DeserializeRaw<PartyInvitationRejectResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponsePartyInvitationReject();
		}
	}
}
