/*
 * Deserializes the boss-annihilation-finished event body and passes it to
 * InGameController.ReceiveBossAnnihilationFinishedEvent.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;

public class BossAnnihilationFinishedHandler : PhotonEventHandler
{
	public BossAnnihilationFinishedHandler(InGameController controller) : base(controller)
	{

	}

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public override int? SubCode
	{
		get
		{
			return base.SubCode;
		}
	}

	public override void OnHandleEvent(EventData eventData)
	{
		InGameController controller = base.Controller as InGameController;
		// Logged before the controller check, so the line is written even when the event is then
		// dropped.
		Debug.Log("BossAnnihilationFinishedHandler :: " + eventData.Code);
		if (controller != null)
		{
			var body = Body.DeserializeRaw<SEBBossAnnihilationFinishedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			controller.ReceiveBossAnnihilationFinishedEvent(body);
		}
	}
}
