/*
 * Runs the client side of an ExpDungeon session. Constructing the controller registers the
 * handlers for the enter command and the dungeon's server events, sends the enter command and
 * marks the selected character as inside the dungeon. Replies and events then come back through
 * those handlers into the Receive methods. Those methods update the shared game UI, spawn each
 * wave's monsters, revive heroes on clear or fail, and load a new scene on exit.
 */
using System;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.CommandBody;
using UnityEngine;

public class ExpDungeonController : InGameController
{
    private ExpDungeonView _view;
    /// <summary>
    /// Holds the most recently constructed controller; each new instance replaces it, and Inst
    /// exposes it for both reading and writing.
    /// </summary>
    private static ExpDungeonController _instance;

    public ExpDungeonController(View controlledView, byte subOperationCode = 1) : base(controlledView, subOperationCode)
    {
        _view = (ExpDungeonView)controlledView;
        _location = PlayerLocation.ExpDungeon;
        
        ResetInstanceController();
        _instance = this;
        OperationHandlers.Add((short)ClientCommandName.ExpDungeonPlay, new EnterExpDungeonHandler(this));

        EventSubCodeHandlers.Add((short)EventSubCode.ExpDungeonBossBattleStart, new ExpDungeonBossBattleStartEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.ExpDungeonClear, new ExpDungeonClearEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.ExpDungeonFail, new ExpDungeonFailEventHandler(this));        
        EventSubCodeHandlers.Add((short)EventSubCode.ExpDungeonExit, new ExpDungeonExitEventHandler(this));
        // These two are assigned through the indexer rather than Add, so they replace any handler
        // already mapped to the hero enter and exit sub-codes.
        EventSubCodeHandlers[(short)EventSubCode.OtherHeroEnter] = new EnterExpDungeonEventHandler(this);
        EventSubCodeHandlers[(short)EventSubCode.OtherHeroExit] = new ExitExpDungeonEventHandler(this);

        // The command is sent only after the handlers are registered, because its reply is
        // dispatched to the EnterExpDungeonHandler added above.
        SendEnterDungeon();

        // Marks the character as in dungeon 1, takes the difficulty from its Tradition value, and
        // turns off auto questing and continent auto-move.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.ExpDungeon;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.Tradition;
        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;

        _view.FollowBackCamera( false );

        OnUpdateMonsterCount += UpdateMonsterCount;
    }

    public static ExpDungeonController Inst {
        get { return _instance; }
        set { _instance = value; }
    }


    private UnityEngine.GameObject m_objBoss;

    private void Init()
    {
        
    }

    #region Function

    private void UpdateMonsterCount(int nMonsterCount)
    {
        _view.gameUI.UpdateDungeonMonsterCount(nMonsterCount);
    }

    /// <summary>
    /// Sends an ExpDungeonPlay command whose body has no fields set; EnterExpDungeonHandler later
    /// compares the date in the reply with its own estimate of the server time.
    /// </summary>
    private void SendEnterDungeon()
    {
        Debug.Log("Send Enter Dungeon :: " + OperationHandlers.Count);

        ClientCommon.CommandBody.ExpDungeonPlayCommandBody commandBody = new ClientCommon.CommandBody.ExpDungeonPlayCommandBody();


        DateTime serverTime = Config.instance.GameConfig.ServerTime;

        serverTime.AddSeconds( Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup );

        serverTime = serverTime.Date;

        SendGenericCommand(commandBody, ClientCommon.ClientCommandName.ExpDungeonPlay, true, false);
    }

    public void SendExitDungeon()
    {
        
    }

    public void SendExpDungeonExitEvent()
    {
        ClientCommon.ClientEventBody.CEBExpDungeonExitEventBody eventBody = new ClientCommon.ClientEventBody.CEBExpDungeonExitEventBody();
        SendGenericEvent(eventBody, ClientEventName.ExpDungeonExit, true, false);
    }

    /// <summary>
    /// Auto play is stopped before the abandon event goes out; FindPlayer must yield an object with
    /// a PlayerControl, or the call fails before anything is sent.
    /// </summary>
    public void SendExpDungeonAbandonEvent()
    {
        ClientCommon.ClientEventBody.CEBExpDungeonAbandonEventBody eventBody = new ClientCommon.ClientEventBody.CEBExpDungeonAbandonEventBody();

        //stop autoplaying if player abandon the dungeon
        FindPlayer().GetComponent<PlayerControl>().StopAuto();

        SendGenericEvent(eventBody, ClientEventName.ExpDungeonAbandon, true, false);
    }

