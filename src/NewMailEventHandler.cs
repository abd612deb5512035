/*
 * Reacts to a new mail event pushed by the server by notifying the shared GameUIController,
 * without reading any event body.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.ServerEventBody;
using UnityEngine;

public class NewMailEventHandler : PhotonEventHandler
{
	private GameUIController _controller;

	public NewMailEventHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	/// <summary>
	/// PEId를 반환함
	/// </summary>
	public override byte Code { get { return 0; } }
    public override int? SubCode
    {
        get { return base.SubCode; }
    }

	/// <summary>
	/// 새 쪽지 이벤트(PEsNewMail) Recv.
	/// </summary>
	/// <param name="eventData">이벤트 데이터</param>
	public override void OnHandleEvent(EventData eventData)
	{
		// The log prints the event code next to the numeric value of ParameterCode.Body; the body
		// itself is never deserialized here, so the controller call carries no data.
		Debug.Log("NewMailEventHandler::OnHandleEvent : " + eventData.Code + " ParameterCode.Body :: " + (byte)ParameterCode.Body);
		_controller.EventNewMail();
	}
}
