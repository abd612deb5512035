/*
 * Client-side controller for one story dungeon session. The constructor registers the enter
 * operation and the dungeon event handlers, resolves the selected story dungeon from Config and
 * sends the enter command. EnterDungeonHandler then calls ReceiveEnterPlayer with the response.
 * Boss-battle start, clear, fail and exit events arrive through the registered handlers and update
 * Config's selected character, the Dungeon view and the UI. The latest instance is published
 * through the static Inst property.
 */
using System;
using System.Collections.Generic;
using ClientCommon.CommandBody;
using UnityEngine;

public class DungeonController : InGameController
{
	/// <summary>
	/// Talk sequences keyed by story dungeon id 1 through 5, each with two elements;
	/// ReceiveEnterPlayer opens one only for ids present here.
	/// </summary>
	private Dictionary<int, TalkScriptElement[]> m_talkScriptDic = new Dictionary<int, TalkScriptElement[]>
	{
		{
			1,
			new TalkScriptElement[]
			{
				new TalkScriptElement("Player", "Player", "A98_TXT_001"),
				new TalkScriptElement("MONSTER_NAME_0007", "dg_talk_0001", "A98_TXT_002")
			}
		},
		{
			2,
			new TalkScriptElement[]
			{
				new TalkScriptElement("Player", "Player", "A98_TXT_003"),
				new TalkScriptElement("MONSTER_NAME_0011", "dg_talk_0002", "A98_TXT_004")
			}
		},
		{
			3,
			new TalkScriptElement[]
			{
				new TalkScriptElement("Player", "Player", "A98_TXT_005"),
				new TalkScriptElement("MONSTER_NAME_0025", "dg_talk_0003", "A98_TXT_006")
			}
		},
		{
			4,
			new TalkScriptElement[]
			{
				new TalkScriptElement("Player", "Player", "A98_TXT_007"),
				new TalkScriptElement("MONSTER_NAME_0039", "dg_talk_0005", "A98_TXT_008")
			}
		},
		{
			5,
			new TalkScriptElement[]
			{
				new TalkScriptElement("MONSTER_NAME_9001", "dg_talk_0007", "A98_TXT_009"),
				new TalkScriptElement("MONSTER_NAME_0059", "dg_talk_0006", "A98_TXT_010")
			}
		}
	};
	private Dungeon _view;

    /// <summary>
    /// Overwritten by each new controller, so Inst returns the most recently built one.
    /// </summary>
    private static DungeonController _instance;

    /// <summary>
    /// Set by DisplayDungeonBoss; ReceiveClearDungeonEvent reads it to play the death sound, so a
    /// clear has to follow a boss display.
    /// </summary>
    private GameObject m_objBoss;

    /// <summary>
    /// Set only by Init; DungeonName and ReceiveEnterPlayer dereference it.
    /// </summary>
    private StoryDungeon m_storyDungeon;
	public DungeonController(View controlledView, byte subOperationCode = 1) : base(controlledView, subOperationCode)
	{
		this._view = (Dungeon)controlledView;
        this._location = PlayerLocation.Dungeon;

        this.ResetInstanceController();
        _instance = this;

        // Operation 79 matches the command id that SendEnterDungeon sends, so the enter response
        // reaches EnterDungeonHandler.
        this.OperationHandlers.Add(79, new EnterDungeonHandler(this));

        this.EventSubCodeHandlers.Add(51, new StoryDungeonBossBattleStartEventHandler(this));
        this.EventSubCodeHandlers.Add(52, new StoryDungeonClearEventHandler(this));
        this.EventSubCodeHandlers.Add(53, new StoryDungeonFailEventHandler(this));
        this.EventSubCodeHandlers.Add(54, new StoryDungeonExitEventHandler(this));
        // Unlike Add, the indexer replaces an existing entry instead of throwing on a duplicate
        // key, so these two handlers take over any already registered for those subcodes.
        this.EventSubCodeHandlers[(short)ClientCommon.EventSubCode.OtherHeroEnter] = new EnterDungeonEventHandler(this);
        this.EventSubCodeHandlers[(short)ClientCommon.EventSubCode.OtherHeroExit] = new ExitDungeonEventHandler(this);
        // An id of 0 skips Init and leaves m_storyDungeon null.
        if (Config.instance.SelectedPlayCharacter.StoryDungeonId != 0)
        {
            this.Init();
        }
        // The response is handled in EnterDungeonHandler, which reads the
        // InDungeonInfo.DungeonDifficultyLevel copied just below.
        this.SendEnterDungeon();

        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.Dungeon;
        // ReceiveClearDungeonEvent and EnterDungeonHandler both read the difficulty copied here.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = Config.instance.SelectedPlayCharacter.StoryDungeonId;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.StoryDungeonDifficultyLevel;
        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;

        this._view.FollowBackCamera(false);

    }

