/*
 * Handles each wave start event by deserializing the wave number and monster list. It passes them
 * to AnkouTombController.ReceiveAnkouTombWaveStartEvent, which spawns every listed monster and
 * then updates the wave counter shown in the dungeon UI.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class AnkouTombWaveStartEventHandler : PhotonEventHandler
{
	public AnkouTombWaveStartEventHandler(AnkouTombController controller) : base(controller)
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
		Debug.Log("AnkouTombWaveStartEventHandler :: " + eventData.Code);

		AnkouTombController controller = this.Controller as AnkouTombController;

		if (controller != null)
		{
			SEBAnkouTombWaveStartEventBody body = Body.DeserializeRaw<SEBAnkouTombWaveStartEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			controller.ReceiveAnkouTombWaveStartEvent(body.wave, body.monsters);
		}
	}
}
