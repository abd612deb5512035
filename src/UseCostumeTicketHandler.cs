/*
 * Handles the use costume ticket reply. It deserializes the body on every reply but passes it to
 * the controller only on a success code. Failures take no action.
 */
using UnityEngine;

using ClientCommon;

public class UseCostumeTicketHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UseCostumeTicketHandler( GameUIController controller )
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
		Debug.Log( "UseCostumeTicketHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );

		// This is parsed before the return code test, for every reply.
		byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];		
		var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.UseCostumeTicketResponseBody>( ResponseBodyRaw );

		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			this._controller.ResponseUseCostumeTicket( ResponseBody );
		}
	}
}
