/*
 * Handles the reply to changing a member's ready state in a party dungeon, forwarding the
 * deserialized body to ResponsePartyDungeonMemberChangeReady.
 */
using LitJson;
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class PartyDungeonMemberChangeReadyHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PartyDungeonMemberChangeReadyHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
    }

    public override byte Code { get { return 0; } }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("PartyDungeonMemberChangeReadyHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // The unbraced nested ifs mean the body must be non-null and the code Success; any other
        // reply is only logged.
        if (response.Parameters[(byte)ParameterCode.Body] != null)
            if (response.ReturnCode == (short)ReturnCode.Success)
            {
                var res = Body.DeserializeRaw<PartyDungeonMemberChangeReadyResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
                _controller.ResponsePartyDungeonMemberChangeReady(res);
            }
    }
}
