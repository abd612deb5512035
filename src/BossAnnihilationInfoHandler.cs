using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

/// <summary>
/// Passes boss annihilation info to the UI only on success with a body.
/// </summary>
public class BossAnnihilationInfoHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
	public BossAnnihilationInfoHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return RequestCode.ReqCodeBossAnnihilationInfo; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BossAnnihilationInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == ReturnValue.Success)
        {
            if (response.Parameters[ParameterKey.ResponseBody] != null)
            {
                CommandBody.BossAnnihilationInfoResponseBody body = Body.DeserializeRaw<CommandBody.BossAnnihilationInfoResponseBody>((byte[])response.Parameters[ParameterKey.ResponseBody]);

                _controller.ResponseBossAnnihilationInfo(body);
            }
        }
	}
}
