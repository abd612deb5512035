/*
 * Handles the use atone potion reply. It always deserializes the body, forwards it to
 * ResponseUseAtonePotion on success, and shows a centered toast for the expired-by-managed-server
 * code. Other codes only log.
 */
using UnityEngine;

using ClientCommon;

public class UseAtonePotionHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UseAtonePotionHandler( GameUIController controller )
		: base( null )
	{
		this._controller = controller;
	}

	public override byte Code
	{
		get { return 0; }
	}
	
	public override void OnHandleResponse( ExitGames.Client.Photon.OperationResponse response )
	{
		Debug.Log( "UseAtonePotionHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );

		// This runs for every reply because it comes before the return code test.
		byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];		
		var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.UseAtonePotionResponseBody>( ResponseBodyRaw );

		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			this._controller.ResponseUseAtonePotion( ResponseBody );
		}
		else if( response.ReturnCode == (int)ReturnCode.ExpiredByManagedServer )
		{
			this._controller._view.DisplayToastMessage(Config.instance.Dic[MessageCollectionKeyString.A22_TXT_039], 0, ToastPosition.Center);
		}
	}
}
