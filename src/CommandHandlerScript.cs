/*
 * Handles Photon responses for operation code 0. Each response's return code and debug message are
 * logged, and on return code 0 the Body parameter is cast to a byte array and deserialized as an
 * instant-revival response.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class CommandHandlerScript : PhotonOperationHandler
{
	private InGameController _controller;

	public CommandHandlerScript(InGameController controller)
		: base(controller)
	{
		_controller = controller;
	}

	public override byte Code
	{
		get { return 0; }
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("CommandHandlerScript::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.InstantRevivalResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.InstantRevivalResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
		}
	}
}
