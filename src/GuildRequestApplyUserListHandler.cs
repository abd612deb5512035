/*
 * Handles the reply to a request for the guild's apply-user list. It logs each reply. On success
 * it converts the Body byte array into a GuildRequestApplyUserListResponseBody and gives it to the
 * controller's ResponseGuildRequestApplyUserList.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class GuildRequestApplyUserListHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildRequestApplyUserListHandler (GameUIController controller) : base (null)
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
        Debug.Log ("GuildRequestApplyUserListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        // operation result ok
        if (response.ReturnCode == (int)ReturnCode.Success) {
            // Deserialization happens only for a successful reply. Other codes end after the log
            // line.
            GuildRequestApplyUserListResponseBody response_body
                = Body.DeserializeRaw<GuildRequestApplyUserListResponseBody>
                ((byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            this._controller.ResponseGuildRequestApplyUserList (response_body);

        } else {
        }
    }
}
