/*
 * Processes the tomb enter response. On success with a body, it updates the daily play count and
 * then hands the body to the controller. A failure code or a missing body sends the player back to
 * the previous scene. The count is touched only when the character has no main quest, or when its
 * main quest targets a continent other than the tomb.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System;
using ClientCommon;

public class AnkouTombEnterHandler : PhotonOperationHandler
{
    AnkouTombController _controller;
	
    public AnkouTombEnterHandler(AnkouTombController controller) : base(controller)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("AnkouTombEnterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            if (response.Parameters[(byte)ParameterCode.Body] != null)
            {
                ClientCommon.CommandBody.AnkouTombEnterResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AnkouTombEnterResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
                // Estimates the current server time by adding the real time elapsed since the last
                // sync. For example, ServerTime 10:00:00 stored at realtime 100 s, read at 400 s,
                // gives 10:05:00.
                TimeSpan time = TimeSpan.FromSeconds(Time.realtimeSinceStartup-Config.instance.GameConfig.RealtimeSinceStartup);
                DateTime now = (Config.instance.GameConfig.ServerTime + time);

                if (Config.instance.SelectedPlayCharacter.MainQuest == null || Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId != QuestData.TARGET_CONTINENTID_ANKOUTOMB)
                {
                    // When the server's date equals the estimated date, the entry counts as one
                    // more play. Otherwise the dungeon counts are reset instead.
                    if (body.date == now.Date)
                    {
                        Config.instance.AnkouTomb.AddAnkouTombPlayCount();
                    }
                    else
                    {
                        Config.instance.ResetDungeonCounts();
                    }
                }

                _controller.ReceiveAnkouTombEnter(body);
            }
            else
            {
                _controller.MovePrevScene();
            }
        }
        else
        {
            // response error
            _controller.MovePrevScene();
        }
	}
}
