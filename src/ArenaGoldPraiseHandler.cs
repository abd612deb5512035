/*
 * Passes the arena gold praise response body to the game UI controller when the return code is 0.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class ArenaGoldPraiseHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public ArenaGoldPraiseHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("ArenaGoldPraiseHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        ClientCommon.CommandBody.ArenaGoldPraiseResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.ArenaGoldPraiseResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseArenaGoldPraise(body);
        }
	}
}
