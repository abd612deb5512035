/*
 * Handles the server event for another hero leaving. It deserializes the hero-exit body and passes
 * the account hero id to RegionController.ReceiveExitUser. The event is ignored when the
 * controller is not a RegionController.
 */
using ClientCommon;
using ExitGames.Client.Photon;

public class ExitRegionHeroHandler : PhotonEventHandler
{
	public ExitRegionHeroHandler(RegionController controller) : base(controller) { }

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
		var controller = Controller as RegionController;
		if (controller != null)
		{
			ClientCommon.ServerEventBody.SEBHeroExitEventBody eventBody =
				Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBHeroExitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
			controller.ReceiveExitUser(eventBody.accountHeroId);
		}
	}
}
