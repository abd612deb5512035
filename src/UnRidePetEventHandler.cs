using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

/// <summary>
/// Relays the server's dismount broadcast to the in-game controller.
/// </summary>
public class UnRidePetEventHandler : PhotonEventHandler 
{	
	public UnRidePetEventHandler(InGameController controller) : base(controller)
	{
	}

	public override byte Code
	{
		get { return (byte)EventCode.Objective; }
	}

	public override int? SubCode
	{
		get { return base.SubCode; }
	}

	public override void OnHandleEvent(EventData eventData)
	{
		// A controller of another type drops the event before the body is read.
		InGameController controller = _controller as InGameController;

		if (controller != null)
		{
			SEBUnRidePetEventBody serverEventBody = Body.DeserializeRaw<SEBUnRidePetEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.Parameter.EventBody]);
			controller.ReceiveUnRidePetEvent(serverEventBody);
		}
	}
}
