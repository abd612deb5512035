/*
 * Runs the in-dungeon HUD. OpenDungeonPanel adds one location-specific control component to this
 * object and stores it behind small interfaces, and the Update and Display methods pass server
 * events to whichever interface that location set. The rest is shared machinery: a prefab cache
 * for the gui_indungeon bundle, countdown coroutines driven by the server clock, the boss entrance
 * sequence, and the four-card reward flow. In that flow a click sends a pick request, the reply
 * sets PickedIndex, and the card flips. Sounds, toasts, popups and camera switching go out through
 * public events that the owner must subscribe to first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;
using DG.Tweening;

public partial class DungeonUI : MonoBehaviour
{
    /// <summary>
    /// Capability slots filled by OpenDungeonPanel from the component it adds. Each forwarding
    /// method below calls its slot directly, so it may only be called in a location whose case
    /// assigned that slot.
    /// </summary>
    private IDungeonUI iDungeonUI;
    private IDungeonStateChange iDungeonStateChange;
    private IDungeonMonsterCount iDungeonMonsterCount;
    private IDungeonWaveCount iDungeonWaveCount;
    private IDungeonScore iDungeonScore;
    private IDungeonNPCHP iDUngeonNPCHP;
    private IDungeonStart iDungeonStart;
    private IDungeonStep iDungeonStep;
    private IDungeonKilledMonster iDungeonKilledMonster;
    private IDungeonAbandon iDungeonAbandon;
    private IDungeonTutorial iDungeonTutorial;
    private ICheckTrainingReward iCheckTrainingReward;
    private IDungeonKillCount iDungeonKillCount;
    private iDungeonExit iDungeonExit;
    private IDungeonTime iDungeonTime;
    private IDungeonDamage iDungeonDamage;
    private IArenaMember iArenaMember;
    private IBattleFieldMember iBattleFieldMember;
    private iBattleFieldBattleStart iBattleFieldBattleStart;
    private ITournamentArenaTrialMember iTournamentArenaTrialMember;
    private ITournamentArenaFinalMember iTournamentArenaFinalMember;
    public TeamBattleFieldResult TeamBattleFieldResult { get; set; }

    /// <summary>
    /// Prefab cache keyed by asset name and filled by GetInDungeonObject; OnDestroy clears it and
    /// drops it.
    /// </summary>
    private Dictionary<string, GameObject> m_objDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Diamond prices shown on the pick button. Index 0 is the pick-all price, and indexes 1 to 3
    /// are the second to fourth single picks. Only the story, exp, cursed dock, fallen city and sky
    /// cases fill it.
    /// </summary>
    public int[] needPickDia;

    /// <summary>
    /// Counts card faces revealed by either flip coroutine over this object's life; only the first
    /// reveal shows the Soulbound mark.
    /// </summary>
    private int _pickCount;

    /// <summary>
    /// Boss entrance prefab used by DisplayDungeonBossAppears; it is loaded only for story and sky
    /// dungeons.
    /// </summary>
    public GameObject gmObjBossAppear;
    /// <summary>
    /// The events below are invoked without null checks, so each needs a subscriber before the code
    /// that raises it runs.
    /// </summary>
    public delegate void DungeonExitDelegate();
    public event DungeonExitDelegate DungeonExitEvent;

    public delegate void DungeonAbandonDelegate();
    public event DungeonAbandonDelegate DungeonAbandonEvent;

    public delegate void ClosePopupDelegate();
    public event ClosePopupDelegate ClosePopupEvent;

    public delegate void SwitchUICameraDelegate(bool bEnabled);
    public event SwitchUICameraDelegate SwitchUICameraEvent;

    public delegate void SetAutoToggleDelegate(bool bIsOn);
    public event SetAutoToggleDelegate SetAutoToggleEvent;

    public delegate void SetAutoToggleArrowDelegate(bool bIsOn);
    public event SetAutoToggleArrowDelegate SetAutoToggleArrowEvent;

    public delegate bool GetIsMovableDelegate();
    public event GetIsMovableDelegate GetIsMovableEvent;

    public delegate bool GetChangingSceneDelegate();
    public event GetChangingSceneDelegate GetChangingSceneEvent;

    public delegate void UpdateBossAnnihilationRankingDelegate(int currentHp);
    public event UpdateBossAnnihilationRankingDelegate UpdateBossAnnihilationRankingEvent;

    public delegate void AbyssTowerChallengeDelegate();
    public event AbyssTowerChallengeDelegate AbyssTowerChallengeEvent;

    public delegate void AnkouTombReceiveAdditionalRewardDelegate(int nExpType);
    public event AnkouTombReceiveAdditionalRewardDelegate AnkouTombReceiveAdditionalRewardEvent;

    public delegate void TradeShipReceiveAdditionalRewardDelegate(int nExpType);
    public event TradeShipReceiveAdditionalRewardDelegate TradeShipReceiveAdditionalRewardEvent;

    public delegate void SendMoneyBuffUseDelegate(int nBuffId);
    public event SendMoneyBuffUseDelegate SendMoneyBuffUseEvent;

    public delegate void PlaySoundDelegate(string sSnd);
    public event PlaySoundDelegate PlaySound;

    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);
    public event ToastingDelegate ToastingEvent;

    public delegate void CloseSelfDelegate();
    public event CloseSelfDelegate CloseSelfEvent;

    public delegate void OpenTournamentArenaTrialResultPopupDelegate(TournamentArenaTrialResult result);
    public event OpenTournamentArenaTrialResultPopupDelegate OpenTournamentArenaTrialResultPopupEvent;

    public delegate void OpenTournamentArenaFinalResultPopupDelegate(TournamentArenaFinalResult result);
    public event OpenTournamentArenaFinalResultPopupDelegate OpenTournamentArenaFinalResultPopupEvent;

    public delegate void OpenTeamBattleFieldResultDelegate(TeamBattleFieldResult result);
    public event OpenTeamBattleFieldResultDelegate OpenTeamBattleFieldResultEvent;

    public delegate void OpenBattleFieldResultDelegate(BattleFieldResult result);
    public event OpenBattleFieldResultDelegate OpenBattleFieldResultEvent;

    /// <summary>
    /// Single picks completed on the current result screen; OpenDungeonPanel resets it to 0 and
    /// each OpenRewardCardAnim raises it at the end.
    /// </summary>
    public int PickCount { get; set; }

    /// <summary>
    /// Pick limit shown on the pick button; OpenDungeonPanel sets it to 3.
    /// </summary>
    public int MaxPickCount { get; set; }

    /// <summary>
    /// Resets the pick state and several interface slots, adds the control component for location,
    /// and wires its interfaces; a location without a case adds nothing. When the case set
    /// iDungeonUI, its LoadControllerEvent and then AdaptDisplay run at the end.
    /// </summary>
    public void OpenDungeonPanel(PlayerLocation location)
    {
        iDungeonUI = null;
        iDungeonStateChange = null;
        iDungeonMonsterCount = null;
        iDungeonWaveCount = null;
        iDungeonScore = null;
        iDUngeonNPCHP = null;
        iDungeonStart = null;
        iDungeonKilledMonster = null;
        iDungeonStart = null;
        iDungeonExit = null;

        // -1 means no pick reply is pending; OpenRewardCard sends a request only in this state.
        PickedIndex = -1;
        PickCount = 0;
        MaxPickCount = 3;

        switch (location)
        {
            case PlayerLocation.Dungeon:
                StoryDungeonUIControl storyDungeonUI = gameObject.AddComponent<StoryDungeonUIControl>();
                iDungeonUI = storyDungeonUI;
                iDungeonStateChange = storyDungeonUI;
                iDungeonAbandon = storyDungeonUI;
                iDungeonTutorial = storyDungeonUI;
                // The toggle is found by an absolute path under Canvas. The listener keeps the
                // tutorial arrow in step with the toggle, and the direct call sets the arrow for
                // the toggle's current value.
                m_autoPlayToggle = GameObject.Find("Canvas/PanelMenuRight/ToggleAuto").GetComponent<Toggle>();
                m_autoPlayToggle.onValueChanged.AddListener(ShowAutoPlayerArrow);
                ShowAutoPlayerArrow(m_autoPlayToggle.isOn);
                gmObjBossAppear = Config.instance.LoadBundleAsset<GameObject>("gui_indungeon", "DisplayBossAppears");
                iDungeonExit = storyDungeonUI;
                // Both lookups assume the character's continent and story dungeon exist in Config;
                // if either is absent the result is null and the next access throws.
                StoryDungeon MyStoryDungeon = Config.instance.ContinentList.Find((a) => (a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId))
                                               .StoryDungeonList.Find((a) => (a.StoryDungeonId == Config.instance.SelectedPlayCharacter.StoryDungeonId));
                // Order matters: the pick-all price comes first, then the second, third and fourth
                // pick prices, which are read as needPickDia[PickCount].
                needPickDia = new int[] { MyStoryDungeon.RewardPickAllUnOwnDia, MyStoryDungeon.RewardPick2UnOwnDia, MyStoryDungeon.RewardPick3UnOwnDia, MyStoryDungeon.RewardPick4UnOwnDia };
                break;
            case PlayerLocation.ExpDungeon:
                EXPDungeonUIControl expDungeonUI = gameObject.AddComponent<EXPDungeonUIControl>();
                iDungeonUI = expDungeonUI;
                iDungeonMonsterCount = expDungeonUI;
                iDungeonWaveCount = expDungeonUI;
                iDungeonStart = expDungeonUI;
                iDungeonAbandon = expDungeonUI;
                iDungeonExit = expDungeonUI;
                // Exp dungeon prices always come from the first ExpDungeonList entry.
                needPickDia = new int[] { Config.instance.ExpDungeonList[0].RewardPickAllUnOwnDia, Config.instance.ExpDungeonList[0].RewardPick2UnOwnDia,
                    Config.instance.ExpDungeonList[0].RewardPick3UnOwnDia, Config.instance.ExpDungeonList[0].RewardPick4UnOwnDia };
                break;
            case PlayerLocation.GoldDungeon:
                GoldDungeonUIControl goldDungeonUI = gameObject.AddComponent<GoldDungeonUIControl>();
                iDungeonUI = goldDungeonUI;
                iDungeonWaveCount = goldDungeonUI;
                iDungeonStart = goldDungeonUI;
                iDungeonAbandon = goldDungeonUI;
                iDungeonScore = goldDungeonUI;
                iDungeonExit = goldDungeonUI;
                break;
            case PlayerLocation.CursedDock:
                CursedDockUIControl cursedDockUI = gameObject.AddComponent<CursedDockUIControl>();
                iDungeonUI = cursedDockUI;
                iDungeonMonsterCount = cursedDockUI;
                iDUngeonNPCHP = cursedDockUI;
                iDungeonStart = cursedDockUI;
                iDungeonAbandon = cursedDockUI;
                iDungeonExit = cursedDockUI;
                needPickDia = new int[] { Config.instance.CursedDock.RewardPickAllUnOwnDia, Config.instance.CursedDock.RewardPick2UnOwnDia,
                    Config.instance.CursedDock.RewardPick3UnOwnDia, Config.instance.CursedDock.RewardPick4UnOwnDia };
                break;
            case PlayerLocation.GouthanMine:
                GouthanMineUIControl gouthanMineUI = gameObject.AddComponent<GouthanMineUIControl>();
                // Gouthan Mine sets no iDungeonUI, so it runs AdaptDisplay and then
                // LoadControllerEvent itself, the reverse of the shared call below. Its progress
                // methods reach the component through GetComponent instead of a slot.
                gouthanMineUI.AdaptDisplay();
                gouthanMineUI.LoadControllerEvent();
                iDungeonAbandon = gouthanMineUI;
                iDungeonExit = gouthanMineUI;
                break;
            case PlayerLocation.AnkouTomb:
                AnkouTombUIControl ankouTombUI = gameObject.AddComponent<AnkouTombUIControl>();
                iDungeonUI = ankouTombUI;
                iDungeonWaveCount = ankouTombUI;
                iDungeonScore = ankouTombUI;
                iDungeonStart = ankouTombUI;
                iDungeonAbandon = ankouTombUI;
                iCheckTrainingReward = ankouTombUI;
                iDungeonExit = ankouTombUI;

                m_autoPlayToggle = GameObject.Find("Canvas/PanelMenuRight/ToggleAuto").GetComponent<Toggle>();
                m_autoPlayToggle.onValueChanged.AddListener(ShowAutoPlayerArrow);
                ShowAutoPlayerArrow(m_autoPlayToggle.isOn);

                // Invoke binds the delegate that AnkouTombReceiveAdditionalRewardEvent holds at
                // this moment, so its subscribers must be attached before this call; handlers
                // added later are not reached through this link.
                ankouTombUI.AnkouTombRewardEvent += AnkouTombReceiveAdditionalRewardEvent.Invoke;
                break;
            case PlayerLocation.BossAnnihilation:
                // Kept in a field because the boss annihilation HP and ranking methods call it
                // directly.
                m_bossAnnihilationUIControl = gameObject.AddComponent<BossAnnihilationUIControl>();
                iDungeonUI = m_bossAnnihilationUIControl;
                iDungeonStart = m_bossAnnihilationUIControl;
                iDungeonAbandon = m_bossAnnihilationUIControl;
                iDungeonExit = m_bossAnnihilationUIControl;
                // Same binding rule: UpdateBossAnnihilationRankingEvent subscribers must already
                // be attached.
                m_bossAnnihilationUIControl.UpdateBossAnnihilationRankingEvent += UpdateBossAnnihilationRankingEvent.Invoke;
                break;
            case PlayerLocation.TradeShip:
				TradeShipUIControl tradeShipUI = gameObject.AddComponent<TradeShipUIControl>();
				iDungeonUI = tradeShipUI;
				iDungeonStart = tradeShipUI;
				iDungeonScore = tradeShipUI;
                iDungeonKilledMonster = tradeShipUI;
                iDungeonStep = tradeShipUI;
                iDungeonAbandon = tradeShipUI;
                iCheckTrainingReward = tradeShipUI;
                iDungeonExit = tradeShipUI;
                // Same binding rule for TradeShipReceiveAdditionalRewardEvent.
                tradeShipUI.TradeShipRewardEvent += TradeShipReceiveAdditionalRewardEvent.Invoke;
                break;
            case PlayerLocation.FieldOfHonor:
                FieldOfHonorUIControl fieldOfHonorUI = gameObject.AddComponent<FieldOfHonorUIControl>();
                iDungeonUI = fieldOfHonorUI;
                iDungeonStart = fieldOfHonorUI;
                iDungeonExit = fieldOfHonorUI;
                break;
            case PlayerLocation.Arena:
                ArenaUIControl arenaUI = gameObject.AddComponent<ArenaUIControl>();
                iDungeonUI = arenaUI;
                iDungeonStart = arenaUI;
                iDungeonKillCount = arenaUI;
                iDungeonStateChange = arenaUI;
                iCheckTrainingReward = arenaUI;
                iArenaMember = arenaUI;
                iDungeonExit = arenaUI;
                break;
            case PlayerLocation.ActualTraining:
                ActualTrainingUIControl actualTrainingUI = gameObject.AddComponent<ActualTrainingUIControl>();
                iDungeonUI = actualTrainingUI;
                iDungeonTime = actualTrainingUI;
                iDungeonExit = actualTrainingUI;
                break;
            case PlayerLocation.AbyssTower:
                AbyssTowerUIControl abyssTowerUI = gameObject.AddComponent<AbyssTowerUIControl>();
                iDungeonUI = abyssTowerUI;
                iDungeonStart = abyssTowerUI;
                iDungeonMonsterCount = abyssTowerUI;
                iDungeonExit = abyssTowerUI;
                break;
            case PlayerLocation.GuildDungeon:
                GuildDungeonUIControl guildDungeonUI = gameObject.AddComponent<GuildDungeonUIControl>();
                iDungeonUI = guildDungeonUI;
                iDungeonDamage = guildDungeonUI;
                iDungeonStateChange = guildDungeonUI;
                iDungeonExit = guildDungeonUI;
                break;
            case PlayerLocation.FallenCity:
                FallenCityUIControl fallenUI = gameObject.AddComponent<FallenCityUIControl>();
                iDungeonUI = fallenUI;
                iDungeonKilledMonster = fallenUI;
                iDungeonStateChange = fallenUI;
                iDungeonStart = fallenUI;
                iDungeonExit = fallenUI;
                needPickDia = new int[] { Config.instance.FallenCity.RewardPickAllUnOwnDia, Config.instance.FallenCity.RewardPick2UnOwnDia,
                    Config.instance.FallenCity.RewardPick3UnOwnDia, Config.instance.FallenCity.RewardPick4UnOwnDia };
                break;
            case PlayerLocation.SecretChamber:
                SecretChamberUIControl secretChamberUI = gameObject.AddComponent<SecretChamberUIControl>();
                iDungeonUI = secretChamberUI;
                iDungeonStateChange = secretChamberUI;
                iDungeonStart = secretChamberUI;
                iDungeonExit = secretChamberUI;
                break;
            case PlayerLocation.TournamentArenaTrial:
                TournamentArenaTrialUIControl tournamentArenaTrialUI = gameObject.AddComponent<TournamentArenaTrialUIControl>();
                iDungeonUI = tournamentArenaTrialUI;
                iDungeonStart = tournamentArenaTrialUI;
                iDungeonKillCount = tournamentArenaTrialUI;
                iDungeonStateChange = tournamentArenaTrialUI;
                iCheckTrainingReward = tournamentArenaTrialUI;
                iTournamentArenaTrialMember = tournamentArenaTrialUI;
                iDungeonExit = tournamentArenaTrialUI;
                break;
            case PlayerLocation.TournamentArenaFinal:
                TournamentArenaFinalUIControl tournamentArenaFinalUI = gameObject.AddComponent<TournamentArenaFinalUIControl>();
                iDungeonUI = tournamentArenaFinalUI;
                iDungeonStart = tournamentArenaFinalUI;
                iDungeonKillCount = tournamentArenaFinalUI;
                iDungeonStateChange = tournamentArenaFinalUI;
                iCheckTrainingReward = tournamentArenaFinalUI;
                iTournamentArenaFinalMember = tournamentArenaFinalUI;
                iDungeonExit = tournamentArenaFinalUI;
                break;
            case PlayerLocation.TeamBattleField:
                TeamBattlefieldUIControl teamBattleFieldUI = gameObject.AddComponent<TeamBattlefieldUIControl>();
                iDungeonUI = teamBattleFieldUI;
                iDungeonStart = teamBattleFieldUI;
                iBattleFieldMember = teamBattleFieldUI;
                iBattleFieldBattleStart = teamBattleFieldUI;
                iDungeonExit = teamBattleFieldUI;
                break;
            case PlayerLocation.GuildBattleField:
                GuildBattlefieldUIControl guildBattlefieldUI = gameObject.AddComponent<GuildBattlefieldUIControl>();
                iDungeonUI = guildBattlefieldUI;
                iDungeonStart = guildBattlefieldUI;
                iBattleFieldMember = guildBattlefieldUI;
                iDungeonExit = guildBattlefieldUI;
                break;
            case PlayerLocation.SkyDungeon:
                SkyDungeonUIControl skyDungeonUI = gameObject.AddComponent<SkyDungeonUIControl>();
                iDungeonUI = skyDungeonUI;
                iDungeonStateChange = skyDungeonUI;
                iDungeonStart = skyDungeonUI;
                iDungeonAbandon = skyDungeonUI;
                iDungeonMonsterCount = skyDungeonUI;
                iDungeonExit = skyDungeonUI;
                // SkyDungeonId must match an entry in SkyDungeonList; the boss entrance prefab is
                // also loaded for this location.
                SkyDungeon MySkyDungeon = Config.instance.SkyDungeonList.Find((a) => (a.DungeonId == Config.instance.SelectedPlayCharacter.SkyDungeonId));
                needPickDia = new int[] { MySkyDungeon.RewardPickAllUnOwnDia, MySkyDungeon.RewardPick2UnOwnDia, MySkyDungeon.RewardPick3UnOwnDia, MySkyDungeon.RewardPick4UnOwnDia };
                gmObjBossAppear = Config.instance.LoadBundleAsset<GameObject>("gui_indungeon", "DisplayBossAppears");
                break;
        }

        // Runs for every case that set iDungeonUI, with LoadControllerEvent before AdaptDisplay.
        if (iDungeonUI != null)
        {
            iDungeonUI.LoadControllerEvent();
            iDungeonUI.AdaptDisplay();
        }
    }

    /// <summary>
    /// Clears the prefab cache; the prefab assets themselves are not destroyed here.
    /// </summary>
    private void OnDestroy()
    {
        m_objDic.Clear();
        m_objDic = null;
    }

    /// <summary>
    /// With isWait, ResultDelay waits WaitTime seconds and calls back in with isWait false, so
    /// UpdateAssignSet(false) runs now and again after the delay. Without it, the current control
    /// shows the clear at once.
    /// </summary>
    public void DisplayDungeonClear(object eventBody, bool isWait = false, float WaitTime = 0.0f)
    {
        if (isWait)
            StartCoroutine(ResultDelay(eventBody, WaitTime));
        else
            iDungeonUI.DisplayDungeonClear(eventBody);
        ((InGame)InGameController.Inst.ControlledView).gameUI.UpdateAssignSet(false);
    }

    /// <summary>
    /// Mirror of DisplayDungeonClear for failure; ResultDelay receives false so that it calls this
    /// method when it calls back in.
    /// </summary>
    public void DisplayDungeonFail(object eventBody, bool isWait = false, float WaitTime = 0.0f)
    {
        if (isWait)
            StartCoroutine(ResultDelay(eventBody, WaitTime, false));
        else
            iDungeonUI.DisplayDungeonFail(eventBody);
        ((InGame)InGameController.Inst.ControlledView).gameUI.UpdateAssignSet(false);
    }

    /// <summary>
    /// The abandon reply goes to the location control, then the game UI's assignment set is updated
    /// as on clear and fail.
    /// </summary>
    public void UpdateDungeonAbandon(object responseBody)
    {
        iDungeonUI.UpdateDungeonAbandon(responseBody);

        ((InGame)InGameController.Inst.ControlledView).gameUI.UpdateAssignSet(false);
    }

    public void UpdateDungeonState(int nState)
    {
        iDungeonStateChange.UpdateDungeonState(nState);
    }

    public void UpdateDungeonMonsterCount(int nMonsterCount)
    {
        iDungeonMonsterCount.UpdateDungeonMonsterCount(nMonsterCount);
    }

    public void UpdateDungeonWaveCount(int nWaveCount)
    {
        iDungeonWaveCount.UpdateDungeonWaveCount(nWaveCount);
    }

    public void DungeonStart()
    {
        iDungeonStart.DungeonStart();
    }

    /// <summary>
    /// Only the team battlefield sets iBattleFieldBattleStart.
    /// </summary>
    public void BattlefieldBattleStart()
    {
        iBattleFieldBattleStart.BattlefieldBattleStart();
    }

    /// <summary>
    /// Only the cursed dock sets iDUngeonNPCHP.
    /// </summary>
    public void UpdateDungeonNPCHP(int nHP)
    {
        iDUngeonNPCHP.UpdateDungeonNPCHP(nHP);
    }

    public void UpdateDungeonScore(int nScore)
    {
        iDungeonScore.UpdateDungeonScore(nScore);
    }

    /// <summary>
    /// Only the trade ship sets iDungeonStep.
    /// </summary>
    public void UpdateDungeonStep(int nStepId, string sObjectName = "")
    {
        iDungeonStep.UpdateDungeonStep(nStepId, sObjectName);
    }

    public void UpdateKilledMonster(int nMonsterType)
    {
        iDungeonKilledMonster.UpdateKilledMonster(nMonsterType);
    }

    public void DungeonAbandon()
    {
        iDungeonAbandon.AbandonDungeon();
    }

    public void CheckTrainingReward()
    {
        iCheckTrainingReward.CheckTrainingReward();
    }

    /// <summary>
    /// Only the story dungeon sets iDungeonTutorial.
    /// </summary>
    public void StartTutorial()
    {
        iDungeonTutorial.StartTutorial();
    }

    public void UpdateDungeonKillCount()
    {
        iDungeonKillCount.UpdateDungeonKillCount();
    }

    /// <summary>
    /// Only actual training sets iDungeonTime.
    /// </summary>
    public void UpdateRemainDungeonTime(float remainTime, int turn, DateTime date)
    {
        iDungeonTime.UpdateRemainDungeonTime(remainTime, turn, date);
    }

    /// <summary>
    /// Only the guild dungeon sets iDungeonDamage.
    /// </summary>
    public void UpdateDungeonDamage(int damage)
    {
        iDungeonDamage.UpdateDungeonDamage(damage);
    }

    public void UpdateArenaMember(List<ArenaMember> arenaMemberList)
    {
        iArenaMember.UpdateArenaMember(arenaMemberList);
    }

    public void UpdateTournamentArenaTrialMember(List<TournamentArenaTrialMember> tournamentArenaTrialMemberList)
    {
        iTournamentArenaTrialMember.UpdateTournamentArenaTrialMember(tournamentArenaTrialMemberList);
    }

    public void UpdateTournamentArenaFinalMember(List<TournamentArenaFinalMember> tournamentArenaFinalMemberList)
    {
        iTournamentArenaFinalMember.UpdateTournamentArenaFinalMember(tournamentArenaFinalMemberList);
    }

    /// <summary>
    /// The team and guild battlefields set this slot.
    /// </summary>
    public void UpdateBattleFieldMember(List<BattleFieldMember> battleFieldMemberList)
    {
        iBattleFieldMember.UpdateBattleFieldMember(battleFieldMemberList);
    }

    public void DungeonExit()
    {
        iDungeonExit.DungeonExit();
    }

    /// <summary>
    /// Looks up GouthanMineUIControl on each call; outside Gouthan Mine GetComponent returns null.
    /// </summary>
    public void DisplayGouthanMineMiningProgress(float progress)
    {
        GetComponent<GouthanMineUIControl>().DisplayGouthanMineMiningProgress(progress);
    }

    public void ClearGouthanMineMiningProgress()
    {
        GetComponent<GouthanMineUIControl>().ClearGouthanMineMiningProgress();
    }

    public void UpdateGouthanMineMiningCount()
    {
        GetComponent<GouthanMineUIControl>().UpdateGouthanMineMiningCount();
    }

    public void UpdateBossAnnihilationTrainingHP(float nBossCurrentHp)
    {
        // Requires the boss annihilation location, where m_bossAnnihilationUIControl is set.
        m_bossAnnihilationUIControl.UpdateBossAnnihilationTrainingHP(nBossCurrentHp);
    }

    public void UpdateBossAnnihiliationTrainingRanking(List<GameUI.HeroDamageRanking> HeroDamageRankingList)
    {
        m_bossAnnihilationUIControl.UpdateBossAnnihiliationTrainingRanking(HeroDamageRankingList);
    }

    public void UpdateBossAnnihiliationTrainingPartyRanking(List<GameUI.PartyDamageRanking> PartyDamageRankingList)
    {
        // The null check lets party ranking updates arrive outside boss annihilation and be
        // ignored.
        if (m_bossAnnihilationUIControl != null)
        {
            m_bossAnnihilationUIControl.UpdateBossAnnihiliationTrainingPartyRanking(PartyDamageRankingList);
        }
    }

    /// <summary>
    /// Loads each asset name from the gui_indungeon bundle once and returns the cached prefab after
    /// that. Callers in this class instantiate copies, so the cached object itself stays out of the
    /// scene.
    /// </summary>
    public GameObject GetInDungeonObject(string sAssetName)
    {
        if (!m_objDic.ContainsKey(sAssetName))
        {
            m_objDic.Add(sAssetName, Config.instance.LoadBundleAsset<GameObject>("gui_indungeon", sAssetName));
        }
        return m_objDic[sAssetName];
    }

    /// <summary>
    /// Instantiates the cached prefab under trnfParent and names it after the asset. SetParent
    /// without a flag keeps world values, so position, offsets, scale and rotation are reset
    /// afterwards to stretch it to its anchors.
    /// </summary>
    public void CreateObject(Transform trnfParent, string sAssetName)
    {
        RectTransform rtrnfObj = GameObject.Instantiate(GetInDungeonObject(sAssetName)).GetComponent<RectTransform>();
        rtrnfObj.SetParent(trnfParent);
        rtrnfObj.name = sAssetName;
        rtrnfObj.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        rtrnfObj.offsetMin = new Vector2(0.0f, 0.0f);
        rtrnfObj.offsetMax = new Vector2(0.0f, 0.0f);
        rtrnfObj.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        rtrnfObj.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
    }

    public void OpenOutArrow()
    {
        transform.Find("PanelBackground/ImageTimeBg/ImageOutArrow").gameObject.SetActive(true);
    }

    /// <summary>
    /// Boss entrance sequence. It closes popups, turns off the UI camera, places the banner under
    /// Canvas2/PanelDungeonBossAppears, waits 2 s, then reveals the banner background and points
    /// the camera at the boss. It then waits until GetIsMovableEvent returns true, turns the UI
    /// camera back on, optionally restarts auto battle, and destroys the banner. gmObjBossAppear
    /// must be loaded, which OpenDungeonPanel does only for story and sky dungeons.
    /// </summary>
    public IEnumerator DisplayDungeonBossAppears(Transform boss, CameraControl cameraControl, string DungeonName, string bossName, bool bAuto)
    {
        ClosePopupEvent();
        SwitchUICameraEvent(false);

        GameObject obj = GameObject.Instantiate(gmObjBossAppear);
        RectTransform trnfObj = obj.GetComponent<RectTransform>();
        trnfObj.SetParent(GameObject.Find("Canvas2").transform.Find("PanelDungeonBossAppears"));
        // name here is this DungeonUI's object name, not the prefab's.
        trnfObj.name = name;
        trnfObj.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        trnfObj.offsetMin = new Vector2(0.0f, 0.0f);
        trnfObj.offsetMax = new Vector2(0.0f, 0.0f);
        trnfObj.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        trnfObj.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        trnfObj.Find("PopupBackground/Title").GetComponent<Text>().text = Config.instance.Dic["A07_NAME_041"];
        trnfObj.Find("PopupBackground/DungeonName").GetComponent<Text>().text = DungeonName;
        trnfObj.Find("PopupBackground/BossName").GetComponent<Text>().text = bossName;

        yield return new WaitForSeconds(2.0f);
        trnfObj.Find("PopupBackground").gameObject.SetActive(true);

        // The camera offset from the boss is 5.5 units along its forward plus 6 along its up.
        cameraControl.FocusAction(boss, 3.0f, -4.0f, (boss.forward * 5.5f) + (boss.up * 6.0f));

        // The local true only names the expected value; the wait ends on the first frame the
        // player can move.
        yield return new WaitUntil(() =>
        {
            bool bIsMovable = true;
            return GetIsMovableEvent() == bIsMovable;
        });

        SwitchUICameraEvent(true);

        // With bAuto, both the toggle (through SetAutoToggleEvent) and the player's auto battle
        // are switched on.
        if (bAuto)
        {
            SetAutoToggleEvent(true);
            InGameController.Inst.FindPlayer().playerControl.AutoBattle(true);
        }

        Destroy(trnfObj.gameObject);
    }

    /// <summary>
    /// Per-frame clock on the time bar until endTime on the server clock, shifted by nErrorRange
    /// seconds. Minutes include whole hours, so 3725 s shows as 62 and 05. With bToast, one
    /// 60-second warning toast fires on the frame the whole-second value first equals 60, and
    /// nOldDuration stops it repeating on later frames of that second. The loop ends after drawing
    /// a value of 0 or below.
    /// </summary>
    public IEnumerator ITimeLimit(DateTime endTime, int nErrorRange = 0, bool bToast = false)
    {
        Text txtLimitTime = transform.Find("PanelBackground/ImageTimeBg/ImageClock/Text").GetComponent<Text>();
        double nDuration = 0.0f;
        int nSec = 0;
        int nOldDuration = 0;

        while (true)
        {
            nDuration = (endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;
            nDuration += nErrorRange;
            nSec = (int)nDuration;

            txtLimitTime.text = string.Format(Config.instance.Dic["A28_TXT_039"],
                (((int)TimeSpan.FromSeconds(nDuration).Hours) * 60 + (int)TimeSpan.FromSeconds(nDuration).Minutes).ToString("00"),
                TimeSpan.FromSeconds(nDuration).Seconds.ToString("00"));

            if (nSec <= 60 && bToast)
            {
                if (nOldDuration != nSec)
                {
                    if (nSec == 60)
                    {
                        ToastingEvent(string.Format(Config.instance.Dic["A38_TXT_006"], 60), 0, ToastPosition.Center);
                    }
                }
            }

            nOldDuration = nSec;

            if (nDuration <= 0)
                break;

            yield return null;
        }
    }

    /// <summary>
    /// Ankou Tomb variant: it reads RemainingTimeToNext every frame instead of using a deadline,
    /// and shows only the minutes and seconds parts of that value.
    /// </summary>
    public IEnumerator ITimeLimit(int nErrorRange = 0)
    {
        Text txtLimitTime = transform.Find("PanelBackground/ImageTimeBg/ImageClock/Text").GetComponent<Text>();
        int nDuration = 0;

        while (true)
        {
            nDuration = Config.instance.AnkouTomb.RemainingTimeToNext;

            txtLimitTime.text = string.Format(Config.instance.Dic["A28_TXT_039"],
                TimeSpan.FromSeconds(nDuration).Minutes.ToString("00"),
                TimeSpan.FromSeconds(nDuration).Seconds.ToString("00"));

            if (nDuration <= 0)
                break;

            yield return null;
        }
    }

    /// <summary>
    /// Same clock as ITimeLimit without the toast, showing the minutes and seconds parts. When time
    /// runs out, exitCallBack is called once and the coroutine ends.
    /// </summary>
    public IEnumerator ITrainingResultTimeLimit(DateTime endTime, System.Action exitCallBack, int nErrorRange = 0)
    {
        Text txtLimitTime = transform.Find("PanelBackground/ImageTimeBg/ImageClock/Text").GetComponent<Text>();
        double nDuration = 0.0f;

        while (true)
        {
            nDuration = (endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;
            nDuration += nErrorRange;

            txtLimitTime.text = string.Format(Config.instance.Dic["A28_TXT_039"],
                TimeSpan.FromSeconds(nDuration).Minutes.ToString("00"),
                TimeSpan.FromSeconds(nDuration).Seconds.ToString("00"));

            if (nDuration <= 0)
            {
                exitCallBack();
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Waits for any scene change to finish, then for nDelayTime minus the 3-second countdown, and
    /// turns on the fx_count effect. Example: nDelayTime 10 shows the effect 7 s after the scene
    /// settles.
    /// </summary>
    public IEnumerator ICountDown(int nDelayTime)
    {
        Transform trnfCount = transform.Find("PanelBackground/fx_count");
        int nCountDownTime = 3;

        yield return new WaitUntil(() =>
        {
            return !GetChangingSceneEvent();
        });

        yield return new WaitForSeconds(nDelayTime - nCountDownTime);
        trnfCount.gameObject.SetActive(true);
    }

    /// <summary>
    /// Toast timed one second before the countdown starts: with nDelayTime 10 and nCountDownTime 3
    /// it appears 6 s after the scene settles.
    /// </summary>
    public IEnumerator DisplayDelayMessage(string sMessage, int nDelayTime, int nCountDownTime)
    {
        yield return new WaitUntil(() =>
        {
            return !GetChangingSceneEvent();
        });

        yield return new WaitForSeconds(nDelayTime - nCountDownTime - 1);
        ToastingEvent(sMessage, 0, ToastPosition.Center);
    }

    /// <summary>
    /// Deadline variant: it polls the server clock each frame and shows fx_count once 4 s or less
    /// remain (the 3-second count plus one).
    /// </summary>
    public IEnumerator ICountDown(DateTime endTime)
    {
        Transform trnfCount = transform.Find("PanelBackground/fx_count");
        int nCountDownTime = 3;
        double nDuration = 0.0f;

        yield return new WaitUntil(() =>
        {
            return !GetChangingSceneEvent();
        });
        while (true)
        {
            nDuration = (endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;

            if (nDuration <= (nCountDownTime + 1))
            {
                trnfCount.gameObject.SetActive(true);
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Shuffle animation for the reward cards. It stops the card Animator, hides cards that are
    /// already open and locks all toggles. It then moves every card face toward a shared x position
    /// and back to its own origin, unlocks the toggles and clears m_bIsCardOpen.
    /// </summary>
    public IEnumerator ShuffleCards()
    {
        Transform parent = transform.Find("PanelResult/NewDisplayDungeonWin/PopupBackground/Toggles");

        Animator animator = parent.GetComponent<Animator>();
        animator.enabled = false;

        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).Find("Toggle/ImageOpen").gameObject.activeSelf)
            {
                parent.GetChild(i).gameObject.SetActive(false);
            }
            parent.GetChild(i).Find("Toggle").GetComponent<Toggle>().interactable = false;
        }

        PlaySound("SHUFFLE_CARD");

        // Each frame every face moves 5 × deltaTime of the remaining way to its target, an eased
        // approach. The target x is half the parent's width minus the holder's own x, so all faces
        // head for one x. bResult is overwritten on each pass, so the wait ends when the last
        // child's face is within 2.5 units.
        yield return new WaitUntil(() =>
        {
            bool bResult = false;
            for (int i = 0; i < parent.childCount; i++)
            {
                RectTransform rtrnfParent = parent.GetChild(i).GetComponent<RectTransform>();
                RectTransform rtrnfOpen = parent.GetChild(i).Find("Toggle").GetComponent<RectTransform>();
                RectTransform parentSize = parent.GetComponent<RectTransform>();
                Vector3 toPos = rtrnfOpen.anchoredPosition3D;
                toPos.x = ((0.5f * parentSize.sizeDelta.x) - rtrnfParent.anchoredPosition3D.x);
                rtrnfOpen.anchoredPosition3D = Vector3.Lerp(rtrnfOpen.anchoredPosition3D, toPos, 5 * Time.deltaTime);
                parent.GetChild(i).Find("Toggle").GetComponent<RectTransform>().anchoredPosition3D = rtrnfOpen.anchoredPosition3D;
                bResult = (Vector3.Distance(rtrnfOpen.anchoredPosition3D, toPos) < 2.5f);
            }
            return bResult;
        });

        // The second phase eases each face back to its holder's origin with the same rate and stop
        // distance.
        yield return new WaitUntil(() =>
        {
            bool bResult = false;
            for (int i = 0; i < parent.childCount; i++)
            {
                RectTransform rtrnfOpen = parent.GetChild(i).Find("Toggle").GetComponent<RectTransform>();
                rtrnfOpen.anchoredPosition3D = Vector3.Lerp(rtrnfOpen.anchoredPosition3D, Vector3.zero, 5 * Time.deltaTime);
                parent.GetChild(i).Find("Toggle").GetComponent<RectTransform>().anchoredPosition3D = rtrnfOpen.anchoredPosition3D;
                bResult = (Vector3.Distance(rtrnfOpen.anchoredPosition3D, Vector3.zero) < 2.5f);
            }
            return bResult;
        });

        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).Find("Toggle").GetComponent<Toggle>().interactable = true;
        }

        m_bIsCardOpen = false;
    }

    /// <summary>
    /// Set when a card open starts; cleared when ShuffleCards finishes and when ITimeDungeonReward
    /// begins. ITimeDungeonReward reads it to decide whether to open a card automatically.
    /// </summary>
    public bool m_bIsCardOpen { get; set; }

    /// <summary>
    /// Reward screen timer. Every frame it redraws the time-left text from the server clock. At the
    /// deadline, if no card was opened, it turns on the first toggle that is off, hides the receive
    /// button and waits 1 s. It then opens the marble popup and destroys PanelResult.
    /// </summary>
    public IEnumerator ITimeDungeonReward(DateTime endTime)
    {
        Transform trnfResult = transform.Find("PanelResult");
        Transform trnfReceiveButton = trnfResult.Find("NewDisplayDungeonWin/PopupBackground/Button");
        Text txtResultTimeLeft = trnfResult.Find("NewDisplayDungeonWin/PopupBackground/TimeLeft/Text1").GetComponent<Text>();
        double nDuration = 0.0f;
        m_bIsCardOpen = false;

        WaitForSeconds delay = new WaitForSeconds(1.0f);

        while (true)
        {
            nDuration = (endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;

            if (trnfResult != null)
            {
                // The "00" format rounds and pads, so 9.4 seconds shows as "09".
                txtResultTimeLeft.text = string.Format(Config.instance.Dic["A28_TXT_036"], nDuration.ToString("00"));
            }

            if (nDuration <= 0)
            {
                if (!m_bIsCardOpen)
                {
                    // Setting isOn raises the toggle's onValueChanged, whose handler is attached
                    // outside this class; only the first toggle that is off gets turned on.
                    Toggle[] toggles = trnfResult.Find("NewDisplayDungeonWin/PopupBackground/Toggles").GetComponentsInChildren<Toggle>();
                    for (int i = 0; i < toggles.Length; i++)
                    {
                        if (!toggles[i].isOn)
                        {
                            toggles[i].isOn = true;
                            break;
                        }
                    }
                    trnfReceiveButton.gameObject.SetActive(false);
                    yield return delay;
                }

                ((InGame)InGameController.Inst.ControlledView).gameUI.OpenMarblePopup();
                DestroyResultPopup();
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// 1-based index of the card entry the server picked, or -1 while no reply is pending;
    /// UpdateRewardPick sets it.
    /// </summary>
    public int PickedIndex { get; set; }

    /// <summary>
    /// Sends a single-pick request unless one is already pending, marks a card as opened, and
    /// starts the flip for card slot i. The flip waits for the reply and reveals items[PickedIndex
    /// - 1], so the item shown follows the server's entry id, not i.
    /// </summary>
    public void OpenRewardCard(int i, List<object> items, DungeonType type)
    {
        if (PickedIndex == -1)
        {
            SendRewardPick(type);
        }

        m_bIsCardOpen = true;
        StartCoroutine(OpenRewardCardAnim(transform.Find("PanelResult/NewDisplayDungeonWin/PopupBackground/Toggles/Toggle" + i + "/Toggle"), items));
    }

    /// <summary>
    /// Sends the pick-all request and flips all four cards; unlike a single pick, nothing waits for
    /// the reply.
    /// </summary>
    public void OpenRewardCardAll(List<object> items, DungeonType type)
    {
        SendRewardPick(type, true);           // 보상 선택 한 번에 모두 받기

        m_bIsCardOpen = true;
        StartCoroutine(OpenRewardCardAllAnim(transform.Find("PanelResult/NewDisplayDungeonWin/PopupBackground/Toggles"), items));
    }

    /// <summary>
    /// Decorates a gear icon with a tier label, option badge, up/down arrow and lock. The badge
    /// shows when the bless stats sum to more than 0, with a sprite chosen by grade. The arrow is
    /// hidden for gear bound to a character id that fails CheckCharacterType; otherwise the gear is
    /// compared with what is equipped.
    /// </summary>
    public void AssembleItem(Transform trImageItem, HeroGear heroGear)
    {
        SetTierTextColor(trImageItem.Find("TextTier"), heroGear);

        if ((heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical) > 0)
        {
            trImageItem.Find("ImageOption").gameObject.SetActive(true);
            trImageItem.Find("ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("00"));
        }
        else
        {
            trImageItem.Find("ImageOption").gameObject.SetActive(false);
        }

        if (heroGear.CharacterId != 0 && heroGear.CheckCharacterType == false)
        {
            trImageItem.Find("UpDown").gameObject.SetActive(false);
        }
        else
        {
            int EquippedSlotId = heroGear.EquippedSlotId;
            HeroGear compareGear = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear(EquippedSlotId);
            HeroGear compareSubGear = null;

            // For slots 2 and 4 the next slot is read too, and the comparison uses the weaker of
            // the pair. If slot 2 holds battle point 500 and slot 3 holds 300, the gear is
            // compared with 300. If slot 3 is empty, compareGear becomes null and the up arrow
            // shows.
            if (EquippedSlotId == 2 || EquippedSlotId == 4)
            {
                compareSubGear = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear(EquippedSlotId + 1);

                if (compareGear != null)
                {
                    if (compareSubGear == null || compareGear.BattlePoint > compareSubGear.BattlePoint)
                    {
                        compareGear = compareSubGear;
                    }
                }
            }

            // An empty comparison slot always shows the up arrow, except for slot 7, which goes on
            // to the battle power test.
            if (compareGear == null && heroGear.EquippedSlotId != 7)
            {
                trImageItem.Find("UpDown").gameObject.SetActive(true);
                trImageItem.Find("UpDown/ImageUp").gameObject.SetActive(true);
                trImageItem.Find("UpDown/ImageDown").gameObject.SetActive(false);
            }
            else
            {
                // Otherwise the arrow follows the expected battle power with this gear against the
                // current BattlePower; when they are equal, the arrow is hidden.
                int expectBattlePower = Config.instance.SelectedPlayCharacter.GetExpectBattlePower(heroGear);

                if (expectBattlePower > Config.instance.SelectedPlayCharacter.BattlePower)
                {
                    trImageItem.Find("UpDown").gameObject.SetActive(true);
                    trImageItem.Find("UpDown/ImageUp").gameObject.SetActive(true);
                    trImageItem.Find("UpDown/ImageDown").gameObject.SetActive(false);
                }
                else if (expectBattlePower < Config.instance.SelectedPlayCharacter.BattlePower)
                {
                    trImageItem.Find("UpDown").gameObject.SetActive(true);
                    trImageItem.Find("UpDown/ImageUp").gameObject.SetActive(false);
                    trImageItem.Find("UpDown/ImageDown").gameObject.SetActive(true);
                }
                else
                {
                    trImageItem.Find("UpDown").gameObject.SetActive(false);
                }
            }
        }

        if (Config.instance.SelectedPlayCharacter.IsWearable(heroGear) == true)
        {
            trImageItem.Find("ImageItemLock").gameObject.SetActive(false);
        }
        else
        {
            trImageItem.Find("ImageItemLock").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Item cards hide all the gear-only decorations.
    /// </summary>
    public void OffImageItemOption(Transform trImageItem)
    {
        trImageItem.Find("ImageOption").gameObject.SetActive(false);
        trImageItem.Find("UpDown").gameObject.SetActive(false);
        trImageItem.Find("ImageItemLock").gameObject.SetActive(false);
    }

    /// <summary>
    /// Single card flip. It waits until UpdateRewardPick sets PickedIndex, disables the card
    /// Animator and this toggle, and fills the face from items[PickedIndex - 1]. It then spins the
    /// card 180° over 0.6 s, swapping the face from closed to open halfway, at 0.3 s. Afterwards it
    /// updates the receive and pick buttons and resets PickedIndex to -1 so the next click sends a
    /// new request.
    /// </summary>
    public IEnumerator OpenRewardCardAnim(Transform toggle, List<object> items)
    {
        yield return new WaitUntil(() => !(PickedIndex == -1));

        bool isSet = false;
        float deltaTime = 0;

        // 180 × deltaTime × (1 / 0.6) adds up to 180 degrees over 0.6 s; a DOTween rotation to 180
        // runs alongside.
        float rotationSpeed = 1.0f / 0.6f;

        toggle.GetComponentInParent<Animator>().enabled = false;
        toggle.GetComponent<Toggle>().interactable = false;

        toggle.DOLocalRotate(new Vector3(toggle.localRotation.x, 180f, toggle.localRotation.z), 0.6f);

        Transform trImageItem = toggle.Find("ImageItem");

        // Entries are either HeroGear or Item; blessed gear gets a localized prefix before the
        // gear name.
        if (items[PickedIndex - 1] is HeroGear)
        {
            HeroGear heroGear = items[PickedIndex - 1] as HeroGear;
            if (heroGear != null)
            {
                trImageItem.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);

                if(heroGear.IsBlessed)
                {
                    trImageItem.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_050"] + " " + Config.instance.GearList.Find((Gear id) => id.GearId == heroGear.GearId).Name;
                }
                else
                {
                    trImageItem.Find("Text").GetComponent<Text>().text = Config.instance.GearList.Find((Gear id) => id.GearId == heroGear.GearId).Name;
                }
                trImageItem.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("00"));

                AssembleItem(trImageItem, heroGear);
            }
        }
        else
        {
            Item item = items[PickedIndex - 1] as Item;
            if (item != null)
            {
                trImageItem.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
                trImageItem.Find("Text").GetComponent<Text>().text = item.Name;
                trImageItem.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("00"));

                OffImageItemOption(trImageItem);
            }
        }

        toggle.parent.Find("CardCreateEffect").gameObject.SetActive(true);

        PlaySound("SHUFFLE_CARD");
        PlaySound("SELECT_CARD");

        while (deltaTime < 0.6f)
        {
            toggle.Rotate((180f * Vector3.up) * Time.deltaTime * rotationSpeed);

            // The face swaps once, at 0.3 s, and only while the card is active.
            if (!isSet && deltaTime >= 0.3f)
            {
                if (toggle.gameObject != null)
                {
                    if (toggle.gameObject.activeSelf)
                    {
                        toggle.Find("ImageItem").gameObject.SetActive(true);
                        toggle.Find("ImageClose").gameObject.SetActive(false);
                        toggle.Find("ImageOpen").gameObject.SetActive(true);

                        // Post-increment: true only for the first reveal this object makes.
                        if (_pickCount++ == 0)
                            toggle.Find("ImageItem/Soulbound").gameObject.SetActive(true);

                        isSet = true;
                    }
                }
            }

            deltaTime += Time.deltaTime;

            yield return null;
        }

        transform.Find("PanelResult/NewDisplayDungeonWin/PopupBackground/Button").GetComponent<Button>().interactable = true;
        // Below 4, the pick button is re-enabled, showing MaxPickCount - PickCount + 1 picks left
        // and the next price needPickDia[PickCount]. After the first pick (PickCount 1,
        // MaxPickCount 3) it reads 3 of 3 at the second-pick price. After the fourth it reads 0 of
        // 3 and is not re-enabled.
        PickCount++;
        if (PickCount < 4)
        {
            transform.Find("PanelResult/NewDisplayDungeonWin/PopupBackground/ButtonPick").GetComponent<Button>().interactable = true;
            transform.Find("PanelResult/NewDisplayDungeonWin/PopupBackground/ButtonPick/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_138"], MaxPickCount - PickCount + 1, MaxPickCount);
            transform.Find("PanelResult/NewDisplayDungeonWin/PopupBackground/ButtonPick/TextBox/Text").GetComponent<Text>().text = needPickDia[PickCount].ToString();
        }
        else
        {
            transform.Find("PanelResult/NewDisplayDungeonWin/PopupBackground/ButtonPick/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_138"], 0, MaxPickCount);
        }

        PickedIndex = -1;
    }

    /// <summary>
    /// Starts a flip for each of the four cards 0.3 s apart, then enables the receive button; items
    /// needs at least four entries.
    /// </summary>
    public IEnumerator OpenRewardCardAllAnim(Transform toggles, List<object> items)
    {
        for (int i = 0; i < 4; i++)
        {
            StartCoroutine(CardRotateAnimation(toggles.Find("Toggle" + i + "/Toggle"), items[i]));
            yield return new WaitForSeconds(0.3f);
        }
        transform.Find("PanelResult/NewDisplayDungeonWin/PopupBackground/Button").GetComponent<Button>().interactable = true;
        yield return null;
    }

    /// <summary>
    /// Same flip and reveal as OpenRewardCardAnim for one given item, without waiting for
    /// PickedIndex or touching the pick counters.
    /// </summary>
    private IEnumerator CardRotateAnimation(Transform toggle, object objItem)
    {
        bool isSet = false;
        float deltaTime = 0;

        float rotationSpeed = 1.0f / 0.6f;

        toggle.GetComponentInParent<Animator>().enabled = false;
        toggle.GetComponent<Toggle>().interactable = false;

        toggle.DOLocalRotate(new Vector3(toggle.localRotation.x, 180f, toggle.localRotation.z), 0.6f);

        Transform trImageItem = toggle.Find("ImageItem");

        if (objItem is HeroGear)
        {
            HeroGear heroGear = objItem as HeroGear;
            if (heroGear != null)
            {
                trImageItem.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);

                if (heroGear.IsBlessed)
                {
                    trImageItem.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_050"] + " " + Config.instance.GearList.Find((Gear id) => id.GearId == heroGear.GearId).Name;
                }
                else
                {
                    trImageItem.Find("Text").GetComponent<Text>().text = Config.instance.GearList.Find((Gear id) => id.GearId == heroGear.GearId).Name;
                }
                trImageItem.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("00"));

                AssembleItem(trImageItem, heroGear);
            }
        }
        else
        {
            Item item = objItem as Item;
            if (item != null)
            {
                trImageItem.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
                trImageItem.Find("Text").GetComponent<Text>().text = item.Name;
                trImageItem.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("00"));

                OffImageItemOption(trImageItem);
            }
        }

        toggle.parent.Find("CardCreateEffect").gameObject.SetActive(true);

        PlaySound("SHUFFLE_CARD");
        PlaySound("SELECT_CARD");

        while (deltaTime < 0.6f)
        {
            toggle.Rotate((180f * Vector3.up) * Time.deltaTime * rotationSpeed);

            if (!isSet && deltaTime >= 0.3f)
            {
                if (toggle.gameObject != null)
                {
                    if (toggle.gameObject.activeSelf)
                    {
                        toggle.Find("ImageItem").gameObject.SetActive(true);
                        toggle.Find("ImageClose").gameObject.SetActive(false);
                        toggle.Find("ImageOpen").gameObject.SetActive(true);

                        if (_pickCount++ == 0)
                            toggle.Find("ImageItem/Soulbound").gameObject.SetActive(true);

                        isSet = true;
                    }
                }
            }

            deltaTime += Time.deltaTime;

            yield return null;
        }
    }

    /// <summary>
    /// Boss win countdown, redrawn once a second; at zero it destroys PanelResult. It stops early
    /// if the text component has been destroyed, which Unity's null comparison reports.
    /// </summary>
    public IEnumerator ITimeBossExitCount(DateTime endTime)
    {
        Text txtLeftTime = transform.Find("PanelResult/DisplayBossWin/PopupBackground/Image/Text").GetComponent<Text>();
        double nDuration = 0.0f;

        WaitForSeconds delay = new WaitForSeconds(1.0f);

        while (true)
        {
            nDuration = (endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;

            if (txtLeftTime == null)
            {
                break;
            }

            // For example, 4.6 remaining seconds shows as "05".
            txtLeftTime.text = string.Format(Config.instance.Dic["A28_TXT_015"], nDuration.ToString("00"));

            if (nDuration <= 0)
            {
                DestroyResultPopup();
                break;
            }

            yield return delay;
        }
    }

    /// <summary>
    /// Lose screen countdown, checked every frame; callBack runs once at zero.
    /// </summary>
    public IEnumerator ITimeDungeonLoseExitCount(DateTime endTime, Action callBack)
    {
        Transform trnfResult = transform.Find("PanelResult");
        Text txtLeftTime = trnfResult.Find("DisplayDungeonLose/PopupBackground/Image/Text").GetComponent<Text>();
        double nDuration = 0.0f;

        while (true)
        {
            nDuration = (endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;

            if (trnfResult != null)
            {
                txtLeftTime.text = string.Format(Config.instance.Dic["A28_TXT_043"], nDuration.ToString("00"));
            }

            if (nDuration <= 0)
            {
                callBack();
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// isVictory picks the text on the arena victory or lose panel. The loop stops if that text is
    /// destroyed, and callBack runs once at zero.
    /// </summary>
    public IEnumerator ITimeFieldOfHonorExitCount(DateTime endTime, Action callBack, bool isVictory)
    {
        Text txtLeftTime;
        if (isVictory)
        {
            txtLeftTime = transform.Find("PanelResult/DisplayArenaVictory/ImageGraBg/Text").GetComponent<Text>();
        }
        else
        {
            txtLeftTime = transform.Find("PanelResult/DisplayArenaLose/ImageGraBg/Text").GetComponent<Text>();
        }
        double nDuration = 0.0f;

        while (true)
        {
            nDuration = (endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;

            if (txtLeftTime == null)
            {
                break;
            }

            txtLeftTime.text = string.Format(Config.instance.Dic["A28_TXT_015"], nDuration.ToString("00"));

            if (nDuration <= 0)
            {
                callBack();
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Destroys the whole PanelResult object, not only its popups. Destroy completes at the end of
    /// the frame, and after that Find calls for PanelResult return null.
    /// </summary>
    public void DestroyResultPopup()
    {
        Transform trnfPanelReuslt = transform.Find("PanelResult");
        if (trnfPanelReuslt != null)
        {
            Destroy(trnfPanelReuslt.gameObject);
        }
    }

    /// <summary>
    /// Like CreateObject but for a prefab the caller supplies, with no renaming or offset reset;
    /// returns the new RectTransform.
    /// </summary>
    public Transform CreateTextInfo(GameObject objTextInfo, Transform trnfParent)
    {
        RectTransform rtrnfObj = GameObject.Instantiate(objTextInfo).GetComponent<RectTransform>();
        rtrnfObj.SetParent(trnfParent);
        rtrnfObj.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        rtrnfObj.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        rtrnfObj.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        return rtrnfObj;
    }

    /// <summary>
    /// Win screen reveal. After 2.5 s it shows the card holder with toggles locked and plays four
    /// card sounds. After 5.25 s more it removes the Block overlay and shows the effect camera.
    /// After 1 s more it unlocks the cards and the pick button, about 8.75 s in all.
    /// </summary>
    public IEnumerator DisplayDungeonWinAnim()
    {
        Transform trnfResult = transform.Find("PanelResult");
        yield return new WaitForSeconds(2.5f);

        trnfResult.Find("NewDisplayDungeonWin/PopupBackground/Toggles").gameObject.SetActive(true);             // 카드 섞기 

        for (int i = 0; i < 4; i++)
        {
            trnfResult.Find("NewDisplayDungeonWin/PopupBackground/Toggles/Toggle" + i + "/Toggle").GetComponent<Toggle>().interactable = false;
        }

        StartCoroutine(PlayCardSound());

        yield return new WaitForSeconds(5.25f);
        trnfResult.Find("NewDisplayDungeonWin/PopupBackground/Block").gameObject.SetActive(false);
        trnfResult.Find("NewDisplayDungeonWin/EffectCamera").gameObject.SetActive(true);

        PlaySound("SHUFFLE_EFFECT");

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 4; i++)
        {
            trnfResult.Find("NewDisplayDungeonWin/PopupBackground/Toggles/Toggle" + i + "/Toggle").GetComponent<Toggle>().interactable = true;
        }

        transform.Find("PanelResult/NewDisplayDungeonWin/PopupBackground/ButtonPick").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Four GET_CARD sounds 0.167 s apart.
    /// </summary>
    private IEnumerator PlayCardSound()
    {
        for (int index = 0; index < 4; index++)
        {
            PlaySound("GET_CARD");
            yield return new WaitForSeconds(0.167f);
        }
    }

    /// <summary>
    /// Order matters: popups are closed and every coroutine on this object is stopped before
    /// PanelResult is shown, so old countdowns stop before the new result appears.
    /// </summary>
    public void InitResultDisplay()
    {
        ClosePopupEvent();
        StopAllCoroutines();
        CloseAllPopup();

        transform.Find("PanelResult").gameObject.SetActive(true);
        OpenOutArrow();
    }

    /// <summary>
    /// Reward kinds for CreateRewardText. GOLD, OWNDIA and DIA have no case in
    /// GetImageWithRewardType and keep the prefab's default image and label.
    /// </summary>
    public enum RewardType
    {
        EXP = 0,
        OWNGOLD,
        GOLD,
        OWNDIA,
        DIA,
        ACHIEVE,
        FAME,
        SCORE,
    }

    /// <summary>
    /// Adds a BossReward0 row under parentObj with the icon and label for type and the value with
    /// thousands separators, so 12500 shows as "12,500".
    /// </summary>
    public void CreateRewardText(RewardType type, int value, Transform parentObj)
    {
        RectTransform objReward = Instantiate(GetInDungeonObject("BossReward0")).GetComponent<RectTransform>();
        objReward.SetParent(parentObj);
        objReward.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        objReward.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        objReward.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        GetImageWithRewardType(type, objReward);
        objReward.Find("Value").GetComponent<Text>().text = value.ToString("n0");
    }

    private void GetImageWithRewardType(RewardType type, Transform obj)
    {
        switch (type)
        {
            case RewardType.EXP:
                obj.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_indungeon", "ico_exp_01");
                obj.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_066"];
                break;
            case RewardType.OWNGOLD:
                obj.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_indungeon", "ico_gold_02");
                obj.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_065"];
                break;
            case RewardType.ACHIEVE: // 업적포인트
                obj.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_indungeon", "ico_menu_02");
                obj.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_098"];
                break;
            case RewardType.FAME: // 명성
                obj.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_indungeon", "ico_menu_03");
                obj.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_084"];
                break;
            case RewardType.SCORE: // 점수
                obj.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_indungeon", "ico_1st_01");
                obj.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_075"];
                break;
        }
    }

    /// <summary>
    /// false closes the result screen; true only shows a toast.
    /// </summary>
    public void ReceiveReward(bool bReceiveReward)
    {
        if (bReceiveReward == false)
        {
            DestroyResultPopup();
        }
        else
        {
            ToastingEvent(Config.instance.Dic["A28_TXT_099"], 0, ToastPosition.Center);
        }
    }

    /// <summary>
    /// Adds a boss win item icon with its count; the default count of 1 shows "1".
    /// </summary>
    public void CreateItemReward(int itemId, int count = 1)
    {
        Transform listParent = transform.Find("PanelResult/DisplayBossWin/PopupBackground/ItemList");
        GameObject objRewardItem = GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_indungeon", "BossItem0"));
        RectTransform objRewardItemRect = objRewardItem.GetComponent<RectTransform>();
        objRewardItemRect.SetParent(listParent);
        objRewardItemRect.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        objRewardItemRect.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        objRewardItemRect.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        objRewardItemRect.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + itemId);
        objRewardItemRect.Find("Text").GetComponent<Text>().text = count.ToString("n0");
    }

    /// <summary>
    /// Gear variant: it loads the row prefab from the gui_items bundle, uses the eqmt_ sprite for
    /// HeroId, and hides the count.
    /// </summary>
    public void CreateItemReward(string HeroId)
    {
        Transform listParent = transform.Find("PanelResult/DisplayBossWin/PopupBackground/ItemList");
        GameObject objRewardItem = GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_items", "BossItem0"));
        RectTransform objRewardItemRect = objRewardItem.GetComponent<RectTransform>();
        objRewardItemRect.SetParent(listParent);
        objRewardItemRect.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        objRewardItemRect.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        objRewardItemRect.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        objRewardItemRect.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + HeroId);
        objRewardItemRect.Find("Text").gameObject.SetActive(false);
    }

    /// <summary>
    /// Training reward icon; the count text shows only when count is above 1.
    /// </summary>
    public void CreateTrainingItemReward(Item item, int count = 1)
    {
        Transform listParent = transform.Find("PanelResult/DisplayTrainingWin/PopupBackground/ImageBackground/RewardBackground/List");
        GameObject objRewardItem = GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_indungeon", "TrainingReward"));
        RectTransform objRewardItemRect = objRewardItem.GetComponent<RectTransform>();
        objRewardItemRect.SetParent(listParent);
        objRewardItemRect.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        objRewardItemRect.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        objRewardItemRect.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        objRewardItemRect.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);

        if (count > 1)
            objRewardItemRect.Find("Value").GetComponent<Text>().text = count.ToString("n0");
        else
            objRewardItemRect.Find("Value").gameObject.SetActive(false);
    }

    public void PlaySoundTrigger(string sSoundName)
    {
        PlaySound(sSoundName);
    }

    /// <summary>
    /// Defaults to type 0 at screen center, as the coroutines here use.
    /// </summary>
    public void ToastingEventTrigger(string sToastingMessage, int type = 0, ToastPosition position = ToastPosition.Center)
    {
        ToastingEvent(sToastingMessage, type, position);
    }

    public void CloseSelf()
    {
        CloseSelfEvent();
    }

    /// <summary>
    /// Waits, then calls the clear or fail display again without waiting.
    /// </summary>
    IEnumerator ResultDelay(object eventBody, float nWaitTime, bool isClear = true)
    {
        yield return new WaitForSeconds(nWaitTime);
        if (isClear)
            DisplayDungeonClear(eventBody);
        else
            DisplayDungeonFail(eventBody);
    }

    /// <summary>
    /// Repeats the toast every time seconds until something stops it from outside, for example
    /// StopAllCoroutines in InitResultDisplay.
    /// </summary>
    public IEnumerator DisplayWaitingMessage(string sMessage, float time)
    {
        WaitForSeconds delay = new WaitForSeconds(time);
        while (true)
        {
            ToastingEvent(sMessage, 0, ToastPosition.Center);
            yield return delay;
        }
    }

    /// <summary>
    /// Countdown toasts at 60, 55, … 5 seconds before endTime, starting after any scene change
    /// ends. When less than 60 s remain at the start, nCount skips marks already passed: with 42 s
    /// left, (60 - 42) / 5 + 1 = 4, so the first toast comes at 40. Each mark fires once because
    /// nCount moves on after it. The loop ends after the twelfth toast or once the time is
    /// negative.
    /// </summary>
    public IEnumerator DisplayWaitingMessage(DateTime endTime)
    {
        yield return new WaitUntil(() =>
        {
            return !GetChangingSceneEvent();
        });

        int nDuration = 0;
        bool bMessage = false;
        int nCount = 0;
        int[] nMessageTime = new int[12];
        for (int i = 0; i < nMessageTime.Length; i++)
        {
            nMessageTime[i] = 60 - (5 * i);
        }

        nDuration = (int)(endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;
        if (nDuration < 60)
        {
            nCount = (60 - nDuration) / 5 + 1; 
        }

        while (nCount < nMessageTime.Length)
        {
            nDuration = (int)(endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;

            if (!bMessage && nDuration == nMessageTime[nCount])
            {
                // The team battlefield uses its own message template.
                if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TeamBattleField)
                {
                    ToastingEvent(string.Format(Config.instance.Dic["A38_TXT_007"], nDuration), 0, ToastPosition.Center);
                }
                else
                {
                    ToastingEvent(string.Format(Config.instance.Dic["A38_TXT_001"], nDuration), 0, ToastPosition.Center);
                }
                bMessage = true;
                nCount++;
            }
            else
            {
                // bMessage only blocks the check on the next frame; any frame without a match
                // resets it.
                bMessage = false;
            }

            if (nDuration < 0)
            {
                break;
            }

            yield return null;
        }
    }
}