    public static DungeonController Inst{
        get { return _instance; }
        set { _instance = value; }
    }

    public string DungeonName
    {
        get { return m_storyDungeon.Name; }
    }

    /// <summary>
    /// Finds the selected story dungeon by scanning every continent; the inner break leaves the
    /// dungeon list, and the null check then leaves the continent loop. The id must exist, since a
    /// null target throws in the obstacle loop.
    /// </summary>
    private void Init()
    {
        StoryDungeon target = null;
        for (int i = 0; i < Config.instance.ContinentList.Count; i++)
        {
            for (int j = 0; j < Config.instance.ContinentList[i].StoryDungeonList.Count; j++)
            {
                if (Config.instance.SelectedPlayCharacter.StoryDungeonId == Config.instance.ContinentList[i].StoryDungeonList[j].StoryDungeonId)
                {
                    target = Config.instance.ContinentList[i].StoryDungeonList[j];
                    break;
                }
            }
            if (target != null)
            {
                break;
            }
        }

        // Needs a scene object named Stage.
        Transform Stage = GameObject.Find("Stage").transform;

        for (int k = 0; k < target.StoryDungeonObstacleList.Count; k++)
        {
            // Each obstacle id becomes a two-digit child name, so id 3 activates Noway_03 and id
            // 12 activates Noway_12.
            Stage.Find("Noway_" + target.StoryDungeonObstacleList[k].ObstacleId.ToString("0#")).gameObject.SetActive(true);
        }

        this.m_storyDungeon = target;
    }

    private void SendEnterDungeon()
    {
        UnityEngine.Debug.Log("Send Enter Dungeon :: " + OperationHandlers.Count);
        // Only the difficulty level and the story dungeon id are filled in.
        StoryDungeonPlayCommandBody body = new StoryDungeonPlayCommandBody();
        DateTime serverDateTime = Config.instance.GameConfig.ServerTime;
        serverDateTime.AddSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        serverDateTime = serverDateTime.Date;
        body.difficulty = Config.instance.SelectedPlayCharacter.StoryDungeonDifficultyLevel;
        UnityEngine.Debug.Log("body.difficulty :: " + body.difficulty + " StoryDungeon ID :: " + Config.instance.SelectedPlayCharacter.StoryDungeonId);
        body.storyDungeonId = Config.instance.SelectedPlayCharacter.StoryDungeonId;
        this.SendGenericCommand(body, (ClientCommon.ClientCommandName)79, true, false);
    }

    public void SendExitDungeon()
    {
    }

	private void SendHeroPortalEnterCommand()
	{
		EnterPortalCommandBody body = new EnterPortalCommandBody();
        int portal = 1;
		body.portalId = portal;
		this.SendGenericCommand(body, ClientCommon.ClientCommandName.EnterPortal, true, false);
	}

    public void retryDungeon(string sSceneName)
    {
        // EnterDungeonHandler reads this flag on the next entry; ReceiveExitDungeonEvent clears
        // it.
        Config.instance.SelectedPlayCharacter.IsRetryStoryDungeon = true;
        // LoadScene is started by name on the game UI component.
        this._view.gameUI.StartCoroutine("LoadScene",sSceneName);
    }

    public void SendStoryDungeonExitEvent()
    {
        ClientCommon.ClientEventBody.CEBStoryDungeonExitEventBody body = new ClientCommon.ClientEventBody.CEBStoryDungeonExitEventBody();
        this.SendGenericEvent(body, ClientCommon.ClientEventName.StoryDungeonExit, true, false);
    }

    public void SendStoryDungeonAbandonEvent()
    {
        ClientCommon.ClientEventBody.CEBStoryDungeonAbandonEventBody body = new ClientCommon.ClientEventBody.CEBStoryDungeonAbandonEventBody();
        this.SendGenericEvent(body, ClientCommon.ClientEventName.StoryDungeonAbandon, true, false);
    }

    public void SendExpDungeonExitEvent()
    {
        ClientCommon.ClientEventBody.CEBExpDungeonExitEventBody body = new ClientCommon.ClientEventBody.CEBExpDungeonExitEventBody();
        this.SendGenericEvent(body, ClientCommon.ClientEventName.ExpDungeonExit, true, false);
    }

