/// <summary>
/// Deserializes the EventBody of an arena victory event as SEBArenaVictoryEventBody and passes it
/// to ArenaController.ReceiveArenaVictory; the event is ignored when the inherited Controller is
/// not an ArenaController.
/// </summary>
public class ArenaVictoryEventHandler : PhotonEventHandler
{
	public ArenaVictoryEventHandler(ArenaController controller) : base(controller)
	{ }

	public override byte Code { get { return 0; } }
	public override int? SubCode
	{
		get { return base.SubCode; }
	}

	public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
	{
		var controller = this.Controller as ArenaController;
		if (controller != null)
		{
			var body =
				ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBArenaVictoryEventBody>(
					(byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

			controller.ReceiveArenaVictory(body);
		}
	}
}
