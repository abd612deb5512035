/*
 * Controller for the gold dungeon scene, created by GoldDungeonView. Its constructor registers
 * command and event handlers, sends the play command and marks the selected character as inside
 * the dungeon. Server responses and events come back through those handlers into the Receive
 * methods, which update HeroManager, MonsterManager and the view's UI. Monsters announced by the
 * server are queued in m_listMonster, and the view drains that queue one at a time. Meanwhile the
 * wave fields count arrivals to decide when to show the wave toast.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ClientEventBody;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using System;
using System.Collections.Generic;
using UnityEngine;

using ExitGames.Client.Photon;

public class GoldDungeonController : InGameController
{
    private GoldDungeonView _view;
    /// <summary>
    /// Set by the constructor and read through Inst, so it refers to the most recently built
    /// controller.
    /// </summary>
    private static GoldDungeonController _instance;

    /// <summary>
    /// Holds monsters that have been received but not yet spawned;
    /// GoldDungeonView.DelayCreateMonster takes them from the front.
    /// </summary>
    public List<PDMonsterInstance> m_listMonster = new List<PDMonsterInstance>();

    private GoldDungeon m_goldDungeon;
    private int m_nMaxOwnGold;
    private int m_nOwnGold;
    /// <summary>
    /// Counts monsters received in the current wave; it is reset to zero once it reaches
    /// m_nMonsterCount.
    /// </summary>
    private int m_nCurrentMonsterCount;
    private int m_nMonsterCount;
    private int m_nCurrentWave;

    public GoldDungeonController(View controlledView, byte subOperationCode = 1) :
        base(controlledView, subOperationCode)
    {
        _view = (GoldDungeonView)controlledView;
        _location = PlayerLocation.GoldDungeon;
        ResetInstanceController();

        _instance = this;

        // Handlers are added before SendEnterDungeon runs, so the play response has a handler
        // waiting for it.
        OperationHandlers.Add((short)ClientCommandName.GoldDungeonPlay, new EnterGoldDungeonHandler(this));
        OperationHandlers.Add((short)ClientCommandName.GoldDungeonMonsterRunAway, new GoldDungeonMonsterRunAwayHandler(this));

        EventSubCodeHandlers.Add((short)EventSubCode.GoldDungeonClear, new GoldDungeonClearEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.GoldDungeonFail, new GoldDungeonFailEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.GoldDungeonExit, new GoldDungeonExitEventHandler(this));

        EventSubCodeHandlers.Add((short)EventSubCode.GoldDungeonActivateWave, new GoldDungeonWaveStartEventHandler(this));

        SendEnterDungeon();
        Init();

        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.GoldDungeon;
        // The dungeon id is fixed at 1, and the difficulty level is taken from the character's
        // Tradition value.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.Tradition;
        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
        _view.FollowBackCamera(false);
    }

    public static GoldDungeonController Inst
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

    void Init()
    {
        m_goldDungeon = Config.instance.GoldDungeonList[0];
        // m_nOwnGold has not been assigned at this point, so both values are zero.
        m_nMaxOwnGold = m_nOwnGold;
    }

    public void UpdateDungeonScore()
    {
        _view.gameUI.UpdateDungeonScore(m_nOwnGold);
    }

    // Network
    private void SendEnterDungeon()
    {
        Debug.Log("Send Enter Dungeon :: " + OperationHandlers.Count);

        GoldDungeonPlayCommandBody enterGoldDungeonCommandBody = new GoldDungeonPlayCommandBody();
        DateTime nowServerTime = Config.instance.GameConfig.ServerTime;
        nowServerTime.AddSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        nowServerTime = nowServerTime.Date;

        // The command body carries no fields, and EnterGoldDungeonHandler handles the response.
        SendGenericCommand(enterGoldDungeonCommandBody, ClientCommandName.GoldDungeonPlay, true);
    }

    public void SendExitDungeon()
    {

    }

    private void SendHeroPortalEnterCommand()
    {
        EnterPortalCommandBody commandBody = new EnterPortalCommandBody();

        int nPortalId = 1;

        commandBody.portalId = nPortalId;
        SendGenericCommand(commandBody, ClientCommandName.EnterPortal);
    }

    public void SendGoldDungeonExitEvent()
    {
        Debug.Log("exit");
        CEBGoldDungeonExitEventBody eventBody = new CEBGoldDungeonExitEventBody();

        SendGenericEvent(eventBody, ClientEventName.GoldDungeonExit);
    }

    public void SendGoldDungeonAbandonEvent()
    {
        Debug.Log("Abandon");
        CEBGoldDungeonAbandonEventBody eventBody = new CEBGoldDungeonAbandonEventBody();
        // Auto play is stopped on the local player before the abandon event is sent.
        FindPlayer().GetComponent<PlayerControl>().StopAuto();

        SendGenericEvent(eventBody, ClientEventName.GoldDungeonAbandon);
    }

    public void SendGoldDungeonMonsterRunAwayCommand(long lnmonsterInstanceId)
    {
        GoldDungeonMonsterRunAwayCommandBody commad = new GoldDungeonMonsterRunAwayCommandBody();
        commad.monsterInstanceId = lnmonsterInstanceId;

        SendGenericCommand(commad, ClientCommandName.GoldDungeonMonsterRunAway);
    }

    // Process
    public override void ReceiveEnterPlayer(PDAccountHero myAccountHero, PDAccountHero[] accountHeroes,
            PDMonsterInstance[] monsters = null, PDDropObject[] dropObjects = null)
    {
        base.ReceiveEnterPlayer(myAccountHero, accountHeroes, monsters, dropObjects);

        _view.gameUI.UpdateAssignmentButton();
    }

    public void ReceiveGoldDungeonMonsterRunAway(long lnInstanceId)
    {
        // Ids not found in MonsterManager are ignored, so a repeated or late response does
        // nothing.
        if (MonsterManager.ContainsKey(lnInstanceId))
        {
            CGoldDungeonMonsterObject trance = ((CGoldDungeonMonsterObject)MonsterManager[lnInstanceId]);
            // ArriveObject destroys the object. The entry is then removed from MonsterManager and
            // from the minimap.
            trance.ArriveObject();

            MonsterManager.Remove(lnInstanceId);
            _view.RemoveMonsterMinimap(lnInstanceId);
        }
    }

    public void ReceiveClearDungeonEvent(ClientCommon.ServerEventBody.SEBGoldDungeonClearEventBody goldDungeonClearEventBody)
    {
        _view.cameraControl.FocusAction(HeroManager[PlayerId].transform, 3.0f);
        // DungeonClear is started by name on the view, so this string must match the coroutine
        // method's name.
        _view.StartCoroutine("DungeonClear", goldDungeonClearEventBody);

        HeroManager[PlayerId].playerControl.StopAuto();
    }

    public void ReceiveFailDungeonEvent(ClientCommon.ServerEventBody.SEBGoldDungeonFailEventBody goldDungeonFailEventBody)
    {
        _view.gameUI.DisplayDungeonFail(goldDungeonFailEventBody);
        HeroManager[PlayerId].playerControl.StopAuto();
    }

    public void ReceiveExitDungeonEvent(ClientCommon.ServerEventBody.SEBGoldDungeonExitEventBody body)
    {
        // A continentId of 0 loads Town; any other id loads Region_ plus a two-digit number. For
        // example, 3 gives Region_03 and 12 gives Region_12.
        string scene = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");
        string type = body.continentId == 0 ? "Town" : "Region";

        _view.gameUI.StartCoroutine("LoadScene", scene);
    }

    public void ReceiveMonstersAddEvent(int nMonsterCount, int nWave)
    {
        // Arrives at wave start. The stored count tells ReceiveMonsterAddEvent how many adds
        // complete this wave.
        m_nMonsterCount = nMonsterCount;
        m_nCurrentWave = nWave;

        _view.gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A07_TXT_134"], m_nCurrentWave), 0, ToastPosition.Center);
        _view.gameUI.UpdateDungeonWaveCount(nWave);
    }

    public override void ReceiveMonsterAddEvent(PDMonsterInstance monster)
    {
        Mob mob = new Mob(monster);

        // The data entry is added only for new instance ids, but every call still queues the
        // monster and counts it.
        if (!MonsterDataManager.ContainsKey(monster.instanceId))
        {
            MonsterDataManager.Add(monster.instanceId, new Mob(monster));
        }

        m_listMonster.Add(monster);
        m_nCurrentMonsterCount++;

        // When the wave's count is reached a toast is shown, for example on the fifth add when
        // m_nMonsterCount is 5. It uses the last-wave text if the wave equals WaveCount, and
        // otherwise text that includes the wave interval.
        if (m_nCurrentMonsterCount >= m_nMonsterCount)
        {
            int nWaveInterval = Config.instance.GoldDungeonList[0].WaveInterval;

            if (m_nCurrentWave == Config.instance.GoldDungeonList[0].WaveCount)
            {
                _view.gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A07_TXT_133"], m_nCurrentWave), 0, ToastPosition.Center);
            }
            else
            {
                _view.gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A07_TXT_132"], m_nCurrentWave, nWaveInterval), 0, ToastPosition.Center);
            }
            m_nCurrentMonsterCount = 0;
        }
    }
}
