/*
 * Client side of the team battlefield. Four Photon event handlers cast event parameter 1 to bytes,
 * deserialize it into a server event body and pass it to the controller, which registers them by
 * sub-code in its constructor. The controller is reached through the static Inst. The start event
 * builds the member list and finds this player's team. Later point-change and battle-start events
 * read that list and team number, so they depend on the start event arriving first. The completed,
 * exit and abandon paths update the character, show the result or load the continent scene.
 */
using UnityEngine;
using ClientCommon;
using System.Collections.Generic;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using RTLService;

/// <summary>
/// Forwards the battle-start event; registered under sub-code 134.
/// </summary>
public class TeamBattlefieldBattleStartEventHandler : PhotonEventHandler
{
	public TeamBattlefieldBattleStartEventHandler (TeamBattlefieldController controller) : base (controller) { }

	/// <summary>
	/// Every handler in this file returns Code 0 and is told apart by the sub-code it is registered
	/// under.
	/// </summary>
	public override byte Code
	{
		get { return 0; }
	}

	public override int? SubCode
	{
		get { return base.SubCode; }
	}

	public override void OnHandleEvent (ExitGames.Client.Photon.EventData eventData)
	{
		TeamBattlefieldController controller	= this.Controller as TeamBattlefieldController;
		
		// If the handler's controller is not a TeamBattlefieldController, the event is ignored.
		if (controller != null) {
			// The payload must be a byte array; any other parameter type makes this cast throw.
			SEBTeamBattlefieldBattleStartEventBody tbfBattleStartEvent			= Body.DeserializeRaw<SEBTeamBattlefieldBattleStartEventBody>((byte[]) eventData.Parameters [1]);

			controller.ReceiveTeamBattlefieldBattleStart(tbfBattleStartEvent);
		}
	}
}

/// <summary>
/// Forwards the battlefield completed event; registered under sub-code 136.
/// </summary>
public class TeamBattlefieldCompletedEventHandler : PhotonEventHandler
{
	public TeamBattlefieldCompletedEventHandler (TeamBattlefieldController controller) : base (controller) { }

	public override byte Code
	{
		get { return 0; }
	}
	
	public override int? SubCode
	{
		get { return base.SubCode; }
	}
	
	public override void OnHandleEvent (ExitGames.Client.Photon.EventData eventData)
	{
		TeamBattlefieldController controller	= this.Controller as TeamBattlefieldController;
		
		if (controller != null) {
			SEBTeamBattlefieldCompletedEventBody tbfComoletedEvent				= Body.DeserializeRaw<SEBTeamBattlefieldCompletedEventBody>((byte[]) eventData.Parameters [1]);
			
			controller.ReceiveTeamBattlefieldCompleted(tbfComoletedEvent);
		}
	}
}

/// <summary>
/// Forwards member point changes; registered under sub-code 135.
/// </summary>
public class TeamBattlefieldMemberPointChangedEventHandler : PhotonEventHandler
{
	public TeamBattlefieldMemberPointChangedEventHandler (TeamBattlefieldController controller) : base (controller) { }

	public override byte Code
	{
		get { return 0; }
	}
	
	public override int? SubCode
	{
		get { return base.SubCode; }
	}
	
	public override void OnHandleEvent (ExitGames.Client.Photon.EventData eventData)
	{
		TeamBattlefieldController controller	= this.Controller as TeamBattlefieldController;
		
		if (controller != null) {

			Debug.Log("TeamBattlefieldMemberPointChangedEvent");

			SEBTeamBattlefieldMemberPointChangedEventBody tbfMemberPointChangedEvent				= Body.DeserializeRaw<SEBTeamBattlefieldMemberPointChangedEventBody>((byte[]) eventData.Parameters [1]);
			
			controller.ReceiveTeamBattlefieldMemberPointChanged(tbfMemberPointChangedEvent);
		}
	}
}

/// <summary>
/// Forwards the battlefield start event; registered under sub-code 133.
/// </summary>
public class TeamBattlefieldStartEventHandler : PhotonEventHandler
{
	public TeamBattlefieldStartEventHandler (TeamBattlefieldController controller) : base (controller) { }

	public override byte Code
	{
		get { return 0; }
	}

