using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

/// <summary>
/// Passes tomb dungeon info to the game UI; error replies and replies without a body are ignored.
/// </summary>
public class AnkouTombInfoHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
	public AnkouTombInfoHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return RequestCode.ReqCodeAnkouTombInfo; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("AnkouTombInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success

        if (response.ReturnCode == ReturnValue.Success)
        {
            if (response.Parameters[ParameterKey.ResponseBody] != null)
            {
                CommandBody.AnkouTombInfoResponseBody body = Body.DeserializeRaw<CommandBody.AnkouTombInfoResponseBody>((byte[])response.Parameters[ParameterKey.ResponseBody]);

                _controller.ResponseAnkouTombInfo(body);
            }
        }
	}
}
