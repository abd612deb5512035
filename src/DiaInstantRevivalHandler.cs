/*
 * Handles the reply to the diamond instant-revival operation. It logs the return code and message,
 * then on success deserializes a DiaInstantRevivalResponseBody from the Body parameter for
 * ReceiveDiaInstantRevival.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class DiaInstantRevivalHandler : PhotonOperationHandler
{
	/// <summary>
	/// Typed controller stored by the constructor, so no cast is needed when a reply arrives. It is
	/// used without a null check.
	/// </summary>
	InGameController _controller;
	public DiaInstantRevivalHandler(InGameController controller) : base(controller)
	{
		_controller = controller;
	}

	public override byte Code
	{
		get
		{
			return 0;
		}
	}


	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("DiaInstantRevivalHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Only a success code leads to deserialization, so failed revivals stop after the log
		// line.
		if (response.ReturnCode == (short)ReturnCode.Success)
		{
			DiaInstantRevivalResponseBody body = Body.DeserializeRaw<DiaInstantRevivalResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

			_controller.ReceiveDiaInstantRevival(body);
		}
	}
}
