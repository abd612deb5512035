/*
 * Delivers the additional trade ship reward reply to the game UI controller. The body is
 * deserialized and forwarded only when the return code is a success and the body parameter is not
 * null. Every other case just logs.
 */
using UnityEngine;

using ClientCommon;

public class TradeShipReceiveAdditionalRewardHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public TradeShipReceiveAdditionalRewardHandler( GameUIController controller )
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
		Debug.Log( "TradeShipReceiveAdditionalRewardHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
			
			if( null != ResponseBodyRaw )
			{
				var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.TradeShipReceiveAdditionalRewardResponseBody>( ResponseBodyRaw );
				
				// The controller receives the whole body rather than selected fields.
				this._controller.ResponseTradeShipReceiveAdditionalReward( ResponseBody );
			}
		}
	}
}
