/*
 * Handles the unparticipate pet reply. A success code deserializes the body and then calls the
 * controller's ResponseUnParticipatePet with no arguments. Other codes only log.
 */
using UnityEngine;

using ClientCommon;

public class UnParticipatePetHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UnParticipatePetHandler( GameUIController controller )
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
		Debug.Log( "UnParticipatePetHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		// Only a success code reaches the controller.
		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
			
			var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.UnparticipatePetResponseBody>( ResponseBodyRaw );

			this._controller.ResponseUnParticipatePet();
		}
		else
		{

		}
	}
}
