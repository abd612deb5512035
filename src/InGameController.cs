/*
 * Runs the in-game scene's network traffic and keeps the client's picture of who and what is
 * nearby. The constructor publishes itself as the shared instance, reads the local hero id from
 * Config, sets up height-map data, and fills two lookup tables: one mapping command codes to
 * operation handlers and one mapping event sub-codes to event handlers, each handler receiving
 * this controller. Outgoing messages are typed bodies serialized through SendGenericCommand or
 * SendGenericEvent. SendPlayerMovement also updates the local hero's stored position and, in
 * regions and towns, keeps hero and monster spawn lists and scene objects in step with a cull
 * distance. The data dictionaries hold every known hero or monster, while the object dictionaries
 * hold only those present in the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

using ClientCommon;
using System;

/// <summary>
/// 인게임씬의 통신을 컨트롤하는 컨트롤러
/// 인게임에서사용하는 몬스터, 플레이어 목록과  월드맵의 높이를 저장하고 있다.
/// </summary>
public partial class InGameController : ViewController
{
	/// <summary>
	/// Keyed by account hero id. SendPlayerMovement indexes this with PlayerId without checking
	/// first, so the local hero's entry must exist before any movement is sent.
	/// </summary>
	protected Dictionary<int, AccountHero> HeroDataManager = new Dictionary<int, AccountHero>();		//	AccountHeroId, PlayerData를 보관
	/// <summary>
	/// Scene objects for heroes, under the same keys as HeroDataManager. An entry here means the
	/// hero is spawned; SendPlayerMovement calls RemoveObject and drops the entry once the hero is
	/// out of range.
	/// </summary>
	protected Dictionary<int, CPlayerObject> HeroManager = new Dictionary<int, CPlayerObject>();
	/// <summary>
	/// Keyed by monster instance id; the stored Position of each entry is what SendPlayerMovement
	/// compares against the cull distance.
	/// </summary>
	protected Dictionary<long, Mob> MonsterDataManager = new Dictionary<long, Mob>();
	/// <summary>
	/// Spawned monster objects. Range checks on these use the object's transform position rather
	/// than the stored data position.
	/// </summary>
	protected Dictionary<long, CMonsterObject> MonsterManager = new Dictionary<long, CMonsterObject>();
    protected Dictionary<long, ItemObject> ItemManager = new Dictionary<long, ItemObject>();
    protected HashSet<long> AcquiredItemManager = new HashSet<long>();
    protected Queue<long> SetOwnerMonsterInstanceId = new Queue<long>();
	public Dictionary<int, GameObject> MonsterResManager = new Dictionary<int, GameObject>();
    protected Dictionary<int, string> ItemToastManager = new Dictionary<int, string>();
	/// <summary>
	/// Instance ids of monsters within cull distance. The Contains check before each Add keeps it
	/// free of duplicates, and ids leave it once they are beyond the removal threshold.
	/// </summary>
	public List<long> CreateMonsterList = new List<long>();
	/// <summary>
	/// Ids of heroes in range that have no scene object yet. An id is added only if it is not
	/// already listed and is not a key of DicAccountAsyn.
	/// </summary>
	public List<int> CreateHeroList = new List<int>();
	public List<long> OwnerTypeTargetMonsterList = new List<long>();
	public List<long> OwnerTypeControllerMonsterList = new List<long>();
	public List<long> OwnerTypeNoneMonsterList = new List<long>();
    protected Queue<long> SetTeleportMonsterInstanceId = new Queue<long>();
    /// <summary>
    /// Only its keys are read here: a hero id present as a key is never queued in CreateHeroList by
    /// SendPlayerMovement.
    /// </summary>
    public Dictionary<int, int> DicAccountAsyn = new Dictionary<int, int>();
    public List<int> m_listMonId = new List<int>();
		
	private int[] _heightInfo;
	private int m_fHeightMapWidth;
	private int m_fHeightMapHeight;
	private int m_fHeightMapZeroX;
	private int m_fHeightMapZeroY;
	private int m_fHeightMapZeroZ;

	/// <summary>
	/// Used as the Y of FlightAreaCenter.
	/// </summary>
	public float MaxHeight { get; private set; }

	public Vector3 FlightAreaCenter
	{
		get
		{
			// Centre of the height-map rectangle at MaxHeight, with width running along X and
			// height along Z. For example, zero X = -100 and width = 400 give x = -100 + 200 =
			// 100.
			return new Vector3(m_fHeightMapZeroX + m_fHeightMapWidth*0.5f, MaxHeight, m_fHeightMapZeroZ + m_fHeightMapHeight*0.5f);
		}
	}

	private InGame _view;
	private static InGameController _instance;
	/// <summary>
	/// Static accessor for the controller. The constructor overwrites it, so the most recently
	/// built controller wins, and the public setter lets other code replace it.
	/// </summary>
	public static InGameController Inst
	{
		get { return _instance; }
		set { _instance = value; }
	}	
	
	public int PlayerId { get; private set; }
	protected PlayerLocation _location;
	public PlayerLocation Location { get { return _location; } }

	public Dictionary<int, AccountHero> heroDataManager
	{
		get
		{
			return HeroDataManager;
		}
	}

	public Dictionary<long, Mob> monsterDataManager
	{
		get
		{
			return MonsterDataManager;
		}
	}

	public Dictionary<int, CPlayerObject> heroManager
	{
		get
		{
			return HeroManager;
		}
	}

	public Dictionary<long, CMonsterObject> monsterManager
	{
		get
		{
			return MonsterManager;
		}
	}

    public event UpdateMonsterCountEvent OnUpdateMonsterCount;
    public event PlayerKillUser OnPlayerKillUser;

    /// <summary>
    /// Order matters. The instance and view are set first, PlayerId and height data come next, then
    /// the handler tables are filled, and the minimap is initialized last once everything else is
    /// ready.
    /// </summary>
    public InGameController(View controlledView, byte subOperationCode = 1) 
		: base(controlledView, subOperationCode)
	{
		// Set before any handler is built, so Inst already returns this controller while the
		// constructor is still running.
		_instance = this;
		// A direct cast, so a controlled view that is not an InGame throws here.
		_view = (InGame)controlledView;   
		PlayerId = Config.instance.SelectedPlayCharacter.CharacterAccountId;
        
        InitializeHeightInfo();

		// Command codes are cast to short as table keys. Names such as TeleportSame and
		// StartTakeOff also appear in the event table below; the two tables are separate and do
		// not clash.
		OperationHandlers.Add((short)ClientCommandName.CounterAttackTraceTargetSetting, new CounterAttackTraceTargetSettingHandler(this));     
		OperationHandlers.Add((short)ClientCommandName.HeroLogin, new EnterTownHandler(this));
		OperationHandlers.Add((short)ClientCommandName.InstantRevival, new HeroInstantRevivalHandler(this));
		OperationHandlers.Add((short)ClientCommandName.DiaInstantRevival, new DiaInstantRevivalHandler(this));
		OperationHandlers.Add((short)ClientCommandName.RevivalStoneInstantRevival, new RevivalStoneInstantRevivalHandler(this));
		OperationHandlers.Add((short)ClientCommandName.HeroLogout, new LogOutHandler(this));
		OperationHandlers.Add((short)ClientCommandName.EnterPrevPlace, new EnterPrevPlaceHandler(this));
        OperationHandlers.Add((short)ClientCommandName.TeleportOther, new TeleportOtherHandler(this));
        OperationHandlers.Add((short)ClientCommandName.TeleportSame, new TeleportSameHandler(this));
        OperationHandlers.Add((short)ClientCommandName.RidePet, new RidePetHandler(this));
        OperationHandlers.Add((short)ClientCommandName.UnRidePet, new UnRidePetHandler(this));
        OperationHandlers.Add((short)ClientCommandName.StartTakeOffMotion, new StartTakeOffMotionHandler(this));
        OperationHandlers.Add((short)ClientCommandName.StartTakeOff, new StartTakeOffHandler(this));
        OperationHandlers.Add((short)ClientCommandName.CompleteTakeOff, new CompleteTakeOffHandler(this));
        OperationHandlers.Add((short)ClientCommandName.StartLanding, new StartLandingHandler(this));
        OperationHandlers.Add((short)ClientCommandName.CompleteLanding, new CompleteLandingHandler(this));
        OperationHandlers.Add((short)ClientCommandName.CursedDockRewardPick, new CursedDockRewardPickHandler(this));
        OperationHandlers.Add((short)ClientCommandName.ExpDungeonClearRewardPick, new ExpDungeonClearRewardPickHandler(this));
        OperationHandlers.Add((short)ClientCommandName.FallenCityRewardPick, new FallenCityRewardPickHandler(this));
        OperationHandlers.Add((short)ClientCommandName.StoryDungeonClearRewardPick, new StoryDungeonClearRewardPickHandler(this));
        OperationHandlers.Add((short)ClientCommandName.SkyDungeonClearRewardPick, new SkyDungeonClearRewardPickHandler(this));
        OperationHandlers.Add((short)ClientCommandName.CursedDockRewardPickAll, new CursedDockRewardPickAllHandler(this));
        OperationHandlers.Add((short)ClientCommandName.ExpDungeonClearRewardPickAll, new ExpDungeonClearRewardPickAllHandler(this));
        OperationHandlers.Add((short)ClientCommandName.FallenCityRewardPickAll, new FallenCityRewardPickAllHandler(this));
        OperationHandlers.Add((short)ClientCommandName.StoryDungeonClearRewardPickAll, new StoryDungeonClearRewardPickAllHandler(this));
        OperationHandlers.Add((short)ClientCommandName.SkyDungeonClearRewardPickAll, new SkyDungeonClearRewardPickAllHandler(this));
        OperationHandlers.Add((short)ClientCommandName.MonsterTeleport, new MonsterTeleportHandler(this));
        

        // Event sub-codes map to handlers for server pushes such as other heroes entering, monster
        // moves, hits, drops and flight state changes.
        EventSubCodeHandlers.Add((short)EventSubCode.OtherHeroEnter, new HeroEnterEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.OtherHeroExit, new HeroExitEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.HeroMove, new MovementEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.HeroBeginAttack, new HeroBeginAttackEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.MonsterMove, new MonsterMovementHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.MonsterOwnershipChange, new MonsterOwnershipChangeEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.MonsterBeginAttack, new MonsterBeginAttackEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.HeroBeginSkill, new HeroBeginSkillEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.OtherHeroEquipGear, new EquipRegionGearEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.OtherHeroUnequipGear, new UnequipRegionGearEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.MonsterAdd, new MonsterAddEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.HeroLevelChange, new HeroLevelChangeEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.DropObjectLifeEnd, new DropObjectLifeEndEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.DropObjectLooted, new DropObjectLootedEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.DropObjectAcquired, new DropObjectAcquiredEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.PartyMemberPlaceEnter, new PartyMemberPlaceEnterEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.PartyMemberPlaceExit, new PartyMemberPlaceExitEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.PartyMemberPositionChange, new PartyMemberPositionChangedEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.AchieveAcquisition, new AchieveAcquisitionEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.FameAcquisition, new FameAcquisitionEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.HeroAbnormalStateFinish, new HeroAbnormalStateFinishEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.MonsterAbnormalStateEnd, new MonsterAbnormalFinishEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.TraditionAcquisition, new TraditionAcquisitionEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.HeroAbnormalStateHit, new HeroAbnormalStateHitEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.MonsterAbnormalStateHit, new MonsterAbnormalStateHitEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.InstantRevival, new InstanteRevivalEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.TeleportSame, new TeleportSameEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.HeroInterestAreaEnter, new HeroInterestAreaEnterEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.HeroInterestAreaExit, new HeroInterestAreaExitEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.InterestTargetChange, new InterestTargetChangeEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.HeroHit, new HeroHitEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.HeroReflectionDamageHit, new HeroReflectionDamageHitEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.HeroHPRestoration, new HeroHPRestorationEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.ExpAcquisition, new ExpAcquisitionEventHandler(this)); 
        EventSubCodeHandlers.Add((short)EventSubCode.MonsterInterestAreaEnter, new MonsterInterestAreaEnterHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.MonsterInterestAreaExit, new MonsterInterestAreaExitHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.MonsterHit, new MonsterHitEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.MonsterReflectionDamageHit, new MonsterReflectionDamageHitEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.MonsterHPRestoration, new MonsterHPRestorationEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.MonsterKill, new MonsterKillEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.PartyMemberMonsterKill, new PartyMemberMonsterKillEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.MonsterDrop, new MonsterDropEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.RidePet, new RidePetEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.UnRidePet, new UnRidePetEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.EndFly, new EndFlyEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.MyEndFly, new MyEndFlyEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.ConsumeMountFP, new ConsumeMountFPEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.StartTakeOff, new StartTakeOffEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.CompleteTakeOff, new CompleteTakeOffEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.StartLanding, new StartLandingEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.CompleteLanding, new CompleteLandingEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.StartTakeOffAction, new StartTakeOffMotionEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.HeroTakeOffMotionCanceled, new HeroTakeOffMotionCanceledEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.HeroMountTierChange, new HeroMountTierChangeEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.MonsterBeginCast, new MonsterBeginCastEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.PKPointChange, new PKPointChangeEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.EnemyAdd, new EnemyAddEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.HeroSkillDegreeChanged, new HeroSkillDegreeChangedHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.ArenaWinnerChange, new ArenaWinnerChangeEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.GuildBattlefieldWinnerChange, new GuildBattlefieldWinnerChangeEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.HeroGearEnchantLevelChanged, new HeroGearEnchantLevelChangedEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.BossAnnihilationFinished, new BossAnnihilationFinishedHandler(this));   
        EventSubCodeHandlers.Add((short)EventSubCode.MonsterTeleport, new MonsterTeleportEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.CostumeChanged, new CostumeChangedEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.CharacterAdvance, new HeroAdvanceEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.TournamentArenaWinnerChange, new TournamentArenaWinnerChangeEventHandler(this));

        // Runs after every handler is registered, as the final step of construction.
        _view.gameUI.InitializeMinimap();

    }

    private int m_lastWarnedFPPercent;


    /// <summary>
    /// Wraps a typed body into a GenericCommand request. The account id is always sent as a long
    /// zero, the command name travels as a short sub-code, and the body is raw-serialized.
    /// Reliability and encryption flags pass straight through to SendOperation.
    /// </summary>
    public void SendGenericCommand(ClientCommon.Body body, ClientCommon.ClientCommandName Name, bool bReliable = true, bool bEncrypt = false)
    {
        Dictionary<byte, object> parameter = new Dictionary<byte, object>()
		{
			{ (byte)ParameterCode.AccountId, (long)0},
			{ (byte)ParameterCode.OperationSubCode, (short)Name},
			{ (byte)ParameterCode.Body, ClientCommon.Body.SerializeRaw(body)}
		};

        OperationRequest request = new OperationRequest()
        {
            OperationCode = (byte)OperationCode.GenericCommand,
            Parameters = parameter,
        };

        SendOperation(request, bReliable, 0, bEncrypt);
    }

    /// <summary>
    /// Same wrapping as SendGenericCommand but under the ClientEvent operation code. It uses raw
    /// byte keys 0 and 1 for the name and body and sends no account id.
    /// </summary>
    public void SendGenericEvent(ClientCommon.Body body, ClientCommon.ClientEventName Name, bool bReliable = true, bool bEncrypt = false)
    {
        Dictionary<byte, object> parameter = new Dictionary<byte, object>()
		{
			{ (byte)0, (short)Name},
			{ (byte)1, ClientCommon.Body.SerializeRaw(body)}
		};

        OperationRequest request = new OperationRequest()
        {
            OperationCode = (byte)OperationCode.ClientEvent,
            Parameters = parameter,
        };

        SendOperation(request, bReliable, 0, bEncrypt);
    }
//---------------------------------------------------------------------------------------------------
//ClientEvent부분

	public void SendPlayerMovement(int nAccountHeroId, Vector3 position, float rotationy, bool bSend = true)
	{
		if(bSend)
		{
			ClientCommon.ClientEventBody.CEBHeroMoveEventBody Body = new ClientCommon.ClientEventBody.CEBHeroMoveEventBody();
			Body.accountHeroId = nAccountHeroId;
			Body.position = new ClientCommon.PacketData.PDVector3(position.x, position.y, position.z);
			Body.rotationY = rotationy;
			SendGenericEvent(Body, ClientCommon.ClientEventName.OnClientHeroMove, true, false);
		}

		// The stored position and rotation on the hero object are updated only when the local
		// player object exists.
		CPlayerObject player = FindPlayer();
		if(player!=null)
		{
			player.AccountHeroData.Position = position;
			player.AccountHeroData.RotationY = rotationy;
		}

		// Throws KeyNotFoundException if the local hero has no data entry.
		HeroDataManager[PlayerId].UpdatePosition(position);

		// Culling runs only when the selected character's dungeon info says Region or Town; any
		// other location keeps every spawned object.
		if(Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Region || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Town)
		{
			var cullDistance = _view.GetCullDistance(2);
			// Comparisons use squared distances, so no square roots are taken. Adding needs sqr <
			// tsqr, while removing needs sqr > tsqr + 5, a margin in squared units. Anything in
			// between is left as it is, which stops objects flickering at the edge. For example, a
			// cull distance of 30 gives tsqr = 900: a hero at about 30.05 units (sqr ≈ 903) stays
			// as it is, and one at 31 units (sqr = 961) is removed.
			var tsqr = Mathf.Pow(cullDistance, 2);
			foreach(var item in HeroDataManager)
			{
				// The local hero is never culled or queued.
				if(item.Key == PlayerId)
					continue;

				// Distance is measured on the XZ plane only, so height differences such as flight
				// never cull a hero. The reference is the local player's transform, or the
				// position passed in when the local player is not found.
				Vector3 origin = player != null ? player.transform.position : position;
				Vector3 p1 = new Vector3(origin.x, 0,origin.z);
				Vector3 p2 = new Vector3(item.Value.Position.x, 0,item.Value.Position.z);

				float sqr = Vector3.SqrMagnitude(p1 - p2);

				// A hero with no scene object is only queued; creation is not done here.
				if(!HeroManager.ContainsKey(item.Key))
				{
					
					if(sqr < tsqr && !CreateHeroList.Contains(item.Key) && !DicAccountAsyn.ContainsKey(item.Key))
					{
						CreateHeroList.Add(item.Key);
					}
				}
				else if(sqr > tsqr + 5)
				{
					// The scene object is removed first, then its dictionary entry. The data entry
					// in HeroDataManager is kept, so the hero can be queued again when it comes
					// back in range.
					HeroManager[item.Key].RemoveObject();
					HeroManager.Remove(item.Key);
				}

				// Also prunes heroes queued earlier that have since moved beyond the threshold, so
				// they are never created.
				if(CreateHeroList.Contains(item.Key))
				{
					if(sqr > tsqr + 5)
					{
						CreateHeroList.Remove(item.Key);
					}
				}
			}
            
            List<ContinentMonster> monsters = Config.instance.ContinentList.Find(a => a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId).ContinentMonsterList;

            var monsterEnumer = MonsterDataManager.GetEnumerator();
            if(MonsterDataManager != null && MonsterDataManager.Count != 0)
            {
                // Unlike the hero check, this measures full 3D distance from the position
                // argument, not from the player's transform, so height differences count here.
                while (monsterEnumer.MoveNext())
                {
                    var monster = monsterEnumer.Current;

                    // For example, with tsqr = 900, a monster at squared distance 400 that is not
                    // yet listed is added. At 950 it is removed if listed, and at 902 an unlisted
                    // monster is neither added nor removed.
                    if(Vector3.SqrMagnitude(position - monster.Value.Position) < tsqr && !CreateMonsterList.Contains(monster.Value.InstanceId))
                    {
                        CreateMonsterList.Add(monster.Value.InstanceId);
                    }
                    else if(Vector3.SqrMagnitude(position - monster.Value.Position) > tsqr + 5 && CreateMonsterList.Contains(monster.Value.InstanceId))
                    {
                        CreateMonsterList.Remove(monster.Value.InstanceId);
                    }
                }
            }


			// Keys are collected first and removed after the loop, so MonsterManager is not
			// changed while it is being enumerated, which Dictionary does not allow.
			var monsterManagerEnumer = MonsterManager.GetEnumerator();
            List<long> RemoveList = new List<long>();

            if (MonsterManager != null && MonsterManager.Count != 0)
            {
                while (monsterManagerEnumer.MoveNext())
                {
                    var monsterManager = monsterManagerEnumer.Current;

                    // The threshold here is plain tsqr with no +5 margin, measured to the spawned
                    // object's transform.
                    if (Vector3.SqrMagnitude(position - monsterManager.Value.transform.position) > tsqr)
                    {
                        RemoveList.Add(monsterManager.Key);
                    }
                }
            }

            for (int i = 0; i < RemoveList.Count; i++)
            {
                RemoveMonsterInScene(RemoveList[i]);
            }

		}
	}

    /// <summary>
    /// Sends the attacker, attack motion number, position and facing as an OnClientHeroBeginAttack
    /// event, always reliable and unencrypted.
    /// </summary>
    public void SendPlayerBeginAttackEvent(int nAttackerId, int nAttackNo, Vector3 position, float fRotationY)
	{
		ClientCommon.ClientEventBody.CEBHeroBeginAttackEventBody Body = new ClientCommon.ClientEventBody.CEBHeroBeginAttackEventBody();
        Body.attackerId = nAttackerId;
        Body.position = new ClientCommon.PacketData.PDVector3(position.x, position.y, position.z);
        Body.attackMotionNo = nAttackNo;
        Body.rotationY = fRotationY;

		SendGenericEvent(Body, ClientCommon.ClientEventName.OnClientHeroBeginAttack, true, false);

	}

    /// <summary>
    /// FindPlayer must return the local player here, because its auto-attack flag is read without a
    /// null check. When nDv is 1 the id is narrowed to int and sent as a hero target; any other
    /// value sends it as a monster instance id. Only one of the two target fields is set.
    /// </summary>
    public void SendPlayerAttackHitEvent(int nAttackerId, long lnMonsterInstanceId, int nDv)
    {
        ClientCommon.ClientEventBody.CEBHeroAttackHitEventBody Body = new ClientCommon.ClientEventBody.CEBHeroAttackHitEventBody();
        if(FindPlayer().playerControl.m_bAutoAttack)
        {
            Body.isAutoBattle = true;
        }
        else
        {
            Body.isAutoBattle = false;
        }
        Body.attackerId = nAttackerId;
        if (nDv == 1)
        {
            Body.accountHeroId = (int)lnMonsterInstanceId;
        }
        else
            Body.monsterInstanceId = lnMonsterInstanceId;

        SendGenericEvent(Body, ClientCommon.ClientEventName.OnClientHeroAttackHit, true, false);
    }

    public void SendPlayerBeginCastEvent(int nAttackerId, int nAttackNo, float fRotationY, Vector3 position, Vector3 targetPosition)
    {
        // For skill numbers divisible by 5 and for 102, 202 and 302, the target position is
        // replaced by the caster's own position. For example, 10 and 202 send the hero position
        // twice, while 12 keeps the target passed in.
        if(nAttackNo % 5 == 0 || nAttackNo == 102 || nAttackNo == 202|| nAttackNo == 302)
        {
            targetPosition = position;
        }

        ClientCommon.ClientEventBody.CEBHeroBeginCastEventBody Body = new ClientCommon.ClientEventBody.CEBHeroBeginCastEventBody();
        Body.attackerId = nAttackerId;
        Body.skillId = nAttackNo;
        Body.heroRotationY = fRotationY;
        Body.heroPosition = new ClientCommon.PacketData.PDVector3(position.x, position.y, position.z);
        Body.targetPosition = new ClientCommon.PacketData.PDVector3(targetPosition.x, targetPosition.y, targetPosition.z);

        SendGenericEvent(Body, ClientCommon.ClientEventName.OnClientHeroBeginCast, true, false);

    }

    /// <summary>
    /// The auto-battle flag comes from the local player's auto-skill setting rather than its
    /// auto-attack setting, so FindPlayer must return non-null here as well.
    /// </summary>
    public void SendPlayerBeginSkillEvent(int nAttackerId, int nSkillId)
    {
        ClientCommon.ClientEventBody.CEBHeroBeginSkillEventBody Body = new ClientCommon.ClientEventBody.CEBHeroBeginSkillEventBody();
        if (FindPlayer().playerControl.m_bAutoSkill)
        {
            Body.isAutoBattle = true;
        }
        else
        {
            Body.isAutoBattle = false;
        }

        Body.attackerId = nAttackerId;
        Body.skillId = nSkillId;

        SendGenericEvent(Body, ClientCommon.ClientEventName.OnClientHeroBeginSkill, true, false);
    }

}
