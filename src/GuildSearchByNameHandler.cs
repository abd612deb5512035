/*
 * Handles the reply to a guild search by name. Every reply is logged. A successful reply's Body
 * bytes are deserialized into a GuildSearchByNameResponseBody and forwarded to the controller's
 * ResponseGuildSearchByName.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class GuildSearchByNameHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildSearchByNameHandler (GameUIController controller) : base (null)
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
        Debug.Log ("GuildSearchByNameHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        // operation result ok
        if (response.ReturnCode == (int)ReturnCode.Success) {
            // The deserialize step is skipped for any return code other than Success.
            GuildSearchByNameResponseBody response_body
                = Body.DeserializeRaw<GuildSearchByNameResponseBody>
                ((byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            this._controller.ResponseGuildSearchByName (response_body);

        } else {
        }
    }
}
