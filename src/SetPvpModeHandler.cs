/*
 * Handles the reply to a PvP mode change. It decodes the body before looking at the return code
 * and forwards it to ResponseSetPvpMode only on code 0.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

// D -> C
public class SetPvpModeHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public SetPvpModeHandler(GameUIController controller)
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
		UnityEngine.Debug.Log("SetPvpModeHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		// The cast reads the body parameter whatever the return code, so every reply this handler
		// gets needs that parameter.
		SetPvpModeResponseBody body = Body.DeserializeRaw<SetPvpModeResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
		
		if(response.ReturnCode == 0)
		{
			_controller.ResponseSetPvpMode(body);
		}
	}
}
