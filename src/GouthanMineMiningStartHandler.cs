using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using UnityEngine;

/// <summary>
/// 광물 채취 시작 핸들러
/// </summary>
public class GouthanMineMiningStartHandler : PhotonOperationHandler
{
	private GouthanMineController _controller;

    /// <summary>
    /// 생성자
    /// </summary>
    /// <param name="controller"></param>
    public GouthanMineMiningStartHandler (GouthanMineController controller) : base(controller)
	{
		_controller = controller;
	}

    /// <summary>
    /// 코드
    /// </summary>
    public override byte Code
	{
		get { return 0; }
	}

    /// <summary>
    /// 응답 처리
    /// </summary>
    /// <param name="response"></param>
    public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response)
	{
		UnityEngine.Debug.Log ("GouthanMineMiningStartHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The response carries no body; the controller uses the arrange id saved when the request
		// was sent.
		if (response.ReturnCode == (short)ReturnCode.Success) {
            // Smoke and the progress bar start only when the server accepts, and nothing happens
            // on failure.
            _controller.ReceiveGouthanMineMiningStart();
		}
	}
}
