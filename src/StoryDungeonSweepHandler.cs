/*
 * Handles the reply to sweeping a story dungeon. On code 0 it resets the cached dungeon counts
 * when the sweep's date differs from the server's date, and it advances daily activity entries of
 * object type 4. It then passes the body to the controller, while code 1 shows a centered toast
 * instead.
 */
using System;
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;


public class StoryDungeonSweepHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public StoryDungeonSweepHandler(GameUIController controller)
		:base(null)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return 0; }
	}
		
	
	public override void OnHandleResponse(OperationResponse response)
	{
		UnityEngine.Debug.Log("StoryDungeonSweepHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);

		StoryDungeonSweepResponseBody body = response.ReturnCode == 0 ? Body.DeserializeRaw<StoryDungeonSweepResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]) : default(StoryDungeonSweepResponseBody);
		
		if(response.ReturnCode == 0)
		{
			System.DateTime currentTime = Config.instance.GameConfig.GetCurrentServerTime();
			// Only the date part of the server clock is compared, so a body date equal to today's
			// server date skips the reset.
			if(body.date != currentTime.Date)
			{
				Config.instance.ResetDungeonCounts();
			}

			// Every matching entry gains exactly one per successful sweep reply, so a count of 2
			// becomes 3.
			var DailyActiveObjects = Config.instance.DailyActiveEntryList.FindAll(a=>a.ObjectType == 4);
            for (int i = 0; i < DailyActiveObjects.Count; i++)
			{
                DailyActiveObjects[i].CurrentObjectCount++;
            }

            _controller.ResponseStoryDungeonSweep(body);
		}else if(response.ReturnCode == 1)
        {
			_controller._view.DisplayToastMessage(Config.instance.Dic["A07_TXT_127"], 0, ToastPosition.Center);			

		}
	}
}
