/*
 * Decodes the guild dungeon fail event and, when the owning controller is a
 * GuildDungeonController, forwards it to ReceiveGuildDungeonFailEvent. That method revives dead
 * heroes, shows the fail panel and stops the player's auto play.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class GuildDungeonFailEventHandler : PhotonEventHandler
{
	public GuildDungeonFailEventHandler(GuildDungeonController controller)
		: base(controller)
	{ }
	
	public override byte Code
	{
		get { return 0; }
	}
	
	public override int? SubCode
	{
		get { return base.SubCode; }
	}
	
	public override void OnHandleEvent(EventData eventData)
	{
        // The event code is logged before the type check, so the log appears even when the event
        // is then ignored.
        UnityEngine.Debug.Log("GuildDungeonFailEventHandler :: " + eventData.Code);
        GuildDungeonController controller = base.Controller as GuildDungeonController;
		if (controller != null)
		{
            SEBGuildDungeonFailEventBody body = 
				Body.DeserializeRaw<SEBGuildDungeonFailEventBody>(
					(byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
			
			controller.ReceiveGuildDungeonFailEvent(body);
		}
	}
}
