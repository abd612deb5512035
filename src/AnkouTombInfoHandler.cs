/*
 * Forwards a tomb info response to the game UI controller. A success code with a body present is
 * deserialized and passed to ResponseAnkouTombInfo. A failure code or a missing body produces no
 * call, so the UI gets nothing new to show.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class AnkouTombInfoHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
	public AnkouTombInfoHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("AnkouTombInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            if (response.Parameters[(byte)ParameterCode.Body] != null)
            {
                ClientCommon.CommandBody.AnkouTombInfoResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AnkouTombInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

                _controller.ResponseAnkouTombInfo(body);
            }
        }
	}
}
