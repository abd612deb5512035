/// <summary>
/// Handles a server-pushed event reporting that the guild was disbanded. It logs the event code,
/// then, when a controller exists, decodes the EventBody parameter and passes it to the
/// controller's disbanded event method.
/// </summary>
public class GuildDisbandedEventHandler : PhotonEventHandler
{

	GameUIController _controller;

	public GuildDisbandedEventHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	public override byte Code {
		get {
			return 0;
		}
	}
	
	public override int? SubCode {
        get {
            return base.SubCode;
        }
    }

	public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
	{
		UnityEngine.Debug.Log("SEBGuildDisbandedEventBody::OnHandleEvent : " + eventData.Code);

		// If no controller was supplied, the event is only logged.
		if(_controller != null)
		{
			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBGuildDisbandedEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
			_controller.ResponseGuildDisbandedEvent(body);

		}
		
		
	
		
	}

	

}
