/// <summary>
/// Deserializes the EventBody of an arena member-point change as
/// SEBArenaMemberPointChangedEventBody and forwards it to
/// ArenaController.ReceiveArenaMemberPointChanged; nothing happens when the inherited Controller is
/// not an ArenaController.
/// </summary>
public class ArenaMemberPointChangedEventHandler : PhotonEventHandler
{
	public ArenaMemberPointChangedEventHandler(ArenaController controller) : base(controller)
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
				ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBArenaMemberPointChangedEventBody>(
					(byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

			controller.ReceiveArenaMemberPointChanged(body);
		}
	}
}
