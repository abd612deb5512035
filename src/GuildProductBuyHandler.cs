/*
 * Handles a guild product buy reply, and picks one of three outcomes from the return code. Success
 * deserializes a GuildProductBuyResponseBody for ResponseGuildProductBuy. Return code 101 shows a
 * toast. Every other code goes to GuildProductBuyFail.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class GuildProductBuyHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildProductBuyHandler (GameUIController controller) : base (null)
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
        Debug.Log ("GuildProductBuyHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        // operation result ok
        if (response.ReturnCode == (int)ReturnCode.Success) {
            GuildProductBuyResponseBody response_body
                = Body.DeserializeRaw<GuildProductBuyResponseBody>
                ((byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            this._controller.ResponseGuildProductBuy (response_body);

        } else if(response.ReturnCode == 101){//(short)ReturnCode.NotGuildMember 
             // Shows the text stored under this key in Config.instance.Dic as a centered toast on
             // the controller's view. No body is read on this path.
             this._controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }else {
            // Forwards the raw return code unchanged, so the controller decides how to present the
            // failure.
            this._controller.GuildProductBuyFail (response.ReturnCode);
        }
    }
}
