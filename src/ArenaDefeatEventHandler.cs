/// <summary>
/// Turns an arena defeat event into a call on ArenaController: the EventBody parameter is
/// deserialized as SEBArenaDefeatEventBody and passed to ReceiveArenaDefeat, and the event is
/// ignored when the inherited Controller is not an ArenaController.
/// </summary>
public class ArenaDefeatEventHandler : PhotonEventHandler
{
	public ArenaDefeatEventHandler(ArenaController controller) : base(controller)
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
				ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBArenaDefeatEventBody>(
					(byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

            controller.ReceiveArenaDefeat(body);
		}
	}
}
