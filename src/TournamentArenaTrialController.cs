/*
 * Drives the client side of the trial tournament arena, in the same pattern as the final arena.
 * Construction registers four command handlers and three event handlers, marks the character as
 * inside the trial arena and sends the enter request. Enter and join events fill a scoreboard, the
 * start event tags every other hero as a Mob target and ranks them, and point changes re-rank and
 * announce new leaders. Completion also stamps the trial end time from the server clock, and exit
 * and abandon load the town or a region scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class TournamentArenaTrialController : InGameController
{
    TournamentArenaTrialView _view;
    /// <summary>
    /// Holds the latest constructed controller, reachable through Inst.
    /// </summary>
    static TournamentArenaTrialController _instance;
    /// <summary>
    /// Stays false until the start event. While it is true, heroes created later are tagged as
    /// opponents in CreateUser.
    /// </summary>
    bool m_bStart = false;

    /// <summary>
    /// Holds the scoreboard entries for every hero that entered, ranked by point and then by
    /// earliest update time.
    /// </summary>
    List<TournamentArenaTrialMember> m_tournamentArenaTrialMemberList = new List<TournamentArenaTrialMember>();

    public TournamentArenaTrialController(View controlledView, byte subOperationCode = 1)
        : base(controlledView, subOperationCode)
    {
        _view = (TournamentArenaTrialView)controlledView;
        _location = PlayerLocation.TournamentArenaTrial;

        ResetInstanceController();
        _instance = this;

        // Commands and events are routed by code to handlers that are given this controller.
        OperationHandlers.Add((short)ClientCommon.ClientCommandName.TournamentArenaTrialEnter, new TournamentArenaTrialEnterHandler(this));
        OperationHandlers.Add((short)ClientCommon.ClientCommandName.TournamentArenaTrialExit, new TournamentArenaTrialExitHandler(this));
        OperationHandlers.Add((short)ClientCommon.ClientCommandName.TournamentArenaTrialAbandon, new TournamentArenaTrialAbandonHandler(this));
        OperationHandlers.Add((short)ClientCommon.ClientCommandName.TournamentArenaTrialRevival, new TournamentArenaTrialRevivalHandler(this));

        EventSubCodeHandlers.Add((short)ClientCommon.EventSubCode.TournamentArenaTrialStart, new TournamentArenaTrialStartEventHandler(this));
        EventSubCodeHandlers.Add((short)ClientCommon.EventSubCode.TournamentArenaTrialComplete, new TournamentArenaTrialCompleteEventHandler(this));
        EventSubCodeHandlers.Add((short)ClientCommon.EventSubCode.TournamentArenaTrialMemberPointChanged, new TournamentArenaTrialMemberPointChangedEventHandler(this));

        // The character is recorded as inside the trial arena, with DungeonId fixed at 1,
        // Tradition as the difficulty slot, auto quest off and the auto-move continent set to -1.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.TournamentArenaTrial;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.Tradition;
        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
        _view.FollowBackCamera(false);
        Config.instance.SelectedPlayCharacter.TournamentArenaRevivalCount = 0;
        // Sent during construction, which happens in the view's Awake.
        SendTournamentArenaTrialEnter();
    }

    public static TournamentArenaTrialController Inst
    {
        get { return _instance; }
        set { _instance = value; }
    }
    public void SendTournamentArenaTrialEnter()
    {
        ClientCommon.CommandBody.TournamentArenaTrialEnterCommandBody sd = new ClientCommon.CommandBody.TournamentArenaTrialEnterCommandBody();
        this.SendGenericCommand(sd, ClientCommon.ClientCommandName.TournamentArenaTrialEnter);
    }

    public void SendTournamentArenaTrialExit()
    {
        ClientCommon.CommandBody.TournamentArenaTrialExitCommandBody sd = new ClientCommon.CommandBody.TournamentArenaTrialExitCommandBody();
        this.SendGenericCommand(sd, ClientCommon.ClientCommandName.TournamentArenaTrialExit);
    }

    public void SendTournamentArenaTrialAbandon()
    {
        ClientCommon.CommandBody.TournamentArenaTrialAbandonCommandBody sd = new ClientCommon.CommandBody.TournamentArenaTrialAbandonCommandBody();
        this.SendGenericCommand(sd, ClientCommon.ClientCommandName.TournamentArenaTrialAbandon);
    }

    public void SendTournamentArenaTrialRevival()
    {
        ClientCommon.CommandBody.TournamentArenaTrialRevivalCommandBody sd = new ClientCommon.CommandBody.TournamentArenaTrialRevivalCommandBody();
        this.SendGenericCommand(sd, ClientCommon.ClientCommandName.TournamentArenaTrialRevival);
    }

    public void ReceiveTournamentArenaTrialEnter(ClientCommon.CommandBody.TournamentArenaTrialEnterResponseBody body)
    {

        // Refreshes the stored local hero from the reply before the heroes are spawned.
        Config.instance.SelectedPlayCharacter.MyAccountHero.Update(body.myAccountHero);

        // The override below adds scoreboard entries before the base class creates the players.
        this.ReceiveEnterPlayer(body.myAccountHero, body.accountHeroes);

        Config.instance.SelectedPlayCharacter.Fp = body.myAccountHero.fp;
        _view.gameUI.SetFP();

        _view.gameUI.UpdateDungeonState(HeroDataManager.Count);
        // Combat has not begun. Only the start event sets this flag.
        m_bStart = false;
    }

    public void ReceiveTournamentArenaTrialExit(ClientCommon.CommandBody.TournamentArenaTrialExitResponseBody body)
    {
        Config.instance.SelectedPlayCharacter.Hp = body.hp;
        Config.instance.SelectedPlayCharacter.HpBar = body.hp;

        // A continentId of 0 loads Town. Otherwise, format "0#" pads to two digits, so 7 gives
        // "Region_07".
        string strSceneName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");

        _view.gameUI.StartCoroutine("LoadScene", strSceneName);
    }

    public void ReceiveTournamentArenaTrialStart()
    {
        m_bStart = true;
        _view.gameUI.UpdateDungeonState(HeroDataManager.Count);

        // First pass: every hero in the dictionary except the local player gets the Mob tag and
        // layer.
        Dictionary<int, CPlayerObject>.Enumerator e = heroManager.GetEnumerator();

        while (e.MoveNext())
        {
            if (e.Current.Key == PlayerId)
            {
                continue;
            }

            CPlayerObject tempPlayer = e.Current.Value;

            tempPlayer.tag = "Mob";
            tempPlayer.gameObject.layer = LayerMask.NameToLayer("Mob");
        }
        // Second pass: covers CPlayerObject instances in the scene that were not yet tagged, again
        // skipping the local player.
        CPlayerObject[] chars = GameObject.FindObjectsOfType<CPlayerObject>();

        for (int i = 0; i < chars.Length; i++)
        {
            if (chars[i].AccountHeroData.AccountHeroId == PlayerId || chars[i].CompareTag("Mob"))
            {
                continue;
            }
            chars[i].tag = "Mob";
            chars[i].gameObject.layer = LayerMask.NameToLayer("Mob");
        }
        // Orders by Point descending, and ties go to the earlier PointUpdateTime. For example, B
        // with 8 points at t=2 ranks above A with 8 points at t=4.
        m_tournamentArenaTrialMemberList.Sort(delegate (TournamentArenaTrialMember member1, TournamentArenaTrialMember member2)
        {
            if (member1.Point > member2.Point)
            {
                return -1;
            }
            else if (member1.Point < member2.Point)
            {
                return 1;
            }

            return member1.PointUpdateTime.CompareTo(member2.PointUpdateTime);
        });

        _view.gameUI.UpdateTournamentArenaTrialMember(m_tournamentArenaTrialMemberList);

        _view.gameUI.DungeonStart();
    }

    public void ReceiveTournamentArenaTrialComplete(ClientCommon.ServerEventBody.SEBTournamentArenaTrialCompleteEventBody body)
    {
        // The end time is stamped from the server clock before the result is shown.
        Config.instance.TournamentArenaTrialEndTime = Config.instance.GameConfig.GetCurrentServerTime();
        _view.gameUI.CloseTournamentArenaDeadPopup();

        _view.gameUI.DisplayDungeonClear(body, false, 0.0f);
        var currentPlayCharacter = Config.instance.SelectedPlayCharacter;

        // Server totals replace the local HP, experience, achievement and fame values.
        currentPlayCharacter.Hp = body.hp;
        currentPlayCharacter.HpBar = body.hp;
        currentPlayCharacter.Experience = body.exp;
        currentPlayCharacter.AchievePoint = body.achievePoint;
        currentPlayCharacter.FamePoint = body.famePoint;

        _view.gameUI.NoticeAcquirableAchieve();

        // Stats, battle power and the main quest refresh only on a level change.
        if (currentPlayCharacter.Level != body.level)
        {
            currentPlayCharacter.Level = body.level;
            currentPlayCharacter.StatAgility = body.statAgility;
            currentPlayCharacter.StatIntelligence = body.statIntelligence;
            currentPlayCharacter.StatPoint = body.statPoint;
            currentPlayCharacter.StatStamina = body.statStamina;
            currentPlayCharacter.StatStrength = body.statStrength;
            _view.gameUI.SaveCurrentBattlePower();
            _view.gameUI.DisplayBattlePower();
            _view.gameUI.SetBattlePower();

            _view.gameUI.OnUpdateMainQuest();
        }
    }

    public void ReceiveTournamentArenaTrialAbandon(ClientCommon.CommandBody.TournamentArenaTrialAbandonResponseBody body)
    {
        _view.gameUI.UpdateDungeonAbandon(body);

        // Uses the same Town or Region_NN rule as the exit reply.
        string strSceneName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");

        _view.gameUI.StartCoroutine("LoadScene", strSceneName);
    }

    public void ReceiveTournamentArenaTrialMemberPointChanged(ClientCommon.ServerEventBody.SEBTournamentArenaTrialMemberPointChangedEventBody body)
    {
        // Finds the scoring hero. With no match, nothing is updated, but the list is still sorted
        // and redrawn.
        TournamentArenaTrialMember member = m_tournamentArenaTrialMemberList.Find(match => match.AccountHeroId == body.id);
        // Captures the leader before the change so that a new leader can be detected after
        // sorting.
        int accountHeroId = m_tournamentArenaTrialMemberList[0].AccountHeroId;

        if (member != null)
        {
            member.UpdateTournamentArenaTrialMember(body.killCount, body.point, body.pointUpdateTime);
        }

        m_tournamentArenaTrialMemberList.Sort(delegate (TournamentArenaTrialMember member1, TournamentArenaTrialMember member2)
        {
            if (member1.Point > member2.Point)
            {
                return -1;
            }
            else if (member1.Point < member2.Point)
            {
                return 1;
            }

            return member1.PointUpdateTime.CompareTo(member2.PointUpdateTime);
        });
        // A change at the top shows the system message with id 40, formatted with the new leader's
        // name, provided that message exists.
        if (m_tournamentArenaTrialMemberList[0].AccountHeroId != accountHeroId)
        {
            SystemMessage systemMessage = Config.instance.SystemMessageList.Find(id => id.MessageId == 40);

            if (systemMessage != null)
            {
                _view.gameUI.EventSystemMessage(string.Format(systemMessage.Description, m_tournamentArenaTrialMemberList[0].Name));
            }
        }

        _view.gameUI.UpdateTournamentArenaTrialMember(m_tournamentArenaTrialMemberList);
    }

    public void ReceiveTournamentArenaTrialRevival(ClientCommon.CommandBody.TournamentArenaTrialRevivalResponseBody body)
    {
        // For each changed slot, a positive count replaces the count and zero or less removes the
        // slot. Slots missing locally are skipped.
        for (int i = 0; i < body.changedInventorySlot.Length; i++)
        {
            InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(match => match.SlotNo == body.changedInventorySlot[i].slotNo);

            if (inventorySlot != null)
            {
                if (body.changedInventorySlot[i].cm_count > 0)
                {
                    inventorySlot.Count = body.changedInventorySlot[i].cm_count;
                }
                else
                {
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(inventorySlot);
                }
            }
        }

        // Revives with the server HP, then forces the server position and rotation, and then
        // updates the pet position.
        HeroManager[PlayerId].ReviveHero(body.hp);
        Vector3 vecPosition = new Vector3(body.position.x, body.position.y, body.position.z);
        HeroManager[PlayerId].SetPositionByForce(vecPosition, body.rotationY);
        HeroManager[PlayerId].UpdatePetPosition();
        // Deducts the diamonds spent from the local balance.
        Config.instance.SelectedPlayCharacter.Dia -= body.usedDia;

        HeroManager[PlayerId].GetComponent<PlayerControl>().SetAutoBeforeDead();

        // Invincibility runs for the server-given remaining time.
        HeroManager[PlayerId].StartRevivalInvincibilityState(body.revivalInvincibilityRemainingTime);
    }

    public override void ReceiveEnterPlayer(ClientCommon.PacketData.PDAccountHero myAccountHero, ClientCommon.PacketData.PDAccountHero[] accountHeroes, ClientCommon.PacketData.PDMonsterInstance[] monsters = null, ClientCommon.PacketData.PDDropObject[] dropObjects = null)
    {
        // Adds the local hero first, then the others in server order.
        m_tournamentArenaTrialMemberList.Add(new TournamentArenaTrialMember(myAccountHero));
        for (int i = 0; i < accountHeroes.Length; ++i)
        {
            m_tournamentArenaTrialMemberList.Add(new TournamentArenaTrialMember(accountHeroes[i]));
        }
        base.ReceiveEnterPlayer(myAccountHero, accountHeroes, monsters, dropObjects);
    }

    public override void CreateUser(AccountHero accountHero)
    {
        base.CreateUser(accountHero);

        // Tags heroes that arrive after the start, since the start passes could not reach them.
        if (m_bStart)
        {
            HeroManager[accountHero.AccountHeroId].tag = "Mob";
            HeroManager[accountHero.AccountHeroId].gameObject.layer = LayerMask.NameToLayer("Mob");
        }
    }

    public override void ReceiveEnterUser(ClientCommon.PacketData.PDAccountHero hero)
    {
        // A mid-session joiner gets a scoreboard entry before the base class spawns it.
        m_tournamentArenaTrialMemberList.Add(new TournamentArenaTrialMember(hero));
        base.ReceiveEnterUser(hero);
    }
}
