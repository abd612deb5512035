/*
 * Acknowledges a mail delete request. A zero return code calls ResponseDeleteMail with no payload,
 * and other codes are only logged.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class MailDeleteHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public MailDeleteHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("MailDeleteHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == 0)
		{
			_controller.ResponseDeleteMail();
		}
	}
}
