/*
 * Handles the reply to the enter-previous-place operation by deserializing an
 * EnterPrevPlaceResponseBody from the Body parameter and passing it to ReceiveEnterPrevPlace.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class EnterPrevPlaceHandler : PhotonOperationHandler
{
	public EnterPrevPlaceHandler(InGameController controller) : base(controller)
	{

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
		Debug.Log("EnterPrevPlaceHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The gate is a non-null Body parameter, not the return code, so any reply that carries a
		// body is forwarded whatever its code.
		if (response.Parameters[(byte)ParameterCode.Body] != null)
		{

			InGameController controller = base.Controller as InGameController;
			if (controller != null)
			{
				var body = Body.DeserializeRaw<EnterPrevPlaceResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
				controller.ReceiveEnterPrevPlace(body);
			}
		}
	}
}
