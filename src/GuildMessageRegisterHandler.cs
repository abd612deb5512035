/*
 * Handles the server's reply to a guild message register operation. Every reply's return code and
 * debug message are logged. Only a successful reply is deserialized from the Body byte array into
 * a GuildMessageRegisterResponseBody and forwarded to the controller's
 * ResponseGuildMessageRegister.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class GuildMessageRegisterHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    /// <summary>
    /// The controller stored here receives every successful reply. The base constructor is given
    /// null.
    /// </summary>
    public GuildMessageRegisterHandler (GameUIController controller) : base (null)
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
        Debug.Log ("GuildMessageRegisterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        // operation result ok
        if (response.ReturnCode == (int)ReturnCode.Success) {
            GuildMessageRegisterResponseBody response_body
                = Body.DeserializeRaw<GuildMessageRegisterResponseBody>
                ((byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            this._controller.ResponseGuildMessageRegister (response_body);

        } else {
        }
    }
}
