/*
 * Handles the unequip gear reply, and always deserializes the body first. A success code passes
 * the inventory slot number to the controller. The expired-by-managed-server code shows a centered
 * toast using a dictionary message.
 */
using UnityEngine;

using ClientCommon;

public class UnequipGearHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UnequipGearHandler( GameUIController controller )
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
		Debug.Log( "UnequipGearHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		// This runs before the return code check, so it happens for every reply, not just
		// successes.
		byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];		
		var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.UnequipGearResponseBody>( ResponseBodyRaw );

		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			this._controller.ResponseUnequipGear( ResponseBody.inventorySlotNo );
		}
		else if ( response.ReturnCode == (int)ReturnCode.ExpiredByManagedServer )
		{
			// The toast goes through the controller's view.
			this._controller._view.DisplayToastMessage(Config.instance.Dic[MessageCollectionKeyString.A22_TXT_039], 0, ToastPosition.Center);
		}
	}
}
