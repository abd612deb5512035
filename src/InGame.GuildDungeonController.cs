/*
 * Runs the client side of the guild dungeon. The constructor registers the enter and exit response
 * handlers and four event handlers, sets the character's dungeon state and sends the enter
 * command. The enter reply spawns heroes and monsters and picks the boss whose max hp scales the
 * damage percentage. The hit overrides add every hit's damage to a running total kept on the
 * character. Clear and fail events revive dead heroes and show results, and exits load the next
 * scene.
 */
using System;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class GuildDungeonController : InGameController
{
	private GuildDungeonView _view;
	
	private static GuildDungeonController _instance;

	private GuildDungeon m_guildDungeon;

	/// <summary>
	/// Boss hp and max hp come from the first non-summoned monster in the enter reply. BossMaxHp
	/// stays 0 when there is none, which turns off the percentage updates.
	/// </summary>
	private float m_fCurrentBossHp;
	public float BossHp
	{
		get {
			return m_fCurrentBossHp;
		}
	}

	public int BossMaxHp { get; private set; }

	/// <summary>
	/// Total hp damage dealt here. It is restored from SelectedPlayCharacter.GuildDungeonDamage on
	/// enter and written back after every hit.
	/// </summary>
	private int m_nTotalDamage;

	public GuildDungeonController(View controlledView, byte subOperationCode = 1)
		: base(controlledView, subOperationCode)
	{
		_view = (GuildDungeonView)controlledView;

		_location = PlayerLocation.GuildDungeon;

		ResetInstanceController();
		_instance = this;

        OperationHandlers.Add((short)ClientCommandName.GuildDungeonEnter, new GuildDungeonEnterHandler(this));
        OperationHandlers.Add((short)ClientCommandName.GuildDungeonExit, new GuildDungeonExitHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.GuildDungeonClear, new GuildDungeonClearEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.GuildDungeonFail, new GuildDungeonFailEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.GuildDungeonExit, new GuildDungeonExitEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.GuildDungeonSummoned, new GuildDungeonSummonedEventHandler(this));

		Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.GuildDungeon;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.Tradition;
		Config.instance.SelectedPlayCharacter.AutoQuest = false;
		Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
		
		_view.FollowBackCamera(false);

        // Finds the Config entry whose DungeonId matches the character's GuildDungeonId; the same
        // id is then sent as the enter command's instanceId.
        m_guildDungeon = Config.instance.GuildDungeonList.Find(match => match.DungeonId == Config.instance.SelectedPlayCharacter.GuildDungeonId);

        SendEnterDungeon(Config.instance.SelectedPlayCharacter.GuildDungeonId);
	}

	public static GuildDungeonController Inst
	{
		get { return _instance; }
		set { _instance = value; }
	}

    private void SendEnterDungeon(long instanceId)
    {
        GuildDungeonEnterCommandBody body = new GuildDungeonEnterCommandBody();
        body.instanceId = instanceId;
        SendGenericCommand(body, ClientCommandName.GuildDungeonEnter);
    }

    public void SendExitDungeon()
    {
        Debug.Log("Send Exit Dungeon :: ");
        GuildDungeonExitCommandBody body = new GuildDungeonExitCommandBody();
        FindPlayer().GetComponent<PlayerControl>().StopAuto();
        SendGenericCommand(body, ClientCommandName.GuildDungeonExit);
    }

    public void ReceiveGuildDungeonEnter(GuildDungeonEnterResponseBody body)
    {
        // The dungeon HUD is set up here rather than in the view's Start, so the panels appear
        // only after a successful enter reply.
        _view.Initialize();
        base.ReceiveEnterPlayer(body.myAccountHero, body.accountHeroes, body.monsters, null);

		if (body.monsters != null)
		{
			for (int i = 0; i < body.monsters.Length; i++)
			{
				if ((MonsterInstanceType)body.monsters[i].instanceType != MonsterInstanceType.Summoned)
				{
					m_fCurrentBossHp = body.monsters[i].hp;
					BossMaxHp = body.monsters[i].maxHP;
					break;
				}
			}

            // The running total is restored only when the reply carries a monster list.
            m_nTotalDamage = Config.instance.SelectedPlayCharacter.GuildDungeonDamage;

			if (BossMaxHp != 0)
			{
				// Integer percentage of the boss's max hp, truncated: 2,499 damage against 10,000
				// gives 24.
				int percent = m_nTotalDamage * 100 / BossMaxHp;
				_view.gameUI.UpdateDungeonDamage(percent);
			}
		}

		_view.gameUI.UpdateDungeonState(HeroDataManager.Count);

		if (Config.instance.GameConfig.AutoBattleBaseSetting == true)
		{
			Config.instance.SelectedPlayCharacter.IsTeleport = true;
		}
	}

    public void ReceiveGuildDungeonClearEvent(SEBGuildDungeonClearEventBody body)
    {
        // Every dead hero in HeroManager is revived at its MaxHp before the results are shown; the
        // fail handler does the same.
        Dictionary<int, CPlayerObject>.Enumerator characterEnumerator = HeroManager.GetEnumerator();
        while (characterEnumerator.MoveNext())
        {
            CPlayerObject characterObject = characterEnumerator.Current.Value;

			if (characterObject.Dead)
			{
				characterObject.ReviveHero(characterObject.AccountHeroData.MaxHp);
			}
		}

		Config.instance.SelectedPlayCharacter.Experience = body.exp;
		Config.instance.SelectedPlayCharacter.Guild.GuildPoint = body.guildPoint;
		Config.instance.SelectedPlayCharacter.Hp = body.hp;
		Config.instance.SelectedPlayCharacter.HpBar = body.hp;
		Config.instance.SelectedPlayCharacter.Level = body.level;
		Config.instance.SelectedPlayCharacter.OwnGold = body.ownGold;
		Config.instance.SelectedPlayCharacter.StatAgility = body.statAgility;
		Config.instance.SelectedPlayCharacter.StatIntelligence = body.statIntelligence;
		Config.instance.SelectedPlayCharacter.StatPoint = body.statPoint;
		Config.instance.SelectedPlayCharacter.StatStamina = body.statStamina;
		Config.instance.SelectedPlayCharacter.StatStrength = body.statStrength;

		// The camera focuses on the player, and the clear panel appears 3 s later through the
		// DungeonClear coroutine, while the dead popup closes and auto play stops at once.
		_view.cameraControl.FocusAction(HeroManager[PlayerId].transform, 3f);
		
		_view.StartCoroutine("DungeonClear", body);

        _view.gameUI.CloseDeadPopup();
        
        HeroManager[PlayerId].playerControl.StopAuto();

		_view.gameUI.OnUpdateMainQuest();
    }

    public void ReceiveGuildDungeonFailEvent(SEBGuildDungeonFailEventBody body)
    {
        Dictionary<int, CPlayerObject>.Enumerator characterEnumerator = HeroManager.GetEnumerator();
        while (characterEnumerator.MoveNext())
        {
            CPlayerObject characterObject = characterEnumerator.Current.Value;

			if (characterObject.Dead)
			{
				characterObject.ReviveHero(characterObject.AccountHeroData.MaxHp);
			}
		}

		_view.gameUI.DisplayDungeonFail(body, false);
		
        HeroManager[PlayerId].playerControl.StopAuto();
	}

	public void ReceiveGuildDungeonSummonedEvent(SEBGuildDungeonSummonedEventBody body)
	{
		// Each summoned monster is registered in MonsterDataManager by instanceId before
		// CreateMonster spawns it.
		for (int i = 0; i < body.monsters.Length; i++)
		{
			MonsterDataManager.Add(body.monsters[i].instanceId, new Mob(body.monsters[i]));
			CreateMonster(body.monsters[i]);
		}
	}

	/// <summary>
	/// Base handling runs first. The hit's hpDamage is then added whichever monster was hit, so
	/// summoned monsters also count toward the boss percentage. The percentage is skipped while
	/// BossMaxHp is 0, which avoids dividing by zero.
	/// </summary>
	public override void ReceiveMonsterHitEvent(SEBMonsterHitEventBody body)
	{
		base.ReceiveMonsterHitEvent(body);

		m_nTotalDamage += body.hitResult.hpDamage;
        Config.instance.SelectedPlayCharacter.GuildDungeonDamage = m_nTotalDamage;

		if (BossMaxHp == 0)
		{
			return;
		}

		int percent = m_nTotalDamage * 100 / BossMaxHp;
		_view.gameUI.UpdateDungeonDamage(percent);
	}	

	/// <summary>
	/// Same accumulation as a normal hit, using the reflected hit's hpDamage.
	/// </summary>
	public override void ReceiveMonsterReflectionHitEvent(SEBMonsterReflectionDamageHitEventBody body)
	{
		base.ReceiveMonsterReflectionHitEvent(body);
		
		m_nTotalDamage += body.hpDamage;
        Config.instance.SelectedPlayCharacter.GuildDungeonDamage = m_nTotalDamage;

		if (BossMaxHp == 0)
		{
			return;
		}

		int percent = m_nTotalDamage * 100 / BossMaxHp;
		_view.gameUI.UpdateDungeonDamage(percent);
	}

	/// <summary>
	/// Same accumulation, using the hpDamage of an abnormal-state hit.
	/// </summary>
	public override void ReceiveMonsterAbnormalStateHitEvent(SEBMonsterAbnormalStateHitEventBody body)
	{
		base.ReceiveMonsterAbnormalStateHitEvent(body);
		
		m_nTotalDamage += body.hpDamage;
        Config.instance.SelectedPlayCharacter.GuildDungeonDamage = m_nTotalDamage;

		if (BossMaxHp == 0)
		{
			return;
		}

		int percent = m_nTotalDamage * 100 / BossMaxHp;
		_view.gameUI.UpdateDungeonDamage(percent);
	}

	/// <summary>
	/// An hp of -1 keeps the current hp: the exit event passes none, while the exit command reply
	/// passes the server's hp. Continent 0 loads Town and other ids load Region_ with two digits,
	/// so 7 gives Region_07.
	/// </summary>
	public void HandleGuildDungeonExit(int continentId, int hp = -1)
    {
        if(hp != -1)
        {
            Config.instance.SelectedPlayCharacter.Hp = hp;
            Config.instance.SelectedPlayCharacter.HpBar = hp;
        }

        string strNextScenePrefix = continentId == 0 ? "Town" : "Region_" + continentId.ToString("0#");

        _view.gameUI.StartCoroutine("LoadScene", strNextScenePrefix);
    }
}
