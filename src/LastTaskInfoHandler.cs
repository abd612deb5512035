/*
 * Handles a last task info reply. It logs the return code and debug message. On success it
 * deserializes the Body bytes into a LastTaskInfoResponseBody and hands it to the controller's
 * ResponseLastTaskInfo.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class LastTaskInfoHandler : PhotonOperationHandler
{
    private GameUIController _controller;
	
    public LastTaskInfoHandler (GameUIController controller) : base (null)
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
        Debug.Log ("LastTaskInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (int)ReturnCode.Success) {
            // Only a successful reply is deserialized. Any other code stops after the log line.
            LastTaskInfoResponseBody response_body
                = Body.DeserializeRaw<LastTaskInfoResponseBody> (
                    (byte[])response.Parameters [(byte)ParameterCode.Body]);
            
            this._controller.ResponseLastTaskInfo (response_body);
        } else {
        }
    }	
}
