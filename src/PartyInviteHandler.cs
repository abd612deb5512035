/*
 * Handles the party invite reply: success hands the deserialized PartyInviteResponseBody to
 * ResponsePartyInvite, and eight known party error codes are each reported through PartyException,
 * the widest error set among these party handlers.
 */
using LitJson;
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class PartyInviteHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public PartyInviteHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}
	public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("PartyInviteHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Only Success reads the Body parameter; error replies are handled from the return code
		// alone.
		if (response.ReturnCode == (short)ReturnCode.Success)
		{
			var res = Body.DeserializeRaw<PartyInviteResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponsePartyInvite(res);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_MemberOnly)
		{
			// The chain compares the same ReturnCode once per branch and at most one branch runs;
			// each passes its matched code as an int, so a newly handled error needs its own
			// branch, and an unlisted code is only logged.
			_controller.PartyException((int)ReturnCode.Party_MemberOnly);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_IncorrectDungeonInfo)
		{
			_controller.PartyException((int)ReturnCode.Party_IncorrectDungeonInfo);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_MasterOnly)
		{
			_controller.PartyException((int)ReturnCode.Party_MasterOnly);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_OfflineMember)
		{
			_controller.PartyException((int)ReturnCode.Party_OfflineMember);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_DuplicateInvitation)
		{
			_controller.PartyException((int)ReturnCode.Party_DuplicateInvitation);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_DungeonNotMatchBtwPartyMembers)
		{
			_controller.PartyException((int)ReturnCode.Party_DungeonNotMatchBtwPartyMembers);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_InviteeLineUpState)
		{
			_controller.PartyException((int)ReturnCode.Party_InviteeLineUpState);
		}
        else if (response.ReturnCode == (short)ReturnCode.Party_QuesterNoParty)
        {
            _controller.PartyException((int)ReturnCode.Party_QuesterNoParty);
        }
	}
}
