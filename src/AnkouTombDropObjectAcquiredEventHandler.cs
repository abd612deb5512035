/*
 * Handles the server event announcing that a hero picked up a dungeon drop. The raw event body is
 * deserialized into its typed form and passed to
 * AnkouTombController.ReceiveAnkouTombDropObjectAcquiredEvent, which shows a toast naming the hero
 * and the item.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class AnkouTombDropObjectAcquiredEventHandler : PhotonEventHandler
{
	public AnkouTombDropObjectAcquiredEventHandler(AnkouTombController controller) : base(controller)
	{}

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
		AnkouTombController controller = this.Controller as AnkouTombController;

		if (controller != null)
		{
			SEBAnkouTombDropObjectAcquiredEventBody body =
				Body.DeserializeRaw<SEBAnkouTombDropObjectAcquiredEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
			
			controller.ReceiveAnkouTombDropObjectAcquiredEvent(body);
		}
	}
}
