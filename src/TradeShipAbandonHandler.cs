/*
 * Applies the result of abandoning a trade ship run. When the reply succeeds and carries a body,
 * it refreshes the account hero, sends the controller to the continent named in the response and
 * opens the training fail popup with the returned rewards.
 */
using UnityEngine;

using ClientCommon;

public class TradeShipAbandonHandler : PhotonOperationHandler
{
	TradeShipController _controller;
	
	public TradeShipAbandonHandler( TradeShipController controller )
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
		Debug.Log( "TradeShipAbandonHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		// The body is read before the return code is tested. A null body or any non-success code
		// skips every step below.
		byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
		
		if( null != ResponseBodyRaw
		&& response.ReturnCode == (int)ReturnCode.Success )
		{
			var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.TradeShipAbandonResponseBody>( ResponseBodyRaw );
			
			((InGame)this._controller.ControlledView).gameUI.UpdateAccountHero( ResponseBody.myAccountHero );	
			// This runs after the hero refresh and before the popup. The popup's last argument
			// picks one of two dictionary texts depending on whether the selected character is
			// advanced.
			this._controller.ResponseTradeShipExit( ResponseBody.continentId );

			((InGame)this._controller.ControlledView).gameUI.OpenTrainingFailPopup( ResponseBody.rewardExp, ResponseBody.rewardOwnGold, ResponseBody.point, Config.instance.SelectedPlayCharacter.IsAdvanced ? Config.instance.Dic["A10_BTN_053"] : Config.instance.Dic["A28_TXT_046"] );
		}
	}
}
