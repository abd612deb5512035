/*
 * Completes entry into a cursed dock. On return code 0 the Body is deserialized and passed to
 * ResponseCursedDockEnter.
 */
using ClientCommon;

/// <summary>
/// 저주받은 부두 입장
/// </summary>
public class CursedDockEnterHandler : PhotonOperationHandler 
{
	GameUIController _controller;
	
	public CursedDockEnterHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log("CursedDockEnterHandler::OnHandleResponse : " + response.ReturnCode +  ":" + response.DebugMessage);
		
		if(response.ReturnCode == 0){
			ClientCommon.CommandBody.CursedDockEnterResponseBody response_body = Body.DeserializeRaw<ClientCommon.CommandBody.CursedDockEnterResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseCursedDockEnter(response_body);
		}else {
			// Any non-zero code asks the server, through InGameController's
			// SendEnterPrevPlaceCommand, to move the character back to the previous place.
			InGameController.Inst.SendEnterPrevPlaceCommand();
		}
	}
}
