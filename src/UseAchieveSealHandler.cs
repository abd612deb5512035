/*
 * Handles the use achieve seal reply. It deserializes the body on every reply, then passes it to
 * the controller on success. The expired-by-managed-server code shows a centered dictionary toast
 * through the controller's view.
 */
using UnityEngine;

using ClientCommon;

public class UseAchieveSealHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UseAchieveSealHandler( GameUIController controller )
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
		Debug.Log( "UseAchieveSealHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );

		// This is parsed before the return code is known, whatever the outcome.
		byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];		
		var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.UseAchieveSealResponseBody>( ResponseBodyRaw );

		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			this._controller.ResponseUseAchieveSeal( ResponseBody );
		}
		else if( response.ReturnCode == (int)ReturnCode.ExpiredByManagedServer )
		{
			this._controller._view.DisplayToastMessage(Config.instance.Dic[MessageCollectionKeyString.A22_TXT_039], 0, ToastPosition.Center);	
		}
		else
		{
		}
	}
}