	public override int? SubCode
	{
		get { return base.SubCode; }
	}

	public override void OnHandleEvent (ExitGames.Client.Photon.EventData eventData)
	{	
		TeamBattlefieldController controller		= this.Controller as TeamBattlefieldController;
		
		if (controller != null) {
			SEBTeamBattlefieldStartEventBody tbfStartEvent			= Body.DeserializeRaw<SEBTeamBattlefieldStartEventBody>((byte[]) eventData.Parameters [1]);
			
			controller.ReceiveTeamBattlefieldStart(tbfStartEvent);
		}
	}
}

public class TeamBattlefieldController : InGameController
{
	/// <summary>
	/// Backing field for Inst; it is assigned in the constructor, so the last controller
	/// constructed wins.
	/// </summary>
	private static TeamBattlefieldController _instance;

	/// <summary>
	/// Rebuilt on every start event and re-sorted on each point change; the same list instance is
	/// passed to the UI.
	/// </summary>
	List<BattleFieldMember>		m_battleMemberList	= new List<BattleFieldMember>();

	int							m_nMyteamNo;

	/// <summary>
	/// -1 means no team has led yet; m_nWinTeamScore holds the leading team's last total.
	/// </summary>
	int							m_nWinTeamNo		= -1;
	int							m_nWinTeamScore;

	TeamBattlefieldView			_view;

	public TeamBattlefieldController (View controlledView, byte subOperationCode = 1) : base (controlledView, subOperationCode)
	{
		_view = (TeamBattlefieldView)controlledView;
		
		// The location and dungeon info are set before the enter request is sent at the end of the
		// constructor.
		_location		= PlayerLocation.TeamBattleField;
		ResetInstanceController();
		_instance		= this;

		EventSubCodeHandlers.Add(133, new TeamBattlefieldStartEventHandler(this));
		EventSubCodeHandlers.Add(136, new TeamBattlefieldCompletedEventHandler(this));
		EventSubCodeHandlers.Add(135, new TeamBattlefieldMemberPointChangedEventHandler(this));
		EventSubCodeHandlers.Add(134, new TeamBattlefieldBattleStartEventHandler(this));

		Config.instance.SelectedPlayCharacter.InDungeonInfo.Location		= PlayerLocation.TeamBattleField;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId		= 1;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel			= Config.instance.SelectedPlayCharacter.Tradition;


		Config.instance.SelectedPlayCharacter.AutoQuest						= false;
		Config.instance.SelectedPlayCharacter.AutomoveContinentId			= -1;
		_view.FollowBackCamera(false);
		_view.gameUI.SendTeamBattlefieldEnter();
	}

	#region properties

	/// <summary>
	/// 전역에서 쓸 수 있는 컨트롤러.
	/// </summary>
	public static TeamBattlefieldController Inst
	{
		get {return _instance;}
		set {_instance	= value;}
	}

	public int MyTeamNo
	{
		get
		{
			return m_nMyteamNo;
		}
		set
		{
			m_nMyteamNo		= value;
		}
	}

	#endregion

	#region Methods

	#region Send

	public void SendTeamBattlefieldExit()
	{
		TeamBattlefieldExitCommandBody cmdBody		= new TeamBattlefieldExitCommandBody();
		
		SendGenericCommand(cmdBody, ClientCommandName.TeamBattlefieldExit);
	}

	public void SendTeamBattlefieldAbandon()
	{
		TeamBattlefieldAbandonCommandBody cmdBody		= new TeamBattlefieldAbandonCommandBody();

		SendGenericCommand(cmdBody, ClientCommandName.TeamBattlefieldAbandon);
	}

	#endregion

	public void ExitBattleField(int nContinentId)
	{
		// The "0#" format pads to two digits: continent 3 loads "Region_03", continent 12 loads
		// "Region_12", and 0 loads "Town".
		string	sceneName	= nContinentId == 0 ? "Town" : "Region_" + nContinentId.ToString("0#");

		// LoadScene is started by name as a coroutine on the UI object.
		_view.gameUI.StartCoroutine("LoadScene", sceneName);
	}

	#endregion

	#region Receive

