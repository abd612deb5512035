/*
 * Runs the client side of the guild battlefield. The constructor registers four event handlers,
 * sets the character's dungeon state and sends the enter request. The start event fixes the
 * player's camp and builds the scoreboard list. Point changes keep a running leader team and
 * re-sort that list. Completion and abandon copy the server's final character values, and exit and
 * abandon load the next scene.
 */
using System;
using System.Collections.Generic;

using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using RTLService;
using UnityEngine;

public class GuildBattlefieldController : InGameController
{
	private GuildBattlefieldView _view;
	
	/// <summary>
	/// Holds the last constructed controller, exposed through Inst; the constructor calls
	/// ResetInstanceController before replacing it.
	/// </summary>
	private static GuildBattlefieldController _instance;

    /// <summary>
    /// The player's camp id, set in ReceiveGuildBattlefieldStart from the member whose id equals
    /// PlayerId. It stays Guid.Empty until then, and ReceiveGuildBattlefieldCompleted compares it
    /// against winnerGuildId.
    /// </summary>
    private System.Guid m_nMyteamid = System.Guid.Empty;
    private string m_sMyteamName;

    /// <summary>
    /// Holds one entry per member matched to a camp at start. It is shared by the start and
    /// point-change handlers and passed whole to UpdateBattleFieldMember.
    /// </summary>
    private List<BattleFieldMember> m_battleMemberList = new List<BattleFieldMember>();

    /// <summary>
    /// Guid and summed score of the team last announced as leading. Both start empty or zero, so
    /// the first team with a non-empty Guid whose total exceeds zero becomes the leader.
    /// </summary>
    private System.Guid WinGuid = System.Guid.Empty;
    private int m_nWinTeamScore;

	public GuildBattlefieldController(View controlledView, byte subOperationCode = 1)
		: base(controlledView, subOperationCode)
	{
		_view = (GuildBattlefieldView)controlledView;

		_location = PlayerLocation.GuildBattleField;

		ResetInstanceController();
		_instance = this;

        EventSubCodeHandlers.Add((short)EventSubCode.GuildBattlefieldStart, new GuildBattlefieldStartEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.GuildBattlefieldCompleted, new GuildBattlefieldCompletedEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.GuildBattlefieldMemberPointChanged, new GuildBattlefieldMemberPointChangedEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.GuildBattlefieldWinnerBuffStart, new GuildBattlefieldWinnerBuffStartEventHandler(this));

		// The character is recorded as inside the battlefield with dungeon id 1 and its Tradition
		// as difficulty. Auto quest is turned off and AutomoveContinentId is set to -1.
		Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.GuildBattleField;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.Tradition;
		Config.instance.SelectedPlayCharacter.AutoQuest = false;
		Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
		
		_view.FollowBackCamera(false);        
        // The enter request goes out from the constructor, that is, during the view's Awake and
        // before its Start runs.
        _view.gameUI.SendGuildBattlefieldEnter();
	}

    public void SendGuildBattlefieldExit()
    {
        GuildBattlefieldExitCommandBody body = new GuildBattlefieldExitCommandBody();

        SendGenericCommand(body, (ClientCommon.ClientCommandName)ClientCommandName.GuildBattlefieldExit, true, false);
    }

    public void SendGuildBattlefieldAbandon()
    {
        GuildBattlefieldAbandonCommandBody body = new GuildBattlefieldAbandonCommandBody();

        SendGenericCommand(body, (ClientCommon.ClientCommandName)ClientCommandName.GuildBattlefieldAbandon, true, false);
    }

    public static GuildBattlefieldController Inst
	{
		get { return _instance; }
		set { _instance = value; }
	}

    public Guid MyTeamId
    {
        get { return m_nMyteamid; }
        set { m_nMyteamid = value; }
    }

    public string MyTeamName
    {
        get { return m_sMyteamName; }
        set { m_sMyteamName = value; }
    }

    /// <summary>
    /// Maps continent 0 to the Town prefix and any other id to Region_ plus at least two digits.
    /// For example, 3 gives Region_03 and 12 gives Region_12. The prefix goes to gameUI's LoadScene
    /// coroutine, which is started by name.
    /// </summary>
    public void ExitBattleField(int nContinentId)
    {
        string strNextScenePrefix = nContinentId == 0 ? "Town" : "Region_" + nContinentId.ToString("0#");

        _view.gameUI.StartCoroutine("LoadScene", strNextScenePrefix);
    }
    /// <summary>
    /// The player's own hero data is refreshed before ReceiveEnterPlayer, which gets no monster
    /// list here.
    /// </summary>
    public void ReceiveGuildBattlefieldEnter(GuildBattlefieldEnterResponseBody body)
    {
        Config.instance.SelectedPlayCharacter.MyAccountHero.Update(body.myAccountHero);

        base.ReceiveEnterPlayer(body.myAccountHero, body.accountHeroes, null, null);
    }

