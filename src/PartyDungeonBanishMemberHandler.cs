/*
 * Handles the reply to banishing a member from a party dungeon; when the Body parameter is present
 * and the code is Success, it notifies ResponsePartyDungeonBanishMember.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using LitJson;

public class PartyDungeonBanishMemberHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public PartyDungeonBanishMemberHandler(GameUIController controller) : base(null)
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
        Debug.Log("PartyDungeonBanishMember::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // The body check comes first, so a reply without a body value is ignored even if it
        // reports Success.
        if (response.Parameters[(byte)ParameterCode.Body] != null)
        {
            Debug.Log("Here");
            // Non-success codes are only logged; no error is reported to the controller.
            if (response.ReturnCode == (short)ReturnCode.Success)
            {
                var res = Body.DeserializeRaw<PartyDungeonBanishMemberResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
                _controller.ResponsePartyDungeonBanishMember();
            }
        }
    }
}
