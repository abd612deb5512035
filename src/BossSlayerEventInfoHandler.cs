/*
 * Handles the boss slayer event info response. On return code 0 the body is deserialized and
 * handed to ReceiveBossSlayerEventInfo on the game UI controller. Other codes produce no call and
 * leave the UI showing what it had.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class BossSlayerEventInfoHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public BossSlayerEventInfoHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BossSlayerEventInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.BossSlayerEventInfoResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.BossSlayerEventInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ReceiveBossSlayerEventInfo(body);
        }
	}
}
