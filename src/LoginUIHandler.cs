/*
 * Ends the login UI request. A zero return code calls ResponseLoginUIHandler with no payload. Any
 * other code disconnects the client through PhotonEngine.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class LoginUIHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public LoginUIHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("LoginUIHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == 0)
		{
			_controller.ResponseLoginUIHandler();
		}
		else
		{
			// Every non-zero code, not a chosen few, drops the whole connection; no message is
			// shown.
			PhotonEngine.Instance.Disconnect();
		}
	}
}
