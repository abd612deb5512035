/*
 * Handles the reply to a guild invite list request. Each reply is logged. A successful reply is
 * deserialized into a GuildRequestGuildInviteListResponseBody and handed to the controller's
 * ResponseGuildRequestGuildinviteList.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class GuildRequestGuildInviteListHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildRequestGuildInviteListHandler (GameUIController controller) : base (null)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    public override void OnHandleResponse (OperationResponse response)
    {
        Debug.Log ("GuildRequestGuildInviteListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        // operation result ok
        if (response.ReturnCode == (int)ReturnCode.Success) {
            // The Body parameter is expected to hold a byte array. It is cast and deserialized
            // only inside this success branch.
            GuildRequestGuildInviteListResponseBody response_body
                = Body.DeserializeRaw<GuildRequestGuildInviteListResponseBody>
                ((byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            this._controller.ResponseGuildRequestGuildinviteList (response_body);

        } else {
        }
    }
}
