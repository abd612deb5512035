/*
 * Handles the reply to a guild own-buff info request. It logs each reply. On success it
 * deserializes the Body parameter into a GuildOwnBuffInfoResponseBody and hands it to
 * ResponseGuildOwnBuffInfo. Any other return code stops after the log line.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class GuildOwnBuffInfoHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildOwnBuffInfoHandler (GameUIController controller) : base (null)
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
        Debug.Log ("GuildOwnBuffInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        // operation result ok
        if (response.ReturnCode == (int)ReturnCode.Success) {
            // The Body parameter is cast to a byte array, which DeserializeRaw turns into the
            // typed body.
            GuildOwnBuffInfoResponseBody response_body
                = Body.DeserializeRaw<GuildOwnBuffInfoResponseBody>
                ((byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            this._controller.ResponseGuildOwnBuffInfo (response_body);

        } else {
        }
    }
}
