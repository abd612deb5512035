/*
 * Reacts to the server's dungeon exit event by deserializing its body and handing the destination
 * continentId to AnkouTombController.HandleAnkouTombExit. That method restores auto questing when
 * configured and loads either Town or the matching Region scene. Nothing happens when the
 * controller is not an AnkouTombController.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class AnkouTombExitEventHandler : PhotonEventHandler
{
	public AnkouTombExitEventHandler(AnkouTombController controller) : base(controller)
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
		Debug.Log("AnkouTombExitEventHandler :: " + eventData.Code);

		AnkouTombController controller = this.Controller as AnkouTombController;

		if (controller != null)
		{
			SEBAnkouTombExitEventBody body = Body.DeserializeRaw<SEBAnkouTombExitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			if(controller != null)
			{
				controller.HandleAnkouTombExit(body.continentId);
			}
			else
			{
				Debug.Log("Receive Failed : AnkouTombController is NULL");
			}
		}
	}
}
