using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

/// <summary>
/// Passes boss slayer event info to the UI on success; errors are ignored.
/// </summary>
public class BossSlayerEventInfoHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public BossSlayerEventInfoHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return RequestCode.ReqCodeBossSlayerEventInfo; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BossSlayerEventInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == 0)
        {
            CommandBody.BossSlayerEventInfoResponseBody body = Body.DeserializeRaw<CommandBody.BossSlayerEventInfoResponseBody>((byte[])response.Parameters[ParameterKey.ResponseBody]);
            _controller.ReceiveBossSlayerEventInfo(body);
        }
	}
}
