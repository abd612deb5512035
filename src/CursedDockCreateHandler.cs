/*
 * Handles the reply to a cursed dock creation request. When it succeeds, the deserialized body is
 * passed to ResponseCursedDockCreate.
 */
using ClientCommon;

/// <summary>
/// 저주받은 부두 생성
/// </summary>
public class CursedDockCreateHandler : PhotonOperationHandler 
{
	GameUIController _controller;
	
	public CursedDockCreateHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log("CursedDockCreateHandler::OnHandleResponse : " + response.ReturnCode +  ":" + response.DebugMessage);
		
		// The Body is checked for null before the return code, so a reply whose Body is null is
		// ignored even when its return code is 0.
		if((byte[])response.Parameters[(byte)ParameterCode.Body] != null){
			if(response.ReturnCode == 0){
				ClientCommon.CommandBody.CursedDockCreateResponseBody response_body = Body.DeserializeRaw<ClientCommon.CommandBody.CursedDockCreateResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
				_controller.ResponseCursedDockCreate(response_body);
			}
		}
	}
}
