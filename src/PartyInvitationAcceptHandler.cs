/*
 * Handles the reply to accepting a party invitation: success passes the deserialized
 * PartyInvitationAcceptResponseBody to ResponsePartyInvitationAccept, and four known party errors
 * go to PartyException.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using LitJson;

public class PartyInvitationAcceptHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public PartyInvitationAcceptHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}
	public override byte Code { get { return 0; } }
	
	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("GameUIController::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Unlike PartyAcceptHandler, this success path reads a body, so the reply must carry Body
		// as a byte array.
		if (response.ReturnCode == (short)ReturnCode.Success)
		{
			var res = Body.DeserializeRaw<PartyInvitationAcceptResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponsePartyInvitationAccept(res);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_Full)
		{
			// Each error passes its own code as an int; Party_IncorrectPartyState, which
			// PartyAcceptHandler handles, has no branch here and is only logged like any other
			// unlisted code.
			_controller.PartyException((int)ReturnCode.Party_Full);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_IncorrectState)
		{
			_controller.PartyException((int)ReturnCode.Party_IncorrectState);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_IncorrectDungeonInfo)
		{
			_controller.PartyException((int)ReturnCode.Party_IncorrectDungeonInfo);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_DungeonLevelMisMatch)
		{
			_controller.PartyException((int)ReturnCode.Party_DungeonLevelMisMatch);
		}
	}
}
