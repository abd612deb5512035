/*
 * Handles the reply to a guild own-buff level-up operation. Each reply is logged. A successful
 * reply's Body bytes become a GuildOwnBuffLevelUpResponseBody for the controller's
 * ResponseGuildOwnBuffLevelUp. A failed reply ends after the log.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class GuildOwnBuffLevelUpHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildOwnBuffLevelUpHandler (GameUIController controller) : base (null)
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
        // Runs for every reply, whatever the return code, so failures can still be traced in the
        // log.
        Debug.Log ("GuildOwnBuffLevelUpHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        // operation result ok
        if (response.ReturnCode == (int)ReturnCode.Success) {
            GuildOwnBuffLevelUpResponseBody response_body
                = Body.DeserializeRaw<GuildOwnBuffLevelUpResponseBody>
                ((byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            this._controller.ResponseGuildOwnBuffLevelUp (response_body);

        } else {
        }
    }
}