	public void ReceiveTeamBattlefieldEnter(TeamBattlefieldEnterResponseBody body)
	{
		Config.instance.SelectedPlayCharacter.MyAccountHero.Update(body.myAccountHero);

		ReceiveEnterPlayer(body.myAccountHero , body.accountHeroes);
	}

	public void ReceiveTeamBattlefieldAbandon(TeamBattlefieldAbandonResponseBody body)
	{
		Config.instance.SelectedPlayCharacter.Hp					= body.hp;
		Config.instance.SelectedPlayCharacter.HpBar					= body.hp;

		_view.gameUI.UpdateDungeonAbandon(body);

		Character	acc					= Config.instance.SelectedPlayCharacter;
		
		acc.Hp							= body.hp;
		acc.HpBar						= body.hp;
		acc.Experience					= body.exp;
		acc.AchievePoint				= body.achievePoint;
		acc.MagicPowder					= body.magicPowder;

		_view.gameUI.NoticeAcquirableAchieve();
		
		// Stats and battle power are refreshed only when the server reports a different level.
		if (acc.Level != body.level)
		{
			acc.Level					= body.level;
			acc.StatAgility				= body.statAgility;
			acc.StatIntelligence		= body.statIntelligence;
			acc.StatPoint				= body.statPoint;
			acc.StatStamina				= body.statStamina;
			acc.StatStrength			= body.statStrength;
			
			_view.gameUI.SaveCurrentBattlePower();
			_view.gameUI.DisplayBattlePower();
			_view.gameUI.SetBattlePower();
			_view.gameUI.OnUpdateMainQuest();
		}

		// The scene change comes after all character fields are updated.
		ExitBattleField(body.continentId);
	}

	public void ReceiveTeamBattlefieldExit(TeamBattlefieldExitResponseBody body)
	{
		Config.instance.SelectedPlayCharacter.Hp					= body.hp;
		Config.instance.SelectedPlayCharacter.HpBar					= body.hp;

		ExitBattleField(body.continentId);
	}

	public void ReceiveTeamBattlefieldStart(SEBTeamBattlefieldStartEventBody body)
	{
		// Finds this player's team by PlayerId; if the player is not listed, m_nMyteamNo keeps its
		// previous value.
		for (int i = 0; i < body.members.Length; ++i)
		{
			if (body.members[i].id == PlayerId)
			{
				m_nMyteamNo			= body.members[i].teamNo;
				break;
			}
		}

		m_battleMemberList.Clear();

		for (int i = 0; i < body.members.Length; ++i)
		{
			ClientCommon.PacketData.PDTeamBattlefieldMember	member						= body.members[i];

			m_battleMemberList.Add(new BattleFieldMember(member));

			// Team 1 and all other teams get different name colors.
			string					szColor								= member.teamNo == 1 ? ColorUtility.GetHaxColor(9) : ColorUtility.GetHaxColor(8);
			string					szName;

			// For Arabic the name is converted with RTL.Convert before being wrapped in the
			// rich-text color tag.
			if (Config.instance.Language == "ar")
			{
				szName				= string.Format("<color=#{0}>{1}</color>", szColor, RTL.Convert(member.name));
			}
			else
			{
				szName				= string.Format("<color=#{0}>{1}</color>", szColor, member.name);
			}

			HeroManager[member.id].UpdateHudName(szName);
		}

		// sort by pointUpdateTimes in ascending order.
		m_battleMemberList.Sort( (member1, member2) => member1.PointUpdateTime.CompareTo(member2.PointUpdateTime) );

		_view.gameUI.UpdateBattleFieldMember(m_battleMemberList);

		_view.gameUI.DisplayToastMessage(Config.instance.Dic["A38_TXT_102"] , 0 , ToastPosition.Center);
		_view.gameUI.DungeonStart();
	}

