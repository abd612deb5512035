/*
 * Receives the reply to a costume equip request and passes the deserialized body to the
 * GameUIController held since construction.
 */
using ClientCommon;

/// <summary>
/// 의상착용응답 핸들러
/// </summary>
public class CostumeEquipHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public CostumeEquipHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {

		UnityEngine.Debug.Log ("CostumeEquipHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		// The Body is read only on success, so a failure reply needs no payload and produces
		// nothing beyond the log line.
		if (response.ReturnCode == 0) {
			ClientCommon.CommandBody.CostumeEquipResponseBody CostumeEquip = Body.DeserializeRaw<ClientCommon.CommandBody.CostumeEquipResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseCostumeEquip(CostumeEquip);	
		}
	}
}
