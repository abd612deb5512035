/*
 * Handles the ultimate gear enchant reply with three outcomes. A success code passes the
 * deserialized body to the game UI controller. The not-enough-gold code shows trade exception
 * message 99. The free-enchant limit code shows the controller's enchant fail message.
 */
using UnityEngine;

using ClientCommon;

public class UltimateEnchantGearHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UltimateEnchantGearHandler( GameUIController controller )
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
		Debug.Log( "UltimateEnchantGearHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
			
			var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.UltimateGearEnchantResponseBody>( ResponseBodyRaw );

			// This is the same controller method the by-dia handler calls, here given a different
			// response body type.
			this._controller.ResponseUltimateGearEnchant( ResponseBody );
		}
		else if(response.ReturnCode == (int)ReturnCode.SmithError_NotEnoughGold)
		{
			this._controller.TradeExceptionMessage( 99 );
		}
		else if( response.ReturnCode == (int)ReturnCode.UltimateGear_NoMoreEnchantMoreThanFreeEnchant )
		{
			this._controller.UltimateEnchantFailMessage();
		}
	}
}
