/*
 * Drives one hero character in the scene, either the local player, set up through SetPlayer, or
 * another user, set up through InitUser. It keeps the hero's HUD, effects, sounds, pet, flying
 * mount, collector gear and movement speed in line with hero data and server events. Server hit
 * results are queued in public fields and lists, then applied when the attack or skill event
 * handlers or the projectile coroutines run, so damage lands with the animation. Abnormal states
 * turn into buffs, slows and timed crowd control. Most branches read
 * Config.instance.SelectedPlayCharacter for the local player and the stored AccountHero for
 * others.
 */
using ClientCommon;
using DG.Tweening;
using RTLService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityDebug = UnityEngine.Debug;

/// <summary>
/// There is one instance per hero in the scene. m_bPlayer separates the local player from other
/// users, and it decides whether speed, HP, buffs and riding state are read from and written to the
/// global selected character or to this object's own AccountHero.
/// </summary>
public class CPlayerObject : CObject, IAnimationEffectEventControl, IAnimationEventControl
{
	public delegate void MoveSpeedChangedDelegate(float moveSpeed);
    public delegate void FlightSequenceDelegate(bool bFlying);
    public delegate void CollectDelegate(bool bCollecting);
    /// <summary>
    /// Raised by RefreshMoveSpeed with the agent speed that results, which is 0 when there is no
    /// NavMeshAgent.
    /// </summary>
    public event MoveSpeedChangedDelegate OnChangedMoveSpeed;
    /// <summary>
    /// Raised when a take-off or landing starts and when it ends, whether instant or animated.
    /// Awake subscribes handlers that keep IsInFlyingLiftSequence true between the two events.
    /// </summary>
    public event FlightSequenceDelegate OnStartFlyingLiftSequence;
    public event FlightSequenceDelegate OnEndFlyingLiftSequence;
    /// <summary>
    /// Raised on every assignment to IsCollecting, even when the animator bool already holds that
    /// value.
    /// </summary>
    public event CollectDelegate OnChangeCollectState;

    /// <summary>
    /// Set from the parent hero id. Through CharacterId it builds effect bundle names, sound names
    /// and animator resource paths, and in PlayWeaponEnchantEffect it picks the weapon branch by
    /// comparing against 1, 2 and 3.
    /// </summary>
    private int m_nCharId;
	/// <summary>
	/// Weapon index used inside attack effect and sound asset names, for example
	/// "effect_3_attack01_cast" when it is 3.
	/// </summary>
	private int m_nWeaponIdx;
	public int Id { get; set; }
    /// <summary>
    /// True only after SetPlayer has run; InitUser leaves it false, so other users take the
    /// remote-branch behaviour throughout the class.
    /// </summary>
    private bool m_bPlayer;
	/// <summary>
	/// True while a type-4 control abnormal state is active. ResetCC clears it after the state's
	/// duration, and the Dead setter clears it on death.
	/// </summary>
	protected bool m_bCC;
	public bool bCC { get { return m_bCC; } }    
    public bool IsInFlyingLiftSequence { get; private set; }
    
    private Transform m_trnfSkinCharacter;
    private Transform m_trnfSkin;
    private PlayerControl m_playerControl;
    private AccountHero m_accountHero;
    private Transform m_trnfHUD;
    /// <summary>
    /// Single slot for the current debuff effect. Each new debuff returns the previous one to the
    /// pool before replacing it, so at most one debuff visual is shown.
    /// </summary>
    protected Transform m_trnfDebuffEffect = null;
    /// <summary>
    /// Long-lived effects started by PlayDurationEffect, keyed by effect name. A name already
    /// present blocks a second start, and stopping pushes the effect back to the pool and removes
    /// the key.
    /// </summary>
    protected Dictionary<string, Transform> m_trnfDurationEffect = new Dictionary<string, Transform>();
    protected Transform m_trnfHitEffect = null;
    protected Transform m_trnfCollectEffect = null;
    protected Transform m_trnfFlyCastingEffect;
    private Transform m_trnfMiddleFX;
    protected Transform m_trnfRevivalEffect;
    /// <summary>
    /// World position captured at the moment the hero is marked dead, used later to place the first
    /// revival effect.
    /// </summary>
    private Vector3 m_vcRivivePosition;
	private RectTransform m_rtrnfHUD;
	private HeroSkill m_skillSummon;
    private Vector3 m_vcTargetPosition;
    private bool m_bPredictableTarget = true;

    private GameUI m_gameUI = null;
    private CPetObject m_petObject;
    private CVehicleObject m_vehicleObject;
    private CCollectorObject m_collectObject;
    private RuntimeAnimatorController m_originalAnimatorController;

    private SwitchEquipment m_switchEquipment = null;

    private Avatar m_avatar = null;
    
    private int m_nKnockBackCount;
    private int m_nSkillCount;

    /// <summary>
    /// Buff flags written only by UseBuffSkill and ResetBuffSkill. Each one maps to a type number
    /// passed to UseBuffSkill: 2, 9, 11, 13, 14 and 15 in declaration order.
    /// </summary>
    public bool m_bAttackBuff;
    public bool m_bDefenceBuff;
    public bool m_bCriticalBuff;
    public bool m_bAttackBuff2;
    public bool m_bCriticalBuff2;
    public bool m_bRecoveryIncreaseBuff;

    /// <summary>
    /// Handle of the running ResetCC coroutine, kept so that a new control state or RemoveObject
    /// can stop the pending reset.
    /// </summary>
    private Coroutine resetCCCoroutine;
    /// <summary>
    /// Seconds ResetCC waits before ending control, copied from the abnormal state's Duration.
    /// </summary>
    private float m_flCC;
    /// <summary>
    /// Skill aura effects from SkillDurationEffectEvent. The first sits on the buff anchor; the
    /// second is used only by skill 302 on the right-hand weapon box.
    /// </summary>
    private Transform m_trnfDurationEffect1;
    private Transform m_trnfDurationEffect2;
    /// <summary>
    /// Last known HP for SyncHP; 0 means no value is stored and SyncHP then does nothing.
    /// </summary>
    public int m_nLastHP;
    private Transform BuffEffectPosition;

    /// <summary>
    /// Names of the last enchant effects built for the weapon slot and the shield slot, so the next
    /// PlayWeaponEnchantEffect call can stop them before starting a new one.
    /// </summary>
    private string m_strPrevWeaponName = string.Empty;
    private string m_strPrevShieldName = string.Empty;
    /// <summary>
    /// Local scale captured in Awake. ChangeScale multiplies this base rather than the current
    /// scale, so repeated calls do not compound.
    /// </summary>
    private Vector3 m_vecOriginScale = Vector3.one;

    public int ContinuousKillCount { get; set; }
    public int WeaponIndex { get { return m_nWeaponIdx; } set { m_nWeaponIdx = value; } }
    public int CharacterId { get { return m_nCharId; } }
    public AccountHero AccountHeroData { get { return m_accountHero; } }    
    public HeroSkill SummonSkill { get { return m_skillSummon; } set { m_skillSummon = value; } }
    public PlayerControl playerControl { get { return m_playerControl; } }
	public Vector3 TargetPosition { get { return m_vcTargetPosition; } }    
    public bool PredictableTarget { get { return m_bPredictableTarget; } set { m_bPredictableTarget = value; } }

    /// <summary>
    /// Wraps the NavMeshAgent speed. Reads give 0 and writes are ignored when no agent has been
    /// found yet.
    /// </summary>
    public float NavAgentMoveSpeed
    {
        get
        {
            if (m_nav == null)
            {
                return 0f;
            }
            return m_nav.speed;
        }
        set
        {
            if (m_nav != null)
            {
                m_nav.speed = value;
            }
        }
    }

	/// <summary>
	/// Marking the hero dead records its current position for the revival effect and drops any
	/// crowd-control flag, so a revived hero starts uncontrolled.
	/// </summary>
	public bool Dead
	{
        get { return m_bDead; }
		set
		{
			m_bDead = value;

			if (m_bDead)
			{
				m_vcRivivePosition = transform.position;
				m_bCC = false;
			}
		}
    }

    /// <summary>
    /// Server hit bodies for skills, queued until SkillEvent or SkillProjectileCoroutine matches
    /// them by skill id and applies or hides them. The second list holds hero-on-hero hits.
    /// </summary>
    public List<ClientCommon.ServerEventBody.SEBMonsterHitEventBody> SkillReceivedBodyList = new List<ClientCommon.ServerEventBody.SEBMonsterHitEventBody>();
    public List<ClientCommon.ServerEventBody.SEBHeroHitEventBody> SkillReceivedPlayerBodyList = new List<ClientCommon.ServerEventBody.SEBHeroHitEventBody>();

    /// <summary>
    /// Attacker data from the last hit. SendCounterAttackTargetSetting sends m_nAttackerId, and the
    /// skill projectile miss branch finds the attacker's GameObject by that id.
    /// </summary>
    public bool m_bIsAttackByHero;
	public int m_nAttackerId = 0;
	public int SkillId = 0;
    /// <summary>
    /// Single pending normal-attack hit bodies. AttackEvent or AttackProjectileCoroutine applies
    /// each one once and then sets it to null.
    /// </summary>
    public ClientCommon.ServerEventBody.SEBMonsterHitEventBody AttackReceiveBody; 
    public ClientCommon.ServerEventBody.SEBHeroHitEventBody AttackReceiveHeroHitBody;

    public int SkillInstanceId = 0;
    /// <summary>
    /// Decremented by one, never below 0, each time a skill projectile coroutine starts.
    /// </summary>
    public int SkillCount = 0;

    public int SkillReceiveCount = 0;

    public int MountTierId = 0;

    public bool IsDigging
    {
        // Reflects the animator's "dig" bool; false before an animator is cached.
        get { if (m_ani == null) { return false; } return m_ani.GetBool("dig"); }
    }

    public bool IsCollecting
    {
        get
        {
            if (m_ani == null)
            {
                return false;
            }
            return m_ani.GetBool("collect");
        }
        set
        {
            // The effect and animator bool change only when the current "collect" bool differs
            // from the new value, so repeated assignments do not start or stop "Collector_cast01"
            // twice.
            if (m_ani.GetBool("collect") == !value)
            {
                PlayDurationEffect("Collector_cast01", transform, value);
                m_ani.SetBool("collect", value);
            }

            if (OnChangeCollectState != null)
            {
                OnChangeCollectState(value);
            }
        }
    }

    /// <summary>
    /// True when this hero's account id equals the winner id stored on the local selected
    /// character; the HUD uses it to show arena titles.
    /// </summary>
    public bool IsArenaWinner { get { return this.m_accountHero.AccountHeroId == Config.instance.SelectedPlayCharacter.ArenaWinnerId; } }
    public bool IsTournamentArenaWinner { get { return this.m_accountHero.AccountHeroId == Config.instance.SelectedPlayCharacter.TournamentArenaWinnerId; } }

    public Transform SkinCharacter { get { return m_trnfSkinCharacter; } }
    public Transform SkinTransform { get { return m_trnfSkin; } }

    /// <summary>
    /// Caches the Skin, Character and pelvis middle-FX transforms by fixed hierarchy paths, so the
    /// prefab must contain them or these Find calls return null. It also finds the agent, hooks the
    /// flight events that maintain IsInFlyingLiftSequence, and stores the original scale.
    /// </summary>
    void Awake()
    {
        m_trnfSkin = transform.Find("Skin");
        m_trnfSkinCharacter = m_trnfSkin.Find("Character");
        m_trnfMiddleFX = m_trnfSkinCharacter.Find("Bip01/Bip01 Pelvis/pos_middleFX");
        m_switchEquipment = GetComponent<SwitchEquipment>();
        m_nav = GetComponent<NavMeshAgent>();

        this.OnStartFlyingLiftSequence += (bool bFlying) =>
        {
            this.IsInFlyingLiftSequence = true;
        };
        this.OnEndFlyingLiftSequence += (bool bFlying) =>
        {
            this.IsInFlyingLiftSequence = false;
        };
        this.m_vecOriginScale = this.transform.localScale;
    }

    /// <summary>
    /// Returns the debuff effect to the in-game pool, moves the hit effect back under the pool
    /// container, and kills any pet, so pooled objects are not destroyed along with this hero.
    /// </summary>
    void OnDestroy()
    {
        if (m_trnfDebuffEffect != null)
        {
            InGame inGame = (InGame)InGameController.Inst.ControlledView;
            inGame.PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
            m_trnfDebuffEffect = null;
        }

        if (this.m_trnfHitEffect != null)
        {
            m_trnfHitEffect.SetParent(ResourceContainer.Instance.GameObjectPoolManager.containerTransform);
            m_trnfHitEffect = null;
        }

        if (m_petObject != null)
        {
            RemovePet();
        }
    }

