/*
 * Passes the costume collection apply reply body to ResponseCostumeCollectionApply when the return
 * code is success. Any other return code is only logged, so the controller gets no failure call.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class CostumeCollectionApplyHandler : PhotonOperationHandler {

	private GameUIController _controller;

	public CostumeCollectionApplyHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("CostumeCollectionApply::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == (int)ReturnCode.Success)
		{
			CostumeCollectionApplyResponseBody resBody = Body.DeserializeRaw<CostumeCollectionApplyResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseCostumeCollectionApply(resBody);
		}
	}
}
