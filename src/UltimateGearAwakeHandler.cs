/*
 * Handles the ultimate gear awake reply. A success code passes the deserialized body to
 * ResponseUltimateAwakeGear. The not-enough-gold code shows trade exception message 99. Any other
 * return code is only logged.
 */
using UnityEngine;

using ClientCommon;

public class UltimateGearAwakeHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UltimateGearAwakeHandler( GameUIController controller )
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
		Debug.Log( "UltimateGearAwakeHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
			
			var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.UltimateGearAwakeResponseBody>( ResponseBodyRaw );

			this._controller.ResponseUltimateAwakeGear( ResponseBody );
		}
		else if( response.ReturnCode == (int)ReturnCode.SmithError_NotEnoughGold )
		{
			this._controller.TradeExceptionMessage(99);
		}
	}
}
