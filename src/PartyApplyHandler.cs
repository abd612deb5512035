/*
 * Handles the reply to a party application: success passes the deserialized PartyApplyResponseBody
 * to ResponsePartyApply, and four application-related error codes, including the two application
 * limits, are reported through PartyException.
 */
using ClientCommon;
using LitJson;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class PartyApplyHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public PartyApplyHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}
	public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("PartyApplyHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The body is read only on Success, so error replies need nothing but a return code.
		if (response.ReturnCode == (short)ReturnCode.Success)
		{
			var res = Body.DeserializeRaw<PartyApplyResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponsePartyApply(res);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_IncorrectDungeonInfo)
		{
			// The error branches are checked in order and at most one runs; each passes its
			// matched code as an int, and unlisted codes are only logged.
			_controller.PartyException((int)ReturnCode.Party_IncorrectDungeonInfo);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_OnlyPartyState)
		{
			_controller.PartyException((int)ReturnCode.Party_OnlyPartyState);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_ApplicationLimitOfParty)

		{
			_controller.PartyException((int)ReturnCode.Party_ApplicationLimitOfParty);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_ApplicationLimitOfApplicant)
		{
			_controller.PartyException((int)ReturnCode.Party_ApplicationLimitOfApplicant);
		}
	}
}
