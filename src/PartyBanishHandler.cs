/*
 * Handles the reply to a party banish request: success calls ResponsePartyBanish without a body,
 * and the member-only, incorrect dungeon info and master-only codes go to PartyException.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using LitJson;

public class PartyBanishHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public PartyBanishHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}
	public override byte Code { get { return 0; } }
	
	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("GameUIController::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Success carries no body; the controller is only told the banish went through.
		if (response.ReturnCode == (short)ReturnCode.Success)
		{
			_controller.ResponsePartyBanish();
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_MemberOnly)
		{
			// Error codes reach PartyException as ints; any code outside these three is only
			// logged.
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
	}
}
