/*
 * Handles the ultimate gear normal enchant reply. On success it passes the body to the controller
 * and then counts one enchant try toward the daily active goals. The not-enough-gold code shows
 * trade exception message 99.
 */
using UnityEngine;

using ClientCommon;

public class UltimateGearNormalEnchantHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UltimateGearNormalEnchantHandler( GameUIController controller )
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
		Debug.Log( "UltimateGearNormalEnchantHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
			
			var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.UltimateGearNormalEnchantResponseBody>( ResponseBodyRaw );

			this._controller.ResponseUltimateGearNormalEnchant( ResponseBody );

			// Takes the first daily active entry whose object type is TRY_ENCHANT_GEAR and adds
			// one to its count. This happens after the controller has handled the reply.
			var targetEntry = Config.instance.DailyActiveEntryList.Find( (a) => { return a.ObjectType == (int)DailyActiveObjectType.TRY_ENCHANT_GEAR; } );
			targetEntry.CurrentObjectCount++;
		}
		else if( response.ReturnCode == (int)ReturnCode.SmithError_NotEnoughGold )
		{
			this._controller.TradeExceptionMessage(99);
		}
	}
}
