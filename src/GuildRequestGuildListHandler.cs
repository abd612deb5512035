/*
 * Handles the reply to a guild list request. It logs the return code and debug message. Only on
 * success does it deserialize the Body parameter into a GuildRequestGuildListResponseBody and pass
 * it to ResponseGuildRequestGuildList.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class GuildRequestGuildListHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildRequestGuildListHandler (GameUIController controller) : base (null)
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

    /// <summary>
    /// A non-success reply causes no controller call. Only the log line records it.
    /// </summary>
    public override void OnHandleResponse (OperationResponse response)
    {
        Debug.Log ("GuildRequestGuildListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        // operation result ok
        if (response.ReturnCode == (int)ReturnCode.Success) {
            GuildRequestGuildListResponseBody response_body
                = Body.DeserializeRaw<GuildRequestGuildListResponseBody>
                ((byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            this._controller.ResponseGuildRequestGuildList (response_body);

        } else {
        }
    }
}