    public void SendExpDungeonAbandonEvent()
    {
        ClientCommon.ClientEventBody.CEBExpDungeonAbandonEventBody body = new ClientCommon.ClientEventBody.CEBExpDungeonAbandonEventBody();
        this.FindPlayer().GetComponent<PlayerControl>().StopAuto(false);
        this.SendGenericEvent(body, ClientCommon.ClientEventName.ExpDungeonAbandon, true, false);
    }

    public override void ReceiveEnterPlayer(ClientCommon.PacketData.PDAccountHero myAccountHero, ClientCommon.PacketData.PDAccountHero[] accountHeroes, ClientCommon.PacketData.PDMonsterInstance[] monsters = null, ClientCommon.PacketData.PDDropObject[] dropObjects = null)
    {
        UnityEngine.Debug.Log("Player Position :: " + myAccountHero.position.x + " , " + myAccountHero.position.y + " , " + myAccountHero.position.z + " Is Flying :: " + Config.instance.SelectedPlayCharacter.IsFlying);


        base.ReceiveEnterPlayer(myAccountHero, accountHeroes,monsters,dropObjects);


        // The talk opens only for dungeons in m_talkScriptDic while the main quest has type 6 and
        // a TargetContinentId of -1; dungeon 3 during such a quest, for example, opens its
        // two-element talk after the view's 1-second delay.
        if (this.m_talkScriptDic.ContainsKey(this.m_storyDungeon.StoryDungeonId) && Config.instance.SelectedPlayCharacter.MainQuest != null && Config.instance.SelectedPlayCharacter.MainQuest.Type == 6 && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -1)
        {
            this._view.OpenDungeonTalk(this.m_talkScriptDic[this.m_storyDungeon.StoryDungeonId]);
        }

        this._view.gameUI.UpdateAssignmentButton();

        // Looks up the current difficulty's monster and loads its prefab, named mon_ plus a
        // four-digit character id (mon_0007 for id 7). The instance is handed straight to the view
        // for destruction, so no spawned copy stays in the scene.
        StoryDungeonDifficulty diff = this.m_storyDungeon.StoryDungeonDifficultyList.Find((StoryDungeonDifficulty a) => a.Difficulty == Config.instance.SelectedPlayCharacter.StoryDungeonDifficultyLevel);
        // A missing difficulty or monster entry skips the load without error.
        if (diff != null)
        {
            Monster monster = Config.instance.MonsterList.Find((Monster a) => a.MonsterId == diff.MonsterId);
            if (monster != null)
            {
                GameObject m = Config.instance.LoadBundleAsset<GameObject>("monster", "mon_" + monster.MonsterCharacterId.ToString("000#"));
                GameObject go = (GameObject)GameObject.Instantiate(m);
                this._view.DestroyGameObject(go);
            }
        }
		
    }

    public void ReceiveClearDungeonEvent(ClientCommon.ServerEventBody.SEBStoryDungeonClearEventBody dungeonClearEventBody)
    {
        this._view.gameUI.CloseDeadPopup();
        this._view.gameUI.m_bOpenDeadPopup = false;
        this.FindPlayer().playerControl.RevivePlayerAfterClear();
        // Only difficulty levels 1, 2 and 3 add a clear count; any other level adds none.
        switch (Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel)
        {
            case 1:
                Config.instance.SelectedPlayCharacter.AddDifficulty1DungeonClearCount();
                break;
            case 2:
                Config.instance.SelectedPlayCharacter.AddDifficulty2DungeonClearCount();
                break;
            case 3:
                Config.instance.SelectedPlayCharacter.AddDifficulty3DungeonClearCount();
                break;
        }
        _view.cameraControl.FocusAction(FindPlayer().transform, 3f);
        // Throws unless DisplayDungeonBoss has already set m_objBoss.
        CMonsterObject cMonster = m_objBoss.GetComponent<CMonsterObject>();
        cMonster.PlayDeadSound();
        // Starts the view's DungeonClear by name; its 3-second timeline runs on while the rest of
        // this method completes at once.
        this._view.StartCoroutine("DungeonClear", dungeonClearEventBody);
        this.UpdateCharacter(dungeonClearEventBody.accountHero, false);

        // 자동공격 종료
        this.HeroManager[this.PlayerId].playerControl.StopAuto(false);
        // Records the clear grade on the matching dungeon's current difficulty. The inner break
        // leaves only the dungeon list, so the remaining continents are still scanned; a missing
        // difficulty makes Find return null, and the call then throws.
        for (int i = 0; i < Config.instance.ContinentList.Count; i++)
        {
            for (int j = 0; j < Config.instance.ContinentList[i].StoryDungeonList.Count; j++)
            {
                if (Config.instance.SelectedPlayCharacter.StoryDungeonId == Config.instance.ContinentList[i].StoryDungeonList[j].StoryDungeonId)
                {
                    Config.instance.ContinentList[i].StoryDungeonList[j].StoryDungeonDifficultyList.Find((StoryDungeonDifficulty a) => a.Difficulty == Config.instance.SelectedPlayCharacter.StoryDungeonDifficultyLevel).SetDungeonClearGradeId(dungeonClearEventBody.clearGradeId);
                    break;
                }
            }
        }
    }

