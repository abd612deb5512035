/*
 * Handles the reply to a guild own-buff receive operation. It logs each reply. Only on success
 * does it deserialize the Body parameter into a GuildOwnBuffReceiveResponseBody and forward it to
 * ResponseGuildOwnBuffReceive on the stored controller.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class GuildOwnBuffReceiveHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildOwnBuffReceiveHandler (GameUIController controller) : base (null)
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
        Debug.Log ("GuildOwnBuffReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        // operation result ok
        if (response.ReturnCode == (int)ReturnCode.Success) {
            // The body is read only inside the success branch, so a failed reply never touches the
            // Body parameter.
            GuildOwnBuffReceiveResponseBody response_body
                = Body.DeserializeRaw<GuildOwnBuffReceiveResponseBody>
                ((byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            this._controller.ResponseGuildOwnBuffReceive (response_body);

        } else {
        }
    }
}
