/*
 * Handles the boss-annihilation summoned event: it logs the event code, casts the base Controller
 * to BossAnnihilationController and, when that cast succeeds, deserializes the EventBody byte
 * array and forwards it to ReceiveBossAnnihilationSummonedEvent.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class BossAnnihilationSummonedEventHandler : PhotonEventHandler
{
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

	public BossAnnihilationSummonedEventHandler(BossAnnihilationController controller) : base(controller)
	{
	}

	public override void OnHandleEvent(EventData eventData)
	{
		// The as-cast yields null for any other controller type, so the event is then only logged.
		BossAnnihilationController bossAnnihilationController = this.Controller as BossAnnihilationController;
        Debug.Log("BossAnnihilationSummonedEventHandler :: " + eventData.Code);
        if (bossAnnihilationController != null)
		{
			SEBBossAnnihilationSummonedEventBody body = ClientCommon.Body.DeserializeRaw<SEBBossAnnihilationSummonedEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
			bossAnnihilationController.ReceiveBossAnnihilationSummonedEvent(body);
		}
	}
}
