/*
 * Handles the use costume collection designation ticket reply. On a success code it deserializes
 * the body and forwards it to the controller. When the code says the costume cannot be taken off
 * by the managed server, it shows a centered dictionary toast instead.
 */
using UnityEngine;

using ClientCommon;

public class UseCostumeCollectionDesignationTicketHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UseCostumeCollectionDesignationTicketHandler( GameUIController controller )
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
		Debug.Log( "UseCostumeCollectionDesignationTicketHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );

		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];		
			var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.UseCostumeCollectionDesignationTicketResponseBody>( ResponseBodyRaw );

			this._controller.ResponseUseCostumeCollectionDesignationTicket( ResponseBody );
		}
		else if ( response.ReturnCode == (int)ReturnCode.CannotTakenOffCostumeByManagedServer )
		{
			this._controller._view.DisplayToastMessage(Config.instance.Dic[MessageCollectionKeyString.A19_TXT_060], 0, ToastPosition.Center);	
		}
	}
}