    public void ReceiveGuildBattlefieldAbandon(GuildBattlefieldAbandonResponseBody body)
    {
        Config.instance.SelectedPlayCharacter.Hp = body.hp;
        Config.instance.SelectedPlayCharacter.HpBar = body.hp;

        _view.gameUI.UpdateDungeonAbandon(body);
        
        Character playCharacter = Config.instance.SelectedPlayCharacter;
        playCharacter.Hp = body.hp;
        playCharacter.HpBar = body.hp;
        playCharacter.Experience = body.exp;
        playCharacter.FamePoint = body.famePoint;
        playCharacter.MagicPowder = body.magicPowder;

        _view.gameUI.NoticeAcquirableAchieve();

        // Level, stats and battle power are refreshed only when the level changed;
        // SaveCurrentBattlePower runs before the display and set calls.
        if (playCharacter.Level != body.level)
        {
            playCharacter.Level = body.level;
            playCharacter.StatAgility = body.statAgility;
            playCharacter.StatIntelligence = body.statIntelligence;
            playCharacter.StatPoint = body.statPoint;
            playCharacter.StatStamina = body.statStamina;
            playCharacter.StatStrength = body.statStrength;
            
            _view.gameUI.SaveCurrentBattlePower();
            _view.gameUI.DisplayBattlePower();
            _view.gameUI.SetBattlePower();
            _view.gameUI.OnUpdateMainQuest();
        }

        ExitBattleField(body.continentId);
    }

    public void ReceiveGuildBattlefieldExit(GuildBattlefieldExitResponseBody body)
    {
        Config.instance.SelectedPlayCharacter.Hp = body.hp;
        Config.instance.SelectedPlayCharacter.HpBar = body.hp;

        ExitBattleField(body.continentId);
    }

    public void ReceiveGuildBattlefieldStart(SEBGuildBattlefieldStartEventBody body)
    {
        // First pass: the player's camp comes from the member whose id is PlayerId. If no member
        // matches, m_nMyteamid keeps its previous value, and the camp-name pass below then keeps
        // the old name.
        for (int i = 0 ; i < body.members.Length ; i++)
        {
            if (body.members[i].id == PlayerId)
            {
                m_nMyteamid = body.members[i].campId;
                break;
            }
        }

        for (int i = 0 ; i < body.camps.Length ; i++)
        {
            if (body.camps[i].id == m_nMyteamid)
            {
                m_sMyteamName = body.camps[i].name;
                break;
            }
        }

        // Pairs every member with its camp. Heroes already in heroManager that belong to another
        // camp get the Mob tag and layer. Each matched member is appended with its camp name, so a
        // member whose campId matches no camp is left out.
        for (int i = 0; i < body.members.Length; i++)
        {
            for (int j = 0 ; j < body.camps.Length ; j++)
            {
                if (body.members[i].campId == body.camps[j].id)
                {
                    var member = body.members[i];
                    var camp = body.camps[j];
                    var key = member.id;

                    if (heroManager.ContainsKey(key) == true && member.campId != m_nMyteamid)
                    {
                        heroManager[key].tag = "Mob";
                        heroManager[key].gameObject.layer = LayerMask.NameToLayer("Mob");
                    }
                    m_battleMemberList.Add(new BattleFieldMember(member, camp.name));
                }
            }
        }

        // The first order is by PointUpdateTime ascending; the point-based ranking is applied from
        // the first point change on.
        m_battleMemberList.Sort((member1, member2) => member1.PointUpdateTime.CompareTo(member2.PointUpdateTime));

        _view.gameUI.UpdateBattleFieldMember(m_battleMemberList);

        _view.gameUI.DungeonStart();
    }

