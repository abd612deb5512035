/*
 * Handles a gear identify reply. The Body parameter is deserialized first. Success passes the
 * result to ResponseIdentifyGear, and return code 101 shows a centered toast. Other codes only
 * log.
 */
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;
using UnityEngine;

public class IdentifyGearHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public IdentifyGearHandler (GameUIController controller) : base (null)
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
        Debug.Log ("IdentifyGearHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Read before the return code is checked, so this step runs for every reply, failed ones
        // included, and expects a Body byte array each time.
        IdentifyGearResponseBody response_body
            = Body.DeserializeRaw<IdentifyGearResponseBody> (
                (byte[])response.Parameters [(byte)ParameterCode.Body]);
            
        if (response.ReturnCode == (int)ReturnCode.Success) {
            this._controller.ResponseIdentifyGear (response_body);
        }
        else if(response.ReturnCode == 101){
             // Shows the Config.instance.Dic entry for this key as a centered toast. The
             // deserialized body is not used here.
             this._controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }else {
        }
    }
}
