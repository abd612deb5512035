/*
 * Handles a hero leaving, routing by the selected character's location. Inside a party dungeon the
 * party member UI checks the departing hero id, and elsewhere ReceiveExitUser is called with that
 * id.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class HeroExitEventHandler : PhotonEventHandler
{
	public HeroExitEventHandler(InGameController controller) : base(controller)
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
		Debug.Log("HeroExitEventHandler :: " + eventData.Code);
		InGameController controller = base.Controller as InGameController;
		if (controller != null)
		{
			var body = Body.DeserializeRaw<SEBHeroExitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			// Mirrors the enter handler's branch: only accountHeroId is used, and the party branch
			// casts ControlledView to InGame directly.
			if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.PartyDungeon)
				((InGame)controller.ControlledView).gameUI.UpdatePartyDungeonCheckExistingMember(body.accountHeroId);
			else
				controller.ReceiveExitUser(body.accountHeroId);
		}
	}
}
