/*
 * Handles the ultimate gear compose reply. A success code passes the deserialized body to the game
 * UI controller. The not-enough-gold code shows the controller's trade exception message with
 * argument 99. Other codes are only logged.
 */
using UnityEngine;

using ClientCommon;

public class UltimateComposeGearHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UltimateComposeGearHandler( GameUIController controller )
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
		Debug.Log( "UltimateComposeGearHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
			
			var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.UltimateGearComposeResponseBody>( ResponseBodyRaw );

			this._controller.ResponseUltimateComposeGear( ResponseBody );
		}
		else if( response.ReturnCode == (int)ReturnCode.SmithError_NotEnoughGold )
		{
			this._controller.TradeExceptionMessage(99);
		}
	}
}
