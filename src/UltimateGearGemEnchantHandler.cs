/*
 * Handles the ultimate gear gem enchant reply. It deserializes the body only on a success code and
 * passes it to the controller's update method. Failures only log.
 */
using UnityEngine;

using ClientCommon;

public class UltimateGearGemEnchantHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UltimateGearGemEnchantHandler( GameUIController controller )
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
		Debug.Log( "UltimateGearGemEnchantHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		// Failure codes get no handling beyond the log line.
		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
			
			var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.UltimateGearGemEnchantResponseBody>( ResponseBodyRaw );

			this._controller.UpdateUltimateGearGemEnchant( ResponseBody );
		}
	}
}
