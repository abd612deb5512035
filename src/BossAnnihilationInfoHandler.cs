/*
 * Forwards the boss annihilation info response to the game UI controller. The return code is
 * checked first, then the body's presence, and only a success code with a non-null body is
 * deserialized and passed to ResponseBossAnnihilationInfo. In every other case the controller is
 * not called, and the response is visible only in the log.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class BossAnnihilationInfoHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
	public BossAnnihilationInfoHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BossAnnihilationInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            if (response.Parameters[(byte)ParameterCode.Body] != null)
            {
                ClientCommon.CommandBody.BossAnnihilationInfoResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.BossAnnihilationInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

                _controller.ResponseBossAnnihilationInfo(body);
            }
        }
	}
}
