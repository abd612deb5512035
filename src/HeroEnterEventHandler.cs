/*
 * Handles a hero entering the area, routing by the selected character's location. Inside a party
 * dungeon the hero is added to the party-dungeon member UI, and elsewhere the hero goes to the
 * controller's ReceiveEnterUser.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

using UnityEngine;

public class HeroEnterEventHandler : PhotonEventHandler{
	public HeroEnterEventHandler(InGameController controller):base(controller){

	}

	public override byte Code{
		get{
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
		Debug.Log("HeroEnterEventHandler :: " + eventData.Code);
		InGameController controller = base.Controller as InGameController;
		if (controller != null)
		{
			var body = Body.DeserializeRaw<SEBHeroEnterEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			Debug.Log(Config.instance.SelectedPlayCharacter.InDungeonInfo.Location);
			// The location is read when each event arrives. The party-dungeon branch casts
			// ControlledView directly to InGame, so it expects that view type.
			if(Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.PartyDungeon)
				((InGame)controller.ControlledView).gameUI.UpdatePartyDungeonAddMember(body.accountHero);
			else
				controller.ReceiveEnterUser(body.accountHero);
		}
	}
}
