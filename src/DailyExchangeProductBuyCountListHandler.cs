/*
 * Handles the reply listing how many times each daily exchange product has been bought, passing
 * the deserialized body to ResponseDailyExchangeProductBuyCountList.
 */
using ClientCommon;

/// <summary>
/// 일일 상품교환 구매 횟수 목록 응답 핸들러
/// </summary>
public class DailyExchangeProductBuyCountListHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public DailyExchangeProductBuyCountListHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log ("DailyExchangeProductBuyCountList::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		// Failure codes skip both deserialization and the controller call, so any count list the
		// controller already holds stays unchanged.
		if (response.ReturnCode == 0) {
			ClientCommon.CommandBody.DailyExchangeProductBuyCountListResponseBody getDailyExchangeProductBuyCountList = Body.DeserializeRaw<ClientCommon.CommandBody.DailyExchangeProductBuyCountListResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseDailyExchangeProductBuyCountList(getDailyExchangeProductBuyCountList);
		}
	}
}
