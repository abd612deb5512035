/*
 * Runs the client side of the cursed-dock party dungeon on top of PartyDungeonController. The
 * constructor registers command and event handlers, has the party master request the dungeon
 * start, and locates the escorted NPC. It then spawns every party member while advancing the
 * loading bar. Afterwards the controller relays NPC movement to the server, turns server events
 * into NPC, monster and UI updates, and loads the next scene on abandon or exit. The static Inst,
 * set in the constructor, is how CCursedDockNpcControl and the dungeon's monsters reach it.
 */
using UnityEngine;
using ClientCommon.ClientEventBody;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ClientCommon;
using System;
using System.Collections.Generic;
using ClientCommon.PacketData;

public class CursedDockController : PartyDungeonController
{
    /// <summary>
    /// Hides the base view field with the CursedDockView type, cast once in the constructor from
    /// the given view.
    /// </summary>
    new CursedDockView _view;
    static CursedDockController _instance;
    CursedDock m_cursedDock;

	#region Instance
	public static CursedDockController Inst
    {
        get
        {
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }
	#endregion

    public CursedDockController(View controlledView, byte subOperationCode = 1) : base(controlledView, subOperationCode)
    {
        _view = (CursedDockView)controlledView;
        _location = PlayerLocation.CursedDock;

        ResetInstanceController();
        _view.gameUI.SendLog("CursedDock", 0);
        
        _view.gameUI.SetLoadingProgressValue(0.6f);
        // Assigned during construction, so Inst points at the most recently built controller.
        _instance = this;

        OperationHandlers.Add((short)ClientCommandName.CursedDockAbandon, new CursedDockAbandonHandler(this));
        OperationHandlers.Add((short)ClientCommandName.CursedDockStart, new CursedDockStartHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.CursedDockNpcMove, new CursedDockNpcMoveEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.CursedDockBattleStart, new CursedDockBattleStartEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.CursedDockNpcHit, new CursedDockNpcHitEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.CursedDockClear, new CursedDockClearEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.CursedDockExit, new CursedDockExitEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.CursedDockFail, new CursedDockFailEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.CursedDockPlayStart, new CursedDockPlayStartEventHandler(this));
        // Hero enter and exit codes are assigned through the indexer rather than Add, giving them
        // cursed-dock handlers in place of any already stored for those codes.
        EventSubCodeHandlers[(short)EventSubCode.OtherHeroEnter] = new EnterCursedDockEventHandler(this);
        EventSubCodeHandlers[(short)EventSubCode.OtherHeroExit] = new ExitCursedDockEventHandler(this);

        _view.gameUI.SendLog("CursedDock", 20);

        _view.gameUI.SetLoadingProgressValue(0.7f);
        m_cursedDock = Config.instance.CursedDock;
        _view.gameUI.SendLog("CursedDock", 40);
        // Precondition: the party list must contain the player's party instance, since Find's
        // result is dereferenced directly; only that party's master sends the start command.
        if (Config.instance.CursedDock.CursedDockDungeonParty.Find(
                delegate (DungeonParty a)
                {
                    return a.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId;
                }).MasterId == PlayerId)
        {
            SendCursedDockStart();
        }

        _view.gameUI.SendLog("CursedDock", 60);
        _view.gameUI.SetLoadingProgressValue(0.8f);

        // cursedDockNpc is used by the NPC move, battle start, hit and play start handlers, so it
        // must be found here.
        cursedDockNpc = GameObject.FindObjectOfType<CCursedDockNpcControl>();
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.CursedDock;
        // Marks the character as inside this dungeon; ReceiveCursedDockPlayStartEvent checks this
        // location before moving the NPC.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = 0;

        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
        _view.FollowBackCamera(false);

        // MasterId comes from the same party lookup; battle start compares PlayerId against it to
        // decide whether this client halts the NPC.
        MasterId = Config.instance.CursedDock.CursedDockDungeonParty.Find(
            delegate (DungeonParty a)
            {
                return a.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId;
            }).MasterId;

        _view.gameUI.SendLog("CursedDock", 80);
        _view.gameUI.SetLoadingProgressValue(0.9f);

        SetPlayers();
        _view.gameUI.UpdateAssignmentButton();
    }

    void SetPlayers()
    {
        DungeonParty dungeonParty = m_cursedDock.CursedDockDungeonParty.Find(
            delegate (DungeonParty a)
            {
                return a.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId;
            });
        
        for (int i = 0; i < dungeonParty.MemberList.Count; i++)
        {
            Debug.Log("SetPlayer :: " + dungeonParty.MemberList.Count + " :: " + PlayerId + " :: " + dungeonParty.MemberList[i].accountHeroId);
            AddHeroData(dungeonParty.MemberList[i]);

            // The local player's member gets a player object and every other member a user object,
            // each after its hero data is added.
            if (dungeonParty.MemberList[i].accountHeroId == PlayerId)
                CreatePlayerObject(dungeonParty.MemberList[i]);
            else
                CreateUserObject(dungeonParty.MemberList[i]);
        }
        _view.gameUI.SendLog("CursedDock", 100);
        // Loading ends only after all members have been created.
        _view.gameUI.EndSceneChange();
    }

    public void SendCursedDockNpcMoveEvent(Vector3 position, float rotationY)
    {
        CEBCursedDockNpcMoveEventBody body = new CEBCursedDockNpcMoveEventBody();
        // Height is fixed at 2.81 regardless of the NPC's Y; for example (10, 3.2, -4) is sent as
        // (10, 2.81, -4).
        body.position = new PDVector3(position.x, 2.81f, position.z);
        body.rotationY = rotationY;
        SendGenericEvent(body, ClientEventName.CursedDockNpcMove, true, false);
    }

    #region Command Method
    public void SendCursedDockStart()
    {
        Debug.Log("Send Enter PartyDungeon :: " + OperationHandlers.Count);
        System.DateTime commandDate = Config.instance.GameConfig.ServerTime;
        commandDate = commandDate.AddSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        commandDate = commandDate.Date;

        CursedDockStartCommandBody CursedDockStartCommandBody = new CursedDockStartCommandBody();
        SendGenericCommand(CursedDockStartCommandBody, ClientCommandName.CursedDockStart, true, false);
    }

    public void SendCursedDockAbandon()
    {
        CursedDockAbandonCommandBody body = new CursedDockAbandonCommandBody();
        FindPlayer().GetComponent<PlayerControl>().StopAuto();
        SendGenericCommand(body, ClientCommandName.CursedDockAbandon, true, false);
    }

    public void SendCursedDockExit()
    {
        CursedDockExitCommandBody body = new CursedDockExitCommandBody();
        SendGenericCommand(body, ClientCommandName.CursedDockExit, true, false);
    }

    public void ReceiveCursedDockNpcMove(SEBCursedDockNpcMoveEventBody body)
    {
        Vector3 vec3Position = new Vector3(body.position.x, body.position.y, body.position.z);
        // The received position and Y rotation are handed to the NPC, which walks there through
        // its NavMesh agent.
        cursedDockNpc.UpdatePosition(vec3Position, body.rotationY);
    }

    public void ReceiveCursedDockBattleStart(SEBCursedDockBattleStartEventBody body)
    {
        for (int index = 0; index < body.monsters.Length; index++)
        {
            // Monster data is registered before CreateMonster builds the object, which is then
            // fetched from MonsterManager by instance id and cast, so every battle-start monster
            // must be a CCursedDockMonsterObject.
            MonsterDataManager.Add(body.monsters[index].instanceId, new Mob(body.monsters[index]));

            CreateMonster(body.monsters[index]);
            ((CCursedDockMonsterObject)MonsterManager[body.monsters[index].instanceId]).SetMasterId(MasterId);
        }

        _view.gameUI.UpdateDungeonMonsterCount(body.monsters.Length);

        // The master puts the NPC into Wait, which resumes once the monster count drops to zero;
        // other clients only advance their waypoint index to match the master's.
        if (MasterId == PlayerId)
            cursedDockNpc.StopMove();
        else
            ++cursedDockNpc.NowWayPointIdx ;
    }

    public void ReceiveNpcDamageEvent(SEBCursedDockNpcHitEventBody body)
    {
        // HP as a percentage of the configured max HP: hp 750 of 1000 gives 75.0, shown as 75,
        // with fractions truncated by the int cast.
        float npcHP = (float)body.hp / (float)Config.instance.CursedDock.CursedDockNpc.MaxHp * 100;
        _view.gameUI.UpdateDungeonNPCHP((int)npcHP);

        // Dodged or zero-damage hits show EVASION and return early, skipping the damage text, hit
        // effect and death check.
        if (body.hitResult.isDodged || body.hitResult.damage == 0)
        {
            _view.gameUI.DisplayHUDText(cursedDockNpc.transform.position, "EVASION", string.Empty);
            return;
        }
        else if (body.hitResult.isBlocked)
        {
            // Blocked hits show BLOCK and then still fall through to the damage text below.
            _view.gameUI.DisplayHUDText(cursedDockNpc.transform.position, "BLOCK", string.Empty);
        }

        _view.gameUI.DisplayHUDText(cursedDockNpc.transform.position, body.hitResult.isCritical == false? "ATTACK" : "CRITICAL", body.hitResult.damage.ToString());
        ((InGame)InGameController.Inst.ControlledView).PlayCommonEffect("mflyff_PlayerHitDefault", cursedDockNpc.transform.position + Vector3.up, Quaternion.identity, 3);
        // At zero or negative HP the NPC is retagged and plays its death animation.
        if (body.hp <= 0)
        {
            cursedDockNpc.AddDamage();
        }

    }

    public void ReceiveCursedDockAbandonCommand(CursedDockAbandonResponseBody body)
    {
        _view.gameUI.UpdateDungeonAbandon(body);

        // Format "0#" pads to two digits: continent 5 loads Region_05, 12 loads Region_12, and 0
        // loads Town.
        string strNextLevel = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");

        _view.gameUI.StartCoroutine("LoadScene", strNextLevel);
    }

    public void ReceiveCursedDockExitCommand(CursedDockExitResponseBody body)
    {
		
		if(Config.instance.SelectedPlayCharacter.MainQuest != null && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -10)
        {
            Config.instance.SelectedPlayCharacter.AutoQuest = true;
        }
        // Uses the same continent-to-scene naming as the abandon response.
        string strNextLevel = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");
        _view.gameUI.StartCoroutine("LoadScene", strNextLevel);

    }

    public void ReceiveCursedDockStart()
    {
        // Reloads the scene named after the CursedDock location.
        _view.StartCoroutine("LoadScene", PlayerLocation.CursedDock.ToString());
    }
    #endregion

    #region Event Method
    public void ReceiveCursedDockPlayStartEvent()
    {
        // Location is set to CursedDock in the constructor; StartMove still returns early on
        // non-master clients.
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.CursedDock)
        {
            cursedDockNpc.StartMove();
        }
    }

