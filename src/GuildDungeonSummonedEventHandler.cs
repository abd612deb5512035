/*
 * Decodes the event that lists monsters summoned into the guild dungeon and hands it to
 * ReceiveGuildDungeonSummonedEvent. That method registers each monster in MonsterDataManager and
 * spawns it.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class GuildDungeonSummonedEventHandler : PhotonEventHandler
{
	public GuildDungeonSummonedEventHandler(GuildDungeonController controller)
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
        UnityEngine.Debug.Log("GuildDungeonSummonedEventHandler :: " + eventData.Code);
        GuildDungeonController controller = base.Controller as GuildDungeonController;

        // All summoned monsters arrive in one array; the controller loops over it, so an empty
        // array spawns nothing.
        SEBGuildDungeonSummonedEventBody body =
            Body.DeserializeRaw<SEBGuildDungeonSummonedEventBody>(
                (byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);


		controller.ReceiveGuildDungeonSummonedEvent(body);
	}
}
