/*
 * Turns the server's reply to a costume shop purchase into either a controller update or a
 * centered toast. Success deserializes the Body and passes it to ResponseCostumeProductBuy. Codes
 * 101 to 103 each show a localized string looked up in Config.instance.Dic.
 */
using ClientCommon;

/// <summary>
/// 코스튬 상점원하여구입요청응답 핸들러
/// </summary>
public class CostumeProductBuyHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public CostumeProductBuyHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log ("CostumeProductBuyHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		// Codes outside 0 and 101 to 103 match no branch, so they show up only in the log line
		// above.
		if(response.ReturnCode == 0){
			ClientCommon.CommandBody.CostumeProductBuyResponseBody CostumeProductBuy = Body.DeserializeRaw<ClientCommon.CommandBody.CostumeProductBuyResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseCostumeProductBuy(CostumeProductBuy);
		}else if(response.ReturnCode == 101){//잼포인트 부족
			_controller._view.DisplayToastMessage(Config.instance.Dic["A19_TXT_060"], 0, ToastPosition.Center);
		}else if(response.ReturnCode == 102){//인벤토리 자리 부족
			_controller._view.DisplayToastMessage(Config.instance.Dic["A28_TXT_143"], 0, ToastPosition.Center);
		}else if(response.ReturnCode == 103){//코스튬 소유 중
			_controller._view.DisplayToastMessage(Config.instance.Dic["A34_TXT_023"], 0, ToastPosition.Center);
		}
	}
}
