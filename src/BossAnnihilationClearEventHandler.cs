/*
 * Handles the boss annihilation clear event when the inherited Controller is a
 * BossAnnihilationController. It deserializes the body, updates shared progress in Config, and
 * then passes the body to ReceiveBossAnnihilationClearEvent.
 */
using UnityEngine;

public class BossAnnihilationClearEventHandler : PhotonEventHandler
{
	public BossAnnihilationClearEventHandler(BossAnnihilationController controller) : base(controller)
	{ }

	public override byte Code { get { return 0; } }
	public override int? SubCode
	{
		get { return base.SubCode; }
	}

    public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        Debug.Log("BossAnnihilationClearEventHandler :: " + eventData.Code);
        var controller = this.Controller as BossAnnihilationController;
        if (controller != null)
        {
            var body =
                ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBBossAnnihilationClearEventBody>(
                    (byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

            // A main quest whose TargetContinentId is -9 is marked objective-complete. The null
            // check keeps characters without a main quest out of this branch.
            if (Config.instance.SelectedPlayCharacter.MainQuest != null &&
                Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -9)
            {
                Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted = true;
            }

            Config.instance.BossAnnihilation.PlayCount++;

            controller.ReceiveBossAnnihilationClearEvent(body);
        }
    }
}
