/*
 * Handles the reply to the instant-revival operation. It logs the return code and message, then
 * deserializes an InstantRevivalResponseBody for ReceiveHeroInstantRevival.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class HeroInstantRevivalHandler : PhotonOperationHandler
{
	public HeroInstantRevivalHandler(InGameController controller) : base(controller)
	{
		
	}

	public override byte Code {
		get{
			return 0;
		}
	}

	public override void OnHandleResponse(OperationResponse response){
		Debug.Log("InstantRevivalResponseBody :: " + response.ReturnCode + " :: " + response.DebugMessage);
		InGameController controller = base.Controller as InGameController;
		// Both conditions must hold: a failure code or a non-InGameController controller skips
		// deserialization entirely.
		if (response.ReturnCode == (short)ReturnCode.Success && controller != null)
		{
			InstantRevivalResponseBody body = Body.DeserializeRaw<InstantRevivalResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			
			controller.ReceiveHeroInstantRevival(body);
		}
	}
}