    public void ReceiveCursedDockClearEvent(SEBCursedDockClearEventBody body)
    {
		// Assumes HeroManager holds the local PlayerId; the camera focuses on that hero and the
		// clear sequence runs as a view coroutine with the event body.
		_view.cameraControl.FocusAction(HeroManager[base.PlayerId].transform, 3);
        _view.StartCoroutine("DungeonClear",body);
        _view.gameUI.CloseDeadPopup();
        UpdateCharacter(body.accountHero);
		HeroManager[base.PlayerId].playerControl.StopAuto();
    }

    public void ReceiveCursedDockFailEvent(SEBCursedDockFailEventBody body)
    {
        _view.gameUI.DisplayDungeonFail(body);
		HeroManager[base.PlayerId].playerControl.StopAuto();
	}

    public void ReceiveCursedDockExitEvent(SEBCursedDockExitEventBody body)
    {
    }
    #endregion

    public void ChangeMasterId(int nMasterId)
    {
        MasterId = nMasterId;
        // Every managed monster is cast to CCursedDockMonsterObject and given the new master id.
        if(MonsterManager.Count != 0)
        {
            foreach(KeyValuePair<long, CMonsterObject> _monsterManager in MonsterManager)
            {
                ((CCursedDockMonsterObject)_monsterManager.Value).SetMasterId(nMasterId);
            }
        }
    }

    public CPlayerObject FindPlayerObject(int nHeroId)
    {
        CPlayerObject FindPlayer = HeroManager[nHeroId];
        return FindPlayer;
    }

    public override bool CreateMonster(ClientCommon.PacketData.PDMonsterInstance monster)
    {
        // Base creation runs first so MonsterManager holds the object before its type is set; the
        // method reports true whatever the base returns.
        base.CreateMonster(monster);
        if(((PDCursedDockMonsterInstance)monster).monsterType == 2) // mini game
        {
            MonsterManager[monster.instanceId].SetMonsterType(2);
        }
        return true;
    }
}
