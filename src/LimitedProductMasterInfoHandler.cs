/*
 * Decodes the limited product master info reply and forwards it to
 * ResponseLimitedProductMasterInfo when the return code is zero.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class LimitedProductMasterInfoHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public LimitedProductMasterInfoHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("LimitedProductMasterInfo::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The decode runs before the return code is checked. Every reply, failed ones included,
		// therefore reaches this cast of the body parameter to a byte array.
		ClientCommon.CommandBody.LimitedProductMasterInfoResponseBody limitedProductMasterInfoResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.LimitedProductMasterInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
		// For a non-zero code the decoded body is dropped and nothing else happens.
		if (response.ReturnCode == 0)
		{
			_controller.ResponseLimitedProductMasterInfo(limitedProductMasterInfoResponseBody);
		}
	}
}
