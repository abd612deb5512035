/*
 * Forwards the dungeon fail event. The body is deserialized from the EventBody parameter and given
 * to AnkouTombController.ReceiveAnkouTombFailEvent, which revives dead heroes, shows the fail
 * popup, refreshes the local character and stops auto play.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class AnkouTombFailEventHandler : PhotonEventHandler
{
	public AnkouTombFailEventHandler(AnkouTombController controller) : base(controller)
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
		Debug.Log("AnkouTombFailEventHandler :: " + eventData.Code);

		AnkouTombController controller = this.Controller as AnkouTombController;

		if (controller != null)
		{
			SEBAnkouTombFailEventBody body = Body.DeserializeRaw<SEBAnkouTombFailEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			controller.ReceiveAnkouTombFailEvent(body);
		}
	}
}
