/*
 * Handles the dungeon advertise reply and ends in one call to ResponsePartyDungeonAdvertise: the
 * deserialized body on success, null otherwise.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using LitJson;

public class PartyDungeonAdvertiseHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public PartyDungeonAdvertiseHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("PartyDungeonAdvertiseHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            var res = Body.DeserializeRaw<PartyDungeonAdvertiseResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponsePartyDungeonAdvertise(res);
            // This return keeps the success path from reaching the null call below.
            return;
        }
        else if(response.ReturnCode == (short)ReturnCode.Party_MemberOnly)
        {
        }
        else if(response.ReturnCode == (short)ReturnCode.Party_DungeonReady)
        {
        }
        else if(response.ReturnCode == (short)ReturnCode.Party_DungeonCannotBeAdvertised)
        {
        }
        // Every non-success code lands here, including the three named above, whose branches add
        // nothing; a null argument therefore always means a non-success reply.
        _controller.ResponsePartyDungeonAdvertise(null);
    }
}
