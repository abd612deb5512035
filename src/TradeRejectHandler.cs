/*
 * Handles the server's reply to a trade reject request. On a success code it deserializes the
 * response body and notifies the game UI controller with no arguments. Any other return code only
 * produces the log line.
 */
using UnityEngine;

using ClientCommon;

public class TradeRejectHandler : PhotonOperationHandler
{
	/// <summary>
	/// Game UI controller that receives the reject notice. It is set once in the constructor.
	/// </summary>
	GameUIController _controller;
	
	public TradeRejectHandler( GameUIController controller )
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
		Debug.Log( "tradeReject::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
			
			var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.TradeRejectResponseBody>( ResponseBodyRaw );

			this._controller.ResponseTradeReject();
		}
	}
}
