/*
 * Handles the ultimate gem create reply. Only a success code deserializes the body, which then
 * goes to the game UI controller's ResponseGemCreate. Failures only log.
 */
using UnityEngine;

using ClientCommon;

public class UltimateGemCreateHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UltimateGemCreateHandler( GameUIController controller )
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
		Debug.Log( "UltimateGemCreateHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
			
			// The body is parsed only inside the success branch.
			var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.UltimateGemCreateResponseBody>( ResponseBodyRaw );

			this._controller.ResponseGemCreate( ResponseBody );
		}
	}
}
