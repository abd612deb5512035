/*
 * Maps the reply to a party accept request onto GameUIController: success calls
 * ResponsePartyAccept with no body, and five known party error codes are passed to PartyException
 * as ints.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using LitJson;

public class PartyAcceptHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public PartyAcceptHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}
	public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("GameUIController::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Success carries no body here; the controller receives no data from the reply.
		if (response.ReturnCode == (short)ReturnCode.Success)
		{
			_controller.ResponsePartyAccept();
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_Full)
		{
			// Each error branch casts the same enum value it matched to int, so PartyException
			// receives the ReturnCode number itself; codes not listed in this chain fall through
			// and are only logged.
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
		else if (response.ReturnCode == (short)ReturnCode.Party_IncorrectPartyState)
		{
			_controller.PartyException((int)ReturnCode.Party_IncorrectPartyState);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_DungeonLevelMisMatch)
		{
			_controller.PartyException((int)ReturnCode.Party_DungeonLevelMisMatch);
		}
	}
}
