/*
 * Handles the TeleportOther reply and reports to an InGameController rather than the
 * GameUIController. The body reaches ResponseTeleportOther only when the code is 0 and the body
 * parameter is non-null.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class TeleportOtherHandler : PhotonOperationHandler
{
	private InGameController _controller;
	public TeleportOtherHandler(InGameController controller)
			:base(null)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return 0; }
	}
		
	
	public override void OnHandleResponse(OperationResponse response)
	{
		UnityEngine.Debug.Log("TeleportOtherHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		// The && short-circuits, so on a nonzero code the parameter is never read, and on code 0 a
		// null body skips the controller call.
		if(response.ReturnCode == 0 && (byte[])response.Parameters[(byte)ParameterCode.Body] != null)
		{
			TeleportOtherResponseBody body = Body.DeserializeRaw<TeleportOtherResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseTeleportOther(body);
		}
	}
}
