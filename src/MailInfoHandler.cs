/*
 * Decodes the mail info reply and passes it to ResponseMailInfo, but only when the return code is
 * zero.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class MailInfoHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public MailInfoHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("MailInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// This runs before the code check, so every reply, success or not, must carry the body
		// parameter as a byte array for the cast to work.
		ClientCommon.CommandBody.MailInfoResponseBody mailInfoResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.MailInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
		if (response.ReturnCode == 0)
		{
			_controller.ResponseMailInfo(mailInfoResponseBody);
		}
	}
}
