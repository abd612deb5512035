/*
 * Handles the unequip pet reply. A success code deserializes the body and passes it to the
 * controller's ResponseUnEquipPet. Every other code only logs.
 */
using UnityEngine;

using ClientCommon;

public class UnEquipPetHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UnEquipPetHandler( GameUIController controller )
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
		Debug.Log( "UnEquipPetHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		// Failure codes take no action beyond the log line.
		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
			
			var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.UnequipPetResponseBody>( ResponseBodyRaw );

			this._controller.ResponseUnEquipPet( ResponseBody );
		}
		else
		{

		}
	}
}
