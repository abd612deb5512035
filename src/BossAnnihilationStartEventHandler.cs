/*
 * Routes one server event to a BossAnnihilationController: it reads the byte array under the
 * EventBody parameter, deserializes it as the boss-annihilation start body and passes it to
 * ReceiveBossAnnihilationStartEvent.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class BossAnnihilationStartEventHandler : PhotonEventHandler
{
	/// <summary>
	/// Kept apart from the base Controller so OnHandleEvent needs no cast; when the constructor
	/// gets null, every event is skipped.
	/// </summary>
	private BossAnnihilationController _controller;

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

	public BossAnnihilationStartEventHandler(BossAnnihilationController controller) : base(controller)
	{
		this._controller = controller;
	}

	public override void OnHandleEvent(EventData eventData)
	{
		BossAnnihilationController bossAnnihilationController = this._controller;
		if (bossAnnihilationController != null)
		{
			SEBBossAnnihilationStartEventBody body = ClientCommon.Body.DeserializeRaw<SEBBossAnnihilationStartEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
			bossAnnihilationController.ReceiveBossAnnihilationStartEvent(body);
		}
	}
}
