/*
 * Runs the client side of an abyss tower run. On construction it registers reply and event
 * handlers, marks the selected character as inside the tower, turns off auto quest and sends a
 * challenge for the floor after the one stored on the character. The challenge reply places the
 * local hero, and the start event spawns the monsters. The clear or fail event revives dead
 * heroes, then either advances the stored floor or loads the scene for the returned continent.
 * Shared state lives in the Config singleton and in the static instance, which each new controller
 * overwrites.
 */
using UnityEngine;
using ClientCommon;
using ExitGames.Client.Photon;

public class AbyssTowerController : InGameController
{
    private AbyssTowerView _view;

    /// <summary>
    /// Holds the most recently constructed controller, reachable through Inst by code that has no
    /// reference to it.
    /// </summary>
    private static AbyssTowerController _instance = null;

    public AbyssTowerController(View controlledView, byte subOperationCode = 1) : base(controlledView, subOperationCode)
    {
        _view = (AbyssTowerView)controlledView;
        _location = PlayerLocation.AbyssTower;
        _instance = this;
        // All handlers are added before the challenge request at the end of the constructor is
        // sent, so the reply and the events it leads to have entries keyed by their command name
        // or sub code.
        OperationHandlers.Add((short)ClientCommandName.AbyssTowerChallenge, new AbyssTowerChallengeHandler(this));
        OperationHandlers.Add((short)ClientCommandName.AbyssTowerExit, new AbyssTowerExitHandler(this));

        EventSubCodeHandlers.Add((short)EventSubCode.AbyssTowerClear, new AbyssTowerClearEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.AbyssTowerFail, new AbyssTowerFailEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.AbyssTowerStart, new AbyssTowerStartEventHandler(this));

        // Config 싱글톤 객체에서 자신의 위치를 어비스 타워로 설정시킨다
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.AbyssTower;
        // The tower is recorded as dungeon 1 at difficulty 0 whatever floor is challenged.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = 0;

        // 던전에선 자동 퀘스트 비활성화
        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;

        _view.FollowBackCamera(false);

        // 서버에게 어비스 타워 입장 요청을 한다
        SendAbyssTowerChallenge();

        // 몬스터 숫자 갱신 CallBack
        OnUpdateMonsterCount += UpdateMonsterCount;
    }

    #region Properties

    public static AbyssTowerController Inst
    {
        get { return _instance; }
        set { _instance = value; }
    }

    #endregion

    #region Functions

    public void SendAbyssTowerChallenge()
    {
        var requestBodyChallenge = new ClientCommon.CommandBody.AbyssTowerChallengeCommandBody();
        // Targets the floor after the stored one: with AbyssTowerFloor 4 the request asks for 5,
        // and after a clear raises the stored floor to 5 the next challenge asks for 6.
        requestBodyChallenge.targetFloor = Config.instance.SelectedPlayCharacter.AbyssTowerFloor + 1;

        SendGenericCommand(requestBodyChallenge, ClientCommandName.AbyssTowerChallenge);
    }

    public void SendAbyssTowerExit()
    {
        var requestBodyExit = new ClientCommon.CommandBody.AbyssTowerExitCommandBody();

        SendGenericCommand(requestBodyExit, ClientCommandName.AbyssTowerExit);
    }

    public void ReceiveAbyssTowerChallenge(ClientCommon.CommandBody.AbyssTowerChallengeResponseBody body)
    {
        // Only the local hero is placed here; monsters are created in ReceiveAbyssTowerStartEvent
        // instead.
        ReceiveEnterPlayer(body.myAccountHero);

        if (Config.instance.GameConfig.AutoBattleBaseSetting == true)
        {
            Config.instance.SelectedPlayCharacter.IsTeleport = true;
        }
    }

    public void ReceiveAbyssTowerStartEvent(ClientCommon.ServerEventBody.SEBAbyssTowerStartEventBody body)
    {
        Debug.Log("body.monsters.Length :: " + body.monsters.Length);

        for (int i = 0; i < body.monsters.Length; ++i)
            CreateMonster(body.monsters[i]);

        _view.gameUI.DungeonStart();
        _view.gameUI.UpdateDungeonMonsterCount(body.monsters.Length);
    }

    public void ReceiveAbyssTowerClearEvent(ClientCommon.ServerEventBody.SEBAbyssTowerClearEventBody body)
    {
        // Every hero marked dead in HeroManager is revived at its MaxHp before results are
        // applied; the fail path does the same before leaving the scene.
        var count = HeroManager.GetEnumerator();
        while (count.MoveNext())
        {
            var pHero = count.Current.Value;

            if (pHero.Dead)
            {
                pHero.ReviveHero(pHero.AccountHeroData.MaxHp);
            }
        }

        Config.instance.SelectedPlayCharacter.OwnGold = body.ownGold;
        Config.instance.SelectedPlayCharacter.StarEssense = body.starEssense;
        // Raising the stored floor here is what makes the next SendAbyssTowerChallenge aim one
        // floor higher.
        Config.instance.SelectedPlayCharacter.AbyssTowerFloor++;
        _view.gameUI.SetChangedInventorySlots(body.changedInventorySlots);
        _view.gameUI.DisplayDungeonClear(body, true, 2f);
        _view.gameUI.CloseDeadPopup();
    }

    public void ReceiveAbyssTowerFailEvent(ClientCommon.ServerEventBody.SEBAbyssTowerFailEventBody body)
    {
        var count = HeroManager.GetEnumerator();
        while (count.MoveNext())
        {
            var pHero = count.Current.Value;

            if (pHero.Dead)
            {
                pHero.ReviveHero(pHero.AccountHeroData.MaxHp);
            }
        }

        // Continent 0 maps to the Town scene, and any other id is padded to at least two digits by
        // the "0#" format, so 3 gives Region_03 and 12 gives Region_12.
        string sceneName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");

        _view.gameUI.StartCoroutine("LoadScene", sceneName);
    }

    public void ReceiveAbyssTowerExit(ClientCommon.CommandBody.AbyssTowerExitResponseBody body)
    {
        Config.instance.SelectedPlayCharacter.Hp = body.hp;
        Config.instance.SelectedPlayCharacter.HpBar = body.hp;

        string sceneName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");

        _view.gameUI.StartCoroutine("LoadScene", sceneName);
    }

    /// <summary>
    /// Adds a Mob to MonsterDataManager only when its instance id is not already a key, so a
    /// repeated id keeps its first Mob, then lets the base class create the monster; returns true
    /// whatever the base call returns.
    /// </summary>
    public override bool CreateMonster(ClientCommon.PacketData.PDMonsterInstance monster)
    {
        if (MonsterDataManager.ContainsKey(monster.instanceId) == false)
        {
            Mob mob = new Mob(monster);
            MonsterDataManager.Add(monster.instanceId, mob);
        }
        base.CreateMonster(monster);

        return true;
    }

    /// <summary>
    /// Subscribed to OnUpdateMonsterCount in the constructor, so each new count reaches the dungeon
    /// counter in the UI.
    /// </summary>
    private void UpdateMonsterCount( int nMonsterCount )
    {
        _view.gameUI.UpdateDungeonMonsterCount(nMonsterCount);
    }

    #endregion
}