    public void ReceiveGuildBattlefieldMemberPointChanged(SEBGuildBattlefieldMemberPointChangedEventBody body)
    {
        // Looks up the member by AccountHeroId; an unknown id returns before any change to totals,
        // the leader or the UI.
        BattleFieldMember member = m_battleMemberList.Find(match => match.AccountHeroId == body.id);

        if (member != null)
        {
            // 정보 갱신
            member.UpdateBattleFieldMember(body.killCount, body.point, body.pointUpdateTime);
        }
        else
        {
            return;
        }

        // Sums the points of every member sharing the changed member's Guid, counting that
        // member's just-updated point. For example, teammates with 20 and 15 points give an nScore
        // of 35.
        int nScore = 0;

        for (int i = 0; i < m_battleMemberList.Count ; i++)
        {
            if (m_battleMemberList[i].Guid == member.Guid)
            {
                nScore += m_battleMemberList[i].Point;
            }
        }

        Debug.Log("ReceiveTeamBattlefieldMemberPointChanged " + WinGuid + " " + member.Guid + " " + m_nWinTeamScore + " " + nScore);
        // Another team takes the lead only by exceeding the stored score. With a leader at 50, a
        // team at 51 switches WinGuid and is announced, while a tie at 50 changes nothing. A
        // change on the leading team just refreshes its score, even downward.
        if (WinGuid != member.Guid && m_nWinTeamScore < nScore)
        {
            WinGuid = member.Guid;
            m_nWinTeamScore = nScore;

            // The toast and the system message appear only if the GuildBattlefieldLeadToVictory
            // entry exists in SystemMessageList. The leader is switched either way.
            SystemMessage systemMessage = Config.instance.SystemMessageList.Find(id => id.MessageId == (int)SystemMessageId.GuildBattlefieldLeadToVictory);
            if (systemMessage != null)
            {
                string toastMessage = string.Format(Config.instance.Dic["A38_TXT_202"], RTL.Convert(member.TeamName, RTL.NumberFormat.Keep));

                _view.gameUI.DisplayToastMessage(toastMessage, 0, ToastPosition.Center);
                _view.gameUI.EventSystemMessage(string.Format(systemMessage.Description, RTL.Convert(member.TeamName, RTL.NumberFormat.Keep)));
            }
        }
        else if(WinGuid == member.Guid)
        {
            m_nWinTeamScore = nScore;
        }

        // Ranks by points descending and breaks ties by earlier PointUpdateTime. For example, A
        // with 40, B with 30 at time 3 and C with 30 at time 5 order as A, B, C.
        m_battleMemberList.Sort(
            (member1, member2) => member1.Point > member2.Point ? -1 : member1.Point < member2.Point ? 1 : member1.PointUpdateTime.CompareTo(member2.PointUpdateTime));

        _view.gameUI.UpdateBattleFieldMember(m_battleMemberList);
    }

    public void ReceiveGuildBattlefieldCompleted(SEBGuildBattlefieldCompletedEventBody body)
    {
        Character playCharacter = Config.instance.SelectedPlayCharacter;
        playCharacter.Hp = body.hp;
        playCharacter.HpBar = body.hp;
        playCharacter.Experience = body.exp;
        playCharacter.FamePoint = body.famePoint;
        playCharacter.MagicPowder = body.magicPowder;

        _view.gameUI.NoticeAcquirableAchieve();

        if (playCharacter.Level != body.level)
        {
            playCharacter.Level = body.level;
            playCharacter.StatAgility = body.statAgility;
            playCharacter.StatIntelligence = body.statIntelligence;
            playCharacter.StatPoint = body.statPoint;
            playCharacter.StatStamina = body.statStamina;
            playCharacter.StatStrength = body.statStrength;

            _view.gameUI.SaveCurrentBattlePower();
            _view.gameUI.DisplayBattlePower();
            _view.gameUI.SetBattlePower();
            _view.gameUI.OnUpdateMainQuest();
        }

        // Shows the clear panel only when winnerGuildId equals the player's camp id; any other
        // winner shows the fail panel.
        if(body.winnerGuildId == m_nMyteamid)
        {
            _view.gameUI.DisplayDungeonClear(body, false);
        }
        else
        {
            _view.gameUI.DisplayDungeonFail(body, false);
        }
    }

    public void ReceiveGuildBattlefieldWinnerBuffStart(SEBGuildBattlefieldWinnerBuffStartEventBody body)
    {
        // Stores an absolute end time on the Time.realtimeSinceStartup clock, which ignores
        // Time.timeScale. For example, remainingTime 300 at realtime 1200 gives 1500.
        Config.instance.GuildBattlefield.SetBuff(body.remainingTime + Time.realtimeSinceStartup);
    }
}
