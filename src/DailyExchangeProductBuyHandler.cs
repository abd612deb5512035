/*
 * Handles the reply to buying a daily exchange product, forwarding both the result and its return
 * code to ResponseDailyExchangeProductBuy.
 */
using ClientCommon;

/// <summary>
/// 일일 상품교환 처리 핸들러
/// </summary>
public class DailyExchangeProductBuyHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public DailyExchangeProductBuyHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log ("DailyExchangeProductBuy::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		if (response.ReturnCode == 0) {
			ClientCommon.CommandBody.DailyExchangeProductBuyResponseBody getDailyExchangeProduct = Body.DeserializeRaw<ClientCommon.CommandBody.DailyExchangeProductBuyResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseDailyExchangeProductBuy(getDailyExchangeProduct, response.ReturnCode);
		}else{
			// Failure passes a null body with the real code, leaving the controller to choose any
			// message from the code alone.
			_controller.ResponseDailyExchangeProductBuy(null, response.ReturnCode);
		}
	}
}
