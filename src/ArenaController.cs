/*
 * Runs the client side of an arena match. The constructor registers handlers for the enter, exit
 * and abandon commands and for the start, victory, defeat and point change events, fills in the
 * character's dungeon info and sends the enter request. m_arenaMemberList is the scoreboard shared
 * by the entry, join, start and point change paths; it is sorted by point and redrawn through
 * gameUI. Once m_bStart is set, every other hero is moved to the Mob tag and layer, including
 * heroes created later.
 */
using System;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class ArenaController : InGameController
{
    private ArenaView _view;
    private static ArenaController _instance;

    private List<ArenaMember> m_arenaMemberList = new List<ArenaMember>();
    private Dictionary<int, CPlayerObject> arenaHeroDic;

    /// <summary>
    /// False from entry until the start event. CreateUser reads it to decide whether a newly
    /// created hero must be tagged as Mob.
    /// </summary>
    private bool m_bStart;

    public ArenaController(View controlledView, byte subOperationCode = 1)
        : base(controlledView, subOperationCode)
    {
        _view = (ArenaView)controlledView;
        _location = PlayerLocation.Arena;

        // The previous instance controller is reset before this one becomes the static instance.
        ResetInstanceController();
        _instance = this;

        OperationHandlers.Add((short)ClientCommandName.ArenaEnter, new ArenaEnterHandler(this));
        OperationHandlers.Add((short)ClientCommandName.ArenaExit, new ArenaExitHandler(this));
        OperationHandlers.Add((short)ClientCommandName.ArenaAbandon, new ArenaAbandonHandler(this));

        EventSubCodeHandlers.Add((short)EventSubCode.ArenaStart, new ArenaStartEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.ArenaVictory, new ArenaVictoryEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.ArenaDefeat, new ArenaDefeatEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.ArenaMemberPointChanged, new ArenaMemberPointChangedEventHandler(this));

        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.Arena;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        // Unlike the tomb, the difficulty level here comes from the character's Tradition value.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.Tradition;

        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;

        _view.FollowBackCamera(false);

        SendArenaEnter();
    }

    public static ArenaController Inst
    {
        get { return _instance; }
        set { _instance = value; }
    }

    public void SendArenaEnter()
    {
        ArenaEnterCommandBody commandBody = new ArenaEnterCommandBody();
        SendGenericCommand(commandBody, ClientCommandName.ArenaEnter);
    }

    public void SendArenaExit()
    {
        ArenaExitCommandBody commandBody = new ArenaExitCommandBody();
        SendGenericCommand(commandBody, ClientCommandName.ArenaExit);
    }

    public void SendArenaAbandon()
    {
        ArenaAbandonCommandBody commandBody = new ArenaAbandonCommandBody();
        SendGenericCommand(commandBody, ClientCommandName.ArenaAbandon);
    }

    public void ReceiveArenaEnter(ArenaEnterResponseBody body)
    {
        #region HP 연결
		Config.instance.SelectedPlayCharacter.MyAccountHero.Update(body.myAccountHero);
        #endregion
        // This is a virtual call, so the override below adds every entering hero to the scoreboard
        // before the base creates them.
        ReceiveEnterPlayer(body.myAccountHero, body.accountHeroes);

        #region FP Update
        Config.instance.SelectedPlayCharacter.Fp = body.myAccountHero.fp;

        _view.gameUI.SetFP();
        #endregion

        // Arena Join
        _view.gameUI.UpdateDungeonState(HeroDataManager.Count);

        // Entry resets the match flag, so heroes created before the start event keep their normal
        // tag.
        m_bStart = false;
    }

    public void ResponseArenaExit(ArenaExitResponseBody body)
    {
        Config.instance.SelectedPlayCharacter.Hp = body.hp;
        Config.instance.SelectedPlayCharacter.HpBar = body.hp;

        // Continent 0 maps to Town and any other id to Region_ with at least two digits, for
        // example 7 gives Region_07. ReceiveArenaAbandon uses the same rule.
        string sceneName = (body.continentId == 0) ? "Town" : "Region_" + body.continentId.ToString("0#");

        _view.gameUI.StartCoroutine("LoadScene", sceneName);
    }

    public void ReceiveArenaStart()
    {
        m_bStart = true;
        
        _view.gameUI.UpdateDungeonState(HeroDataManager.Count);

        // Enter Users Hittable OFF
        foreach (KeyValuePair<int, CPlayerObject> pair in heroManager)
        {
            // Every hero except the local one, whose key equals PlayerId, is moved to the Mob tag
            // and layer.
            if (pair.Key == PlayerId)
                continue;

            Debug.Log("Instance Id :: " + pair.Key);

            CPlayerObject _otherPlayer = pair.Value;

			_otherPlayer.tag = "Mob";
			_otherPlayer.gameObject.layer = LayerMask.NameToLayer("Mob");
        }

        // A second pass over all CPlayerObject components in the scene catches player objects that
        // are not in heroManager. It skips the local hero by AccountHeroId and any object already
        // tagged Mob.
        CPlayerObject[] mayBeStreamedPlayers = GameObject.FindObjectsOfType<CPlayerObject>();

        foreach (CPlayerObject player in mayBeStreamedPlayers)
        {
            if (player.AccountHeroData.AccountHeroId == PlayerId
				|| player.CompareTag("Mob"))
                continue;

			player.tag = "Mob";
			player.gameObject.layer = LayerMask.NameToLayer("Mob");
        }

        #region UI
        // Orders the scoreboard by Point descending and breaks ties by the earlier
        // PointUpdateTime. For example, C at 70, B at 50 with time 5 and A at 50 with time 10 sort
        // as C, B, A.
        m_arenaMemberList.Sort(delegate(ArenaMember member1, ArenaMember member2) 
        {
            if (member1.Point > member2.Point)
            {
                return -1;
            }
            else if (member1.Point < member2.Point)
            {
                return 1;
            }
            else
            {
                return member1.PointUpdateTime.CompareTo(member2.PointUpdateTime);
            }
        });

        _view.gameUI.UpdateArenaMember(m_arenaMemberList);
        _view.gameUI.DungeonStart();
        #endregion
    }

    public void ReceiveArenaVictory(SEBArenaVictoryEventBody body)
    {
        Debug.Log("Arena Victory");
        _view.gameUI.DisplayDungeonClear(body, false, 0f);

        #region Reward
        Character character = Config.instance.SelectedPlayCharacter;

        character.Hp = body.hp;
        character.HpBar = body.hp;
        character.Experience = body.exp;
        character.AchievePoint = body.achievePoint;

        _view.gameUI.NoticeAcquirableAchieve();

        // Stats and battle power are refreshed only when the level changed, while HP, experience
        // and achieve points are copied every time.
        if (character.Level != body.level)
        {
            character.Level = body.level;
            character.StatAgility = body.statAgility;
            character.StatIntelligence = body.statIntelligence;
            character.StatPoint = body.statPoint;
            character.StatStamina = body.statStamina;
            character.StatStrength = body.statStrength;

            _view.gameUI.SaveCurrentBattlePower();
            _view.gameUI.DisplayBattlePower();
            _view.gameUI.SetBattlePower();
            _view.gameUI.OnUpdateMainQuest();
        }

        // A positive remaining time resets all winner buffs and sets each end time to remaining
        // plus realtimeSinceStartup. For example, 600 seconds left at 1200.5 gives an end of
        // 1800.5.
        if (body.winnerBuffRemainingTime > 0)
        {
            Config.instance.Arena.ClearBuffEndTime();

            for (int i = 0; i < Config.instance.Arena.ArenaWinnerBuffList.Count; i++)
            {
                Config.instance.Arena.ArenaWinnerBuffList[i].SetEndTime(body.winnerBuffRemainingTime + Time.realtimeSinceStartup);
            }

            _view.gameUI.UpdateBuffs();
        }
        #endregion
    }

    /// <summary>
    /// Mirrors the victory handler without the winner buff step, and shows the fail popup instead
    /// of the clear popup.
    /// </summary>
    public void ReceiveArenaDefeat(SEBArenaDefeatEventBody body)
    {
        Debug.Log("Arena Defeat");
        _view.gameUI.DisplayDungeonFail(body, false, 0f);

        #region Reward
        Character character = Config.instance.SelectedPlayCharacter;

        character.Hp = body.hp;
        character.HpBar = body.hp;
        character.Experience = body.exp;
        character.AchievePoint = body.achievePoint;

        _view.gameUI.NoticeAcquirableAchieve();

        if (character.Level != body.level)
        {
            character.Level = body.level;
            character.StatAgility = body.statAgility;
            character.StatIntelligence = body.statIntelligence;
            character.StatPoint = body.statPoint;
            character.StatStamina = body.statStamina;
            character.StatStrength = body.statStrength;
            
            _view.gameUI.SaveCurrentBattlePower();
            _view.gameUI.DisplayBattlePower();
            _view.gameUI.SetBattlePower();
            _view.gameUI.OnUpdateMainQuest();
        }
        #endregion
    }

    public void ReceiveArenaAbandon(ArenaAbandonResponseBody body)
    {
        _view.gameUI.UpdateDungeonAbandon(body);

		string sceneName = (body.continentId == 0) ? "Town" : "Region_" + body.continentId.ToString("0#");

		_view.gameUI.StartCoroutine("LoadScene", sceneName);
    }

	public void ReceiveArenaMemberPointChanged(SEBArenaMemberPointChangedEventBody body)
	{
		ArenaMember member = m_arenaMemberList.Find(match => match.AccountHeroId == body.id);
		// The leader is read before the update so that a change of first place can be detected
		// after sorting.
		int _formerTopAccountHeroId = m_arenaMemberList[0].AccountHeroId;

		// An id that is not on the scoreboard updates nothing, but the list is still re-sorted and
		// redrawn.
		if (member != null)
		{
			member.UpdateBattleFieldMember(body.killCount, body.point, body.pointUpdateTime);
		}

		m_arenaMemberList.Sort(delegate (ArenaMember member1, ArenaMember member2) 
		{
	        if (member1.Point > member2.Point)
	        {
	            return -1;
	        }
	        else if (member1.Point < member2.Point)
	        {
	            return 1;
	        }
	        else
	        {
	            return member1.PointUpdateTime.CompareTo(member2.PointUpdateTime);
	        }
	    });

		int _renewTopAccountHeroId = m_arenaMemberList[0].AccountHeroId;


		// When the leader changes, the system message with MessageId 40 is formatted with the new
		// leader's name after RTL conversion. Nothing is shown if that message is absent from
		// SystemMessageList.
		if(_formerTopAccountHeroId != _renewTopAccountHeroId)
		{
			SystemMessage _message = Config.instance.SystemMessageList.Find(id => id.MessageId == 40);
			if(_message != null)
			{
				_view.gameUI.EventSystemMessage(string.Format(_message.Description, RTLService.RTL.Convert(m_arenaMemberList[0].Name)));				
			}
		}

		_view.gameUI.UpdateArenaMember(m_arenaMemberList);
	}

    public override void ReceiveEnterPlayer(PDAccountHero myAccountHero, PDAccountHero[] accountHeroes, PDMonsterInstance[] monsters = null, PDDropObject[] dropObjects = null)
    {
        #region UI
        // The local hero is added first, then each other hero, before the base creates their
        // objects.
        m_arenaMemberList.Add(new ArenaMember(myAccountHero));

        for (int i = 0; i < accountHeroes.Length; i++)
            m_arenaMemberList.Add(new ArenaMember(accountHeroes[i]));
        #endregion

        base.ReceiveEnterPlayer(myAccountHero, accountHeroes, monsters, dropObjects);
    }
    public override void CreateUser(AccountHero accountHero)
    {
        base.CreateUser(accountHero);

        // A hero created after the start event gets the same Mob tag and layer that
        // ReceiveArenaStart gave to heroes already present.
        if (m_bStart)
        {
			HeroManager[accountHero.AccountHeroId].tag = "Mob";
			HeroManager[accountHero.AccountHeroId].gameObject.layer = LayerMask.NameToLayer("Mob");
        }
    }

    #region UI
    public override void ReceiveEnterUser(PDAccountHero hero)
    {
        // Late joiners are added to the scoreboard unsorted; the list is re-sorted and redrawn on
        // the next point change or start event.
        m_arenaMemberList.Add(new ArenaMember(hero));

        base.ReceiveEnterUser(hero);
    }
    #endregion
}
