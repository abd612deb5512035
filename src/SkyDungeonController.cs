/*
 * Runs the client side of a party sky dungeon. The constructor registers this dungeon's handlers,
 * finds the dungeon and party in Config, sends the start command if the local player is master,
 * records dungeon info and spawns every party member. Server events then reach the Receive methods
 * through those handlers. Play start spawns monsters, boss start hands off to a view coroutine,
 * and clear, fail and abandon update the UI.
 */
using UnityEngine;
using System;
using System.Linq;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

public class SkyDungeonController : PartyDungeonController
{
    #region Attribute
    SkyDungeonView _view;

    static SkyDungeonController _instance;

    /// <summary>
    /// Boss object set by DisplayDungeonBoss. ReceiveSkyDungeonClearEvent reads it to play the
    /// death sound, so a boss must have been shown before the clear event arrives.
    /// </summary>
    GameObject m_objBoss;

    /// <summary>
    /// Config entry for the selected character's SkyDungeonId, used for the party lookups and
    /// DungeonName.
    /// </summary>
    SkyDungeon m_skydungeon;
    #endregion

    #region Properties
    public SkyDungeonController(View controlledView, byte subOperationCode = 1)
        : base(controlledView, subOperationCode)
    {
        _view = controlledView as SkyDungeonView;
        _location = PlayerLocation.SkyDungeon;

        ResetInstanceController();
        // Each SendLog step paired with SetLoadingProgressValue reports loading progress, rising
        // 0.6, 0.7, 0.8, 0.9 here before SetPlayers reports 100 and ends the scene change.
        _view.gameUI.SendLog("SkyDungeon", 0);
        _view.gameUI.SetLoadingProgressValue(0.6f);
        _instance = this;
        // Operation handlers are keyed by client command name and event handlers by event subcode,
        // so replies and events for this dungeon reach this controller.
        OperationHandlers.Add((short)ClientCommandName.SkyDungeonStart, new SkyDungeonStartHandler(this));
        OperationHandlers.Add((short)ClientCommandName.SkyDungeonAbandon, new SkyDungeonAbandonHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.SkyDungeonPlayStart, new SkyDungeonPlayStartEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.SkyDungeonClear, new SkyDungeonClearEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.SkyDungeonBossBattleStart, new SkyDungeonBossBattleStartEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.SkyDungeonFail, new SkyDungeonFailEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.SkyDungeonExit, new SkyDungeonExitEventHandler(this));
        // Monster count changes raised through OnUpdateMonsterCount are forwarded to the dungeon
        // UI.
        OnUpdateMonsterCount += new UpdateMonsterCountEvent(UpdateMonsterCount);
        _view.gameUI.SendLog("SkyDungeon", 20);
        _view.gameUI.SetLoadingProgressValue(0.7f);
        _view.gameUI.SendLog("SkyDungeon", 40);
        _view.gameUI.SetLoadingProgressValue(0.8f);
        // The dungeon must exist in SkyDungeonList, and its party list must hold the character's
        // party instance id. A failed Find returns null, and the next line throws.
        m_skydungeon = Config.instance.SkyDungeonList.Find(a => (a.DungeonId == Config.instance.SelectedPlayCharacter.SkyDungeonId));
        MasterId = m_skydungeon.DungeonPartyList.Find(a => (a.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId)).MasterId;

        // Only the party master sends the start command, so one request goes out per party rather
        // than one per member.
        if (MasterId == PlayerId)
            SendSkyDungeonStart();
        _view.gameUI.SendLog("SkyDungeon", 60);
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.SkyDungeon;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = Config.instance.SelectedPlayCharacter.SkyDungeonId;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.Tradition;
        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
        _view.FollowBackCamera(false);
        _view.gameUI.SendLog("SkyDungeon", 80);
        _view.gameUI.SetLoadingProgressValue(0.9f);
        SetPlayers();
    }

    public static SkyDungeonController Inst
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

    public string DungeonName
    {
        get
        {
            return m_skydungeon.Name;
        }
    }

    public int RemainMonsterCount
    {
        get;
        set;
    }
    #endregion

    #region Method

