/*
 * Handles the reply to leaving a cursed dock. When a Body is present it is deserialized, and the
 * selected character's party instance id is cleared whatever the return code. Success then goes to
 * ResponseCursedDockExit. Failure falls back to UpdatePartyDungeonLeave with a location name built
 * from the body.
 */
using ClientCommon;

/// <summary>
/// 파티던전 퇴장 핸들러
/// </summary>
public class CursedDockExitHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public CursedDockExitHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log ("PartyDungeonLeaveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		if((byte[])response.Parameters[(byte)ParameterCode.Body] != null){
			ClientCommon.CommandBody.CursedDockExitResponseBody response_body = Body.DeserializeRaw<ClientCommon.CommandBody.CursedDockExitResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
			
			//던전 인스턴스 초기화
			Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = 0;
			
			if(response.ReturnCode == 0) {
				_controller.ResponseCursedDockExit(response_body);
			} else {
				// continentId 0 maps to "Town". Other ids use the "0#" format, which pads to two
				// digits, so 3 becomes "Region_03" and 12 becomes "Region_12".
				string locationName = response_body.continentId == 0 ? "Town" : "Region_" + response_body.continentId.ToString("0#");
				_controller.UpdatePartyDungeonLeave(locationName);
			}
		}
	}
}
