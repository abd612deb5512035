/*
 * Handles the boss annihilation exit response. When the code is 0 and a body is present, the
 * controller leaves using the continent id and hp values from the body. Anything else changes
 * nothing beyond the log line.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class BossAnnihilationExitHandler : PhotonOperationHandler
{
    BossAnnihilationController _controller;
	

    public BossAnnihilationExitHandler(BossAnnihilationController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BossAnnihilationExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success

        if (response.ReturnCode == 0 && response.Parameters[(byte)ParameterCode.Body] != null)
        {
            ClientCommon.CommandBody.BossAnnihilationExitResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.BossAnnihilationExitResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.HandleBossAnnihilationExit(body.continentId, body.hp);
        }
	}
}
