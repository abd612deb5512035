/*
 * Forwards a successful trade ship info reply to the game UI controller as a deserialized body. A
 * non-success code or a null body leaves the controller untouched, apart from the log line.
 */
using UnityEngine;

using ClientCommon;

public class TradeShipInfoHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public TradeShipInfoHandler( GameUIController controller )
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
		Debug.Log( "TradeShipInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
			
			// This is checked only after the success test, so both conditions must hold.
			if( null != ResponseBodyRaw )
			{
				var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.TradeShipInfoResponseBody>( ResponseBodyRaw );
				
				this._controller.ResponseTradeShipInfo( ResponseBody );
			}
		}
	}
}
