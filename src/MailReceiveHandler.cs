/*
 * Handles the reply to a request to receive mail. Success forwards the decoded body to
 * ResponseReceiveMail. Code 101 shows a centered, localized toast. Any other code is only logged.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class MailReceiveHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public MailReceiveHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("MailReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The body (parameter key 2) is decoded only on success, as a failure reply may carry none.
		ClientCommon.CommandBody.MailReceiveResponseBody mailReceiveResponseBody = response.ReturnCode == 0 ? Body.DeserializeRaw<ClientCommon.CommandBody.MailReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]) : default(ClientCommon.CommandBody.MailReceiveResponseBody);
		// This is the same condition as the decode above. On failure the default body is left
		// unused.
		if (response.ReturnCode == 0)
		{
			_controller.ResponseReceiveMail(mailReceiveResponseBody);
		}
		else if (response.ReturnCode == 101)
		{
			_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
		}
	}
}
