using ClientCommon;
using ClientCommon.ServerEventBody;

/// <summary>
/// 일일 컨텐츠 추가 핸들러
/// </summary>
public class DailyContentAddEventHandler :  PhotonEventHandler
{
	GameUIController _controller;

	public DailyContentAddEventHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}

	public override byte Code {
		get {
			return 0;
		}
	}
	public override int? SubCode { get { return base.SubCode; } }
	
	/// <summary>
	/// The body's three fields are passed through as they are; the payload is read from EventBody.
	/// </summary>
	public override void OnHandleEvent (ExitGames.Client.Photon.EventData eventData) {

		UnityEngine.Debug.Log("DailyContentAddEventHandler::OnHandleEvent : " + eventData.Code);
		
		SEBDailyContentAddEventBody dailyContentAddEvent =  Body.DeserializeRaw<SEBDailyContentAddEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
		
		_controller.EventDailyContentAdd(dailyContentAddEvent.date, dailyContentAddEvent.dailyQuest, dailyContentAddEvent.suppressionQuest);
	}
}