    public void ReceiveFailDungeonEvent(ClientCommon.ServerEventBody.SEBStoryDungeonFailEventBody dungeonFailEventBody)
    {
        // Dead heroes are revived at full MaxHp before the fail display opens.
        foreach (CPlayerObject hero in this.HeroManager.Values)
        {
            if (hero.Dead)
            {
                hero.ReviveHero(hero.AccountHeroData.MaxHp);
            }
        }
        this._view.gameUI.DisplayDungeonFail(dungeonFailEventBody, false, 0f);
        this.UpdateCharacter(dungeonFailEventBody.accountHero, false);

        // 자동공격 종료
        this.HeroManager[this.PlayerId].playerControl.StopAuto(false);
    }

    public void ReceiveExitDungeonEvent(ClientCommon.ServerEventBody.SEBStoryDungeonExitEventBody body)
    {
        // Resets the auto-move target and, further down, the retry and first-play flags before the
        // scene changes.
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
        this._view.gameUI.m_bOpenDeadPopup = true;
        foreach(CPlayerObject hero in this.HeroManager.Values)
        {
            if (hero.Dead)
            {
                hero.ReviveHero(hero.AccountHeroData.MaxHp);
            }
        }
        Config.instance.SelectedPlayCharacter.IsRetryStoryDungeon = false;
        Config.instance.SelectedPlayCharacter.IsFirstPlay = false;
        
        // Auto quest turns back on only when the base setting allows it and the main quest's
        // TargetContinentId is -1.
        if (Config.instance.GameConfig.AutoQuestBaseSetting && Config.instance.SelectedPlayCharacter.MainQuest != null && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -1)
        {
            Config.instance.SelectedPlayCharacter.AutoQuest = true;
        }
        // Continent 0 loads Town; any other id loads Region_ plus two digits, so continentId 5
        // gives Region_05.
        string sceneName = (body.continentId == 0) ? "Town" : ("Region_" + body.continentId.ToString("0#"));
        string gameLevelName = sceneName;
        gameLevelName = sceneName;
        string regionTypeString = (body.continentId == 0) ? "Town" : "Region";
        this._view.gameUI.StartCoroutine("LoadScene",gameLevelName);
    }

    public void ReceiveMonstersAddEvent(ClientCommon.PacketData.PDStoryDungeonMonsterInstance[] monsters)
    {
        this._view.gameUI.UpdateDungeonState((byte)DungeonState.Boss);
        // The auto-attack state is read before StopAuto and handed to the delayed boss display,
        // which passes it on to DungeonBossAppears.
        bool auto = this.FindPlayer().playerControl.IsAutoAttack;
        this.FindPlayer().playerControl.StopAuto(false);
        this.FindPlayer().playerControl.m_bAutoBattle = false;
        
        // The boss is created by DisplayDungeonBoss after the view's 2-second wait.
        this._view.StartCoroutine(this._view.DungeonBossWaitSec(monsters, auto));
    }

    public void DisplayDungeonBoss(ClientCommon.PacketData.PDStoryDungeonMonsterInstance[] monsters, bool bAuto)
    {
        Debug.Log("Create Start");
        string mobName = null;
        
        for(int i = 0; i < monsters.Length; i++)
        {
            // Monster data is added only for a new instance id, since Dictionary.Add throws on a
            // duplicate key.
            if (!this.MonsterDataManager.ContainsKey(monsters[i].instanceId))
            {
                this.MonsterDataManager.Add(monsters[i].instanceId, new Mob(monsters[i]));
            }
            this.CreateMonster(monsters[i]);
            Debug.Log("Create Finish");
            // Each pass overwrites m_objBoss and mobName, so the last monster in the array becomes
            // the boss shown; an empty array leaves m_objBoss as it was.
            m_objBoss = this.MonsterManager[monsters[i].instanceId].gameObject;
            mobName = this.MonsterManager[monsters[i].instanceId].MobData.Name;
        }
        this._view.DungeonBossAppears(m_objBoss.transform, this.FindPlayer().playerControl, DungeonName, mobName, bAuto);
    }
}
