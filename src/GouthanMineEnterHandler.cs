/*
 * Handles the mine enter response: on success it deserializes the body and passes it to the
 * controller to spawn the player and craters, and any other return code sends the player back to
 * the previous scene.
 */
using ClientCommon;
using ClientCommon.CommandBody;

/// <summary>
/// 광산 진입 핸들러
/// </summary>
public class GouthanMineEnterHandler : PhotonOperationHandler
{
	private GouthanMineController _controller;

    /// <summary>
    /// 생성자
    /// </summary>
    /// <param name="controller"></param>
    public GouthanMineEnterHandler (GouthanMineController controller) : base(null)
	{
		_controller = controller;
	}

    /// <summary>
    /// 코드
    /// </summary>
    public override byte Code {
		get { return 0; }
	}

    /// <summary>
    /// 응답 처리
    /// </summary>
    /// <param name="response"></param>
    public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response)
	{
		UnityEngine.Debug.Log ("GouthanMineEnterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (short)ReturnCode.Success) {
			byte[] responseBody = (byte[])response.Parameters [(byte)ParameterCode.Body];
			// A successful response without a body does nothing, so no craters are spawned.
			if (responseBody != null) {
				GouthanMineEnterResponseBody body = Body.DeserializeRaw<GouthanMineEnterResponseBody> (responseBody);
				_controller.ReceiveGouthanMineEnter (body);
               
            }
        }
        else
        {
            _controller.MovePrevScene();
        }

    }
}
