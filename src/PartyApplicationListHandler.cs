/*
 * Handles the party application list reply: success deserializes the list body for
 * ResponsePartyApplicationList, while the member-only and incorrect dungeon info codes are
 * reported through PartyException.
 */
using ClientCommon;
using LitJson;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class PartyApplicationListHandler : PhotonOperationHandler
{

	private GameUIController _controller;
	public PartyApplicationListHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}
	public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("GameUIController::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Only this branch reads the body, so error replies are handled from the return code
		// alone.
		if (response.ReturnCode == (short)ReturnCode.Success)
		{
			var res = Body.DeserializeRaw<PartyApplicationListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponsePartyApplicationList(res);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_MemberOnly)
		{
			// Each error is passed as the int value of its ReturnCode; other failure codes get no
			// call and are only logged.
			_controller.PartyException((int)ReturnCode.Party_MemberOnly);
		}
		else if (response.ReturnCode == (short)ReturnCode.Party_IncorrectDungeonInfo)
		{
			_controller.PartyException((int)ReturnCode.Party_IncorrectDungeonInfo);
		}
	}
}
