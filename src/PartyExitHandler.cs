/*
 * Handles the party exit reply: success calls ResponsePartyExit with no body, and the member-only
 * code goes to PartyException as an int; other codes are only logged.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using LitJson;
using UnityEngine;

public class PartyExitHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public PartyExitHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}
	public override byte Code { get { return 0; } }
	
	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("PartyExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// No body is read on any path.
		if (response.ReturnCode == (short)ReturnCode.Success)
		{
			_controller.ResponsePartyExit();
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_MemberOnly)
		{
			_controller.PartyException((int)ReturnCode.Party_MemberOnly);
		}
	}
}
