/*
 * Drives the client side of the final tournament arena. Construction registers handlers for four
 * commands and three server events, marks the selected character as inside the arena and sends the
 * enter request at once. The enter reply and later join events fill a scoreboard list. The start
 * event turns every other hero into a Mob-tagged target and ranks the list, and point-change
 * events re-rank it and announce a new leader. Exit, abandon and completion replies copy server
 * values onto the selected character, and exit and abandon then load the town or a region scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class TournamentArenaFinalController : InGameController
{
    TournamentArenaFinalView _view;
    /// <summary>
    /// Holds the most recently constructed controller, exposed through Inst and assigned in the
    /// constructor.
    /// </summary>
    static TournamentArenaFinalController _instance;
    /// <summary>
    /// Stays false from the enter reply until the start event. While it is true, CreateUser tags
    /// newly created heroes as opponents.
    /// </summary>
    bool m_bStart = false;
    /// <summary>
    /// Holds one scoreboard entry per hero seen entering. It is ordered by the same comparison in
    /// the start and point-change handlers.
    /// </summary>
    List<TournamentArenaFinalMember> m_tournamentArenaFinalMemberList = new List<TournamentArenaFinalMember>();

    public TournamentArenaFinalController(View controlledView, byte subOperationCode = 1)
        : base(controlledView, subOperationCode)
    {
        _view = (TournamentArenaFinalView)controlledView;
        _location = PlayerLocation.TournamentArenaFinal;

        ResetInstanceController();
        _instance = this;

        // Commands and events are routed by code to handler objects that are given this
        // controller.
        OperationHandlers.Add((short)ClientCommon.ClientCommandName.TournamentArenaFinalEnter, new TournamentArenaFinalEnterHandler(this));
        OperationHandlers.Add((short)ClientCommon.ClientCommandName.TournamentArenaFinalExit, new TournamentArenaFinalExitHandler(this));
        OperationHandlers.Add((short)ClientCommon.ClientCommandName.TournamentArenaFinalAbandon, new TournamentArenaFinalAbandonHandler(this));
        OperationHandlers.Add((short)ClientCommon.ClientCommandName.TournamentArenaFinalRevival, new TournamentArenaFinalRevivalHandler(this));

        EventSubCodeHandlers.Add((short)ClientCommon.EventSubCode.TournamentArenaFinalStart, new TournamentArenaFinalStartEventHandler(this));
        EventSubCodeHandlers.Add((short)ClientCommon.EventSubCode.TournamentArenaFinalComplete, new TournamentArenaFinalCompleteEventHandler(this));
        EventSubCodeHandlers.Add((short)ClientCommon.EventSubCode.TournamentArenaFinalMemberPointChanged, new TournamentArenaFinalMemberPointChangedEventHandler(this));

        // Marks the selected character as inside the final arena, with auto quest off and the
        // auto-move continent set to -1. DungeonId is fixed at 1, and the difficulty slot carries
        // the character's Tradition value.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.TournamentArenaFinal;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.Tradition;
        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
        _view.FollowBackCamera(false);
        // The revival count starts at zero on every entry.
        Config.instance.SelectedPlayCharacter.TournamentArenaRevivalCount = 0;
        // The enter request goes out from the constructor, so it is sent as soon as the view's
        // Awake builds this controller.
        SendTournamentArenaFinalEnter();
    }

    public static TournamentArenaFinalController Inst
    {
        get { return _instance; }
        set { _instance = value; }
    }

    public void SendTournamentArenaFinalEnter()
    {
        ClientCommon.CommandBody.TournamentArenaFinalEnterCommandBody sd = new ClientCommon.CommandBody.TournamentArenaFinalEnterCommandBody();
        this.SendGenericCommand(sd, ClientCommon.ClientCommandName.TournamentArenaFinalEnter);
    }

    public void SendTournamentArenaFinalExit()
    {
        ClientCommon.CommandBody.TournamentArenaFinalExitCommandBody sd = new ClientCommon.CommandBody.TournamentArenaFinalExitCommandBody();
        this.SendGenericCommand(sd, ClientCommon.ClientCommandName.TournamentArenaFinalExit);
    }

    public void SendTournamentArenaFinalAbandon()
    {
        ClientCommon.CommandBody.TournamentArenaFinalAbandonCommandBody sd = new ClientCommon.CommandBody.TournamentArenaFinalAbandonCommandBody();
        this.SendGenericCommand(sd, ClientCommon.ClientCommandName.TournamentArenaFinalAbandon);
    }

    public void SendTournamentArenaFinalRevival()
    {
        ClientCommon.CommandBody.TournamentArenaFinalRevivalCommandBody sd = new ClientCommon.CommandBody.TournamentArenaFinalRevivalCommandBody();
        this.SendGenericCommand(sd, ClientCommon.ClientCommandName.TournamentArenaFinalRevival);
    }

    public void ReceiveTournamentArenaFinalEnter(ClientCommon.CommandBody.TournamentArenaFinalEnterResponseBody body)
    {

        // Refreshes the stored local hero from the reply before any heroes are spawned.
        Config.instance.SelectedPlayCharacter.MyAccountHero.Update(body.myAccountHero);

        // Runs the override below, which adds scoreboard entries, and then the base class creates
        // the players.
        this.ReceiveEnterPlayer(body.myAccountHero, body.accountHeroes);

        Config.instance.SelectedPlayCharacter.Fp = body.myAccountHero.fp;
        _view.gameUI.SetFP();

        _view.gameUI.UpdateDungeonState(HeroDataManager.Count);
        // Combat has not begun yet. Only the start event sets this to true.
        m_bStart = false;
    }

    public void ReceiveTournamentArenaFinalExit(ClientCommon.CommandBody.TournamentArenaFinalExitResponseBody body)
    {
        Config.instance.SelectedPlayCharacter.Hp = body.hp;
        Config.instance.SelectedPlayCharacter.HpBar = body.hp;

        // A continentId of 0 goes to Town. Any other id uses format "0#", so 3 gives "Region_03"
        // and 12 gives "Region_12".
        string strSceneName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");

        // The scene load is started by name as a coroutine on the UI component.
        _view.gameUI.StartCoroutine("LoadScene", strSceneName);
    }

    public void ReceiveTournamentArenaFinalStart()
    {
        m_bStart = true;
        _view.gameUI.UpdateDungeonState(HeroDataManager.Count);

        // First pass: every hero in the hero dictionary except the local player, found by key,
        // gets the Mob tag and layer, which makes them targets.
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
        // Second pass: catches CPlayerObject instances in the scene that the dictionary pass did
        // not tag. It skips the local player and anything already tagged Mob.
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
        // Higher Point ranks first, and on equal points the earlier PointUpdateTime ranks higher.
        // For example, A with 10 points at t=5, B with 10 points at t=3 and C with 12 points give
        // the order C, B, A.
        m_tournamentArenaFinalMemberList.Sort(delegate (TournamentArenaFinalMember member1, TournamentArenaFinalMember member2)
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

        _view.gameUI.UpdateTournamentArenaFinalMember(m_tournamentArenaFinalMemberList);

        _view.gameUI.DungeonStart();
    }

    public void ReceiveTournamentArenaFinalComplete(ClientCommon.ServerEventBody.SEBTournamentArenaFinalCompleteEventBody body)
    {
        _view.gameUI.CloseTournamentArenaDeadPopup();

        // The dead popup is closed before the clear result is displayed.
        _view.gameUI.DisplayDungeonClear(body, false, 0.0f);

        var currentPlayCharacter = Config.instance.SelectedPlayCharacter;

        // HP, experience, achievement points and fame points are overwritten with the server's
        // totals, not added to.
        currentPlayCharacter.Hp = body.hp;
        currentPlayCharacter.HpBar = body.hp;
        currentPlayCharacter.Experience = body.exp;
        currentPlayCharacter.AchievePoint = body.achievePoint;
        currentPlayCharacter.FamePoint = body.famePoint;

        _view.gameUI.NoticeAcquirableAchieve();

        // Stats, battle power and the main quest refresh only when the level changed. With an
        // unchanged level, the stat fields keep their old values even if the body carries others.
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

        // Winner buffs are retimed only when the remaining time is positive. Zero or less leaves
        // the buff list as it was.
        if (body.winnerBuffRemainingTime > 0.0f)
        {
            Config.instance.TournamentArenaFinal.ClearBuffEndTime();
            for (int i = 0; i < Config.instance.TournamentArenaFinal.TournamentArenaWinnerBuffList.Count; ++i)
            {
                // The end time is on the realtime clock. For example, 600 s remaining at
                // realtimeSinceStartup 1200 gives 1800, and every buff in the list gets that same
                // value.
                Config.instance.TournamentArenaFinal.TournamentArenaWinnerBuffList[i].SetEndTime(body.winnerBuffRemainingTime + Time.realtimeSinceStartup);
            }

            _view.gameUI.UpdateBuffs();
        }
    }

    public void ReceiveTournamentArenaFinalAbandon(ClientCommon.CommandBody.TournamentArenaFinalAbandonResponseBody body)
    {
        _view.gameUI.UpdateDungeonAbandon(body);

        // Uses the same Town or Region_NN rule as the exit reply.
        string strSceneName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");

        _view.gameUI.StartCoroutine("LoadScene", strSceneName);
    }

    public void ReceiveTournamentArenaFinalMemberPointChanged(ClientCommon.ServerEventBody.SEBTournamentArenaFinalMemberPointChangedEventBody body)
    {
        // Finds the scoring hero. An unknown id skips the update, but the list is still re-sorted
        // and redrawn.
        TournamentArenaFinalMember member = m_tournamentArenaFinalMemberList.Find(match => match.AccountHeroId == body.id);
        // The current leader's id is captured before the update so that a change at the top can be
        // detected after re-sorting.
        int accountHeroId = m_tournamentArenaFinalMemberList[0].AccountHeroId;

        if (member != null)
        {
            member.UpdateTournamentArenaFinalMember(body.killCount, body.point, body.pointUpdateTime);
        }

        m_tournamentArenaFinalMemberList.Sort(delegate (TournamentArenaFinalMember member1, TournamentArenaFinalMember member2)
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
        // When the top spot changes hands, the system message with id 40 is formatted with the new
        // leader's name. If that message is not in the list, no notice is shown.
        if (m_tournamentArenaFinalMemberList[0].AccountHeroId != accountHeroId)
        {
            SystemMessage systemMessage = Config.instance.SystemMessageList.Find(id => id.MessageId == 40);

            if (systemMessage != null)
            {
                _view.gameUI.EventSystemMessage(string.Format(systemMessage.Description, m_tournamentArenaFinalMemberList[0].Name));
            }
        }

        _view.gameUI.UpdateTournamentArenaFinalMember(m_tournamentArenaFinalMemberList);
    }

    public void ReceiveTournamentArenaFinalRevival(ClientCommon.CommandBody.TournamentArenaFinalRevivalResponseBody body)
    {
        // Applies the inventory changes from the revival. A positive count sets the slot's count,
        // zero or less removes the slot, and slots not held locally are ignored.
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

        // Revives the local hero with the server's HP, forces it to the server position and
        // rotation, and only then updates the pet position.
        HeroManager[PlayerId].ReviveHero(body.hp);
        Vector3 vecPosition = new Vector3(body.position.x, body.position.y, body.position.z);
        HeroManager[PlayerId].SetPositionByForce(vecPosition, body.rotationY);
        HeroManager[PlayerId].UpdatePetPosition();
        // The diamonds spent are subtracted locally rather than replaced by a server total.
        Config.instance.SelectedPlayCharacter.Dia -= body.usedDia;

        HeroManager[PlayerId].GetComponent<PlayerControl>().SetAutoBeforeDead();

        // Invincibility runs for the remaining time the server sent.
        HeroManager[PlayerId].StartRevivalInvincibilityState(body.revivalInvincibilityRemainingTime);
    }

    public override void ReceiveEnterPlayer(ClientCommon.PacketData.PDAccountHero myAccountHero, ClientCommon.PacketData.PDAccountHero[] accountHeroes, ClientCommon.PacketData.PDMonsterInstance[] monsters = null, ClientCommon.PacketData.PDDropObject[] dropObjects = null)
    {
        // Adds the local hero first, then the others in server order. Ranking happens later, in
        // the start event.
        m_tournamentArenaFinalMemberList.Add(new TournamentArenaFinalMember(myAccountHero));
        for (int i = 0; i < accountHeroes.Length; ++i)
        {
            m_tournamentArenaFinalMemberList.Add(new TournamentArenaFinalMember(accountHeroes[i]));
        }
        base.ReceiveEnterPlayer(myAccountHero, accountHeroes, monsters, dropObjects);
    }

    public override void CreateUser(AccountHero accountHero)
    {
        base.CreateUser(accountHero);

        // Heroes created after the start event are tagged as opponents at once, because the start
        // passes only covered heroes present at that moment.
        if (m_bStart)
        {
            HeroManager[accountHero.AccountHeroId].tag = "Mob";
            HeroManager[accountHero.AccountHeroId].gameObject.layer = LayerMask.NameToLayer("Mob");
        }
    }

    public override void ReceiveEnterUser(ClientCommon.PacketData.PDAccountHero hero)
    {
        // A hero joining mid-session gets a scoreboard entry before the base class spawns it.
        m_tournamentArenaFinalMemberList.Add(new TournamentArenaFinalMember(hero));
        base.ReceiveEnterUser(hero);
    }
}
