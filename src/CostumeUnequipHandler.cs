/*
 * Receives the reply to a costume unequip request and forwards the deserialized body to the
 * GameUIController given at construction.
 */
using ClientCommon;

/// <summary>
/// 의상착용해제응답 핸들러
/// </summary>
public class CostumeUnequipHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public CostumeUnequipHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {

		UnityEngine.Debug.Log ("CostumeUnequipHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		// Failure codes skip deserialization entirely, so only the log records them and the
		// controller is not told.
		if (response.ReturnCode == 0) {
			ClientCommon.CommandBody.CostumeUnequipResponseBody CostumeUnequip = Body.DeserializeRaw<ClientCommon.CommandBody.CostumeUnequipResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseCostumeUnequip(CostumeUnequip);			
		}
	}
}
