/*
 * Routes the magic powder exchange purchase reply three ways. Success passes the decoded body and
 * the return code to ResponseMagicPowderExchangeProductBuy. Code 103 only shows a localized toast.
 * Every other code calls the same controller method with a null body and the actual code.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class MagicPowderExchangeProductBuyHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public MagicPowderExchangeProductBuyHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("magicPowderExchangeProductBuy::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.MagicPowderExchangeProductBuyResponseBody magicPowderExchangeProductBuyResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.MagicPowderExchangeProductBuyResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			// The code passed here is always 0. The failure branch below uses the same method with
			// a non-zero code and null.
			_controller.ResponseMagicPowderExchangeProductBuy(magicPowderExchangeProductBuyResponseBody, response.ReturnCode);
		}
		else if (response.ReturnCode == 103)
		{
			_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
		}
		else
		{
			_controller.ResponseMagicPowderExchangeProductBuy(null, response.ReturnCode);
		}
	}
}
