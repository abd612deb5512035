/*
 * Receives the server's answer to a costume enchant request and forwards the deserialized result
 * to the GameUIController passed to the constructor.
 */
using ClientCommon;

/// <summary>
/// 코스튬 강화응답 핸들러
/// </summary>
public class CostumeEnchantHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public CostumeEnchantHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {

		UnityEngine.Debug.Log ("CostumeEnchantHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		// Only return code 0 reads the Body parameter, so failure replies are logged and otherwise
		// dropped without touching any payload.
		if (response.ReturnCode == 0) {
			ClientCommon.CommandBody.CostumeEnchantResponseBody CostumeEnchant = Body.DeserializeRaw<ClientCommon.CommandBody.CostumeEnchantResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseCostumeEnchant(CostumeEnchant);
		}
	}
}
