/*
 * Routes the guild-dungeon-summoned event to a GuildDungeonController. It deserializes an
 * SEBGuildDungeonSummonedEventBody and passes it to ReceiveGuildDungeonSummonedEvent.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class GuildDungeonSummonedEventHandler : PhotonEventHandler
{
	public GuildDungeonSummonedEventHandler(GuildDungeonController controller) : base(controller)
	{

	}

	public override byte Code
	{
		get
		{
			return (byte)PhotonEventCode.GuildDungeonSummoned;
		}
	}

	public override int? SubCode
	{
		get
		{
			return base.SubCode;
		}
	}

	public override void OnHandleEvent(EventData eventData)
	{
		GuildDungeonController controller = base.Controller as GuildDungeonController;
		if (controller != null)
		{
			// The payload is read from the ParameterCode.Body key, where the other event handlers
			// read ParameterCode.EventBody.
			var body = Body.DeserializeRaw<SEBGuildDungeonSummonedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.Body]);

			controller.ReceiveGuildDungeonSummonedEvent(body);
		}
	}
}