	public void ReceiveTeamBattlefieldMemberPointChanged(SEBTeamBattlefieldMemberPointChangedEventBody body)
	{
		// Updates for an id missing from the member list are dropped.
		BattleFieldMember		member		= m_battleMemberList.Find( match => match.AccountHeroId == body.id);

		if (member == null)
			return;

		member.UpdateBattleFieldMember(body.killCount, body.point, body.pointUpdateTime);

		int		battleTeamScore	= 0;

		// Recomputes the total of the updated member's team only. Example: members with 20 and 35
		// points on team 2 give 55.
		for (int i = 0; i < m_battleMemberList.Count; ++i)
		{
			if (m_battleMemberList[i].TeamNo == member.TeamNo)
			{
				battleTeamScore	+= m_battleMemberList[i].Point;
			}
		}

		// The lead changes only on a strictly higher total. If team 1 leads with 50, a team 2
		// total of 60 takes the lead and shows the message, but 50 does not. An update from the
		// leading team just replaces its stored score, even downward.
		if (m_nWinTeamNo != member.TeamNo && m_nWinTeamScore < battleTeamScore)
		{
			m_nWinTeamNo		= member.TeamNo;
			m_nWinTeamScore		= battleTeamScore;

			SystemMessage	systemMessage		= Config.instance.SystemMessageList.Find(id => id.MessageId == (int)SystemMessageId.TeamBattlefield_Team_Raised);

			if (systemMessage != null)
			{
				string		szBattleTeam;

				// Team 1 and all other teams use different dictionary texts in the message.
				if (m_nWinTeamNo == 1)
				{
					szBattleTeam	= string.Format(systemMessage.Description, Config.instance.Dic["A28_TXT_156"]);
				}
				else
				{
					szBattleTeam	= string.Format(systemMessage.Description, Config.instance.Dic["A28_TXT_157"]);
				}

				_view.gameUI.EventSystemMessage(szBattleTeam);
			}
		}
		else if (m_nWinTeamNo == member.TeamNo)
		{
			m_nWinTeamScore		= battleTeamScore;
		}


		// sort by point(descending order) and pointUpdateTimes(ascending order).
		m_battleMemberList.Sort( (member1, member2) =>
		                        {
			// Higher points come first; ties go to the earlier PointUpdateTime.
			if (member1.Point > member2.Point)	return -1;
			if (member1.Point < member2.Point)	return 1;

			return member1.PointUpdateTime.CompareTo(member2.PointUpdateTime);
		});

		_view.gameUI.UpdateBattleFieldMember(m_battleMemberList);
	}
	
	public void ReceiveTeamBattlefieldCompleted(SEBTeamBattlefieldCompletedEventBody body)
	{
		Character acc			= Config.instance.SelectedPlayCharacter;

		acc.Hp					= body.hp;
		acc.HpBar				= body.hp;
		acc.Experience			= body.exp;
		acc.AchievePoint		= body.achievePoint;
		acc.MagicPowder			= body.magicPowder;

		_view.gameUI.NoticeAcquirableAchieve();

		if (acc.Level != body.level)
		{
			acc.Level			= body.level;
			acc.StatAgility		= body.statAgility;
			acc.StatIntelligence = body.statIntelligence;
			acc.StatPoint		= body.statPoint;
			acc.StatStamina		= body.statStamina;
			acc.StatStrength	= body.statStrength;

			_view.gameUI.SaveCurrentBattlePower();
			_view.gameUI.DisplayBattlePower();
			_view.gameUI.SetBattlePower();
			_view.gameUI.OnUpdateMainQuest();
		}

		// A winnerTeamNo equal to this player's team shows the clear screen; any other value shows
		// the fail screen.
		if (body.winnerTeamNo == m_nMyteamNo)
		{
			_view.gameUI.DisplayDungeonClear(body);
		}
		else
		{
			_view.gameUI.DisplayDungeonFail(body);
		}
	}

	public void ReceiveTeamBattlefieldBattleStart(SEBTeamBattlefieldBattleStartEventBody body)
	{
		for (int i = 0; i < m_battleMemberList.Count; ++i)
		{			
			int		id									= m_battleMemberList[i].AccountHeroId;
			
			// Heroes not present in heroManager are skipped.
			if (heroManager.ContainsKey(id))
			{
				// different team
				if (m_battleMemberList[i].TeamNo != m_nMyteamNo)
				{
					heroManager[id].tag		= "Mob";
					heroManager[id].gameObject.layer	= LayerMask.NameToLayer("Mob");
				}
			}
		}

		_view.gameUI.BattlefieldBattleStart();
	}
	
	#endregion
}
