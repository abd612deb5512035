/*
 * Handles the server event that updates daily activity entries. It deserializes the EventBody
 * parameter and passes the result straight to EventDailyActiveEntry.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;

/// <summary>
/// 일일 컨텐츠 활동 갱신 이벤트 핸들러
/// </summary>
public class DailyActiveEntryEventHandler :  PhotonEventHandler
{
	GameUIController _controller;

	public DailyActiveEntryEventHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}

	public override byte Code {
		get {
			return 0;
		}
	}
	public override int? SubCode { get { return base.SubCode; } }

	
	public override void OnHandleEvent (ExitGames.Client.Photon.EventData eventData) {
		
		UnityEngine.Debug.Log("DailyActiveEntryEventHandler::OnHandleEvent : " + eventData.Code);

		// An event has no return code to test, so every event received here is deserialized and
		// forwarded.
		SEBDailyActiveEntryEventBody dailyactiveentryevent =  Body.DeserializeRaw<SEBDailyActiveEntryEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
		_controller.EventDailyActiveEntry(dailyactiveentryevent);
	}
}
