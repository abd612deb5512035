/*
 * Receives the server event that adds minerals: the event body is deserialized and handed to the
 * controller, which shows those minerals on their craters.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;

/// <summary>
/// 광물 추가 이벤트 핸들러
/// </summary>
public class GouthanMineMineralAddEventHandler : PhotonEventHandler
{
	// 생성자
	public GouthanMineMineralAddEventHandler (GouthanMineController controller) : base (controller)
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
			SEBGouthanMineMineralAddEventBody body = Body.DeserializeRaw<SEBGouthanMineMineralAddEventBody> (
				                                        (byte[])eventData.Parameters [(byte)ParameterCode.EventBody]);
			controller.ReceiveGouthanMineMineralAddEvent (body);
		}
	}
}
