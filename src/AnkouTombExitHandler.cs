/*
 * Processes the tomb exit response. When a body is present and the return code is 0, the
 * controller leaves the tomb for the continent id the server sends back. Any other response
 * reaches only the log line and changes no scene or state.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class AnkouTombExitHandler : PhotonOperationHandler
{
    AnkouTombController _controller;
	

    public AnkouTombExitHandler(AnkouTombController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("AnkouTombExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success

        if (response.Parameters[(byte)ParameterCode.Body] != null)
        {
            if (response.ReturnCode == 0)
            {
                ClientCommon.CommandBody.AnkouTombExitResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AnkouTombExitResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
                _controller.HandleAnkouTombExit(body.continentId);
            }
        }
	}
}