    /// <summary>
    /// Copies the local Fp into the local member entry, then stores hero data for each member and
    /// spawns a player object for the local hero or a user object for anyone else. For example, a
    /// party of three spawns one player object and two user objects.
    /// </summary>
    private void SetPlayers()
    {
        DungeonParty tempParty = m_skydungeon.DungeonPartyList.Find(a => (a.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId));
        // The local player must be listed in the party, or Find returns null and this line throws.
        tempParty.MemberList.Find(a => (a.accountHeroId == PlayerId)).fp = Config.instance.SelectedPlayCharacter.Fp;
        for (int i = 0; i < tempParty.MemberList.Count; i++)
        {
            Debug.Log("SetPlayer :: " + tempParty.MemberList.Count + " :: " + PlayerId + " :: " + tempParty.MemberList[i].accountHeroId);
            AddHeroData(tempParty.MemberList[i]);
            if (tempParty.MemberList[i].accountHeroId == PlayerId)
                CreatePlayerObject(tempParty.MemberList[i]);
            else
                CreateUserObject(tempParty.MemberList[i]);
        }
        _view.gameUI.SendLog("SkyDungeon", 100);
        _view.gameUI.EndSceneChange();
    }

    /// <summary>
    /// Sends a start command with no fields set; SkyDungeonStartHandler, registered in the
    /// constructor, handles the reply.
    /// </summary>
    public void SendSkyDungeonStart()
    {
        _view.gameUI.SendLog(_view.gameObject.scene.name, 60);
        Debug.Log("Send Enter SkyDungeon :: " + OperationHandlers.Count);
        DateTime serverTime = Config.instance.GameConfig.ServerTime;
        serverTime.AddSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        serverTime = serverTime.Date;
        SkyDungeonStartCommandBody body = new SkyDungeonStartCommandBody();
        SendGenericCommand(body, ClientCommandName.SkyDungeonStart);
    }

    public void SendSkyDungeonAbandon()
    {
        SkyDungeonAbandonCommandBody body = new SkyDungeonAbandonCommandBody();
        // Auto play is stopped before the abandon command goes out; the reply reaches
        // SkyDungeonAbandonHandler.
        FindPlayer().GetComponent<PlayerControl>().StopAuto(false);
        SendGenericCommand(body, ClientCommandName.SkyDungeonAbandon);

    }

    public void ReceiveSkyDungeonAbandonCommand(SkyDungeonAbandonResponseBody body)
    {
        _view.gameUI.UpdateAccountHero(body.myAccountHero);
        _view.gameUI.UpdateDungeonAbandon(body);
        string scene;
        // Continent 0 loads "Town". Otherwise the id is formatted with "0#", so 3 gives
        // "Region_03" and 12 gives "Region_12".
        scene = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");
        // The coroutine is started by name, so renaming LoadScene on the game UI breaks this call
        // without a compile error.
        _view.gameUI.StartCoroutine("LoadScene", scene);
    }

    public void ReceiveSkyDungeonPlayStart(ClientCommon.ServerEventBody.SEBSkyDungeonPlayStartEventBody body)
    {
        _view.gameUI.UpdateDungeonState((byte)DungeonState.Playing);
        // The remaining count starts at the number of monsters in the event, and each monster is
        // spawned through this class's CreateMonster.
        RemainMonsterCount = body.monsters.Length;
        for (int i = 0; i < body.monsters.Length; i++)
        {
            CreateMonster(body.monsters[i]);
        }
        _view.gameUI.DungeonStart();
    }

    public void ReceiveMonstersAddEvent(PDSkyDungeonMonsterInstance[] monsters)
    {
        _view.gameUI.UpdateDungeonState((byte)DungeonState.Boss);
        // The auto-attack flag is read before StopAuto, so the view's coroutine receives the state
        // the player had before the boss appeared.
        bool auto = FindPlayer().playerControl.IsAutoAttack;
        FindPlayer().playerControl.StopAuto(false);
        FindPlayer().playerControl.m_bAutoBattle = false;
        _view.StartCoroutine(_view.DungeonBossWaitSec(monsters, auto));
    }

