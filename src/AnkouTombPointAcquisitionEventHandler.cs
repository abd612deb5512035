/*
 * Forwards each point acquisition event from the server to AnkouTombController, whose handler
 * passes acquiredPoint straight to the dungeon score display. Events are ignored when the
 * controller is of another type.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

public class AnkouTombPointAcquisitionEventHandler : PhotonEventHandler
{
	public AnkouTombPointAcquisitionEventHandler(AnkouTombController controller) : base(controller)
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
			SEBAnkouTombPointAcquisitionEventBody body = Body.DeserializeRaw<SEBAnkouTombPointAcquisitionEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			controller.ReceiveAnkouTombPointAcquisitionEvent(body);
		}
	}
}
