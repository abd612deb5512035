/*
 * Decodes the mail list reply and passes it to ResponseMailList, but only when the return code is
 * zero.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class MailListHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public MailListHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("MailListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The decode comes before the return code check, so failed replies are decoded too and
		// then discarded.
		ClientCommon.CommandBody.MailListResponseBody mailListResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.MailListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
		if (response.ReturnCode == 0)
		{
			_controller.ResponseMailList(mailListResponseBody);
		}
	}
}