    public void ReceiveSkyDungeonClearEvent(ClientCommon.ServerEventBody.SEBSkyDungeonClearEventBody body)
    {
        _view.gameUI.UpdateDungeonState((byte)DungeonState.Clear);
        foreach (var item in HeroManager)
        {
            CPlayerObject tempPlayer = item.Value;
            if (tempPlayer.Dead)
            {
                tempPlayer.ReviveHero(tempPlayer.AccountHeroData.MaxHp);
            }
        }
        _view.cameraControl.FocusAction(HeroManager[PlayerId].transform, 3.0f);
        CMonsterObject tempBoss = m_objBoss.GetComponent<CMonsterObject>();
        tempBoss.PlayDeadSound();
        _view.gameUI.UpdateInventorySlots(body.changedInventorySlots);
        if (body.mailSended)
        {
            _view.gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A07_TXT_122"]), (int)ToastType.Normal, ToastPosition.Center);
        }
        _view.gameUI.DisplayDungeonClear(body);
        _view.gameUI.CloseDeadPopup();
        UpdateCharacter(body.accountHero, false);
        HeroManager[PlayerId].playerControl.StopAuto(false);
    }

    /// <summary>
    /// Mirrors the clear path without the camera, boss sound or inventory update. Dead heroes are
    /// revived at full HP, the fail result is shown, the character is updated and auto play is
    /// stopped.
    /// </summary>
    public void ReceiveSkyDungeonFailEvent(ClientCommon.ServerEventBody.SEBSkyDungeonFailEventBody body)
    {
        foreach (var item in HeroManager)
        {
            CPlayerObject tempPlayer = item.Value;
            if (tempPlayer.Dead)
            {
                tempPlayer.ReviveHero(tempPlayer.AccountHeroData.MaxHp);
            }
        }
        _view.gameUI.DisplayDungeonFail(body);
        UpdateCharacter(body.accountHero, false);
        HeroManager[PlayerId].playerControl.StopAuto(false);
    }

    public void ReceiveSkyDungeonExitEvent(ClientCommon.ServerEventBody.SEBSkyDungeonExitEventBody body)
    {
        string townName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");
        string sceneType = body.continentId == 0 ? "Town" : "Region";
    }

    /// <summary>
    /// Registers Mob data and spawns each boss monster. With several monsters, the last one becomes
    /// m_objBoss and supplies the name. An empty array leaves m_objBoss as before, so the final
    /// call throws if no boss was ever set.
    /// </summary>
    public void DisplayDungeonBoss(ClientCommon.PacketData.PDSkyDungeonMonsterInstance[] monsters, bool bAuto)
    {
        Debug.Log("Create Start");
        string monsterName = null;
        for (int i = 0; i < monsters.Length; i++)
        {
            if (!MonsterDataManager.ContainsKey(monsters[i].instanceId))
            {
                MonsterDataManager.Add(monsters[i].instanceId, new Mob(monsters[i]));
            }
            CreateMonster(monsters[i]);
            Debug.Log("Create Finish");
            m_objBoss = MonsterManager[monsters[i].instanceId].gameObject;
            monsterName = MonsterManager[monsters[i].instanceId].MobData.Name;
        }

        _view.DungeonBossAppears(m_objBoss.transform, FindPlayer().playerControl, DungeonName, monsterName, bAuto);
    }

    public void SendDungeonExit()
    {
        SkyDungeonExitCommandBody body = new SkyDungeonExitCommandBody();
        SendGenericCommand(body, ClientCommandName.SkyDungeonExit);
    }

    /// <summary>
    /// Adds a Mob entry only when the instance id is new, so a repeated id keeps its first data. It
    /// then spawns through the base class and returns true whatever the base did.
    /// </summary>
    public bool CreateMonster(PDMonsterInstance monster)
    {
        if (!MonsterDataManager.ContainsKey(monster.instanceId))
        {
            MonsterDataManager.Add(monster.instanceId, new Mob(monster));
        }
        base.CreateMonster(monster);
        return true;
    }

    /// <summary>
    /// Called by SkyDungeonStartHandler for non-zero return codes. Only IndgnuSkyDungeonStart shows
    /// a toast; other codes are ignored.
    /// </summary>
    public void ResponseError(int nRetrunCode)
    {
        if (nRetrunCode == (int)ReturnCode.IndgnuSkyDungeonStart)
        {
            _view.gameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_162"], (int)ToastType.TopRight, ToastPosition.Center);
        }
    }

    public void SetFP()
    {
        _view.gameUI.SetFP();
    }

    private void UpdateMonsterCount(int nMonsterCount)
    {
        _view.gameUI.UpdateDungeonMonsterCount(nMonsterCount);
    }
    #endregion
}
