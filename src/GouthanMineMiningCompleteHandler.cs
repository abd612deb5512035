/*
 * Handles the response to our own mining complete request: on success the body carrying rewards,
 * HP, experience and level is deserialized and passed to the controller.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;

/// <summary>
/// 광물 채취 완료 핸들러
/// </summary>
public class GouthanMineMiningCompleteHandler : PhotonOperationHandler
{
	private GouthanMineController _controller;

    /// <summary>
    /// 생성자
    /// </summary>
    /// <param name="controller"></param>
    public GouthanMineMiningCompleteHandler (GouthanMineController controller) : base(controller)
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
		UnityEngine.Debug.Log ("GouthanMineMiningCompleteHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// A failed return code is only logged above, so the progress bar, counts and rewards stay
		// as they were.
		if (response.ReturnCode == (short)ReturnCode.Success) {
			byte[] responseBody = (byte[])response.Parameters [(byte)ParameterCode.Body];
			GouthanMineMiningCompleteResponseBody body = Body.DeserializeRaw<GouthanMineMiningCompleteResponseBody> (responseBody);
			_controller.ReceiveGouthanMineMiningComplete (body);
		} else {
		}
	}
}
