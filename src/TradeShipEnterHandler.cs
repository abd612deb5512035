/*
 * Processes entry into a trade ship run. On a successful reply with a body, it updates the daily
 * play counters against an estimated server date, then hands the body to the controller. A failure
 * code or a null body returns to the previous scene.
 */
using UnityEngine;
using System;

using ClientCommon;

public class TradeShipEnterHandler : PhotonOperationHandler
{
	TradeShipController _controller;
	
	/// <summary>
	/// Unlike the other handlers here, it passes the controller to the base constructor rather than
	/// null.
	/// </summary>
	public TradeShipEnterHandler( TradeShipController controller )
		: base( controller )
	{
		this._controller = controller;
	}

	public override byte Code
	{
		get { return 0; }
	}
	
	public override void OnHandleResponse( ExitGames.Client.Photon.OperationResponse response )
	{
		Debug.Log( "TradeShipEnterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage );
		
		if( response.ReturnCode == (int)ReturnCode.Success )
		{
			byte[] ResponseBodyRaw = (byte[])response.Parameters[ (byte)ParameterCode.Body ];
			
			if( null != ResponseBodyRaw )
			{
				var ResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.TradeShipEnterResponseBody>( ResponseBodyRaw );

				// Estimates the current server time as the stored server time plus the realtime
				// elapsed since it was stored. For example, a stored 23:30 with 2700 seconds
				// elapsed gives 00:15 on the next day.
				TimeSpan datetimeInterval = TimeSpan.FromSeconds( Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup );
				DateTime now = Config.instance.GameConfig.ServerTime + datetimeInterval;

				// Counters stay untouched when the main quest targets continent -9. A reply dated
				// today adds one play; any other date resets the dungeon counts instead.
				if( Config.instance.SelectedPlayCharacter.MainQuest == null || Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId != -9 ){

					if( ResponseBody.date == now.Date ){
						Config.instance.TradeShip.AddTradeShipPlayCount();
					}else{
						Config.instance.ResetDungeonCounts();
					}
				}
					
				
				this._controller.ReceiveTradeShipEnter( ResponseBody );
			}
			else
			{
				this._controller.MovePrevScene();
			}
		}
		else
		{
			this._controller.MovePrevScene();
		}
	}
}
