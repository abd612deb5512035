using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using LitJson;

/// <summary>
/// Handles the reply to banishing a member from the party.
/// </summary>
public class PartyBanishHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public PartyBanishHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}
	public override byte Code { get { return (byte)OperationCode.PartyBanish; } }
	
	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("GameUIController::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == (byte)PhotonErrorCodes.Success)
		{
			// Success carries no body, so the controller is called with no arguments.
			_controller.ResponsePartyBanish();
		}
		else if (response.ReturnCode == (byte)PhotonErrorCodes.Party_MemberOnly)
		{
			_controller.PartyException((int)PhotonErrorCodes.Party_MemberOnly);
		}
		else if (response.ReturnCode == (byte)PhotonErrorCodes.Party_IncorrectDungeonInfo)
		{
			_controller.PartyException((int)PhotonErrorCodes.Party_IncorrectDungeonInfo);
		}
		else if (response.ReturnCode == (byte)PhotonErrorCodes.Party_MasterOnly)
		{
			_controller.PartyException((int)PhotonErrorCodes.Party_MasterOnly);
		}
	}
}