    /// <summary>
    /// LoadScene is started by name, so that coroutine must exist on the gameUI component; a retry
    /// always reloads the same fixed scene.
    /// </summary>
    public void retryDungeon()
    {
        _view.gameUI.StartCoroutine("LoadScene", "a01_pvp_01");
    }

    #endregion

    public override void ReceiveEnterPlayer(ClientCommon.PacketData.PDAccountHero myAccountHero, ClientCommon.PacketData.PDAccountHero[] accountHeroes, ClientCommon.PacketData.PDMonsterInstance[] monsters = null, ClientCommon.PacketData.PDDropObject[] dropObjects = null) {
        base.ReceiveEnterPlayer(myAccountHero, accountHeroes, monsters, dropObjects);
        _view.gameUI.UpdateAssignmentButton();
        _view.gameUI.UpdateAssignSet(false);
    }


    /// <summary>
    /// Dead heroes are revived at full MaxHp, the camera focuses on the local hero, the boss object
    /// is destroyed and the clear sequence starts.
    /// </summary>
    public void ReceiveClearDungeonEvent(ClientCommon.ServerEventBody.SEBExpDungeonClearEventBody expDungeonClearEventBody) {

        
        foreach (KeyValuePair<int, CPlayerObject> hero in HeroManager) {
            CPlayerObject hero2 = hero.Value;
            if (hero2.Dead)
                hero2.ReviveHero(hero2.AccountHeroData.MaxHp);
        }
        _view.cameraControl.FocusAction( HeroManager[PlayerId].transform, 3f );
        GameObject.Destroy( m_objBoss );
        // StartCoroutine runs DungeonClear only up to its first one-second wait, so
        // UpdateCharacter and StopAuto run before the win animation and before the clear panel
        // that appears three seconds later.
        _view.StartCoroutine("DungeonClear", expDungeonClearEventBody);


        UpdateCharacter( expDungeonClearEventBody.accountHero, false );

        HeroManager[PlayerId].playerControl.StopAuto();
    }

    /// <summary>
    /// Applies the same revival as the clear flow, then shows the fail panel, updates the character
    /// and stops auto play, with no camera focus or boss removal.
    /// </summary>
    public void ReceiveFailDungeonEvent(ClientCommon.ServerEventBody.SEBExpDungeonFailEventBody expDungeonFailEventBody) {

        foreach (KeyValuePair<int, CPlayerObject> hero in HeroManager) {
            CPlayerObject hero2 = hero.Value;
            if (hero2.Dead)
                hero2.ReviveHero(hero2.AccountHeroData.MaxHp);
        }
        _view.gameUI.DisplayDungeonFail(expDungeonFailEventBody);


        UpdateCharacter( expDungeonFailEventBody.accountHero, false );


        HeroManager[PlayerId].playerControl.StopAuto();
    }

    public void ReceiveExitDungeonEvent(ClientCommon.ServerEventBody.SEBExpDungeonExitEventBody body)
    {
        // Continent 0 maps to Town; any other id gives Region_ plus at least two digits, so 3
        // becomes Region_03 and 12 becomes Region_12.
        string sceneName = body.continentId == 0 ? "Town" : "Region_"+body.continentId.ToString("0#");
        string sceneType = body.continentId == 0 ? "Town" : "Region";

        _view.gameUI.StartCoroutine("LoadScene", sceneName);
    }

    public void ReceiveMonstersAddEvent(int nWave, ClientCommon.PacketData.PDExpDungeonMonsterInstance[] monsters)
    {
        _view.gameUI.UpdateDungeonWaveCount(nWave);
        _view.gameUI.UpdateDungeonMonsterCount(monsters.Length);

        for (int i = 0; i < monsters.Length; ++i)
        {
            // An instance id that is already present keeps its first Mob record, but CreateMonster
            // still runs for every listed monster.
            if (!MonsterDataManager.ContainsKey(monsters[i].instanceId))
            {
                MonsterDataManager.Add(monsters[i].instanceId, new Mob((ClientCommon.PacketData.PDMonsterInstance)monsters[i]));
            }
            
            CreateMonster(monsters[i]);
        }
    }
}
