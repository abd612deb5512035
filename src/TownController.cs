/*
 * Controls the town scene. It registers town-only command and event handlers, and on construction
 * it chooses which server command brings the hero back. It also rebuilds the arena and guild
 * battlefield statues. The constructor reads the hero's saved InDungeonInfo to pick revival,
 * portal entry, teleport or return to the previous place, then marks the hero as in town. Statue
 * change events destroy the old statue, found by name, and call the matching Create method. That
 * method stores the data in Config, spawns a hero prefab at a fixed point and dresses it from the
 * packet's gear list.
 */
using UnityEngine;
using UnityEngine.AI;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using System.Collections.Generic;
using System;

public class TownController : InGameController
{
    private Town _view;
    /// <summary>
    /// Set to each newly constructed instance and exposed through Inst.
    /// </summary>
    private static TownController _instance;

    public TownController(View controlledView, byte subOperationCode = 1) : base(controlledView, subOperationCode)
    {
        this.ResetInstanceController();
        _instance = this;
        this._view = (Town)controlledView;
        this._location = PlayerLocation.Town;

        // Add is used for the two town-only commands. HeroLogout is assigned by index, so
        // ExitTownHandler replaces whatever handler already sits under that key.
        this.OperationHandlers.Add((short)ClientCommandName.EnterPortal, new EnterPortalHandler(this));
        this.OperationHandlers.Add((short)ClientCommandName.TownRevival, new TownRevivalHandler(this));
        this.OperationHandlers[(short)ClientCommandName.HeroLogout] = new ExitTownHandler(this);
		
		this.EventSubCodeHandlers.Add((short)EventSubCode.ArenaStatueChange, new ArenaStatueChangeEventHandler(this));
		this.EventSubCodeHandlers.Add((short)EventSubCode.GuildBattlefieldStatueChange, new GuildBattlefieldStatueChangeEventHandler(this));

        // With an Undefined saved location, no command is sent.
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Undefined)
        {
            // With DungeonId 0 the cases are tried in order: 0 HP sends a town revival; Town or
            // Region without a pending teleport enters by portal; a pending teleport goes to the
            // stored continent, position and rotation. Any other case sends nothing.
            if (Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId == 0)
            {
                if (Config.instance.SelectedPlayCharacter.Hp == 0)
                {
                    SendTownRevivalCommand();
                }
                else if ((Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Town ||
                        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Region) &&
                        Config.instance.SelectedPlayCharacter.Teleport == false)
                {
                    SendEnterTownByPortal();
                }
                else if (Config.instance.SelectedPlayCharacter.Teleport == true)
                {
                    Character character = Config.instance.SelectedPlayCharacter;
                    SendTeleportOther(character.TeleportContinentID, character.TeleportPosition, character.TeleportRotationY);
                }
            }
            else
            {
                // With a nonzero dungeon id, nothing is sent when the saved location is Town or
                // Region.
                if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Town &&
                    Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Region)
                {
                    // A hero at 0 HP is revived in town unless the location is one of the six
                    // listed here. Those locations, and any hero with HP left, return to the
                    // previous place instead.
                    if (Config.instance.SelectedPlayCharacter.Hp == 0 &&
                        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.FieldOfHonor &&
                        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Arena &&
                        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.TeamBattleField &&
						Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.GuildBattleField &&
                        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.TournamentArenaTrial &&
                        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.TournamentArenaFinal)
                    {
                        SendTownRevivalCommand();
                    }
                    else
                    {
                        SendEnterPrevPlaceCommand();
                    }
                }
            }
        }

        // After the command is chosen, the saved location is reset to Town with dungeon id and
        // difficulty 0, so a later construction takes the DungeonId 0 path.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.Town;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 0;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = 0;
    }

    public static TownController Inst
    {
        get => _instance;
        set => _instance = value;
    }

    public void SendExitTown()
    {
        HeroLogoutCommandBody commandBody = new HeroLogoutCommandBody();
        this.SendGenericCommand(commandBody, ClientCommandName.HeroLogout);
    }

    public void SendEnterTownByPortal()
    {
        // If no portal matches, -1 stays the result and is sent as is.
        int targetPortalId = -1;
        int currentContinentId = Config.instance.SelectedPlayCharacter.ContinentId;
        Continent currentContent = Config.instance.ContinentList.Find(a => a.ContinentId == currentContinentId);
        List<Portal> currentContentPortals = currentContent.PortalList;

        // The portal lists of continents 0 and 8 are the targets searched for.
        List<Portal> morokoContentPortals = Config.instance.ContinentList.Find(a => a.ContinentId == 0).PortalList;
        List<Portal> twilightContentPortals = Config.instance.ContinentList.Find(a => a.ContinentId == 8).PortalList;

        // The first portal on the current continent whose LinkedPotalId equals a portal id on
        // continent 0 or 8 wins, and its own PotalId is sent. For example, local portal 12 linked
        // to portal 3 on continent 0 sends 12.
        for (int i = 0; i < currentContentPortals.Count; i++)
        {
            for(int j = 0; j < morokoContentPortals.Count; j++)
            {
                if(currentContentPortals[i].LinkedPotalId == morokoContentPortals[j].PotalId)
                {
                    targetPortalId = currentContentPortals[i].PotalId;
                    break;
                }
            }

            for(int k = 0; k < twilightContentPortals.Count; k++)
            {
                if(currentContentPortals[i].LinkedPotalId == twilightContentPortals[k].PotalId)
                {
                    targetPortalId = currentContentPortals[i].PotalId;
                    break;
                }
            }

            // The inner breaks leave only their own loops, so this check ends the outer search
            // once a match is found.
            if(targetPortalId != -1)
            {
                break;
            }
        }

        var commandBody = new EnterPortalCommandBody
        {
            portalId = targetPortalId
        };

        Debug.Log("PortalId :: " + targetPortalId);

        this.SendGenericCommand(commandBody, ClientCommandName.EnterPortal);
    }

    public void SendTownRevivalCommand()
    {
        TownRevivalCommandBody commandBody = new TownRevivalCommandBody();
        this.SendGenericCommand(commandBody, ClientCommandName.TownRevival);
    }

    public void ExitTownEvent()
    {
        Debug.Log("Exit Town :: ");
        this.ResetObjects();
    }

	public void ReceiveArenaStatueChange(SEBArenaStatueChangeEventBody body)
	{
		GameObject arenaStatue = null;
		// The old statue is found by the name CreateArenaStatue gives it, destroyed, then rebuilt
		// from the event data. A null statue in the event only removes it.
		if ((arenaStatue = GameObject.Find("ArenaStatue")) != null)
		{
			UnityEngine.Object.Destroy(arenaStatue);
		}
		CreateArenaStatue(body.statue);
	}

	public void ReceiveGuildBattlefieldStatueChange(SEBGuildBattlefieldStatueChangeEventBody body)
	{
		GameObject battlefieldStatue = null;
		//길드 점령전 동상.
		if ((battlefieldStatue = GameObject.Find("GuildBattlefieldStatue")) != null)
		{
			UnityEngine.Object.Destroy(battlefieldStatue);
		}
		// The rebuilt statue takes the name CreateGuildBattlefieldStatue assigns, so the next
		// change event can find and destroy it.
		CreateGuildBattlefieldStatue(body.statue);
	}

    public void CreateArenaStatue(PDArenaStatue arenaStatue)
    {
        Debug.Log("arenaStatue :: " + arenaStatue);
        // A null statue leaves Config unchanged and spawns nothing.
        if(arenaStatue == null)
            return;
        // The first statue creates the Config entry; later ones update that entry in place.
        if (Config.instance.ArenaStatue == null)
        {
            Config.instance.ArenaStatue = new ArenaStatue(arenaStatue);
        }
        else
        {
            Config.instance.ArenaStatue.Update(arenaStatue);
        }

        // The prefab path joins Avatar/Player1 with the parent hero id. The object is spawned at
        // the platform's pose, then moved to a fixed point at 1.5 times scale.
        GameObject clone = Resources.Load("Avatar/Player1" + Config.instance.GetParentHeroId(arenaStatue.heroId)) as GameObject;
        GameObject platform = GameObject.Find("PvpWinnerPlatform");
        Vector3 position = new Vector3(-11.8f, 3.21f, 15.78f);
        Vector3 scale = Vector3.one * 1.5f;

        GameObject doll = (GameObject)GameObject.Instantiate(clone, platform.transform.position, platform.transform.rotation);
        // The NavMeshAgent is turned off before the transform is moved, so the agent no longer
        // drives the statue's position.
        doll.GetComponent<NavMeshAgent>().enabled = false;
        doll.transform.position = position;
        doll.transform.localScale = scale;
        // ReceiveArenaStatueChange searches for this exact name when it replaces the statue.
        doll.name = "ArenaStatue";
        doll.tag = "Untagged";

        GameObject.Destroy(doll.GetComponent<CPlayerObject>());

        SwitchEquipment switchEquipment = doll.GetComponent<SwitchEquipment>();

        //아바타 세팅은, SwitchEquipment.Init 을 이용한다. 
        PDAccountHeroGear[] heroGears = new PDAccountHeroGear[arenaStatue.equippedGears.Length];
        for(int i = 0; i < arenaStatue.equippedGears.Length; i++)
        {
            PDAccountHeroGear heroGear = new PDAccountHeroGear();
            heroGear.gearId = arenaStatue.equippedGears[i].gearId;
            heroGear.equippedGearSlotId = arenaStatue.equippedGears[i].slotId;
            heroGear.enchantLevel = arenaStatue.equippedGears[i].enchantLevel;

            heroGears[i] = heroGear;
        }
        switchEquipment.SetBroom(false, arenaStatue.mountTier);
        
        // With a visible costume, only the weapon is applied from the gear before the costume goes
        // on. Otherwise Init takes the full gear list, any costume is removed, and each gear is
        // applied again by slot with its enchant level.
        if (arenaStatue.costumeId > 0 && arenaStatue.costumeVisible)
        {
            switchEquipment.SetCharacterIdx(arenaStatue.heroId);
            this.ChangeWeapon(switchEquipment, heroGears);
            switchEquipment.SetCostume(arenaStatue.costumeId);
        }
        else
        {
            switchEquipment.Init(arenaStatue.heroId, heroGears);
            switchEquipment.RemoveCostume();

            for (int i = 0; i < arenaStatue.equippedGears.Length; i++)
            {
                switchEquipment.ChangeEquipment(arenaStatue.equippedGears[i].slotId, arenaStatue.equippedGears[i].gearId, arenaStatue.equippedGears[i].enchantLevel);
            }

        }

        //이제 MapObject 셋팅. 
        doll.layer = LayerMask.NameToLayer("MapObject");
    }

    public void CreateGuildBattlefieldStatue(PDGuildBattlefieldStatue guildbattlefieldStatue)
    {
        Debug.Log("battlefieldStatue :: " + guildbattlefieldStatue);
        if(guildbattlefieldStatue == null)
            return;
        if (Config.instance.GuildBattlefieldStatue == null)
        {
            Config.instance.GuildBattlefieldStatue = new GuildBattlefieldStatue(guildbattlefieldStatue);
        }
        else
        {
            Config.instance.GuildBattlefieldStatue.Update(guildbattlefieldStatue);
        }

        GameObject clone = Resources.Load("Avatar/Player1" + Config.instance.GetParentHeroId(guildbattlefieldStatue.heroId)) as GameObject;
        // Same build as the arena statue, but on PvpWinnerPlatform_Guild and at a different fixed
        // point.
        GameObject platform = GameObject.Find("PvpWinnerPlatform_Guild");
        Vector3 position = new Vector3(-17.53f, 4.01f, 8.63f);
        Vector3 scale = Vector3.one * 1.5f;

        GameObject doll = (GameObject)GameObject.Instantiate(clone, platform.transform.position, platform.transform.rotation);
        doll.GetComponent<NavMeshAgent>().enabled = false;
        doll.transform.position = position;
        doll.transform.localScale = scale;
        // ReceiveGuildBattlefieldStatueChange looks for this name.
        doll.name = "GuildBattlefieldStatue";
        doll.tag = "Untagged";

        GameObject.Destroy(doll.GetComponent<CPlayerObject>());

        SwitchEquipment switchEquipment = doll.GetComponent<SwitchEquipment>();

        PDAccountHeroGear[] heroGears = new PDAccountHeroGear[guildbattlefieldStatue.equippedGears.Length];
        for (int i = 0; i < guildbattlefieldStatue.equippedGears.Length; i++)
        {
            PDAccountHeroGear heroGear = new PDAccountHeroGear();
            heroGear.gearId = guildbattlefieldStatue.equippedGears[i].gearId;
            heroGear.equippedGearSlotId = guildbattlefieldStatue.equippedGears[i].slotId;
            heroGear.enchantLevel = guildbattlefieldStatue.equippedGears[i].enchantLevel;

            heroGears[i] = heroGear;
        }
        switchEquipment.SetBroom(false, guildbattlefieldStatue.mountTier);

        // Same costume rule as the arena statue.
        if (guildbattlefieldStatue.costumeId > 0 && guildbattlefieldStatue.costumeVisible)
        {
            switchEquipment.SetCharacterIdx(guildbattlefieldStatue.heroId);
            this.ChangeWeapon(switchEquipment, heroGears);
            switchEquipment.SetCostume(guildbattlefieldStatue.costumeId);
        }
        else
        {
            switchEquipment.Init(guildbattlefieldStatue.heroId, heroGears);
            switchEquipment.RemoveCostume();

            for (int i = 0; i < guildbattlefieldStatue.equippedGears.Length; i++)
            {
                switchEquipment.ChangeEquipment(guildbattlefieldStatue.equippedGears[i].slotId, guildbattlefieldStatue.equippedGears[i].gearId, guildbattlefieldStatue.equippedGears[i].enchantLevel);
            }
        }

        //MapObject.
        doll.layer = LayerMask.NameToLayer("MapObject");
    }

}