    /// <summary>
    /// Records the animator controller and avatar once the base class has started.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        m_originalAnimatorController = m_ani.runtimeAnimatorController;
        m_avatar = m_ani.avatar;
    }

    /// <summary>
    /// Sends the id of the hero that last attacked this one as the counter-attack trace target.
    /// </summary>
    public void SendCounterAttackTargetSetting()
    {
        Debug.Log("SendCounterAttackTargetSetting");
        InGameController.Inst.SendCounterAttackTraceTargetSetting(m_nAttackerId);
    }

    /// <summary>
    /// Runs about one frame after SetPlayer or InitUser. In a region it applies the current flying
    /// state without animation, then creates or removes the participating pet.
    /// </summary>
    public void DelayedInitialize()
    {
        if (InGameController.Inst.Location == PlayerLocation.Region)
        {
            this.UpdateFlying();
        }

        UpdateParticipatePet();
    }

    /// <summary>
    /// Initializes this object as the local player. It copies flying and riding flags into the
    /// global selected character and sets m_bPlayer. When both flags are set, riding speed wins,
    /// because it is assigned last.
    /// </summary>
    public void SetPlayer(AccountHero hero)
    {                
        m_accountHero = hero;
        if (hero.IsFlying)
            NavAgentMoveSpeed = Config.instance.SelectedPlayCharacter.FlightMoveSpeed;
        if (hero.IsRiding)
            NavAgentMoveSpeed = Config.instance.SelectedPlayCharacter.RidePetMoveSpeed;
        Config.instance.SelectedPlayCharacter.IsFlying = hero.IsFlying;
        Config.instance.SelectedPlayCharacter.IsRiding = hero.IsRiding;

        m_playerControl = GetComponent<PlayerControl>();

        // The character id comes from the selected character's parent hero id rather than from the
        // hero passed in.
        m_nCharId = m_nCharId = Config.instance.SelectedPlayCharacter.ParentHeroId;
        m_bPlayer = true;

        // In the Gouthan mine the hero switches to the collector animator, hides weapon enchant
        // effects and gets a collector object loaded from Resources under "Collector/<parent hero
        // id>", attached under Skin/Character.
        if (InGameController.Inst.Location == PlayerLocation.GouthanMine)
        {
            SetCollectAnimator();
            m_switchEquipment.SetActiveWeaponEnchantEffect(false);
            
            Transform t = Resources.Load<Transform>("Collector/" + Config.instance.GetParentHeroId(hero.HeroId));
            t = (Transform)Instantiate(t, transform.position, transform.rotation);
            t.SetParent(transform.Find("Skin/Character"));
            m_collectObject = t.GetComponent<CCollectorObject>();
            m_collectObject.SetOwner(this);
        }

        ContinuousKillCount = 0;
        // Invoke calls by method name after a delay of one frame's deltaTime, so flight and pet
        // setup run after Start has cached the animator.
        Invoke("DelayedInitialize", Time.deltaTime);
    }

    /// <summary>
    /// Initializes this object as another user's hero: it creates or refreshes the HUD from the
    /// hero data and takes speed from the hero's TotalMoveSpeed, while m_bPlayer stays false.
    /// </summary>
    public void InitUser(AccountHero hero)
    {
        m_accountHero = hero;

        print(":: User "+ hero.AccountHeroId +" :: MoveSpeed : " + hero.MoveSpeed);
        m_nCharId = Config.instance.GetParentHeroId(m_accountHero.HeroId);

		SetHUD(m_accountHero.ColoredName,
            m_accountHero.FameId,
            m_accountHero.FameTitle, 
            m_accountHero.Tradition,
            m_accountHero.GuildName,
			m_accountHero.AchieveId,
			m_accountHero.AchieveTitle);

        // The agent is fetched again here in case InitUser runs before Awake has cached it.
        if (m_nav == null)
        {
            m_nav = GetComponent<NavMeshAgent>();
        }

        this.NavAgentMoveSpeed = m_accountHero.TotalMoveSpeed;

        if (InGameController.Inst.Location == PlayerLocation.GouthanMine)
        {
            SetCollectAnimator();

            m_switchEquipment.SetActiveWeaponEnchantEffect(false);

            Transform t = Resources.Load<Transform>("Collector/" + Config.instance.GetParentHeroId(hero.HeroId));
            t = (Transform)Instantiate(t, transform.position, transform.rotation);
            t.SetParent(transform.Find("Skin/Character"));
            m_collectObject = t.GetComponent<CCollectorObject>();
            m_collectObject.SetOwner(this);
        }

        ContinuousKillCount = 0;

        Invoke("DelayedInitialize", Time.deltaTime);
    }

    /// <summary>
    /// Forwards the target HP update to PlayerControl, which only SetPlayer assigns.
    /// </summary>
    public void UpdateTargetHp(bool bIsDie, int nHp, long lnInstanceId)
    {
        m_playerControl.UpdateTargetHpBar(bIsDie, nHp, lnInstanceId);
    }

	/// <summary>
	/// Creates this hero's HUD once through GameUI, keyed by Id, and fills it. For Arabic the guild
	/// name goes through the RTL converter first. The cached RectTransform drives LateUpdate and
	/// the auto-mode toggles, so SetHUD must run before them.
	/// </summary>
	public void SetHUD(string sName, int nFameId, string sFameTitle, int nTradition, string sGuildNm, int nAchieveId, string sAchieveTitle, int nBuffId = 0)
	{
        int cnt = SceneManager.GetActiveScene().name.Split('_').Length;

        if (m_gameUI == null)
		    m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
		
		if (m_trnfHUD == null)		    
			m_trnfHUD = m_gameUI.CreateHUD(Id);

        HUDControl control = m_trnfHUD.GetComponent<HUDControl>();

        if (Config.instance.Language == "ar")
        {
            control.SetHUD(sName, nFameId, sFameTitle, nTradition, RTLService.RTL.Convert(sGuildNm, RTLService.RTL.NumberFormat.Arabic), nAchieveId, sAchieveTitle, m_accountHero.IsGM, IsArenaWinner, IsTournamentArenaWinner, nBuffId);
        }
        else
        {
            control.SetHUD(sName, nFameId, sFameTitle, nTradition, sGuildNm, nAchieveId, sAchieveTitle, m_accountHero.IsGM, IsArenaWinner, IsTournamentArenaWinner, nBuffId);
        }
        m_rtrnfHUD = m_trnfHUD.GetComponent<RectTransform>();        
	}

    /// <summary>
    /// Shows the auto-run marker and hides the auto-battle marker; the two auto toggles below
    /// follow the same child names.
    /// </summary>
    public void SetHUDAutoMove()
    {
        m_rtrnfHUD.Find("AutoRun").gameObject.SetActive(true);
        m_rtrnfHUD.Find("AutoBattle").gameObject.SetActive(false);
    }

    public void SetHUDAutoBattle()
    {
        m_rtrnfHUD.Find("AutoRun").gameObject.SetActive(false);
        m_rtrnfHUD.Find("AutoBattle").gameObject.SetActive(true);
    }

    public void SetHUDStopAuto()
    {
        m_rtrnfHUD.Find("AutoRun").gameObject.SetActive(false);
        m_rtrnfHUD.Find("AutoBattle").gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshes the HUD from the stored hero data. Unlike SetHUD it passes no buff id, so the
    /// default applies.
    /// </summary>
    public void UpdateHud()
    {
        HUDControl control = m_trnfHUD.GetComponent<HUDControl>();
        if (Config.instance.Language == "ar")
        {
            control.SetHUD(m_accountHero.ColoredName, m_accountHero.FameId, m_accountHero.FameTitle, m_accountHero.Tradition, RTLService.RTL.Convert(m_accountHero.GuildName, RTLService.RTL.NumberFormat.Arabic), m_accountHero.AchieveId, m_accountHero.AchieveTitle, m_accountHero.IsGM, IsArenaWinner, IsTournamentArenaWinner);
        }
        else
        {
            control.SetHUD(m_accountHero.ColoredName, m_accountHero.FameId, m_accountHero.FameTitle, m_accountHero.Tradition, m_accountHero.GuildName, m_accountHero.AchieveId, m_accountHero.AchieveTitle, m_accountHero.IsGM, IsArenaWinner, IsTournamentArenaWinner);
        }        
    }

    /// <summary>
    /// Same as UpdateHud, but with the given display name instead of the hero's colored name.
    /// </summary>
    public void UpdateHudName(string sName)
    {
        HUDControl control = m_trnfHUD.GetComponent<HUDControl>();
        if (Config.instance.Language == "ar")
        {
            control.SetHUD(sName, m_accountHero.FameId, m_accountHero.FameTitle, m_accountHero.Tradition, RTLService.RTL.Convert(m_accountHero.GuildName, RTLService.RTL.NumberFormat.Arabic), m_accountHero.AchieveId, m_accountHero.AchieveTitle, m_accountHero.IsGM, IsArenaWinner, IsTournamentArenaWinner);
        }
        else
        {
            control.SetHUD(sName, m_accountHero.FameId, m_accountHero.FameTitle, m_accountHero.Tradition, m_accountHero.GuildName, m_accountHero.AchieveId, m_accountHero.AchieveTitle, m_accountHero.IsGM, IsArenaWinner, IsTournamentArenaWinner);
        }
    }

	/// <summary>
	/// Applies a new level and refills both HP and the HP bar to the new maximum.
	/// </summary>
	public void LevelChange(int nLevel, int nMaxHp)
	{
        m_accountHero.Level = nLevel;
        m_accountHero.MaxHp = nMaxHp;
        m_accountHero.Hp = nMaxHp;
        m_accountHero.HpBar = nMaxHp;
    }

	/// <summary>
	/// The level-up sound plays only for the local player and not while the loading screen is up;
	/// the effect plays for every hero.
	/// </summary>
	public void PlayLevelUpEffect()
	{
        PlayCompleteEffect("mflyff_levelUP");

        if (m_bPlayer && !m_gameUI.LoadingCtrl.IsLoadingActiveSelf)
        {
            SoundController.Instance.PlayPlayerSound("sound_p_levelup", 0.5f);
        }
    }

    public void PlayFlyCastingEffect(bool isPlay = true)
    {
        PlayDurationEffect("Fly_cast01", transform, isPlay);
    }

    public void PlayFlyCastingCompleteEffect()
    {
        PlayCompleteEffect("Fly_cast02");
    }

    /// <summary>
    /// Attaches the upper-body effect to the spine FX bone so it follows the animation.
    /// </summary>
    public void PlayUpperEffect()
	{
        Transform trnfParent = m_trnfSkinCharacter.Find("Bip01/Bip01 Pelvis/Bip01 Spine/pos_fx1");
        PlayDurationEffect("mflyff_UpperFX", trnfParent, true, true);
    }

	/// <summary>
	/// Starts the enchant glow for an equipped weapon (slot 6) or shield (slot 7). It returns the
	/// effect transform, or null when the level is too low or no effect was stored.
	/// </summary>
	public Transform PlayWeaponEnchantEffect(int nSlotId, int nEnchantLevel)
	{
        // Weapon type from the gear id: a non-zero id whose thousands part is even gives 1,
        // otherwise 0; a thousands part of 4 with a remainder above 8 gives 2. For example 2005
        // gives 1, 3001 gives 0, and 4009 gives 1 and then 2.
        int nWeaponType = m_switchEquipment.GetGearid(nSlotId) != 0 && (m_switchEquipment.GetGearid(nSlotId) / 1000) % 2 == 0 ? 1 : 0;
        if ((m_switchEquipment.GetGearid(nSlotId) / 1000) == 4 && (m_switchEquipment.GetGearid(nSlotId) % 1000) > 8)
        {
            nWeaponType = 2;
        }

        Transform trnfRightHandFX = m_trnfSkinCharacter.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/weapon_box01");
        Transform trnfLeftHandFX = m_trnfSkinCharacter.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/weapon_box02");
        // Only the first entry is read: enchant levels below 11 produce no effect.
        int[] arrWeaponEnchantType = new int[3] { 11, 13, 15};

        Transform trnfParent = trnfRightHandFX;
        string strWeaponType = string.Empty;
        Vector3 vecPosition = new Vector3(0f, 0f, 0f);
        Vector3 vecRotation = new Vector3(0f, 0f, 0f);
        
        // The shield always uses the "shield" prefix on the left-hand weapon box. The branches
        // below pick the prefix, parent bone and local offset from the character id and weapon
        // type together.
        if (nSlotId == 7)
        {
            strWeaponType = "shield";
            trnfParent = trnfLeftHandFX;
        }

        else
        {
            if (((m_nCharId == 1 && nWeaponType == 0) || (m_nCharId == 2 && nWeaponType == 1) || (m_nCharId == 3 && nWeaponType == 0)))
            {
                strWeaponType = "swd";

                if (m_nCharId == 1 && nWeaponType == 0)
                {
                    vecRotation = new Vector3(90f, 0f, 0f);
                }

                else if (m_nCharId == 2 && nWeaponType == 1)
                {
                    vecPosition = new Vector3(0f, 0f, -0.35f);
                    vecRotation = new Vector3(90f, 5f, 0f);
                }

                else
                {
                    vecPosition = new Vector3(0f, 0f, -0.2f);
                    vecRotation = new Vector3(90f, 0f, 0f);
                }
            }

            else if ((m_nCharId == 1 && nWeaponType == 1) || (m_nCharId == 3 && nWeaponType == 1))
            {
                // The "axi" prefix, with an extra backward offset for character 3.
                strWeaponType = "axi";

                if (m_nCharId == 3 && nWeaponType == 1)
                {
                    vecPosition = new Vector3(0f, 0f, -0.45f);
                }
                vecRotation = new Vector3(90f, 0f, 0f);
            }

            else if (m_nCharId == 2 && nWeaponType == 0)
            {
                // The "bow" prefix is attached to the left hand instead of the right.
                strWeaponType = "bow";
                trnfParent = trnfLeftHandFX;
            }

            else if (m_nCharId == 2 && nWeaponType == 2)
            {
                // The "yoyo" prefix; later it is played on both hands.
                strWeaponType = "yoyo";
            }
        }

        // Changing the main weapon stops the previous weapon glow, including the second-hand copy,
        // before a new one starts.
        if (nSlotId == 6)
        {
            StopDurationEffect(this.m_strPrevWeaponName);
            StopDurationEffect(this.m_strPrevWeaponName, true);
        }

        // Equipping a shield, or a weapon combination listed here, stops the previous shield glow.
        if (nSlotId == 7 
            || ((m_nCharId == 1 && nWeaponType == 1) || (m_nCharId == 2 && nWeaponType == 0) || (m_nCharId == 2 && nWeaponType == 1) || (m_nCharId == 3 && nWeaponType == 1)))
        {
            StopDurationEffect(this.m_strPrevShieldName);
        }

        // Levels collapse onto the three effect tiers: 12 becomes 11, 14 becomes 13, anything
        // above 15 becomes 15. For example a sword at level 14 plays "wfx_swd_13".
        if (nEnchantLevel >= arrWeaponEnchantType[0])
        {
            if (nEnchantLevel == 12)
            {
                nEnchantLevel = 11;
            }
            else if (nEnchantLevel == 14)
            {
                nEnchantLevel = 13;
            }
            else if (nEnchantLevel > 15)
            {
                nEnchantLevel = 15;
            }
            if (m_nCharId == 2 && nWeaponType == 2)
            {
                PlayDurationEffect("wfx_" + strWeaponType + "_" + nEnchantLevel, trnfRightHandFX, true, true, vecPosition, vecRotation);
                PlayDurationEffect("wfx_" + strWeaponType + "_" + nEnchantLevel, trnfLeftHandFX, true, true, vecPosition, vecRotation, true);
            }
            else
            {
                PlayDurationEffect("wfx_" + strWeaponType + "_" + nEnchantLevel, trnfParent, true, true, vecPosition, vecRotation);
            }
        }

        // The name is stored even when the level was below 11 and nothing played, so the next call
        // stops a key that may not exist; StopDurationEffect ignores missing keys.
        if (nSlotId == 6)
        {
            this.m_strPrevWeaponName = "wfx_" + strWeaponType + "_" + nEnchantLevel;
        }
        else
        {
            this.m_strPrevShieldName = "wfx_" + strWeaponType + "_" + nEnchantLevel;
        }

        if (m_trnfDurationEffect.ContainsKey("wfx_" + strWeaponType + "_" + nEnchantLevel))
        {
            return m_trnfDurationEffect["wfx_" + strWeaponType + "_" + nEnchantLevel];
        }
        return null;
    }

    /// <summary>
    /// Stops a duration effect only when its key is present. With isSecond the key checked gains
    /// "_1".
    /// </summary>
    public void StopDurationEffect(string effectName, bool isSecond = false)
    {
        string strKeyName = effectName;
        if (isSecond)
        {
            strKeyName += "_1";
        }

        if (this.m_trnfDurationEffect.ContainsKey(strKeyName))
        {
            PlayDurationEffect(effectName, this.transform, false, false, null, null, isSecond);
        }
    }

    /// <summary>
    /// Starts or stops a persistent effect keyed by name. Starting spawns a pooled common effect
    /// with an int.MaxValue lifetime, parents it and applies an optional offset and rotation.
    /// Stopping pushes it back to the pool under "effect_common:&lt;name&gt;".
    /// </summary>
    public void PlayDurationEffect(string effectName, Transform trnfParent, bool isPlay = true, bool isParentPos = false, Vector3? vecPos = null, Vector3? rotation = null, bool isSecond = false)
    {
        Vector3 vecUsePos = new Vector3();
        Vector3 vecRotation = new Vector3();

        string strEffectName = effectName;
        if (isSecond)
        {
            strEffectName += "_1";
        }

        if (isPlay)
        {
            // A name already playing is left alone, so calling this every frame or twice for both
            // hands does not stack copies.
            if (this.m_trnfDurationEffect.ContainsKey(effectName))
            {
                return;
            }

            InGame inGame = (InGame)InGameController.Inst.ControlledView;
            // With isParentPos the effect spawns at the parent's pose; otherwise it spawns at the
            // hero's own pose.
            if (isParentPos)
            {
                this.m_trnfDurationEffect.Add(effectName, inGame.PlayCommonEffect(effectName, trnfParent.position, trnfParent.rotation, int.MaxValue));
            }
            else
            {
                this.m_trnfDurationEffect.Add(effectName, inGame.PlayCommonEffect(effectName, transform.position, transform.rotation, int.MaxValue));
            }

            // With no parent the effect is attached to the hero, and the offset is added in world
            // space. With a parent, the offset below becomes the local position under that bone.
            if (trnfParent == null)
            {
                this.m_trnfDurationEffect[effectName].SetParent(this.transform);
                if (vecPos != null)
                {
                    vecUsePos = (Vector3)vecPos;
                    this.m_trnfDurationEffect[effectName].transform.position = this.transform.position + vecUsePos;
                }

                if (rotation != null)
                {
                    vecRotation = (Vector3)rotation;
                    this.m_trnfDurationEffect[effectName].Rotate(vecRotation);
                }                         
            }
            else
            {
                this.m_trnfDurationEffect[effectName].SetParent(trnfParent);                
                if (vecPos != null)
                {
                    vecUsePos = (Vector3)vecPos;
                    this.m_trnfDurationEffect[effectName].transform.localPosition = vecUsePos;
                }

                if (rotation != null)
                {
                    vecRotation = (Vector3)rotation;
                    this.m_trnfDurationEffect[effectName].Rotate(vecRotation);
                }
            }
            
        }
        else
        {
            if (this.m_trnfDurationEffect.ContainsKey(effectName))
            {
                ResourceContainer.Instance.GameObjectPoolManager.PushObject("effect_common:" + effectName, m_trnfDurationEffect[effectName].gameObject);
                this.m_trnfDurationEffect.Remove(effectName);
            }
        }
    }

	/// <summary>
	/// Plays a one-shot common effect at the hero and parents it so it moves with the hero.
	/// </summary>
	public void PlayCompleteEffect(string effectName)
    {
        InGame inGame = (InGame)InGameController.Inst.ControlledView;
        Transform trnfLevelUp = inGame.PlayCommonEffect(effectName, transform.position, transform.rotation);
        trnfLevelUp.SetParent(transform);
    }

    /// <summary>
    /// Each frame the HUD is shown only when the hero is in front of the camera, then placed over
    /// the hero's head in canvas units.
    /// </summary>
    void LateUpdate()
	{
		if (m_rtrnfHUD != null)
		{
			// 카메라 반대쪽으로 탁상HUD가 돌아가있으면 표시하지 않는다
			if (Camera.main != null)
			{
                // An angle above 90 degrees between the camera's forward and the direction to the
                // hero means the hero is behind the camera.
                bool bOver90 = Vector3.Angle(Camera.main.transform.forward, this.transform.position - Camera.main.transform.position) > 90;

                // Together the two branches leave the HUD active exactly when the hero is within
                // 90 degrees of the camera's forward.
                if (m_rtrnfHUD.gameObject.activeInHierarchy == true)
                {
                    bool bActive = bOver90 == false;

                    m_rtrnfHUD.gameObject.SetActive(bActive);
                }
                else if (m_rtrnfHUD.gameObject.activeInHierarchy == false && bOver90 == false)
				{
					m_rtrnfHUD.gameObject.SetActive(true);
				}

				if (m_rtrnfHUD.gameObject.activeInHierarchy)
				{
				    Vector3 hudPos = transform.position;

                    // Heroes with an id above 10 raise the HUD by 2.3 times their configured
                    // ViewScale; the others use a flat 2.3.
                    if (this.m_accountHero.HeroId > 10)
                    {
                        float heroScale = Config.instance.DefaultCharacterList.Find(a => a.CharacterId == this.m_accountHero.HeroId).ViewScale;
                        hudPos.y += 2.3f * heroScale;
                    }
                    else
                    {
                        hudPos.y += 2.3f;
                    }

                    // When a base hero rides a pet, the HUD rises again by half the height of the
                    // pet mesh bounds.
                    if (this.m_petObject != null && AccountHeroData.IsRiding == true && AccountHeroData.HeroId <= 10)
                    {
                        hudPos.y += this.m_petObject.GetComponentInChildren<SkinnedMeshRenderer>().bounds.extents.y;
                    }
                    // Screen pixels are divided by the canvas scale factor; for example a screen
                    // point of (800, 600) with a factor of 2 anchors at (400, 300).
                    m_rtrnfHUD.anchoredPosition3D = new Vector3(Camera.main.WorldToScreenPoint(hudPos).x / m_gameUI.canvas.scaleFactor, Camera.main.WorldToScreenPoint(hudPos).y / m_gameUI.canvas.scaleFactor, 0);
				}
			}
		}
	}

	/// <summary>
	/// Recomputes the agent speed. When PlayerControl exists, the global selected character's
	/// flying, riding or total speed is used in that priority; other heroes use their own
	/// TotalMoveSpeed. The result is then broadcast.
	/// </summary>
	public void RefreshMoveSpeed()
	{
        if (playerControl != null)
        {
            if (Config.instance.SelectedPlayCharacter.IsFlying)
            {
                NavAgentMoveSpeed = Config.instance.SelectedPlayCharacter.FlightMoveSpeed;
            }
            else if (Config.instance.SelectedPlayCharacter.IsRiding)
            {
                NavAgentMoveSpeed = Config.instance.SelectedPlayCharacter.RidePetMoveSpeed;
            }
            else
            {
                NavAgentMoveSpeed = Config.instance.SelectedPlayCharacter.TotalMoveSpeed;
            }
        }
        else
            NavAgentMoveSpeed = AccountHeroData.TotalMoveSpeed;

        if (OnChangedMoveSpeed != null)
            OnChangedMoveSpeed(NavAgentMoveSpeed);
    }

	/// <summary>
	/// Teleports the hero. The agent is disabled while the transform is written so it does not hold
	/// the old position, and is re-enabled so it attaches at the new spot.
	/// </summary>
	public override void SetPositionByForce(Vector3 position, float fRotationY = -1)
	{
        if(m_nav == null)
        {
            transform.position = position;
        }
		
		m_nav.enabled = false;
		transform.position = position;
		m_nav.enabled = true;

        // A zero move makes the re-enabled agent settle at the new position straight away.
        m_nav.Move(Vector3.zero);

        // A rotation of -1 means keep the current facing; any other value sets only the Y angle.
        if (fRotationY != -1)
        {
            Vector3 vcRotation = transform.eulerAngles;
            vcRotation.y = fRotationY;
            transform.eulerAngles = vcRotation;
        }
    }

    // 필드에서 다른 캐릭터의 Skill Animation 재생
    public override void UpdateSkill(float fRotationY, int nSkillId, Vector3 targetPosition)
    {
        // The facing sent by the server is applied before the skill animation so the cast points
        // the right way.
        Vector3 vcRotation = transform.eulerAngles;
        vcRotation.y = fRotationY;
        transform.eulerAngles = vcRotation;

        if (m_ani == null)
                    m_ani = GetComponent<Animator>();

        // Stores the skill data and target position used later by SkillEffectEvent for area
        // placement.
        m_skillSummon = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == nSkillId);
        m_vcTargetPosition = targetPosition;
        this.SkillId = nSkillId;
		// Maps a skill id to an animator trigger: the id modulo 5, with 0 turned into 5, plus 5
		// for ids of 100 or more. For example 7 gives "skill2", 103 gives "skill8" and 105 gives
		// "skill10".
		int nIdx = nSkillId % 5;

		if (nIdx == 0)
			nIdx = 5;

        if (nSkillId >= 100)
            nIdx += 5;

        // The hero is put into the attack state and stops running so the trigger plays in place.
        m_state = ActorState.Attack;
        Running = false;
        m_ani.SetTrigger("skill" + nIdx);
    }

	/// <summary>
	/// Leaves HP unchanged; this override has an empty body.
	/// </summary>
	public override void AddDamage(int nDmg, int nCharIdx = 0, int nWeaponIdx = 0)
	{
	}

	/// <summary>
	/// Healing is added to the global selected character's HP and HP bar only for the local player;
	/// other heroes are unaffected here.
	/// </summary>
	public override void AddHp(int nHeal)
	{
		if (m_bPlayer)
        {
            Config.instance.SelectedPlayCharacter.Hp += nHeal;
            Config.instance.SelectedPlayCharacter.HpBar += nHeal;
		}
	}

    public override void AddSkillDamage(int nDmg)
    {    
    }

    /// <summary>
    /// Death and pickup sounds are skipped while the loading screen is active and otherwise play
    /// with distance falloff at the hero.
    /// </summary>
    public override void PlayDeadSound()
	{
        if (this.m_gameUI.LoadingCtrl.IsLoadingActiveSelf)
        {
            return;
        }

		SoundController.Instance.PlayPlayerSoundFalloff("sound_p_" + CharacterId + "_Die", this.transform.position);
	}

    public void PlayGetItemSound()
	{
        if (this.m_gameUI.LoadingCtrl.IsLoadingActiveSelf)
        {
            return;
        }

        SoundController.Instance.PlayPlayerSoundFalloff("sound_gui_sorting", this.transform.position);
	}

	public void PlayDropUniqueItemSound()
	{
        if (this.m_gameUI.LoadingCtrl.IsLoadingActiveSelf)
        {
            return;
        }

        SoundController.Instance.PlayPlayerSoundFalloff("sound_p_drop_unique", this.transform.position);
    }

    /// <summary>
    /// Releases the debuff and hit effects without destroying the hero.
    /// </summary>
    public void RemoveEffect()
    {
        if (m_trnfDebuffEffect != null)
        {
            InGame inGame = (InGame)InGameController.Inst.ControlledView;
            inGame.PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
            m_trnfDebuffEffect = null;
        }

        if (this.m_trnfHitEffect != null)
        {
            m_trnfHitEffect.SetParent(ResourceContainer.Instance.GameObjectPoolManager.containerTransform);
            m_trnfHitEffect = null;
        }
    }

	/// <summary>
	/// Tears the hero down: it destroys the HUD, releases effects, kills the pet, lands any mount
	/// without animation and stops a pending crowd-control reset before the object is destroyed.
	/// </summary>
	public override void RemoveObject()
	{
		if (m_trnfHUD != null)			
			Destroy(m_rtrnfHUD.gameObject);

        if (m_trnfDebuffEffect != null)
        {
            InGame inGame = (InGame)InGameController.Inst.ControlledView;
            inGame.PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
            m_trnfDebuffEffect = null;
        }

        if (this.m_trnfHitEffect != null)
        {
            m_trnfHitEffect.SetParent(ResourceContainer.Instance.GameObjectPoolManager.containerTransform);
            m_trnfHitEffect = null;
        }

        if (m_petObject != null)
        {
            RemovePet();
        }

        // A live vehicle means the hero is mounted, so an instant landing restores the character
        // hierarchy and the default animator first.
        if (m_vehicleObject != null)
        {
            UpdateFlying(false, false);
        }
        if (resetCCCoroutine != null)
        {
            this.StopCoroutine(resetCCCoroutine);
        }

		if (this != null)
		{
			// The "Dead" tag is set before Destroy, which finishes at the end of the frame, so
			// DigMineral and CollectSmoke ignore calls that arrive in between.
			this.tag = "Dead";
			Destroy(gameObject);
		}
	}

    /// <summary>
    /// Records an abnormal state and applies its effect by type: 1 slows, 2, 9, 11 and 13 grant
    /// buffs, 4 applies timed control, and 5 to 7 and 14 show debuff visuals. For the local player,
    /// buffs are also added to the global selected character and the UI is refreshed.
    /// </summary>
    public override void AddAbnormalState(AbnormalState abnormalState, long lnAbnormalStateInstanceId, int nSkillLevel, int nSkillId, int attackerid = 0)
    {
        AbnormalStateInstance abnormal = new AbnormalStateInstance();
        abnormal.abnormalStateInstance = abnormalState;
        abnormal.AbnormalStateInstanceId = lnAbnormalStateInstanceId;
        // The instance id stored here is what RemoveAbnormalState later looks up.
        m_listAbnormalState.Add(abnormal);

        // Expiry is an absolute time on the realtime clock: Duration seconds from now.
        float fRemainTime = abnormalState.Duration + Time.realtimeSinceStartup;
        // Factor grows linearly with skill level; for example Factor 0.1, FactorPerLevel 0.02 and
        // level 3 give 0.14, and the scaling by 10000 below gives 1400 for AddBuff.
        float fVal = abnormalState.Factor + abnormalState.FactorPerLevel * (nSkillLevel - 1);
        UnityEngine.Debug.Log(abnormalState.Factor + ":" + abnormalState.FactorPerLevel + ":" + nSkillLevel);
        fVal *= 10000;

        GameUI gameUI = GameObject.FindObjectOfType<GameUI>();
        UnityEngine.Debug.Log("abnormalState.Type : " + abnormalState.Type);
        switch (abnormalState.Type)
        {
            case 1:
                #region[디버프]
                if (m_trnfDebuffEffect != null)
                {
                    InGame inGame = (InGame)InGameController.Inst.ControlledView;
                    inGame.PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
                }
                // A skill-specific debuff effect is tried first, with the skill id padded to two
                // digits, for example "mflyff_debuff_1_Skill07"; when that gives null the generic
                // type effect is used.
                m_trnfDebuffEffect = ((InGame)InGameController.Inst.ControlledView).PlayCommonEffect
                    ("mflyff_debuff_" + (int)abnormalState.Type +"_Skill" + nSkillId.ToString("00"), transform.position, Quaternion.identity, 0);
                if (m_trnfDebuffEffect == null)
                {
                    m_trnfDebuffEffect = ((InGame)InGameController.Inst.ControlledView).PlayCommonEffect
                    ("mflyff_debuff_" + (int)abnormalState.Type, transform.position, Quaternion.identity, 0);
                }

                // The slow multiplies the current agent speed by the unscaled factor, for example
                // 5 × 0.5 = 2.5. RefreshMoveSpeed restores the full speed when the state is
                // removed or control ends.
                NavAgentMoveSpeed = m_nav.speed * (abnormalState.Factor + abnormalState.FactorPerLevel * (nSkillLevel - 1));
                #endregion
                break;
            // Abnormal state 8 sets the type-2 attack buff flag and maps to global buff 1, while
            // state 13 sets the type-13 flag and maps to buff 4. Battle power is saved and the
            // buff UI refreshed for the local player only.
            case 2:
                if (abnormalState.AbnormalStateId == 8)
                {
                    UseBuffSkill(true, 2);
                }
                else if (abnormalState.AbnormalStateId == 13)
                {
                    UseBuffSkill(true, 13);
                }

                if (m_bPlayer)
                {
                    if (abnormalState.AbnormalStateId == 8)
                    {
                        Config.instance.SelectedPlayCharacter.AddBuff(1, fVal, fRemainTime);
                    }
                    else if (abnormalState.AbnormalStateId == 13)
                    {
                        Config.instance.SelectedPlayCharacter.AddBuff(4, fVal, fRemainTime);
                    }
                    gameUI.SaveCurrentBattlePower();
                    gameUI.UpdateBuffs();
                }
                break;
            case 3:

                break;
            case 4: // 충격 Effect Here
                // Stun shows effect 4 two units above the hero; sand of time shows effect 8 at the
                // feet. Any other control id uses "mflyff_debuff_0" at the world origin.
                int triggerName = 0;
                Vector3 vecPos = Vector3.zero;

                if (abnormalState.AbnormalStateId == (int)CONTROL_ABNORMAL_STATE_TYPE.STUN)
                {
                    triggerName = 4;
                    vecPos = transform.position + (Vector3.up * 2);
                }
                else if (abnormalState.AbnormalStateId == (int)CONTROL_ABNORMAL_STATE_TYPE.SAND_OF_TIME)
                {
                    triggerName = 8;
                    vecPos = transform.position;
                }

                if (m_trnfDebuffEffect != null)
                {
                    InGame inGame = (InGame)InGameController.Inst.ControlledView;
                    inGame.PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
                }
                m_trnfDebuffEffect = ((InGame)InGameController.Inst.ControlledView).PlayCommonEffect
                    ("mflyff_debuff_" + triggerName, vecPos, Quaternion.identity, 0);
                m_trnfDebuffEffect.SetParent(transform);

                // The duration is stored for ResetCC, and an earlier pending reset is stopped so
                // the newest control decides when control ends.
                m_bCC = true;
                m_flCC = abnormalState.Duration;

                if (this.resetCCCoroutine != null)
                {
                    this.StopCoroutine(resetCCCoroutine);
                }
                this.resetCCCoroutine = this.StartCoroutine("ResetCC");

                // Queued attack and skill triggers are cleared and running stops, so no queued
                // action plays while controlled.
                AniResetTrigger();
                Running = false;
                break;
            // Types 5, 6 and 7 share one path that shows the debuff effect named after the type,
            // attached to the hero.
            case 5:
            case 6:
            case 7:
                if (m_trnfDebuffEffect != null)
                {
                    InGame inGame = (InGame)InGameController.Inst.ControlledView;
                    inGame.PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
                }
                m_trnfDebuffEffect = ((InGame)InGameController.Inst.ControlledView).PlayCommonEffect
                ("mflyff_debuff_" +(int)abnormalState.Type, transform.position, Quaternion.identity, 0);
                m_trnfDebuffEffect.SetParent(transform);
                Transform trnfFX = transform.Find("pos_middleFX");
                break;
            // Type 9 sets the defence buff flag here and on PlayerControl for the local player,
            // and maps to global buff 2.
            case 9:
                UseBuffSkill(true, 9);
                if (m_bPlayer)
                {
                    m_playerControl.UseBuffSkill(true, 9);
                    gameUI.SaveCurrentBattlePower();
                    Config.instance.SelectedPlayCharacter.AddBuff(2, fVal, fRemainTime);
                    gameUI.UpdateBuffs();
                }
                break;
            // State 11 maps to flag 11 and global buff 3; state 14 maps to flag 14 and global buff
            // 5.
            case 11:
                if (abnormalState.AbnormalStateId == 11)
                {
                    UseBuffSkill(true, 11);
                }
                else if (abnormalState.AbnormalStateId == 14)
                {
                    UseBuffSkill(true, 14);
                }

                if (m_bPlayer)
                {
                    if (abnormalState.AbnormalStateId == 11)
                    {
                        Config.instance.SelectedPlayCharacter.AddBuff(3, fVal, fRemainTime);
                    }
                    else if (abnormalState.AbnormalStateId == 14)
                    {
                        Config.instance.SelectedPlayCharacter.AddBuff(5, fVal, fRemainTime);
                    }
                    gameUI.SaveCurrentBattlePower();
                    gameUI.UpdateBuffs();
                }
                break;
            // Type 13 sets flag 15, the recovery increase buff, and maps to global buff 6.
            case 13:
                UseBuffSkill(true, 15);
                if (m_bPlayer)
                {
                    gameUI.SaveCurrentBattlePower();
                    Config.instance.SelectedPlayCharacter.AddBuff(6, fVal, fRemainTime);
                    gameUI.UpdateBuffs();
                }
                break;
            // Type 14 reuses the effect named with 9.
            case 14:
                if (m_trnfDebuffEffect != null)
                {
                    InGame inGame = (InGame)InGameController.Inst.ControlledView;
                    inGame.PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
                }
                m_trnfDebuffEffect = ((InGame)InGameController.Inst.ControlledView).PlayCommonEffect
                    ("mflyff_debuff_9", transform.position, Quaternion.identity, 0);
                m_trnfDebuffEffect.SetParent(transform);
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// Ends crowd control after m_flCC seconds. It clears the flag, restores movement speed,
    /// releases the attack button and lets the UI accept movement again.
    /// </summary>
    public IEnumerator ResetCC()
    {
        yield return new WaitForSeconds(m_flCC);
        this.m_bCC = false;

        this.RefreshMoveSpeed();
        if(this.playerControl != null)
            this.playerControl.m_bAttackButton = false;
        this.m_gameUI.IsMovable = true;
    }

    /// <summary>
    /// Removes the abnormal state whose instance id matches; unknown ids are ignored. Any current
    /// debuff effect is released whatever the removed state's type.
    /// </summary>
    public override void RemoveAbnormalState(long lnAbnormalStateInstanceId, object body = null)
    {
        AbnormalStateInstance abnormalStateInstance = m_listAbnormalState.Find(a => a.AbnormalStateInstanceId == lnAbnormalStateInstanceId);

        if (abnormalStateInstance != null)
        {            
            m_listAbnormalState.Remove(abnormalStateInstance);

            if (m_trnfDebuffEffect != null)
            {
                InGame inGame = (InGame)InGameController.Inst.ControlledView;
                inGame.PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
                m_trnfDebuffEffect = null;
            }            

            switch (abnormalStateInstance.abnormalStateInstance.Type)
            {
                // Removing a slow recomputes the speed from configuration, which undoes the
                // multiplication applied when it was added.
                case 1:
                    RefreshMoveSpeed();

                    break;
                case 2:
                    if (abnormalStateInstance.abnormalStateInstance.AbnormalStateId == 8)
                    {
                        UseBuffSkill(false, 2);
                    }
                    else if (abnormalStateInstance.abnormalStateInstance.AbnormalStateId == 13)
                    {
                        UseBuffSkill(false, 13);
                    }
                    break;
                case 3:
                case 4:
                    break;
                case 5:
                case 6:
                case 7:
                    break;
                // For type 9 only PlayerControl's buff is cleared, and only for the local player.
                case 9:
                    Debug.Log("Remove");
                    if (m_bPlayer)
                    {
                        m_playerControl.UseBuffSkill(false, 9);
                    }
                    break;
                case 11:
                    if (abnormalStateInstance.abnormalStateInstance.AbnormalStateId == 11)
                    {
                        UseBuffSkill(false, 11);
                    }
                    else if (abnormalStateInstance.abnormalStateInstance.AbnormalStateId == 14)
                    {
                        UseBuffSkill(false, 14);
                    }
                    break;
                case 13:
                    Debug.Log("Remove BuffSkill");
                    UseBuffSkill(false, 15);
                    break;
                default:

                    break;
            }
        }
    }

    /// <summary>
    /// Plays a three-second revival effect where the hero died and an invincibility effect on the
    /// pelvis bone that lasts the remaining time plus half a second.
    /// </summary>
    public void StartRevivalInvincibilityState(float fRevivalInvincibilityRemainingTime)
	{
        InGame inGame = (InGame)InGameController.Inst.ControlledView;
        Transform trnfEffect = inGame.PlayCommonEffect("mflyff_buff_rivive01", m_vcRivivePosition, Quaternion.identity, 3);
        m_trnfRevivalEffect = inGame.PlayCommonEffect("mflyff_buff_rivive02", m_trnfMiddleFX.position, Quaternion.identity, fRevivalInvincibilityRemainingTime + 0.5f);
        m_trnfRevivalEffect.SetParent(m_trnfMiddleFX);
    }

    /// <summary>
    /// Digging and collecting are driven by the animator bools "dig" and "collect"; the animator is
    /// fetched on demand because these can arrive before Start.
    /// </summary>
    public void UserDigStart()
    {
        if (m_ani == null)
        {
            m_ani = GetComponent<Animator>();
        }

        m_ani.SetBool("dig", true);
    }

    /// <summary>
    /// The local player's stop goes through PlayerControl; other heroes just clear the "dig" bool.
    /// </summary>
    public void UserStopDig()
    {
        if (m_ani == null)
            m_ani = GetComponent<Animator>();

        if (m_bPlayer)
        {
            m_playerControl.StopDigging();
        }
        else
        {
            m_ani.SetBool("dig", false);
        }
    }

    public void UserDigComplete()
    {
        m_ani.SetBool("dig", false);
    }

    public void UserStartCollectSmoke()
    {
        if (m_ani == null)
            m_ani = GetComponent<Animator>();

        IsCollecting = true;
    }

    /// <summary>
    /// As with digging, the local player stops through PlayerControl and other heroes clear
    /// IsCollecting directly.
    /// </summary>
    public void UserStopCollectSmoke()
    {
        if (m_ani == null)
            m_ani = GetComponent<Animator>();

        if (m_bPlayer)
        {
            m_playerControl.StopCollectingSmoke();
        }
        else
        {
            IsCollecting = false;
        }
    }

    /// <summary>
    /// Completion ends collecting and starts the "Collector_cast02" effect at the hero.
    /// </summary>
    public void UserCompleteCollectSmoke()
    {
        IsCollecting = false;
        PlayDurationEffect("Collector_cast02", transform);
    }

    public void DigMineral(Transform trnf, int nMineralId, long lnInstanceId)
    {
        // 죽었으면, 실행하지 않는다. 서버와 끊김 현상으로 인한 이벤트 문제로 죽었는데 채굴 이펙트불림 보완
        if (CompareTag("Dead"))
        {
            return;
        }

        // Requires PlayerControl, which only SetPlayer assigns.
        m_playerControl.DigMineral(trnf, nMineralId, lnInstanceId);
    }

    public void CollectSmoke(Transform trnf, int nArrangeId, long lnInstanceId)
    {
        // 죽었으면, 실행하지 않는다. 서버와 끊김 현상으로 인한 이벤트 문제로 죽었는데 채굴 이펙트불림 보완
        if (CompareTag("Dead"))
        {
            return;
        }

        m_playerControl.CollectSmoke(trnf, nArrangeId, lnInstanceId);
    }

	/// <summary>
	/// Casts a ray against the "Mob" layer to find what a projectile would hit. The local player
	/// with a target aims at it; otherwise the hero's forward is used. With no hit, the returned
	/// collider is null.
	/// </summary>
	public RaycastHit GetProjectileHit(float distance)
	{
        Vector3 vecDir = new Vector3();
        if(this.m_bPlayer == true && playerControl.Target != null)
        {
            vecDir = (playerControl.Target.transform.position - transform.position).normalized;
        }
        else
        {
            vecDir = this.transform.forward;
        }
        
		// The ray starts one unit above the hero's feet, which is why callers lower the hit point
		// by one unit.
		Ray ray = new Ray(transform.position + Vector3.up, vecDir);
		RaycastHit hit = new RaycastHit();
		// The ray length is FixedSpeed times the given value; for example if FixedSpeed were 10, a
		// value of 3 would reach 30 units.
		Physics.Raycast(ray, out hit, CProjectileEffect.FixedSpeed * distance, 1 << LayerMask.NameToLayer("Mob"));

		Debug.DrawRay(ray.origin, ray.direction * (hit.collider != null ? Vector3.Distance(ray.origin, hit.point) : distance), Color.red, CProjectileEffect.MaxLifeTime);

		return hit;
	}

	/// <summary>
	/// Synchronously loads and spawns a pet one unit behind the hero, after removing any existing
	/// one. Flying heroes get no pet, and a missing asset leaves the hero without one.
	/// </summary>
	public void CreatePet(int nPetId)
	{
		RemovePet();

        if (m_accountHero.IsFlying)
            return;
        
		// Pet assets are named with four-digit ids, for example id 7 loads "Pet_0007" from the
		// "pets" bundle.
		GameObject o = Config.instance.LoadBundleAsset<GameObject>("pets", "Pet_" + nPetId.ToString("0000"));

        if (o == null)
        {
            return;
        }
	
		o = (GameObject)Instantiate(o, transform.position - transform.forward, Quaternion.identity);

		Transform trnfPet = o.transform;
		trnfPet.name = AccountHeroData.AccountHeroId + "_Pet" + nPetId.ToString("0000");

        int nPhase = Config.instance.PetList.Find(p => p.PetId == nPetId).PetPhase.PhaseId;

        m_petObject = trnfPet.GetComponent<CPetObject>();
        m_petObject.SetOwner(this);
        // Heroes with ids above 10 scale their pet by the pet's AdvanceViewScale, the same
        // threshold LateUpdate and AdvanceCharacterScale use.
        if (m_accountHero.HeroId > 10)
        {
            float changedViewScale = Config.instance.PetList.Find(a => a.PetId == nPetId).AdvanceViewScale; ;
            m_petObject.ChangeScale(changedViewScale);
        }
    }

    /// <summary>
    /// Async version of CreatePet. nType 0 then applies riding state, 1 also ends the riding
    /// sequence and sets riding speed, and 2 mounts the hero on the new pet; other values only
    /// spawn the pet.
    /// </summary>
    public IEnumerator CreatePetAsync(int nPetId, int nType)
	{
        Debug.Log("CreatePetAsync : " + nPetId + " : " + nType + ":" + m_accountHero.AccountHeroId);
        RemovePet();

        if (m_accountHero.IsFlying)
            yield break;
	
		// Loading runs through the already-loaded "pets" bundle; the coroutine resumes when the
		// request finishes and stops if no asset came back.
		AssetBundleRequest req = Config.instance.GetAssetBundleFromDic("pets").LoadAssetAsync<GameObject>("Pet_" + nPetId.ToString("0000"));

		yield return req;

        if (req.asset == null)
            yield break;

		GameObject petObj = (GameObject)Instantiate(req.asset as GameObject, transform.position - transform.forward, Quaternion.identity);
		Transform trnfPet = petObj.transform;
		trnfPet.name = AccountHeroData.AccountHeroId + "_Pet" + nPetId.ToString("0000");

        int nGrade = Config.instance.PetList.Find(p => p.PetId == nPetId).PetPhase.PhaseId;

        m_petObject = trnfPet.GetComponent<CPetObject>();
        m_petObject.SetOwner(this);
        if (m_accountHero.HeroId > 10)
        {
            float changedViewScale = Config.instance.PetList.Find(a => a.PetId == nPetId).AdvanceViewScale; ;
            m_petObject.ChangeScale(changedViewScale);
        }

        if (nType == 0)
        {
            // With nType 0, UpdateRidePet may call StartRidePet, which starts this coroutine again
            // with nType 2, removing and respawning the pet to mount it.
            UpdateRidePet();
            yield break;
        }
        else if (nType == 1)
        {            
            UpdateRidePet();
            playerControl.IsRidingSequence = false;

            NavAgentMoveSpeed = Config.instance.SelectedPlayCharacter.RidePetMoveSpeed;
            yield break;
        }
        else if (nType != 2)
        {
            yield break;
        }

		if (m_ani == null)
			m_ani = GetComponent<Animator>();

		// Mounting moves the character under the pet's ride anchor and sets the animator "ride"
		// bool; EndRidePet reverses both.
		if(m_trnfSkinCharacter != null)
		{						
			m_ani.SetBool("ride", true);
			m_petObject.StartRiding();
			m_trnfSkinCharacter.SetParent(m_petObject.RidePositionTransform);
			m_trnfSkinCharacter.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Asks the pet to kill itself; the reference is left as it is.
	/// </summary>
	public void RemovePet()
	{
		if (m_petObject == null)
			return;

		m_petObject.Kill();
	}

    /// <summary>
    /// Creates the participating pet, or dismounts and removes it when the hero has none or pets
    /// are disabled by the PlayerPrefs flags, "NotLoadingMyPetId" for the local player and
    /// "NotLoadingUserId" for others.
    /// </summary>
    public void UpdateParticipatePet()
	{
		if ((m_bPlayer && PlayerPrefs.GetInt("NotLoadingMyPetId", 0) == 1) || (!m_bPlayer && PlayerPrefs.GetInt("NotLoadingUserId", 0) == 1))
		{
			EndRidePet();
            RemovePet();

            UpdateRidePet();
            return;
		}

		int nPetId = m_accountHero.ParticipatePetId;

		if (nPetId != 0)
		{
			StartCoroutine(CreatePetAsync(nPetId, 0));
		}
		else
		{
			EndRidePet();
            RemovePet();

            UpdateRidePet();
        }
	}

	/// <summary>
	/// Keeps a following pet one unit behind the hero. Riding heroes are skipped because the hero
	/// sits on the pet, and the local player's pet is removed while flying.
	/// </summary>
	public void UpdatePetPosition()
	{
            if (m_petObject == null)
            return;

        if (m_bPlayer && Config.instance.SelectedPlayCharacter.IsRiding == true)
        {
            return;
        }

        if (!m_bPlayer && m_accountHero.IsRiding == true)
        {
            return;
        }

        if (m_bPlayer && Config.instance.SelectedPlayCharacter.IsFlying == true)
        {
            this.RemovePet();
            return;
        }
        
		m_petObject.Position = transform.position - transform.forward;

	}

	/// <summary>
	/// Applies the hero's riding flag by mounting or by restoring speed and dismounting. Other
	/// users are skipped entirely while "NotLoadingUserId" is 1.
	/// </summary>
	public void UpdateRidePet()
	{
        if (!m_bPlayer && PlayerPrefs.GetInt("NotLoadingUserId", 0) == 1)
        {
            return;
        }

        bool bRiding = m_accountHero.IsRiding;

		if (bRiding == true)
		{
			StartRidePet();			
		}
		else
		{
            RefreshMoveSpeed();
            EndRidePet();
		}
	}

    /// <summary>
    /// Mounting always respawns the participating pet through CreatePetAsync with nType 2; it gives
    /// up only when there is neither a pet nor a participating pet id.
    /// </summary>
    public void StartRidePet()
    {
        if (m_petObject == null && AccountHeroData.ParticipatePetId == 0)
        {
            UnityEngine.Debug.Log("Hero :: " + this.name + " 's participatePet is NULL");
            return;
        }

        StartCoroutine(CreatePetAsync(AccountHeroData.ParticipatePetId, 2));
    }

	/// <summary>
	/// Puts the character back under Skin with a zeroed local pose, clears "ride", restores speed,
	/// tells the pet to stop riding and clears the hero's riding flag.
	/// </summary>
	public void EndRidePet()
	{
		if (m_petObject == null)
			return;
		
		m_trnfSkinCharacter.SetParent(m_trnfSkin);
		m_trnfSkinCharacter.localPosition = Vector3.zero;
		m_trnfSkinCharacter.localEulerAngles = Vector3.zero;
		m_ani.SetBool("ride", false);
		RefreshMoveSpeed();

		m_petObject.EndRiding();

        AccountHeroData.UpdateRiding(false);
    }

	/// <summary>
	/// Shared path for character-specific effects: it spawns the effect from the hero's
	/// "effect_&lt;character id&gt;" bundle with the given lifetime and plays the sound with
	/// falloff unless loading. It returns null when there is no in-game view or when effects for
	/// other users are disabled.
	/// </summary>
	private Transform CreateEffect(string sEffectName, Vector3 position, string sSoundName = "", float lifeTime = 3.0f)
	{
        if (InGameController.Inst.ControlledView == null)
        {
            return null;
        }

		// For other users, either "NotLoadingEffectId" or "NotLoadingUserId" set to 1 suppresses
		// the effect and its sound; the local player is never suppressed here.
		if ((!m_bPlayer && PlayerPrefs.GetInt("NotLoadingEffectId") == 1) || (!m_bPlayer && PlayerPrefs.GetInt("NotLoadingUserId") == 1))
		{
			return null;
		}
        // A missing asset is only logged, and the play call is still made.
        if (!Config.instance.ContainsBundleAsset("effect_" + CharacterId.ToString(), sEffectName))
        {
            print("Cannot Found Hero Effect :: effect_" + CharacterId.ToString() + " :: " + sEffectName);
        }

        InGame inGame = (InGame)InGameController.Inst.ControlledView;
        var trnf = inGame.PlayHeroEffect(CharacterId, sEffectName, position, transform.rotation, lifeTime);

        if (trnf != null)
        {
            // effect position 문제 : 필드에서 플레이가 아닌 경우에는 transform이 부모가 아니라서 마지막 저장된 rotation 값으로 재설정한다.
            ParticleRotationY[] particleComponents = trnf.GetComponentsInChildren<ParticleRotationY>();
            for (int i = 0; i < particleComponents.Length; ++i)
            {
                particleComponents[i].SetRotationY(transform.eulerAngles.y);
            }
        }

		if (!m_gameUI.LoadingCtrl.IsLoadingActiveSelf)
        {
            SoundController.Instance.PlayPlayerSoundFalloff(sSoundName, position);
        }

        return trnf;
    }

    /// <summary>
    /// Fallback used when a character lacks a specific hit effect: it plays a common hit effect and
    /// a common hit sound.
    /// </summary>
    public Transform CreateDefaultHitEffect(Vector3 position)
    {
        if ((!m_bPlayer && PlayerPrefs.GetInt("NotLoadingEffectId") == 1) || (!m_bPlayer && PlayerPrefs.GetInt("NotLoadingUserId") == 1))
        {
            return null;
        }
       
        InGame inGame = (InGame)InGameController.Inst.ControlledView;

        var trnf = inGame.PlayCommonEffect("mflyff_SkillHitDefault", position, transform.rotation);

		if (!m_gameUI.LoadingCtrl.IsLoadingActiveSelf)
        {
            SoundController.Instance.PlayPlayerSoundFalloff("sound_defaultHit", position);
        }

		return trnf;
    }

	/// <summary>
	/// Motion indexes are 0-based and written 1-based with two digits, so motion 0 with weapon 3
	/// gives "effect_3_attack01_cast".
	/// </summary>
	public Transform CreateAttackCastingEffect(int nMotionIdx)
	{
        return CreateEffect("effect_" + m_nWeaponIdx + "_attack" + (nMotionIdx + 1).ToString("D2") + "_cast", transform.position);
    }

	/// <summary>
	/// Builds the weapon hit effect and sound names and falls back to the default hit when the
	/// bundle lacks the effect.
	/// </summary>
	public Transform CreateAttackHitEffect(Vector3 position)
    {
        int weaponType = this.m_switchEquipment.GetGearid(6);


        string EffectName = "effect_" + m_nWeaponIdx + "_attackHit";
        string SoundName = "sound_p_" + this.CharacterId + "_" + this.WeaponIndex + "_hit";

        // Gear id 4009 in slot 6 uses the "_attakHit" asset name instead.
        if (weaponType == 4009)
        {
            EffectName = "effect_" + m_nWeaponIdx + "_attakHit";
        }

        if(Config.instance.ContainsBundleAsset("effect_" + CharacterId, EffectName) == false)
        {
            return CreateDefaultHitEffect(position);
        }

        return CreateEffect(EffectName, position, SoundName);
    }

	public Transform CreateAttackBulletEffect(int nMotionId)
	{
        return CreateEffect("effect_" + WeaponIndex + "_attack" + (nMotionId + 1).ToString("D2") + "_bullet", transform.position);
    }

	/// <summary>
	/// Bullet hits name the effect after the weapon and motion, and fall back to the default hit
	/// like the other hit builders.
	/// </summary>
	public Transform CreateAttackBulletHitEffect(int nMotionId, Vector3 position)
	{
        string EffectName = "effect_" + WeaponIndex + "_attack" + (nMotionId + 1).ToString("D2") + "_bulletHit";
        string SoundName = "sound_p_" + this.CharacterId + "_" + this.WeaponIndex + "_hit";

        if (Config.instance.ContainsBundleAsset("effect_" + CharacterId, EffectName) == false)
        {
            return CreateDefaultHitEffect(position);            
        }        

        return CreateEffect(EffectName, position, SoundName);
    }

	/// <summary>
	/// The skill parameter has the form "&lt;index&gt;_&lt;level&gt;"; int.Parse throws if either
	/// part is missing or not numeric. For example "3_2" on character 1 gives sound
	/// "sound_p_1_skill03_02_cast" and effect "effect_skill3_2_cast".
	/// </summary>
	public Transform CreateSkillCastingEffect(string sIdx)
	{
        int nIdx = int.Parse(sIdx.Split('_')[0]);
        int nLevel = int.Parse(sIdx.Split('_')[1]);
        string soundIdx = string.Format("sound_p_{0}_skill{1}_{2}_cast", this.CharacterId, nIdx.ToString("D2"), nLevel.ToString("D2"));

        return CreateEffect("effect_skill" + sIdx + "_cast", transform.position, soundIdx);
    }

	public Transform CreateSkillHitEffect(int nSkillId, Vector3 position)
    {        
        // The effect id is padded to three digits and the sound id to two, for example skill 12
        // gives "effect_skill012_hit" and "sound_p_<character>_skill12_hit".
        string effectName = string.Format("effect_skill{0:D3}_hit", nSkillId);
        string soundName = string.Format("sound_p_{0}_skill{1:D2}_hit", this.CharacterId, nSkillId);
        if(Config.instance.ContainsBundleAsset("effect_" + CharacterId, effectName) == false)
        {
            return CreateDefaultHitEffect(position);
        }

        // effect의 경우 각 스킬별로 Hit Effect가 있지만, Sound의 경우 스킬 Hit Sound가 없는 캐릭터도 있다. 
        // 스킬 Hit Sound를 보유하지 않을 때는 캐릭터마다 기본적으로 보유중인 무기 Hit Sound를 호출하도록 한다.
        if (!Config.instance.ContainsBundleAsset("sound_sfx", soundName))
        {
            soundName = string.Format("sound_p_{0}_{1}_hit", this.CharacterId, this.WeaponIndex);
        }
        return CreateEffect(effectName, position, soundName);
    }

	/// <summary>
	/// The skill parameter string is inserted as it is, for example "3_2" gives
	/// "effect_skill3_2_bullet".
	/// </summary>
	public Transform CreateSkillBulletEffect(string skillParameter)
	{
        return CreateEffect("effect_skill" + skillParameter + "_bullet", transform.position);
    }

	public Transform CreateSkillBulletHitEffect(string skillParameter, Vector3 position)
    {
        int nIdx = int.Parse(skillParameter.Split('_')[0]);
        int nLevel = int.Parse(skillParameter.Split('_')[1]);
        string effectName = "effect_skill" + skillParameter + "_bulletHit";
        // Unlike casting and area sounds, this sound name uses the unpadded index and level, for
        // example "4_1" on character 2 gives "sound_p_2_skill4_1_hit".
        string soundName = string.Format("sound_p_{0}_skill{1}_{2}_hit", this.CharacterId, nIdx, nLevel);
        if (Config.instance.ContainsBundleAsset("effect_" + CharacterId, effectName) == false)
        {
            return CreateDefaultHitEffect(position);
        }
        // effect의 경우 각 스킬별로 Hit Effect가 있지만, Sound의 경우 스킬 Hit Sound가 없는 캐릭터도 있다. 
        // 스킬 Hit Sound를 보유하지 않을 때는 캐릭터마다 기본적으로 보유중인 무기 Hit Sound를 호출하도록 한다.
        if (!Config.instance.ContainsBundleAsset("sound_sfx", soundName))
        {
            soundName = string.Format("sound_p_{0}_{1}_hit", this.CharacterId, this.WeaponIndex);
        }
        return CreateEffect(effectName, position, soundName);
    }

	/// <summary>
	/// Area effect at the given position, with a padded cast-style sound name ending in "_area".
	/// </summary>
	public Transform CreateSkillAreaEffect(string skillParameter, Vector3 position)
	{
        int nIdx = int.Parse(skillParameter.Split('_')[0]);
        int nLevel = int.Parse(skillParameter.Split('_')[1]);
        string soundName = string.Format("sound_p_{0}_skill{1}_{2}_area", this.CharacterId, nIdx.ToString("D2"), nLevel.ToString("D2"));
        return CreateEffect("effect_skill" + skillParameter + "_area", position, soundName);
    }

    /// <summary>
    /// Event hooks that start the visual, projectile or sound for the current attack or skill; the
    /// projectile hooks run as coroutines so damage waits for the travel time.
    /// </summary>
    public void AttackEffectEvent(int nIdx)
    {
        CreateAttackCastingEffect(nIdx);
    }

    public void AttackProjectileEvent(int nSkillId)
    {
        StartCoroutine(AttackProjectileCoroutine(nSkillId));
    }

    public void SkillProjectileEvent(string sIdx)
    {
        StartCoroutine(SkillProjectileCoroutine(sIdx));
    }

    public void SkillCastingEffectEvent(string sIdx)
    {
        CreateSkillCastingEffect(sIdx);
    }

	/// <summary>
	/// Places a skill's area effect. Skipped for other users while "NotLoadingEffectId" is 1.
	/// </summary>
	public void SkillEffectEvent(string sIdx)
    {
		if (!m_bPlayer && PlayerPrefs.GetInt("NotLoadingEffectId") == 1)
		{
			return;
		}
        Vector3 vecTargetPosition = Vector3.zero;

        // Default target is the skill's Range straight ahead; the branches below can replace it.
        if(m_skillSummon != null)
        {
            vecTargetPosition = transform.position + transform.forward * m_skillSummon.Range;
        }

        // The local player aims at its current target when it has one; without one it keeps the
        // default.
        if (this.m_playerControl != null)
		{
            if (m_playerControl.Target != null)
            {
			    vecTargetPosition = m_playerControl.Target.transform.position;
            }
		}
        // BotPlayerObject나 PlayerObject를 판명해서 실행시키도록 한다.
        else if (this is CPvpUserObject)
        {
            vecTargetPosition = (this as CPvpUserObject).Target.position;
        }
		else if (m_vcTargetPosition != Vector3.zero)
        {
            // For other heroes the position stored by UpdateSkill is used, unless it is exactly
            // the zero vector.
            vecTargetPosition = m_vcTargetPosition;
		}
        CreateSkillAreaEffect(sIdx, vecTargetPosition);
    }

    /// <summary>
    /// Shows the aura for self-buff skills 102, 202 and 302, with a lifetime equal to the skill's
    /// abnormal state duration. The aura attaches to the spine FX bone, the hero root for 202, or
    /// the left-hand weapon box for 302. Any previous aura is pooled first.
    /// </summary>
    public void SkillDurationEffectEvent(int sIdx)
    {
        string triggerName = null;
        AbnormalState abnormalState = null;
        BuffEffectPosition = m_trnfSkinCharacter.Find("Bip01/Bip01 Pelvis/Bip01 Spine/pos_fx1");

        if (sIdx == 102)
        {
            abnormalState = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == 102).AbnormalState;
            triggerName = "RageAura";            
        }
        else if (sIdx == 202)
        {
            abnormalState = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == 202).AbnormalState;
            triggerName = "ArmorAura";
            BuffEffectPosition = this.transform;
        }
        else if (sIdx == 302)
        {
            abnormalState = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == 302).AbnormalState;
            triggerName = "HandGlow";

            // Skill 302 also places a second glow on the right-hand weapon box, kept in
            // m_trnfDurationEffect2.
            Transform trnfRightCoreNode = m_trnfSkinCharacter.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/weapon_box01");
            BuffEffectPosition = m_trnfSkinCharacter.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/weapon_box02");
            if (m_trnfDurationEffect2 != null)
            {
                InGame inGame = (InGame)InGameController.Inst.ControlledView;
                inGame.PushObjectInPool(m_trnfDurationEffect2.name, m_trnfDurationEffect2.gameObject);
            }
            m_trnfDurationEffect2 = ((InGame)InGameController.Inst.ControlledView).PlayCommonEffect("mflyff_buff_" + triggerName, trnfRightCoreNode.position, Quaternion.identity, abnormalState.Duration);
            m_trnfDurationEffect2.SetParent(trnfRightCoreNode);
        }
        UnityEngine.Debug.Log("abnormalState.Duration ::: " + abnormalState.Duration);

        if (m_trnfDurationEffect1 != null)
        {
            InGame inGame = (InGame)InGameController.Inst.ControlledView;
            inGame.PushObjectInPool(m_trnfDurationEffect1.name, m_trnfDurationEffect1.gameObject);
        }
        m_trnfDurationEffect1 = ((InGame)InGameController.Inst.ControlledView).PlayCommonEffect("mflyff_buff_" + triggerName, BuffEffectPosition.position, Quaternion.identity, abnormalState.Duration);
        m_trnfDurationEffect1.SetParent(BuffEffectPosition);
    }

    /// <summary>
    /// Settles queued server hits when a skill event fires. Bodies for this skill are applied once
    /// per monster instance and once per hero, and removed from the queue. Bodies for other skills
    /// are passed to the hide handlers and removed.
    /// </summary>
    public void SkillEvent(int nSkillId)
    {
        List<ClientCommon.ServerEventBody.SEBMonsterHitEventBody> hitEventBodyList = new List<ClientCommon.ServerEventBody.SEBMonsterHitEventBody>();
        List<ClientCommon.ServerEventBody.SEBHeroHitEventBody> playerHitEventBodyList = new List<ClientCommon.ServerEventBody.SEBHeroHitEventBody>();

        hitEventBodyList = SkillReceivedBodyList.FindAll(a => a.hitResult.skillId == nSkillId);
        playerHitEventBodyList = SkillReceivedPlayerBodyList.FindAll(a => a.hitResult.skillId == nSkillId);

        List<long> nMonsterInstanceId = new List<long>();
        List<int> nAccountHeroId = new List<int>();

        // The first body seen for each target is applied and dequeued; later bodies with the same
        // skill and target are neither applied nor removed here, so they stay queued.
        for (int i = 0; i < hitEventBodyList.Count; i++)
        {
            if (!nMonsterInstanceId.Contains(hitEventBodyList[i].monsterInstanceId))
            {
                nMonsterInstanceId.Add(hitEventBodyList[i].monsterInstanceId);
                HeroSkillHit(hitEventBodyList[i]);
                SkillReceivedBodyList.Remove(hitEventBodyList[i]);
            }
        }

        for (int i = 0; i < playerHitEventBodyList.Count; i++)
        {
            if (!nAccountHeroId.Contains(playerHitEventBodyList[i].accountHeroId))
            {
                nAccountHeroId.Add(playerHitEventBodyList[i].accountHeroId);
                HeroHitByHero(playerHitEventBodyList[i]);
                SkillReceivedPlayerBodyList.Remove(playerHitEventBodyList[i]);
            }
        }
        
        hitEventBodyList = SkillReceivedBodyList.FindAll(a => a.hitResult.skillId != nSkillId);
        playerHitEventBodyList = SkillReceivedPlayerBodyList.FindAll(a => a.hitResult.skillId != nSkillId);

        for (int i = 0; i < hitEventBodyList.Count; i++)
        {           
            HeroHideSkillHit(hitEventBodyList[i]);
            SkillReceivedBodyList.Remove(hitEventBodyList[i]);           
        }

        for (int i = 0; i < playerHitEventBodyList.Count; i++)
        {            
            HeroHideHitByHero(playerHitEventBodyList[i]);
            SkillReceivedPlayerBodyList.Remove(playerHitEventBodyList[i]);            
        }
        
    }

    /// <summary>
    /// Applies the pending monster hit and the pending hero hit, if any, and clears each so it
    /// cannot be applied twice.
    /// </summary>
    public void AttackEvent(int nIdx)
    {
        if(AttackReceiveBody != null)
        {            
            HeroAttackHit(AttackReceiveBody);
            AttackReceiveBody = null;
        }        

        if(AttackReceiveHeroHitBody != null)
        {            
            HeroHitByHero(AttackReceiveHeroHitBody);
            AttackReceiveHeroHitBody = null;
        }        
    }

    /// <summary>
    /// Footstep sound only for the local player and only when not loading.
    /// </summary>
    public void RunSoundEvent()
    {
        if (this.m_bPlayer && !this.m_gameUI.LoadingCtrl.IsLoadingActiveSelf)
        {
            SoundController.Instance.PlayPlayerSound("sound_p_run001", 1.0f);
        }
    }

    public void AttackSoundEvent(int nIdx)
    {
        if (this.m_gameUI.LoadingCtrl.IsLoadingActiveSelf)
        {
            return;
        }

        string m_sSoundIdx = "sound_p_" + this.CharacterId + "_" + this.WeaponIndex + "_attack" + (nIdx + 1).ToString("D2") + "_cast";

        SoundController.Instance.PlayPlayerSoundFalloff(m_sSoundIdx, this.transform.position);
    }

    public void SkillSoundEvent(int nSkillId)
    {
        if (this.m_gameUI.LoadingCtrl.IsLoadingActiveSelf)
        {
            return;
        }

        // Skill ids are padded to two digits, for example skill 5 on character 1 gives
        // "sound_p_1_skill05_cast".
        string m_sSoundIdx = "sound_p_" + this.CharacterId + "_skill"  + (nSkillId).ToString("D2") + "_cast";

        SoundController.Instance.PlayPlayerSoundFalloff(m_sSoundIdx, this.transform.position);
    }

	/// <summary>
	/// Fires a normal-attack projectile, waits for its flight time, then applies the pending hit
	/// bodies and plays a bullet hit effect. The flight time is the distance divided by FixedSpeed;
	/// for example 12 units at a speed of 24 take 0.5 seconds.
	/// </summary>
	public IEnumerator AttackProjectileCoroutine(int nIdx)
	{
        // Effects are shown for the local player always, and for others only when neither
        // "NotLoadingEffectId" nor "NotLoadingUserId" is 1.
        bool bLoadingEffect = (PlayerPrefs.GetInt("NotLoadingEffectId") != 1 || m_bPlayer) && (PlayerPrefs.GetInt("NotLoadingUserId") != 1 || m_bPlayer);

        Transform trnfEff = null;
        CProjectileEffect projectile = null;

        if (bLoadingEffect)
        {
            trnfEff = CreateAttackBulletEffect(nIdx);

            // If the bullet effect cannot be created, the monster hit is applied at once so damage
            // is not lost.
            if (trnfEff == null)
            {
                HeroAttackHit(AttackReceiveBody);
                yield break;
            }

            projectile = trnfEff.GetComponent<CProjectileEffect>();
        }

        // Range comes from the default character list indexed by parent hero id minus one, so
        // those ids are used as 1-based positions in that list.
        float targetDistance = Config.instance.DefaultCharacterList[Config.instance.GetParentHeroId(CharacterId) - 1].AttackRange;
		RaycastHit hit = GetProjectileHit(targetDistance);

		if (hit.collider != null)
		{
			// One unit is subtracted to undo the raised ray origin in GetProjectileHit.
			Vector3 hitPoint = hit.point + Vector3.down;
			float time = Vector3.Distance(transform.position, hitPoint) / CProjectileEffect.FixedSpeed;

            if (bLoadingEffect)
            {                
                projectile.Init(hitPoint, time);
            }
            yield return new WaitForSeconds(time);

            if (AttackReceiveBody != null)
			{
				// 데미지
                HeroAttackHit(AttackReceiveBody);
                AttackReceiveBody = null;

                if (bLoadingEffect)
                {
                    CreateAttackBulletHitEffect(nIdx, hit.point);
                }
			}

            if (AttackReceiveHeroHitBody != null)
            {
                // 데미지
                HeroHitByHero(AttackReceiveHeroHitBody);
                AttackReceiveHeroHitBody = null;

                if (bLoadingEffect)
                {
                    CreateAttackBulletHitEffect(nIdx, hit.point);
                }
            }
        }
		else
		{
            float time = 0;
            Vector3 targetPosition = new Vector3();
			// With no ray hit, the local player's projectile flies to the current target;
			// otherwise it flies the full attack range at FixedSpeed.
			if (m_bPlayer && playerControl.Target != null)
			{
                targetPosition = playerControl.Target.transform.position;
				time = Vector3.Distance(transform.position, targetPosition) / CProjectileEffect.FixedSpeed;

                if (bLoadingEffect)
                {
                    projectile.Init(playerControl.Target.transform.position, time);
                }
            }
			else
			{
                targetPosition = this.transform.forward * targetDistance;
                time = targetDistance / CProjectileEffect.FixedSpeed;

                if (bLoadingEffect)
                {
                    projectile.Init(Vector3.zero, time);
                }
            }
            yield return new WaitForSeconds(time);

            if (AttackReceiveBody != null)
			{
                // 데미지
                HeroAttackHit(AttackReceiveBody);
                AttackReceiveBody = null;

                if (bLoadingEffect)
                {
                    CreateAttackBulletHitEffect(nIdx, targetPosition);
                }
			}
            
            if (AttackReceiveHeroHitBody != null)
            {
                // 데미지
                HeroHitByHero(AttackReceiveHeroHitBody);
                AttackReceiveHeroHitBody = null;

                if (bLoadingEffect)
                {
                    CreateAttackBulletHitEffect(nIdx, hit.point);
                }
            }
        }
	}
    
    /// <summary>
    /// Fires a skill projectile and settles queued skill hits the way SkillEvent does, once per
    /// target. Unlike the attack coroutine, hits are applied straight away without waiting for the
    /// flight time.
    /// </summary>
    public IEnumerator SkillProjectileCoroutine(string skillParameter)
    {
        bool bLoadingEffect = (PlayerPrefs.GetInt("NotLoadingEffectId") != 1 || m_bPlayer) && (PlayerPrefs.GetInt("NotLoadingUserId") != 1 || m_bPlayer);
        int nSkillId = int.Parse(skillParameter.Split('_')[0]);

        if (SkillCount > 0)
        {
            SkillCount--;
        }

        Transform trnfEff = null;
        CProjectileEffect projectile = null;

        if (bLoadingEffect)
        {
            trnfEff = CreateSkillBulletEffect(skillParameter);

            if (trnfEff == null)
            {
                yield break;
            }
            UnityDebug.Log("Bullet Name : " + trnfEff.transform.name);
            projectile = trnfEff.GetComponent<CProjectileEffect>();
        }

        // Without a spawned projectile, including when effects are suppressed, the coroutine ends
        // here and leaves the queued hit bodies untouched.
        if (trnfEff == null || projectile == null)
            yield break;

        HeroSkill skill = null;

        // For character 2, ids 11 to 19 are reduced by 10 before the skill lookup, for example 13
        // becomes 3.
        if (m_nCharId == 2 && 10 < nSkillId && nSkillId < 20)
            nSkillId -= 10;
        skill = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == nSkillId);
         
        if (skill == null)
            yield break;

		// The ray length uses the skill's ProjectileRange, scaled by FixedSpeed inside
		// GetProjectileHit.
		RaycastHit hit = GetProjectileHit(skill.ProjectileRange);

		if (hit.collider != null)
		{
			Vector3 hitPoint = hit.point + Vector3.down;
			float time = Vector3.Distance(transform.position, hitPoint) / CProjectileEffect.FixedSpeed;

            if (bLoadingEffect)
            {
                projectile.Init(hitPoint, time);
            }

            List<ClientCommon.ServerEventBody.SEBMonsterHitEventBody> hitEventBodyList = new List<ClientCommon.ServerEventBody.SEBMonsterHitEventBody>();
            List<ClientCommon.ServerEventBody.SEBHeroHitEventBody> playerHitEventBodyList = new List<ClientCommon.ServerEventBody.SEBHeroHitEventBody>();

            hitEventBodyList = SkillReceivedBodyList.FindAll(a => a.hitResult.skillId == skill.HeroSkillId);
            playerHitEventBodyList = SkillReceivedPlayerBodyList.FindAll(a => a.hitResult.skillId == skill.HeroSkillId);

            List<long> nMonsterInstanceId = new List<long>();
            List<int> nAccountHeroId = new List<int>();

            for (int i = 0; i < hitEventBodyList.Count; i++)
            {
                if (!nMonsterInstanceId.Contains(hitEventBodyList[i].monsterInstanceId))
                {
                    nMonsterInstanceId.Add(hitEventBodyList[i].monsterInstanceId);
                    HeroSkillHit(hitEventBodyList[i]);
                    SkillReceivedBodyList.Remove(hitEventBodyList[i]);
                }
            }

            for (int i = 0; i < playerHitEventBodyList.Count; i++)
            {
                if (!nAccountHeroId.Contains(playerHitEventBodyList[i].accountHeroId))
                {
                    nAccountHeroId.Add(playerHitEventBodyList[i].accountHeroId);
                    HeroHitByHero(playerHitEventBodyList[i]);
                    SkillReceivedPlayerBodyList.Remove(playerHitEventBodyList[i]);
                }
            }

            // Queued bodies for any other skill id are sent to the hide handlers and dropped.
            hitEventBodyList = SkillReceivedBodyList.FindAll(a => a.hitResult.skillId != nSkillId);
            playerHitEventBodyList = SkillReceivedPlayerBodyList.FindAll(a => a.hitResult.skillId != nSkillId);

            for (int i = 0; i < hitEventBodyList.Count; i++)
            {
                HeroHideSkillHit(hitEventBodyList[i]);
                SkillReceivedBodyList.Remove(hitEventBodyList[i]);
            }

            for (int i = 0; i < playerHitEventBodyList.Count; i++)
            {
                HeroHideHitByHero(playerHitEventBodyList[i]);
                SkillReceivedPlayerBodyList.Remove(playerHitEventBodyList[i]);
            }

            if (bLoadingEffect)
            {
                CreateSkillBulletHitEffect(skillParameter, hitPoint);
            }            
		}
		else
		{
            float time = 0;
            Vector3 targetPosition = new Vector3();
            if (m_bPlayer && playerControl.Target != null)
            {
                targetPosition = playerControl.Target.transform.position;
                time = Vector3.Distance(transform.position, targetPosition) / CProjectileEffect.FixedSpeed;

                if (bLoadingEffect)
                {
                    projectile.Init(playerControl.Target.transform.position, time);
                }
            }
            else
            {
                targetPosition = this.transform.forward * skill.ProjectileRange;
                time = skill.ProjectileRange / CProjectileEffect.FixedSpeed;
                Debug.Log("skill.ProjectileRange : " + skill.ProjectileRange);
                if (bLoadingEffect)
                {
                    projectile.Init(Vector3.zero, time);
                }
            }
            
            List<ClientCommon.ServerEventBody.SEBMonsterHitEventBody> hitEventBodyList = new List<ClientCommon.ServerEventBody.SEBMonsterHitEventBody>();
            List<ClientCommon.ServerEventBody.SEBHeroHitEventBody> playerHitEventBodyList = new List<ClientCommon.ServerEventBody.SEBHeroHitEventBody>();

            hitEventBodyList = SkillReceivedBodyList.FindAll(a => a.hitResult.skillId == skill.HeroSkillId);
            playerHitEventBodyList = SkillReceivedPlayerBodyList.FindAll(a => a.hitResult.skillId == skill.HeroSkillId);

            List<long> nMonsterInstanceId = new List<long>();
            List<int> nAccountHeroId = new List<int>();

            for (int i = 0; i < hitEventBodyList.Count; i++)
            {
                if (!nMonsterInstanceId.Contains(hitEventBodyList[i].monsterInstanceId))
                {
                    nMonsterInstanceId.Add(hitEventBodyList[i].monsterInstanceId);
                    HeroSkillHit(hitEventBodyList[i]);
                    SkillReceivedBodyList.Remove(hitEventBodyList[i]);
                }
            }

            for (int i = 0; i < playerHitEventBodyList.Count; i++)
            {
                if (!nAccountHeroId.Contains(playerHitEventBodyList[i].accountHeroId))
                {
                    nAccountHeroId.Add(playerHitEventBodyList[i].accountHeroId);
                    HeroHitByHero(playerHitEventBodyList[i]);
                    SkillReceivedPlayerBodyList.Remove(playerHitEventBodyList[i]);
                }
            }

            hitEventBodyList = SkillReceivedBodyList.FindAll(a => a.hitResult.skillId != nSkillId);
            playerHitEventBodyList = SkillReceivedPlayerBodyList.FindAll(a => a.hitResult.skillId != nSkillId);

            for (int i = 0; i < hitEventBodyList.Count; i++)
            {
                HeroHideSkillHit(hitEventBodyList[i]);
                SkillReceivedBodyList.Remove(hitEventBodyList[i]);
            }

            for (int i = 0; i < playerHitEventBodyList.Count; i++)
            {
                HeroHideHitByHero(playerHitEventBodyList[i]);
                SkillReceivedPlayerBodyList.Remove(playerHitEventBodyList[i]);
            }
                                                
            // On a miss during a hero-versus-hero hit, the bullet hit effect is placed on the
            // attacker, found by a GameObject named with its account id.
            Transform targetTransform = null;
            if (bLoadingEffect && m_bIsAttackByHero && m_nAttackerId != 0)
            {
                GameObject attackerObject = GameObject.Find(m_nAttackerId.ToString());
                if (attackerObject != null)
                {
                    targetTransform = attackerObject.transform;
                }
				if (targetTransform != null)
				{
					CreateSkillBulletHitEffect(skillParameter, targetTransform.position);
				}
            }

		}
        yield return null;
    }

    /// <summary>
    /// Thin forwarders that hand each hit body to the game controller's matching result handler.
    /// </summary>
    private void HeroSkillHit(ClientCommon.ServerEventBody.SEBMonsterHitEventBody body)
    {
        InGameController.Inst.HandleMonsterSkillHitResult(body);
    }

    private void HeroHideSkillHit(ClientCommon.ServerEventBody.SEBMonsterHitEventBody body)
    {        
        InGameController.Inst.HandleHideMonsterSkillHitResult(body);
    }

    private void HeroHitByHero(ClientCommon.ServerEventBody.SEBHeroHitEventBody body)
    {
        InGameController.Inst.HandlePlayerHitResult(body, 0);
    }

    private void HeroHideHitByHero(ClientCommon.ServerEventBody.SEBHeroHitEventBody body)
    {        
        InGameController.Inst.HandleHidePlayerHitResult(body);
    }

    private void HeroAttackHit(ClientCommon.ServerEventBody.SEBMonsterHitEventBody body)
    {        
        InGameController.Inst.HandleMonsterHitResult(body);
    }

    /// <summary>
    /// Copies the stored last HP into the HP bar when a value has been recorded and differs.
    /// </summary>
    public void SyncHP()
    {
        if (this.m_nLastHP != 0)
        {
            if (m_accountHero.HpBar != this.m_nLastHP)
            {
                m_accountHero.HpBar = this.m_nLastHP;
            }
        }
    }

    /// <summary>
    /// Revives a dead hero and sets its tag from location and PvP settings. The local player is
    /// always tagged "Player" in arenas and PK fields, and other heroes' tags depend on the rules
    /// below. Later steps can override the tag: the mine with PK on forces "Mob", and a region
    /// continent with PK off forces "Player". HP is then restored.
    /// </summary>
    public void ReviveHero(int nHp)
	{
        m_gameUI.ReActiveRevivalDeadPopupButton();

        print(Id + " :: ReviveHero :: " + m_bDead);

		// 자신이 부활을 했어도 상대는 살아있을 수 있음, 이미 부활했다면 굳이 부활시킬 필요 없음
		if (m_bDead)
		{
			// In arenas, team, guild and tournament battles every other hero is tagged "Mob" and
			// the local hero "Player".
			if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Arena
                || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TeamBattleField
                || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GuildBattleField
                || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaTrial
                || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaFinal)
			{
				if (!m_bPlayer)
					tag = "Mob";
                else
                    tag = "Player";
			}
            else if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Region || (Config.instance.ActualTraining.PkEnabled && Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.ActualTraining)
                   || (Config.instance.TradeShip.PkEnabled && Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TradeShip)
                   || (Config.instance.GouthanMine.PkEnabled && Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GouthanMine) )
			{
                // In PK-enabled fields other heroes start as "Mob", and the FieldPvpModeId
                // preference can switch them to "Player": mode 0 always, mode 2 unless they are on
                // the enemy list, mode 3 for party or guild members, mode 4 when their chaotic
                // step id is below 3. Other modes keep "Mob".
                if (!m_bPlayer)
                {
                    tag = "Mob";
                    switch (PlayerPrefs.GetInt("FieldPvpModeId", 0))
                    {
                        // 전체
                        case 0:
                            tag = "Player";
                            break;
                        // 적대
                        case 2:
                            {
                                // List<int>.Find returns 0 when nothing matches, so a hero absent
                                // from the enemy list is tagged "Player".
                                if (Config.instance.SelectedPlayCharacter.EnemyIdList.Find(a => a == this.m_accountHero.AccountHeroId) == 0)
                                {
                                    tag = "Player";
                                }
                            }
                            break;
                        // 파티 길드
                        case 3:
                            {
                                // 파티
                                if (Config.instance.SelectedPlayCharacter.MyParty != null)
                                {
                                    if (Config.instance.SelectedPlayCharacter.MyParty.InstanceId != 0 || Config.instance.SelectedPlayCharacter.MyParty.InstanceId != -1)
                                    {
                                        if (Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Find(a => a.AccountHeroId == this.m_accountHero.AccountHeroId) != null)
                                        {
                                            tag = "Player";
                                        }
                                    }
                                }
                                // 길드
                                if (Config.instance.SelectedPlayCharacter.Guild != null)
                                {
                                    if (Config.instance.SelectedPlayCharacter.Guild.GuildMemberList.Find(a => a.AccountHeroId == this.m_accountHero.AccountHeroId) != null)
                                    {
                                        tag = "Player";
                                    }
                                }
                            }
                            break;
                        // 양민
                        case 4:
                            {
                                if (this.m_accountHero.ChaoticStep.ChaoticStepId < 3)
                                {
                                    tag = "Player";
                                }
                            }
                            break;
                    }                    
                }
                else
                {
                    tag = "Player";
                }
            }
			else
			{
				tag = "Player";
			}
            
            // The animator leaves its dead state and speed is recomputed before location-specific
            // rules run.
            m_ani.SetBool("dead", false);			
			m_bDead = false;

            RefreshMoveSpeed();

			// In the mine, a PK-enabled setting tags the revived hero "Mob", the local player
			// included, and the collector is woken again.
			if (InGameController.Inst.Location == PlayerLocation.GouthanMine)
            {
				if(Config.instance.GouthanMine.PkEnabled == true)
				{
					tag = "Mob";
				}
                AwakeCollect();
            }

            if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Region)
            {
                Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId);

                if (continent != null)
                {
                    // PkEnabled 옵션을 꺼주는 게임 이벤트 전용 반환
                    if (continent.PkEnabled == false)
                    {
                        tag = "Player";
                    }
                }

            }
            
            // The local player revives through PlayerControl and the HP UI; other heroes update
            // their own HP and HP bar.
            if (m_bPlayer)
			{				
				m_playerControl.HeroRevive(nHp);
                m_gameUI.SetHP();
            }
			else
			{                
                m_accountHero.UpdateHeroHP(nHp);
				m_accountHero.HpBar = nHp;
			}
		}
	}

    /// <summary>
    /// Mounts or dismounts the flying vehicle and swaps the animator controller to match. It
    /// returns false without any change when the selected character has no mount tier; otherwise it
    /// returns true.
    /// </summary>
    private bool SetMount(bool bFlying)
    {
        if (m_vehicleObject != null && bFlying)
        {
            m_vehicleObject.Kill();
        }

        int nMountTierId = Config.instance.SelectedPlayCharacter.MountTierId;

        // The mount tier is always read from the global selected character, for other heroes too.
        if (nMountTierId == 0)
		{
			return false;
		}

        if (bFlying)
        {
            if (m_ani == null)
            {
                m_ani = GetComponent<Animator>();
            }

            // Mount prefabs and override controllers are found by tier, for example tier 3 loads
            // "Mount/Mount_Tier03" and "HeroController_Mount_0003" under the character's animation
            // folder.
            GameObject o = Resources.Load<GameObject>("Mount/Mount_Tier" + nMountTierId.ToString("00"));

            if (o != null)
            {
                Transform trnfMount = ((GameObject)Instantiate(o)).transform;
                trnfMount.SetParent(m_trnfSkin);
                trnfMount.localPosition = Vector3.zero;
                trnfMount.localEulerAngles = Vector3.zero;

                m_vehicleObject = trnfMount.GetComponent<CVehicleObject>();
                m_vehicleObject.SetOwner(this);
                m_vehicleObject.StartRiding();
                m_trnfSkinCharacter.SetParent(m_vehicleObject.RidePositionTransform);
                m_trnfSkinCharacter.localPosition = Vector3.zero;

                AnimatorOverrideController ctrl = Resources.Load<AnimatorOverrideController>("Animation/" + CharacterId + "/HeroController_Mount_" + nMountTierId.ToString("0000"));

                if (ctrl != null)
                {
                    m_ani.runtimeAnimatorController = ctrl;
                }

                // Skill auras are hidden while mounted and shown again on dismount.
                SetVisibleDurationEffect(false);
            }
        }
        else
        {
            // Dismounting puts the character back under Skin with a zeroed pose, shows weapon and
            // shield, and destroys the vehicle.
            if (m_vehicleObject != null)
            {
                m_trnfSkinCharacter.SetParent(m_trnfSkin);
                m_trnfSkinCharacter.localPosition = Vector3.zero;
                m_trnfSkinCharacter.localEulerAngles = Vector3.zero;
                m_switchEquipment.SetVisibleWeapon(true);
                m_switchEquipment.SetVisibleShield(true);

                m_vehicleObject.Kill();
                m_vehicleObject = null;

                SetVisibleDurationEffect(true);
            }

            // The default controller is always reloaded on dismount, replacing any collector or
            // mount controller.
            m_ani.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/" + CharacterId + "/HeroController_Default");
        }

        m_ani.SetBool("ride", bFlying);

        return true;
    }

    /// <summary>
    /// Re-applies the current flying state without animation, from the global character for the
    /// local player and from the hero data for others.
    /// </summary>
    public void UpdateFlying()
    {
		if(m_bPlayer)
            UpdateFlying(Config.instance.SelectedPlayCharacter.IsFlying, false);
		else
			UpdateFlying(m_accountHero.IsFlying, false);
    }

    /// <summary>
    /// Moves the hero to the flight ceiling or to the ground height at its position. With animation
    /// it runs FlyingSequence; otherwise it switches mount, broom, position, shadow and camera at
    /// once, raising both flight events in order.
    /// </summary>
    public void UpdateFlying(bool bFlying, bool bAnimated, bool bSend = true)
    {
        Vector3 position = new Vector3();
        if (bFlying)
        {                        
            position = new Vector3(transform.position.x, InGameController.Inst.MaxHeight, transform.position.z);
        }
        else
        {
            position = new Vector3(transform.position.x, InGameController.Inst.GetMapHeight(transform.position), transform.position.z);
        }
        
        if (bAnimated)
        {
            StartCoroutine(FlyingSequence(bFlying, position, bSend));            
        }
        else
        {
            SetMount(bFlying);
            m_switchEquipment.SetBroom(bFlying);
            if (this.OnStartFlyingLiftSequence != null)
                this.OnStartFlyingLiftSequence(bFlying);

            // The agent is disabled around the height change so it does not pull the hero back
            // onto the navmesh.
            m_nav.enabled = false;
            transform.position = position;            
            transform.Find("Shadow").gameObject.SetActive(!bFlying);
            m_nav.enabled = true;

            if (m_bPlayer)
            {
                CameraControl cameraControl = ((InGame)InGameController.Inst.ControlledView).cameraControl;
                // The local player's camera is raised 10 units while flying.
                cameraControl.PositionOffset = bFlying ? CameraControl.PositionOffsetOrigin + Vector3.up * 10f : CameraControl.PositionOffsetOrigin;
            }            
            if (this.OnEndFlyingLiftSequence != null)
                this.OnEndFlyingLiftSequence(bFlying);
        }
    }

    /// <summary>
    /// Animated take-off or landing. Take-off mounts first and hides the shadow; the hero then
    /// moves between ground and ceiling height with a quad ease; landing dismounts and restores the
    /// shadow at the end.
    /// </summary>
    private IEnumerator FlyingSequence(bool bFlying, Vector3 moveTo, bool bSend)
    {
        if (this.OnStartFlyingLiftSequence != null)
            this.OnStartFlyingLiftSequence(bFlying);

        float maxHeight = InGameController.Inst.MaxHeight;

        m_nav.enabled = false;

        if (bFlying)
        {
            transform.Find("Shadow").gameObject.SetActive(false);
        }

        if (bFlying)
        {            
            SetMount(bFlying);
            m_switchEquipment.SetBroom(bFlying);
        }

        var moveFrom = this.transform.position;
        // The start height is snapped to the ground for take-off or to the ceiling for landing,
        // whatever the current height.
        moveFrom.y = bFlying ? InGameController.Inst.GetMapHeight(this.transform.position) : maxHeight;
        var distance = Vector3.Distance(moveFrom, moveTo);
        // Duration is 0.04 seconds per unit moved, for example a 50-unit lift takes 2 seconds.
        var duration = 0.04f * distance;

        var targetRotationX = 0f;
        var rotationX = 0f;
        var rotationY = 0f;
        var rotationZ = 0f;

        Vector3 flyingCameraOffset = new Vector3();

        CameraControl cameraControl = null;
        if (m_bPlayer)
        {
            cameraControl = ((InGame)InGameController.Inst.ControlledView).cameraControl;
            flyingCameraOffset = CameraControl.PositionOffsetOrigin + Vector3.up * 10f;
        }

        for (var t = 0f; t < duration; t += Time.deltaTime)
        {
            this.transform.position = Vector3.Lerp(moveFrom, moveTo, TweenFunctions.EaseQuadInOut(0f, 1f, t, duration));

            if (t < duration * 2.5f)
            {
                rotationX = Mathf.Lerp(0, bFlying ? -targetRotationX : targetRotationX, TweenFunctions.EaseQuadOut(0, 1, t, duration) * 4f);
            }

            if (t > duration * 0.6f)
            {
                rotationX = Mathf.Lerp(bFlying ? -targetRotationX : targetRotationX, 0f, (TweenFunctions.EaseQuadIn(0, 1, t, duration) - 0.6f) * 2.5f);
            }

            this.transform.eulerAngles = new Vector3(rotationX, rotationY, rotationZ);

            if (cameraControl != null)
            {
                // The camera offset eases between normal and raised in step with the hero's
                // movement.
                cameraControl.PositionOffset = Vector3.Lerp(bFlying ? CameraControl.PositionOffsetOrigin : flyingCameraOffset, bFlying ? flyingCameraOffset : CameraControl.PositionOffsetOrigin, TweenFunctions.EaseQuadInOut(0f, 1f, t, duration));
            }

            yield return null;
        }

        // The exact target and a level rotation are set after the loop, because frame steps rarely
        // end exactly on the duration.
        this.transform.position = moveTo;
        this.transform.eulerAngles = Vector3.zero;

        if (!bFlying)
        {
            transform.Find("Shadow").gameObject.SetActive(true);
            SetMount(bFlying);
            m_switchEquipment.SetBroom(bFlying);
        }        

        m_nav.enabled = true;

        // The agent is re-enabled before the end event so movement resumes at the new height.
        this.EndFlyingLiftSequence(bFlying, bSend);
    }

	/// <summary>
	/// Tells the server that take-off or landing finished, for the local player only and only when
	/// bSend is true, then raises the end event for every hero.
	/// </summary>
	public void EndFlyingLiftSequence(bool bFlying, bool bSend = true)
	{
        if(m_bPlayer && bSend)
        {
            if (bFlying)
            {
                InGameController.Inst.SendCompleteTakeOff();
            }
            else
            {
                InGameController.Inst.SendCompleteLanding();
            }
        }        

        if (this.OnEndFlyingLiftSequence != null)
            this.OnEndFlyingLiftSequence(bFlying);
	}	

    /// <summary>
    /// Switches to the collector override controller for this character, loaded from Resources.
    /// </summary>
    public void SetCollectAnimator()
    {
        if (m_ani == null)
            m_ani = GetComponent<Animator>();

        m_ani.runtimeAnimatorController = Resources.Load<AnimatorOverrideController>("Animation/" + CharacterId + "/HeroController_Collector");
    }

    /// <summary>
    /// Puts the collector to sleep and shows weapon enchant effects again; does nothing when the
    /// hero has no collector.
    /// </summary>
    public void SleepCollect()
    {
        if (m_collectObject == null)
        {
            return;
        }

        this.m_switchEquipment.SetActiveWeaponEnchantEffect(true);
        m_collectObject.SleepCollector();
    }
	
    /// <summary>
    /// Wakes the collector and hides weapon, shield and enchant effects. It needs a collector
    /// created in the mine.
    /// </summary>
    public void AwakeCollect()
    {
        m_collectObject.AwakeCollector();

        m_switchEquipment.SetVisibleWeapon(false);
        m_switchEquipment.SetVisibleShield(false);

        this.m_switchEquipment.SetActiveWeaponEnchantEffect(false);
	}

    /// <summary>
    /// Returns the agent's result for the path request.
    /// </summary>
    public override bool SetDestination(Vector3 position)
    {
        return m_nav.SetDestination(position);
    }

    /// <summary>
    /// Clears pending attack1-4 and skill1-4 triggers so a queued action cannot play after control
    /// begins.
    /// </summary>
    public void AniResetTrigger()
    {
        m_ani.ResetTrigger("attack1");
        m_ani.ResetTrigger("attack2");
        m_ani.ResetTrigger("attack3");
        m_ani.ResetTrigger("attack4");
        m_ani.ResetTrigger("skill1");
        m_ani.ResetTrigger("skill2");
        m_ani.ResetTrigger("skill3");
        m_ani.ResetTrigger("skill4");
    }

    /// <summary>
    /// Sets the buff flag that matches nType; values other than 2, 9, 11, 13, 14 and 15 change
    /// nothing.
    /// </summary>
    public void UseBuffSkill(bool bUse, int nType)
    {        
        UnityDebug.Log("UseBuffSkill " + bUse + " " + nType);
        if (nType == 2)
        {
            m_bAttackBuff = bUse;
        }
        else if (nType == 9)
        {
            m_bDefenceBuff = bUse;
        }
        else if (nType == 11)
        {
            m_bCriticalBuff = bUse;
        }
        else if(nType == 13)
        {
            m_bAttackBuff2 = bUse;
        }
        else if (nType == 14)
        {
            m_bCriticalBuff2 = bUse;
        }
        else if (nType == 15)
        {
            m_bRecoveryIncreaseBuff = bUse;
        }
    }

    /// <summary>
    /// Clears every buff flag and returns both aura effects to the pool.
    /// </summary>
    public void ResetBuffSkill()
    {        
        m_bAttackBuff = false;
        m_bDefenceBuff = false;
        m_bCriticalBuff = false;
        m_bAttackBuff2 = false;
        m_bCriticalBuff2 = false;
        m_bRecoveryIncreaseBuff = false;

        if (m_trnfDurationEffect1 != null)
        {
            InGame inGame = (InGame)InGameController.Inst.ControlledView;
            inGame.PushObjectInPool(m_trnfDurationEffect1.name, m_trnfDurationEffect1.gameObject);
        }
        if (m_trnfDurationEffect2 != null)
        {
            InGame inGame = (InGame)InGameController.Inst.ControlledView;
            inGame.PushObjectInPool(m_trnfDurationEffect2.name, m_trnfDurationEffect2.gameObject);
        }
    }

    /// <summary>
    /// Scales from the Awake scale, so ChangeScale(1.2) always gives 1.2 times the original size.
    /// </summary>
    public void ChangeScale(float fScale)
	{
        this.transform.localScale = this.m_vecOriginScale * fScale;	
    }

    /// <summary>
    /// Only heroes with ids above 10 are rescaled, using their ViewScale, and a following
    /// participating pet is rescaled by its AdvanceViewScale.
    /// </summary>
    public void AdvanceCharacterScale(int nChangedHeroId)
	{
		if (nChangedHeroId > 10)
		{
			float changedViewScale = Config.instance.DefaultCharacterList.Find(a => a.CharacterId == nChangedHeroId).ViewScale; ;
			ChangeScale(changedViewScale);
			if (m_petObject != null && AccountHeroData.ParticipatePetId != 0)
			{
				changedViewScale = Config.instance.PetList.Find(a => a.PetId == m_accountHero.ParticipatePetId).AdvanceViewScale;
				m_petObject.ChangeScale(changedViewScale);
			}
		}
	}

    /// <summary>
    /// Shows or hides both skill aura effects without releasing them; SetMount uses this around
    /// mounting.
    /// </summary>
    public void SetVisibleDurationEffect(bool bVisible)
    {
        if (m_trnfDurationEffect1 != null)
        {
            if (m_trnfDurationEffect1.gameObject != null)
            {
                m_trnfDurationEffect1.gameObject.SetActive(bVisible);
            }
        }

        if (m_trnfDurationEffect2 != null)
        {
            if (m_trnfDurationEffect2.gameObject != null)
            {
                m_trnfDurationEffect2.gameObject.SetActive(bVisible);
            }
        }
    }
    
}
