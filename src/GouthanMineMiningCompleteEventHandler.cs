/*
 * Receives the event sent when another hero finishes mining; the body is deserialized and passed
 * to the controller, which clears that hero's mining state and hides the mined crystal.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;

/// <summary>
/// 광물 채취 완료 이벤트 핸들러
/// </summary>
public class GouthanMineMiningCompleteEventHandler : PhotonEventHandler
{
	// 생성자
	public GouthanMineMiningCompleteEventHandler (GouthanMineController controller) : base (controller)
	{
	}

	// 코드
	public override byte Code {
		get { return 0; }
	}

	public override int? SubCode {
		get { return base.SubCode; }
	}

    /// <summary>
    /// 이벤트 처리
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnHandleEvent (ExitGames.Client.Photon.EventData eventData)
	{
		GouthanMineController controller = this.Controller as GouthanMineController;
		// The event is dropped when the handler's controller is not the mine controller.
		if (controller != null) {
			SEBGouthanMineMiningCompleteEventBody body = Body.DeserializeRaw<SEBGouthanMineMiningCompleteEventBody> (
				                                             (byte[])eventData.Parameters [(byte)ParameterCode.EventBody]);
			controller.ReceiveGouthanMineMiningCompleteEvent (body);
		}
	}
}
