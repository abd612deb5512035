/*
 * Handles the reply to a party dungeon master change: a successful reply is deserialized into
 * PartyDungeonChangeMasterResponseBody and passed to ResponsePartyDungeonChangeMaster.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using LitJson;

public class PartyDungeonChangeMasterHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PartyDungeonChangeMasterHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
    }

    public override byte Code { get { return 0; } }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("PartyDungeonChangeMaster::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // Unlike the plain party handlers, no error code here reaches PartyException; failures are
        // only logged.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            var res = Body.DeserializeRaw<PartyDungeonChangeMasterResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponsePartyDungeonChangeMaster(res);
        }
    }
}
