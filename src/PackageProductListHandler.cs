/*
 * Receives the package product list reply, deserializes its body on success and hands it to
 * GameUIController; any other return code is only logged.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using LitJson;
using ClientCommon.CommandBody;
using UnityEngine;

public class PackageProductListHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public PackageProductListHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("PackageProductListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == (short)ReturnCode.Success)
		{
			// The Body parameter is cast straight to byte[], so on Success the reply must carry it
			// as a byte array.
			var res = Body.DeserializeRaw<PackageProductListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponsePackageProductList(res);
		}//(short)ReturnCode.Success
	}//OnHandleResponse

	public override byte Code { get { return 0; } }

}
