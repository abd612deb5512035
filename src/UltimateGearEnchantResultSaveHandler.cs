/*
 * Confirms that an ultimate gear enchant result was saved. On a success code it deserializes the
 * reply body and hands it to the game UI controller. Other codes only log.
 */
using UnityEngine;

using ClientCommon;

public class UltimateGearEnchantResultSaveHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UltimateGearEnchantResultSaveHandler( GameUIController controller )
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
		Debug.Log( "UltimateGearEnchantResultSaveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
			
			var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.UltimateGearEnchantResultSaveResponseBody>( ResponseBodyRaw );

			// The whole body goes to the controller, which applies the saved result.
			this._controller.ResponseUltimateGearEnchantResultSave( ResponseBody );
		}
	}
}
