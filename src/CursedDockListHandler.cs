/*
 * Handles the reply to a request for the list of cursed docks, forwarding the deserialized list
 * body to ResponseCursedDockList.
 */
using ClientCommon;

/// <summary>
/// 저주받은 부두 목록
/// </summary>
public class CursedDockListHandler : PhotonOperationHandler 
{
	GameUIController _controller;
	
	public CursedDockListHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log("CursedDockListResponseBody::OnHandleResponse : " + response.ReturnCode +  ":" + response.DebugMessage);
		
		// The null Body check comes before the return code test, so even a reply with code 0
		// reaches the controller only when a Body is attached.
		if((byte[])response.Parameters[(byte)ParameterCode.Body] != null){
			if(response.ReturnCode == 0){
				ClientCommon.CommandBody.CursedDockListResponseBody response_body = Body.DeserializeRaw<ClientCommon.CommandBody.CursedDockListResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
				_controller.ResponseCursedDockList(response_body);
			}
		}
	}
}
