/*
 * Decodes a successful magic powder exchange product buy-count list reply and passes it to
 * ResponseMagicPowderMagicPowderExchangeProductBuyCountList. Non-zero codes get only the log line;
 * nothing is sent to the controller or view.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class MagicPowderExchangeProductBuyCountListHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public MagicPowderExchangeProductBuyCountListHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("MagicPowderExchangeProductBuyCountList::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The body is read only here, so an error reply never reaches the cast of the body
		// parameter.
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.MagicPowderExchangeProductBuyCountListResponseBody magicPowderExchangeProductBuyCountListResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.MagicPowderExchangeProductBuyCountListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseMagicPowderMagicPowderExchangeProductBuyCountList(magicPowderExchangeProductBuyCountListResponseBody);
		}
	}
}
