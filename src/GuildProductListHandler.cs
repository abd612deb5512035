/*
 * Handles a guild product list reply. Success passes the deserialized GuildProductListResponseBody
 * to ResponseGuildProductList. NotGuildMember calls GuildException. Any other return code produces
 * only the log line.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class GuildProductListHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildProductListHandler (GameUIController controller) : base (null)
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
        // Logs every reply with its return code and debug message before any branching.
        Debug.Log ("GuildProductListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        // operation result ok
        if (response.ReturnCode == (int)ReturnCode.Success) {
            GuildProductListResponseBody response_body
                = Body.DeserializeRaw<GuildProductListResponseBody>
                ((byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            this._controller.ResponseGuildProductList (response_body);

        } else if(response.ReturnCode == (int)ReturnCode.NotGuildMember){
            // GuildException takes no arguments, and no body is deserialized here.
            this._controller.GuildException ();
        }
    }   
}
