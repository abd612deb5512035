/*
 * Maps the return code of a coupon redemption reply to a localized toast through the controller's
 * DisplayToastMessage. The reply body is never read.
 */
using ClientCommon;

/// <summary>
/// 쿠폰 사용 핸들러
/// </summary>
public class CouponUseHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public CouponUseHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {

		UnityEngine.Debug.Log ("CouponUseHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		// Every outcome, success included, is reported only as a toast message. Codes other than 0
		// and 101 to 105 fall through the switch with no message at all.
		switch (response.ReturnCode) {
		case 0:
			_controller.DisplayToastMessage(Config.instance.Dic["A33_TXT_003"]);
			break;
		case 101:	// 쿠폰 번호 불일치
			_controller.DisplayToastMessage(Config.instance.Dic["A20_TXT_063"]);
			break;
		case 102:	// 비활성화된 쿠폰
			_controller.DisplayToastMessage(Config.instance.Dic["A33_TXT_010"]);
			break;
		case 103:	// 사용기간이 지난 쿠폰
			_controller.DisplayToastMessage(Config.instance.Dic["A20_TXT_064"]);
			break;
		case 104:	// 이미 한번 사용된 쿠폰
			_controller.DisplayToastMessage(Config.instance.Dic["A33_TXT_005"]);
			break;
		case 105:
			_controller.DisplayToastMessage(Config.instance.Dic["A33_TXT_002"]);
			break;
		}
	}
}
