/*
 * Processes the boss annihilation enter response for its controller. A success code with a body
 * present deserializes the body and passes it to ReceiveBossAnnihilationEnter. Any failure code
 * sends the player back to the previous scene.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class BossAnnihilationEnterHandler : PhotonOperationHandler
{
    BossAnnihilationController _controller;

    public BossAnnihilationEnterHandler(BossAnnihilationController controller)
        : base(controller)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BossAnnihilationEnterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // A success code with a missing body leads to neither call, so the player stays in the
            // current scene, unlike the tomb enter handler, which moves back.
            if (response.Parameters[(byte)ParameterCode.Body] != null)
            {
                ClientCommon.CommandBody.BossAnnihilationEnterResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.BossAnnihilationEnterResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

                _controller.ReceiveBossAnnihilationEnter(body);
            }
        }
        else
        {
            // response error
            _controller.MovePrevScene();
        }
	}
}
