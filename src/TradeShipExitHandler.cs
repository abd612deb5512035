/*
 * Exits a trade ship run once the server confirms. On a success code with a non-null body, the
 * continent id from the response goes to the trade ship controller. Failures and missing bodies
 * only produce the log line.
 */
using UnityEngine;

using ClientCommon;

public class TradeShipExitHandler : PhotonOperationHandler
{
	TradeShipController _controller;
	
	public TradeShipExitHandler( TradeShipController controller )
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
		Debug.Log( "TradeShipExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
			
			if( null != ResponseBodyRaw )
			{
				var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.TradeShipExitResponseBody>( ResponseBodyRaw );
				
				// Only the continent id is passed on from the deserialized body.
				this._controller.ResponseTradeShipExit( ResponseBody.continentId );
			}
		}
	}
}
