/*
 * Controller for the open-world region. Its constructor makes itself the static instance, clears
 * the town and dungeon controller instances, and registers the portal-command and hero-exit
 * handlers. It then decides, from the selected character's stored location, what to send to the
 * server, and finally records Region as the new location. SendHeroPortalEnterCommand picks the
 * portal that links the previous continent to this one.
 */
using ClientCommon;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using ExitGames.Client.Photon;
using UnityEngine;
using Body = ClientCommon.Body;
using Object = UnityEngine.Object;

public class RegionController : InGameController
{
    #region Field
    private Region _view;
    private static RegionController _instance;

    #endregion

    #region Constructor

    public RegionController(View controlledView, byte subOperationCode = 1)
        : base(controlledView, subOperationCode)
    {
        _view = (Region)controlledView;

		_location = PlayerLocation.Region;
        _instance = this;

		TownController.Inst = null;
		DungeonController.Inst = null;
		GoldDungeonController.Inst = null;
		ExpDungeonController.Inst = null;

		OperationHandlers.Add ((short)ClientCommandName.EnterPortal, new EnterRegionPortalHandler (this));
		EventSubCodeHandlers[(short)EventSubCode.OtherHeroExit] = new ExitRegionHeroHandler(this);
        // A None location sends nothing. The stored location is read here and is only overwritten
        // at the end of the constructor.
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.None)
        {
            if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Town ||
                Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Region)
            {
                // Arriving from a town or region without teleporting sends a portal-enter command.
                if (!Config.instance.SelectedPlayCharacter.Teleport)
                {
                    SendHeroPortalEnterCommand();
                }
            }

            // Any other earlier location, such as a dungeon, asks the server to return to that
            // place. A town or region with the teleport flag set instead teleports to the stored
            // continent, position and rotation.
            if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Town &&
                Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Region)
            {
                SendEnterPrevPlaceCommand();
            }
            else if (Config.instance.SelectedPlayCharacter.Teleport)
            {
                var character = Config.instance.SelectedPlayCharacter;
                SendTeleportOther(character.TeleportContinentID, character.TeleportPosition, character.TeleportRotationY);
            }
        }
        // Marks the character as being in the region, with no dungeon id or difficulty.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.Region;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 0;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = 0;
	}

    #endregion

    #region Public Static Property

    public static RegionController Inst
    {
        get { return _instance; }
        set { _instance = value; }
    }

    #endregion

    #region Event Handlers
    #endregion

    #region NetWork
    //타겟 포탈타고 다른 인던 갈 경우(인던, 포탈을 탈 때 인던이 남아 있어서 갈경우)
    private void SendHeroPortalEnterCommand()
	{
        ClientCommon.CommandBody.EnterPortalCommandBody enterPortalBody = new ClientCommon.CommandBody.EnterPortalCommandBody();

        // The previous continent comes from the character's stored ContinentId. The current one
        // comes from the second underscore-separated part of the scene name.
        List<Portal> prevContinentPortals = Config.instance.ContinentList.
            Find(a => a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId).PortalList;
        Continent currentContinent = Config.instance.ContinentList.Find(a => a.ContinentId == int.Parse(_view.gameObject.scene.name.Split('_')[1]));
        List<Portal> portals = currentContinent.PortalList;

        // -1 stays as the value sent when no portal links the two continents.
        enterPortalBody.portalId = -1;

        // The first previous-continent portal whose LinkedPotalId matches any current portal is
        // chosen. For example, previous portal 7 linked to current portal 12 sends 7. The outer
        // break stops the search once a match is found.
        for (int j = 0; j < prevContinentPortals.Count; j++)
        {
            for (int i = 0; i < portals.Count; i++)
            {
                if (prevContinentPortals[j].LinkedPotalId == portals[i].PotalId)
                {
                    enterPortalBody.portalId = prevContinentPortals[j].PotalId;
                    break;
                }
            }

            if (enterPortalBody.portalId != -1)
                break;
        }

        Debug.Log("SendHeroPortalEnterCommand :: " + enterPortalBody.portalId);
        
        SendGenericCommand(enterPortalBody, ClientCommandName.EnterPortal);
	}

    #endregion
}
