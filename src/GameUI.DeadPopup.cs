/*
 * Builds and drives the death popup, which offers a paid or free revival or a return out of the
 * current area, plus a few shared UI helpers for sounds, toasts, modal dialogs and HUD cleanup.
 * OpenPopupProcess and OpenPopupProcessInTournamentArena fill m_trnfPanelDead, set m_nDeadSec and
 * start a countdown coroutine by name. The revive button calls GoToRevive or
 * GoToReviveInTournamentArena, and the other exit, or the countdown reaching zero, calls GoToTown.
 * Both paths hide the panel and stop the countdowns with StopCoroutine by name, so the coroutines
 * must keep being started with string names.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using RTLService;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

public partial class GameUI : MonoBehaviour
{
    /// <summary>
    /// Called at least twice per death: the first call only sets m_bOpenDeadPopup, and the panel is
    /// built and the StartDeadCountDown coroutine started only on a call made while the flag is
    /// already set.
    /// </summary>
    void OpenPopupProcess() {
        if (!m_bOpenDeadPopup)
        {
            m_bOpenDeadPopup = true;
        }
        else
        {
            if (PopupClear != null)
            {
                // Other popups are cleared only outside Region and Town, and m_nPopup is reset to
                // 0 before PopupClear runs.
                if (InGameController.Inst.Location != PlayerLocation.Region && InGameController.Inst.Location != PlayerLocation.Town)
                {
                    m_nPopup = 0;
                    PopupClear();
                }
            }
            
            {
                // Number of revivals the VIP level allows; it stays 0 when GetMyVIPLevel returns
                // null, so the VIP branch below cannot be chosen.
                int nRevivalCount = 0;
                VIPLevel vip = Config.instance.SelectedPlayCharacter.GetMyVIPLevel();
                // Finds the first inventory slot holding HeroItem 41001; a non-null result enables
                // the second revival branch.
                InventorySlot check = Config.instance.SelectedPlayCharacter.InventoryList.Find(match => match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == 41001);
                if (vip != null)
                {
                    nRevivalCount = vip.ResurrectionCount;
                }

                // The countdown starts at 30; StartDeadCountDown decrements it once per `delay`
                // tick and leaves the area when it reaches 0.
                m_nDeadSec = 30;
                (m_trnfPanelDead.Find("Title/TextMon").GetComponent<Text>()).text = RTL.Convert(m_sKillerName, RTL.NumberFormat.Arabic);
                (m_trnfPanelDead.Find("ImageVip/Text").GetComponent<Text>()).text = string.Format(Config.instance.Dic["A02_TXT_034"], nRevivalCount - Config.instance.SelectedPlayCharacter.GetRevivalCount(), nRevivalCount);
                // Branches in the same priority order as GoToRevive: remaining VIP revivals first,
                // then owning item 41001, then paying ResurrectionUnOwnDia. For example, with
                // ResurrectionCount 5 and GetRevivalCount 2 the VIP text shows 3 of 5 and the
                // button stays usable. Only the Dia branch can disable the button, when Dia is
                // below the cost.
                if (nRevivalCount > Config.instance.SelectedPlayCharacter.GetRevivalCount())
                {
                    (m_trnfPanelDead.Find("ButtonHp/Image").GetComponent<Image>()).sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", "img_resurrection_04");
                    (m_trnfPanelDead.Find("ImageVip/Text").GetComponent<Text>()).text = string.Format(Config.instance.Dic["A02_TXT_034"], nRevivalCount - Config.instance.SelectedPlayCharacter.GetRevivalCount(), nRevivalCount);
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).interactable = true;
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).onClick.RemoveAllListeners();
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).onClick.AddListener(() => GoToRevive());
                }
                else if (check != null)
                {
                    (m_trnfPanelDead.Find("ButtonHp/Image").GetComponent<Image>()).sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", "img_resurrection_03");
                    (m_trnfPanelDead.Find("ImageVip/Text").GetComponent<Text>()).text = string.Format(Config.instance.Dic["A02_BTN_067"], Config.instance.SelectedPlayCharacter.GetItemCount(check.SlotItemId));
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).interactable = true;
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).onClick.RemoveAllListeners();
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).onClick.AddListener(() => GoToRevive());
                }
                else
                {
                    (m_trnfPanelDead.Find("ButtonHp/Image").GetComponent<Image>()).sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", "img_resurrection_01");
                    (m_trnfPanelDead.Find("ImageVip/Text").GetComponent<Text>()).text = string.Format(Config.instance.Dic["A02_TXT_035"], Config.instance.GameConfig.ResurrectionUnOwnDia);
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).interactable = Config.instance.SelectedPlayCharacter.Dia >= Config.instance.GameConfig.ResurrectionUnOwnDia;
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).onClick.RemoveAllListeners();
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).onClick.AddListener(() => GoToRevive());
                }

                (m_trnfPanelDead.Find("ImageTimer/Text").GetComponent<Text>()).text = string.Format(Config.instance.Dic["A02_TXT_033"], m_nDeadSec);

                // Button labels depend on the character's recorded location, while the PopupClear
                // check above uses InGameController's location.
                if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Town || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Region)
                {
                    (m_trnfPanelDead.Find("ButtonHp/Text").GetComponent<Text>()).text = Config.instance.Dic["A02_BTN_048"];
                    (m_trnfPanelDead.Find("ButtonSafe/Text").GetComponent<Text>()).text = Config.instance.Dic["A02_BTN_049"];
                }
                else
                {
                    (m_trnfPanelDead.Find("ButtonHp/Text").GetComponent<Text>()).text = Config.instance.Dic["A07_BTN_042"];
                    (m_trnfPanelDead.Find("ButtonSafe/Text").GetComponent<Text>()).text = Config.instance.Dic["A07_BTN_097"];
                }

                // The standard popup shows the tip area (Image2) and the auto-revive toggle, and
                // hides the tournament notice area (Image3).
                m_trnfPanelDead.Find("Image2").gameObject.SetActive(true);
                m_trnfPanelDead.Find("Image3").gameObject.SetActive(false);
                m_trnfPanelDead.Find("AutoRevive").gameObject.SetActive(true);

                // SettingDeadTip reads m_DeadTipLowLevelEntry and m_DeadTipHighLevelEntry right
                // after DisplayDeadTip runs, so that order must be kept.
                DisplayDeadTip();
                // A tip section is shown for each entry that is non-null.
                SettingDeadTip(m_DeadTipLowLevelEntry != null, m_DeadTipHighLevelEntry != null);

                // PlayerPrefs.GetInt returns 0 when the key is missing, so the toggle starts off
                // unless AutoReviveId was saved as 1.
                m_trnfPanelDead.Find("AutoRevive/Toggle").GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("AutoReviveId") == 1;
                m_trnfPanelDead.gameObject.SetActive(true);

                // The panel is activated before the sound plays; PlaySound skips the sound when
                // SFX are off or a scene change is running.
                PlaySound("DEAD");
            }
            // Started by name so that GoToTown and GoToRevive can stop it with
            // StopCoroutine("StartDeadCountDown").
            StartCoroutine("StartDeadCountDown");
        }
    }

    /// <summary>
    /// Tournament arena variant of OpenPopupProcess, using the same two-call pattern on
    /// m_bOpenDeadPopup, with per-revival costs taken from the Trial or Final resurrection list.
    /// </summary>
    void OpenPopupProcessInTournamentArena()
    {
        if (!m_bOpenDeadPopup)
        {
            m_bOpenDeadPopup = true;
        }
        else
        {
            if (PopupClear != null)
            {
                if (InGameController.Inst.Location != PlayerLocation.Region && InGameController.Inst.Location != PlayerLocation.Town)
                {
                    m_nPopup = 0;
                    PopupClear();
                }
            }

            {		
                // Both costs default to 0 and stay 0 when no list entry matches the revival count
                // or the location is neither Trial nor Final.
                int useStone = 0;
                int ResurrectionPerUnOwnDia = 0;
                if (InGameController.Inst.Location == PlayerLocation.TournamentArenaTrial)
                {
                    // Once the revival count reaches the list length, the last entry's costs are
                    // reused; for example, with 3 entries and a count of 5, entry index 2 applies.
                    if (Config.instance.SelectedPlayCharacter.TournamentArenaRevivalCount >= Config.instance.TournamentArenaTrialResurrectionList.Count)
                    {
                        useStone = Config.instance.TournamentArenaTrialResurrectionList[Config.instance.TournamentArenaTrialResurrectionList.Count - 1].RevivalStone;
                        ResurrectionPerUnOwnDia = Config.instance.TournamentArenaTrialResurrectionList[Config.instance.TournamentArenaTrialResurrectionList.Count - 1].UnOwnDia;
                    }
                    else
                    {
                        // Otherwise the entry whose ResurrectionCount equals the current count is
                        // used; with duplicate counts the last match wins, since the loop does not
                        // break.
                        for (int i = 0; i < Config.instance.TournamentArenaTrialResurrectionList.Count; ++i)
                        {
                            if (Config.instance.TournamentArenaTrialResurrectionList[i].ResurrectionCount == Config.instance.SelectedPlayCharacter.TournamentArenaRevivalCount)
                            {
                                useStone = Config.instance.TournamentArenaTrialResurrectionList[i].RevivalStone;
                                ResurrectionPerUnOwnDia = Config.instance.TournamentArenaTrialResurrectionList[i].UnOwnDia;
                            }
                        }
                    }
                }else if (InGameController.Inst.Location == PlayerLocation.TournamentArenaFinal)
                {
                    // Same rule as the Trial list: counts at or past the end reuse the last entry.
                    if (Config.instance.SelectedPlayCharacter.TournamentArenaRevivalCount >= Config.instance.TournamentArenaFinalResurrectionList.Count)
                    {
                        useStone = Config.instance.TournamentArenaFinalResurrectionList[Config.instance.TournamentArenaFinalResurrectionList.Count - 1].RevivalStone;
                        ResurrectionPerUnOwnDia = Config.instance.TournamentArenaFinalResurrectionList[Config.instance.TournamentArenaFinalResurrectionList.Count - 1].UnOwnDia;
                    }
                    else
                    {
                        // Scans for the entry matching the current revival count, as in the Trial
                        // case.
                        for (int i = 0; i < Config.instance.TournamentArenaFinalResurrectionList.Count; ++i)
                        {
                            if (Config.instance.TournamentArenaFinalResurrectionList[i].ResurrectionCount == Config.instance.SelectedPlayCharacter.TournamentArenaRevivalCount)
                            {
                                useStone = Config.instance.TournamentArenaFinalResurrectionList[i].RevivalStone;
                                ResurrectionPerUnOwnDia = Config.instance.TournamentArenaFinalResurrectionList[i].UnOwnDia;
                            }
                        }
                    }
                }
                           
                // Same slot lookup for HeroItem 41001 as in OpenPopupProcess; its count is
                // compared with useStone below.
                InventorySlot check = Config.instance.SelectedPlayCharacter.InventoryList.Find(match => match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == 41001);
                // Popup time comes from config, Trial's when in a Trial and Final's otherwise, so
                // any location other than Trial also gets Final's time.
                m_nDeadSec = InGameController.Inst.Location == PlayerLocation.TournamentArenaTrial ? Config.instance.TournamentArenaTrial.ResurrectionPopupTime : Config.instance.TournamentArenaFinal.ResurrectionPopupTime;
                (m_trnfPanelDead.Find("Title/TextMon").GetComponent<Text>()).text = RTL.Convert(m_sKillerName, RTL.NumberFormat.Arabic);                
                // The item path needs a held count of at least useStone; when useStone stayed 0,
                // owning any amount is enough.
                if (check != null && Config.instance.SelectedPlayCharacter.GetItemCount(check.SlotItemId) >= useStone)
                {
                    (m_trnfPanelDead.Find("ButtonHp/Image").GetComponent<Image>()).sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", "img_resurrection_03");
                    (m_trnfPanelDead.Find("ImageVip/Text").GetComponent<Text>()).text = string.Format(Config.instance.Dic["A02_TXT_217"], useStone, Config.instance.SelectedPlayCharacter.GetItemCount(check.SlotItemId));
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).interactable = true;
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).onClick.RemoveAllListeners();
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).onClick.AddListener(() => GoToReviveInTournamentArena(InGameController.Inst.Location == PlayerLocation.TournamentArenaTrial));
                }
                else
                {
                    (m_trnfPanelDead.Find("ButtonHp/Image").GetComponent<Image>()).sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", "img_resurrection_01");
                    (m_trnfPanelDead.Find("ImageVip/Text").GetComponent<Text>()).text = string.Format(Config.instance.Dic["A02_TXT_035"], ResurrectionPerUnOwnDia);
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).interactable = true;
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).onClick.RemoveAllListeners();
                    (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).onClick.AddListener(() =>
                    {   
                            // Unlike the standard popup, the button stays enabled and the Dia
                            // check runs at click time, showing a toast and leaving the popup open
                            // when the player has too little.
                            if (Config.instance.SelectedPlayCharacter.Dia < ResurrectionPerUnOwnDia)
                            {
                                // The toast uses the same text key GoToRevive shows when no
                                // revival option applies.
                                DisplayToastMessage(Config.instance.Dic["A02_TXT_062"]);
                                return;
                            }
                            // Location is evaluated again when clicked, so the Trial or Final
                            // revival request follows the current location.
                            GoToReviveInTournamentArena(InGameController.Inst.Location == PlayerLocation.TournamentArenaTrial);
                    });
                }

                (m_trnfPanelDead.Find("ImageTimer/Text").GetComponent<Text>()).text = string.Format(Config.instance.Dic["A02_TXT_223"], m_nDeadSec);
                (m_trnfPanelDead.Find("ButtonHp/Text").GetComponent<Text>()).text = Config.instance.Dic["A02_BTN_048"];
                (m_trnfPanelDead.Find("ButtonSafe/Text").GetComponent<Text>()).text = Config.instance.Dic["A02_BTN_091"];
                // The tournament popup swaps the tip area for a notice area and hides the
                // auto-revive toggle.
                m_trnfPanelDead.Find("Image2").gameObject.SetActive(false);
                m_trnfPanelDead.Find("Image3").gameObject.SetActive(true);
                m_trnfPanelDead.Find("Image3/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_219"];
                m_trnfPanelDead.Find("AutoRevive").gameObject.SetActive(false);            
                m_trnfPanelDead.gameObject.SetActive(true);

                PlaySound("DEAD");
            }
            // Started by name so GoToTown and GoToReviveInTournamentArena can stop it.
            StartCoroutine("StartDeadCountDownInTournamentArena");
        }
    }

    /// <summary>
    /// Shows or hides the tip widgets: the shared Text0, Button and Text1 appear when either tip
    /// exists and TextNone appears when neither does. Each tip block's visibility follows its own
    /// flag. The low-level tip fills its icon and name from m_DeadTipLowLevelEntry and sets the
    /// button label, so that entry must be non-null when its flag is true.
    /// </summary>
    void SettingDeadTip(bool bExistDeadTipLowLevel, bool bExistDeadTipHighLevel)
    {
        // Shared widgets appear whenever at least one tip exists.
        bool bExistDeadTip = bExistDeadTipLowLevel || bExistDeadTipHighLevel;

        m_trnfPanelDead.Find("Image2/Text0").gameObject.SetActive(bExistDeadTip);
        m_trnfPanelDead.Find("Image2/Button").gameObject.SetActive(bExistDeadTip);
        m_trnfPanelDead.Find("Image2/Text1").gameObject.SetActive(bExistDeadTip);
        m_trnfPanelDead.Find("Image2/TextNone").gameObject.SetActive(!bExistDeadTip);

        m_trnfPanelDead.Find("Image2/Tip/LowLv").gameObject.SetActive(bExistDeadTipLowLevel);
        m_trnfPanelDead.Find("Image2/Tip/HighLv").gameObject.SetActive(bExistDeadTipHighLevel);
        // When both tips exist, the low-level branch takes priority and sets the button label and
        // Text0; the high-level branch runs only when the low-level tip is absent.
        if (bExistDeadTipLowLevel)
        {
            m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_157"];
            m_trnfPanelDead.Find("Image2/Tip/LowLv/Icon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", m_DeadTipLowLevelEntry.IconName);
            m_trnfPanelDead.Find("Image2/Tip/LowLv/Text").GetComponent<Text>().text = m_DeadTipLowLevelEntry.Name;
            m_trnfPanelDead.Find("Image2/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_079"];
        }
        else if(bExistDeadTipHighLevel)
        {
            // High-level entry data is not written here; only the button label changes.
            m_trnfPanelDead.Find("Image2/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_080"];
        }
    }

    /// <summary>
    /// Battlefield countdown on m_trnfPanelDeadInBattlefield: each tick decrements m_nDeadSec
    /// before showing it, and at 0 it revives for free instead of leaving.
    /// </summary>
    IEnumerator StartDeadCountDownInBattlefield()
    {
        while (true)
        {
            // The wait comes from the shared `delay` yield instruction, the same one the other
            // countdowns use.
            yield return delay;

            (m_trnfPanelDeadInBattlefield.Find("ImageTimer/Text").GetComponent<Text>()).text = string.Format(Config.instance.Dic["A28_TXT_167"], --m_nDeadSec);

            Debug.Log(m_nDeadSec);

            // Equality test: the value is decremented before the check, so starting from 3 the
            // display shows 2, 1, 0 and the revive fires on the third tick.
            if (m_nDeadSec == 0)
            {
                GoToFreeRevive();
                // GoToFreeRevive already stops this coroutine by name; the break also ends the
                // loop in the current frame.
                break;
            }
        }
    }

    /// <summary>
    /// Ends the battlefield countdown, restores movement, hides the battlefield panel and asks the
    /// server for an instant revival.
    /// </summary>
    void GoToFreeRevive()
    {
        IsMovable = true;
        StopCoroutine("StartDeadCountDownInBattlefield");
        m_trnfPanelDeadInBattlefield.gameObject.SetActive(false);
        InGameController.Inst.SendHeroInstantRevival();
    }

    /// <summary>
    /// Standard countdown: the pre-decrement means a start of 30 shows 29 after the first tick and
    /// reaches 0 after 30 ticks.
    /// </summary>
    IEnumerator StartDeadCountDown()
    {
        while (true)
        {
            yield return delay;

            (m_trnfPanelDead.Find("ImageTimer/Text").GetComponent<Text>()).text =  string.Format(Config.instance.Dic["A02_TXT_033"], --m_nDeadSec);

            if (m_nDeadSec == 0)
            {
                // GoToTown runs with its default false argument, so both dead-tip entries are
                // cleared before leaving.
                GoToTown();
                // The placement is recorded only on timeout, after GoToTown has started the exit.
                Config.instance.CreatePlacement("Character Die");
                break;
            }
        }
    }

    /// <summary>
    /// Same loop as StartDeadCountDown but with the tournament timer text; timing out also leaves
    /// through GoToTown.
    /// </summary>
    IEnumerator StartDeadCountDownInTournamentArena()
    {
        while (true)
        {
            yield return delay;

            (m_trnfPanelDead.Find("ImageTimer/Text").GetComponent<Text>()).text = string.Format(Config.instance.Dic["A02_TXT_223"], --m_nDeadSec);

            if (m_nDeadSec == 0)
            {
                GoToTown();
                Config.instance.CreatePlacement("Character Die");
                break;
            }
        }
    }

	/// <summary>
	/// Leaves the current area after death: it stops both dead countdowns, then sends the
	/// location's abandon or exit request, or loads a town scene through MoveScene. Passing true
	/// keeps the dead-tip entries for later display.
	/// </summary>
	public void GoToTown(bool bShowDeadTip = false)
	{
		if (!bShowDeadTip)
		{
			m_DeadTipLowLevelEntry = null;
			m_DeadTipHighLevelEntry = null;
		}

		// Both countdowns are stopped whichever one was started; StopCoroutine with a name only
		// affects coroutines started with that name.
		StopCoroutine("StartDeadCountDown");
		StopCoroutine("StartDeadCountDownInTournamentArena");
        // Already in Town, there is nothing to leave, so only the panel is hidden.
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Town)
        {
            m_trnfPanelDead.gameObject.SetActive(false);
            return;
        }
        
        // Each instanced location leaves through its own controller's request; the scene load is
        // presumably handled elsewhere for those cases, since only the default case starts
        // MoveScene here.
        switch (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location)
        {
            case PlayerLocation.FallenCity:
                FallenCityController.Inst.SendFallenCityAbandon();
                break;
            case PlayerLocation.SecretChamber:
                SecretChamberController.Inst.SendSecretChamberAbandon();
                break;
            case PlayerLocation.Dungeon:
                DungeonController.Inst.SendStoryDungeonAbandonEvent();
                break;
            case PlayerLocation.ExpDungeon:
                ExpDungeonController.Inst.SendExpDungeonAbandonEvent();
                break;
            case PlayerLocation.AnkouTomb:
                AnkouTombController.Inst.SendAnkouTombAbandon();
                break;
            case PlayerLocation.TradeShip:
                TradeShipController.Inst.SendTradeShipAbandon();
                break;
            case PlayerLocation.AbyssTower:
                AbyssTowerController.Inst.SendAbyssTowerExit();
                break;
            case PlayerLocation.GouthanMine:
                GouthanMineController.Inst.SendGouthanMineExit();
                break;
            case PlayerLocation.BossAnnihilation:
                BossAnnihilationController.Inst.SendBossAnnihilationExit();
                break;
            case PlayerLocation.GuildDungeon:
                GuildDungeonController.Inst.SendExitDungeon();
                break;
            case PlayerLocation.ActualTraining:
                ActualTrainingController.Inst.SendActualTrainingExit();
                break;
            case PlayerLocation.SkyDungeon:
                SkyDungeonController.Inst.SendSkyDungeonAbandon();
                break;
            case PlayerLocation.TournamentArenaTrial:
                TournamentArenaTrialController.Inst.SendTournamentArenaTrialAbandon();
                break;
            case PlayerLocation.TournamentArenaFinal:
                TournamentArenaFinalController.Inst.SendTournamentArenaFinalAbandon();
                break;
            default:
                // Locations without a listed controller, such as Region, load a town scene
                // directly.
                StartCoroutine("MoveScene");
                break;
        }
        
        // The panel is hidden right away for every non-Town location; MoveScene hides it again
        // after its delay.
        m_trnfPanelDead.gameObject.SetActive(false);
    }

    /// <summary>
    /// Revives the player by the first option that applies: unused VIP revivals, then owning item
    /// 41001, then enough Dia. If none applies, a toast is shown and the popup and countdown
    /// continue. The dead-tip entries are cleared at the start.
    /// </summary>
    public void GoToRevive()
    {
        m_DeadTipLowLevelEntry = null;
        m_DeadTipHighLevelEntry = null;

        // In Town there is no revival to request, so the panel is just closed.
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Town)
        {
            m_trnfPanelDead.gameObject.SetActive(false);
            return;
        }

        // Movement and the player's auto state are restored before the revival branch is chosen.
        IsMovable = true;
        InGameController.Inst.FindPlayer().playerControl.SetAutoBeforeDead();

        // Recomputes the same VIP allowance and item lookup as OpenPopupProcess, so a revival
        // count or inventory that changed since the popup opened is taken into account.
        int nRevivalCount = 0;
        VIPLevel vip = Config.instance.SelectedPlayCharacter.GetMyVIPLevel();
        InventorySlot check = Config.instance.SelectedPlayCharacter.InventoryList.Find(match => match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == 41001);
        if (vip != null)
        {
            nRevivalCount = vip.ResurrectionCount;
        }
        
        // The training popup, when present, is told about the revival before any request is sent.
        if (m_popTrainingCtrl != null)
        {
            m_popTrainingCtrl.RevivalFieldOfHonor();
        }

        // The countdown is stopped before the request so that a timeout cannot send the player out
        // while the revival is pending.
        if (nRevivalCount > Config.instance.SelectedPlayCharacter.GetRevivalCount())
        {
            StopCoroutine("StartDeadCountDown");
            m_trnfPanelDead.gameObject.SetActive(false);
            // The button is re-enabled after the panel is hidden, so it is usable the next time
            // the popup opens.
            InGameController.Inst.SendHeroInstantRevival();
            (m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).interactable = true;
        }
        else if (check != null)
        {
            StopCoroutine("StartDeadCountDown");
            m_trnfPanelDead.gameObject.SetActive(false);
            // The item branch sends the revival-stone request; this one does not touch the
            // button's interactable state.
            InGameController.Inst.SendRevivalStoneInstantRevival();
        }
        else if (Config.instance.SelectedPlayCharacter.Dia >= Config.instance.GameConfig.ResurrectionUnOwnDia)
        {
            StopCoroutine("StartDeadCountDown");
            m_trnfPanelDead.gameObject.SetActive(false);
            // Dia is compared with the same config cost shown in the popup text.
            InGameController.Inst.SendDiaInstantRevival();
        }
        else
        {
            // No request is sent here; the countdown keeps running and leaves the area at 0 unless
            // another option is taken.
            DisplayToastMessage(Config.instance.Dic["A02_TXT_062"]);
        }
    }

    /// <summary>
    /// Tournament revival: the cost check is already done by the popup's click handler, so this
    /// clears the tips, restores movement and sends the Trial or Final revival request depending on
    /// isTrial.
    /// </summary>
    public void GoToReviveInTournamentArena(bool isTrial)
    {
        m_DeadTipLowLevelEntry = null;
        m_DeadTipHighLevelEntry = null;

        // Same Town early exit as GoToRevive.
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Town)
        {
            m_trnfPanelDead.gameObject.SetActive(false);
            return;
        }

        IsMovable = true;
        InGameController.Inst.FindPlayer().playerControl.SetAutoBeforeDead();

        if (m_popTrainingCtrl != null)
        {
            m_popTrainingCtrl.RevivalFieldOfHonor();
        }

        // The countdown is stopped and the panel hidden before the request, so a timeout cannot
        // fire during the revival.
        StopCoroutine("StartDeadCountDownInTournamentArena");
        m_trnfPanelDead.gameObject.SetActive(false);
        if (isTrial)
        {
            TournamentArenaTrialController.Inst.SendTournamentArenaTrialRevival();
        }
        else
        {
            TournamentArenaFinalController.Inst.SendTournamentArenaFinalRevival();
        }
    }

    /// <summary>
    /// Loads the town scene for locations without their own exit request, after a short pause when
    /// the player left before the timer ran out.
    /// </summary>
    IEnumerator MoveScene()
    {
        // m_nDeadSec is 0 when reached from a timeout and above 0 when the player chose to leave
        // early, and only the early case gets the 1.2 s pause.
        if (m_nDeadSec > 0)
        {
            yield return new WaitForSeconds(1.2f);   
        }

        // When leaving the ActualTraining scene, remaining time is reduced by the seconds since
        // EnterTime; for example, RemainTime 600 with 120 s elapsed stores 480.
        if(SceneManager.GetActiveScene().name == Config.instance.ActualTraining.SceneName)
        {
            Config.instance.ActualTraining.SetRemainTime(Config.instance.ActualTraining.RemainTime - ((float)(Config.instance.GameConfig.GetCurrentServerTime() - Config.instance.ActualTraining.EnterTime).TotalSeconds));
        }

        // A missing continent or any TownRevivalContinentType other than 3 loads "Town"; type 3
        // loads "Region_08".
        var continent = Config.instance.ContinentList.Find(id => id.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId);
        if (continent == null || continent.TownRevivalContinentType != 3)
        {
            StartCoroutine("LoadScene", "Town");
        }
        else
        {
            StartCoroutine("LoadScene", "Region_08");
        }
        // The panel is hidden after the scene load coroutine has been started.
        m_trnfPanelDead.gameObject.SetActive(false);
    }

	/// <summary>
	/// Re-enables both popup buttons.
	/// </summary>
	public void ReActiveRevivalDeadPopupButton()
	{
		(m_trnfPanelDead.Find("ButtonHp").GetComponent<Button>()).interactable = true;
		(m_trnfPanelDead.Find("ButtonSafe").GetComponent<Button>()).interactable = true;
	}
    
	/// <summary>
	/// Sound is on by default: GetInt returns 1 when SfxSoundId is unset, and only a stored 0
	/// mutes. Nothing plays while IsSceneChanging is true.
	/// </summary>
	public void PlaySound(string sDv = "BTN")
	{
		//! 0 : off, 1 : on
        if (PlayerPrefs.GetInt("SfxSoundId", 1) == 0 || IsSceneChanging)
            return;
        // sDv names the GUI sound, such as "BTN" or "DEAD".
        SoundController.Instance.PlayGUISound(sDv);
	}

    /// <summary>
    /// Parameterless wrapper so the call can be bound where a method with no arguments is required.
    /// </summary>
    public void PlayButtonSound()
    {
        PlaySound("BTN");
    }

    /// <summary>
    /// Empties the HUD panel: children whose name is a key in m_gameUIObjectPool are returned to
    /// that pool under their name, and the others are destroyed.
    /// </summary>
    public void ClearAllHUDs()
    {
        for (int i = 0; i < m_trnfPanelHUD.childCount; i++)
        {
            if (m_gameUIObjectPool.ContainsKey(m_trnfPanelHUD.GetChild(i).name))
            {
                m_gameUIObjectPool.PushObject(m_trnfPanelHUD.GetChild(i).name, m_trnfPanelHUD.GetChild(i).gameObject);
            }
            else
            {
                // Unity's Destroy takes effect at the end of the frame, so destroying a child does
                // not shift the indices the loop uses.
                Destroy(m_trnfPanelHUD.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Must be run with StartCoroutine; the toast appears after a fixed 2 s wait.
    /// </summary>
    public IEnumerator DisplayToastMessageWithDelay(string sMsg)
    {
        yield return new WaitForSeconds(2);
        DisplayToastMessage(sMsg);
    }

    /// <summary>
    /// One-button modal: only button1 is set, and the action may be null.
    /// </summary>
    public void Alert(string message, string buttonText, UnityAction unityAction = null)
    {
        ModalPanelDetails details = new ModalPanelDetails() { question = message, };
        details.button1Details = new EventButtonDetails() { buttonTitle = buttonText, action = unityAction };
        ModalPanel.Instance().NewChoice(details);
    }

    /// <summary>
    /// Two-button modal; the second action defaults to null.
    /// </summary>
    public void Confirm(string message, string buttonText1, string buttonText2, UnityAction unityAction1, UnityAction unityAction2 = null)
    {
        ModalPanelDetails details = new ModalPanelDetails() { question = message, };
        details.button1Details = new EventButtonDetails() { buttonTitle = buttonText1, action = unityAction1 };
        details.button2Details = new EventButtonDetails() { buttonTitle = buttonText2, action = unityAction2 };
        ModalPanel.Instance().NewChoice(details);
    }

    /// <summary>
    /// All toast overloads end here, passing the type as an int to m_toastCtrl.
    /// </summary>
    public void DisplayToastMessage(string sMsg , int type = 0, ToastPosition position = ToastPosition.Center)
    {
        m_toastCtrl.DispatchToast(sMsg, type, position);
    }

    /// <summary>
    /// Clears pending toasts only at the given position, Center by default.
    /// </summary>
    public void ClearToastQueue(ToastPosition position = ToastPosition.Center)
    {
        m_toastCtrl.ClearToastQueue(position);
    }

    /// <summary>
    /// Converts the ToastType enum to its int value and forwards it to the int overload.
    /// </summary>
    public void DisplayToastMessage(string sMsg, ToastType type, ToastPosition position = ToastPosition.Center)
    {
        DisplayToastMessage(sMsg, (int) type, position);
    }

    /// <summary>
    /// Opens the get-way popup for a shortage item, attaching an optional close action; if
    /// m_popGetWayCtrl is still null after GetWayPopup, nothing more happens.
    /// </summary>
    public void OpenGetWayPopup(ShortageItem shortage, UnityAction action = null)
    {
        GetWayPopup(shortage);
        if (m_popGetWayCtrl == null)
        {
            return;
        }
        // A null action leaves the existing close action as it is.
        if (action != null)
        {
            m_popGetWayCtrl.SetCloseAction(action);
        }
        m_popGetWayCtrl.DisplayGetWay(shortage);
    }

     /// <summary>
     /// Variant that records the calling popup's transform on the controller and logs an "Abandon
     /// Shop" placement after displaying.
     /// </summary>
     public void OpenGetWayPopup(ShortageItem shortage, Transform trnfCallPopup)
    {
        GetWayPopup(shortage);
        if (m_popGetWayCtrl == null)
        {
            return;
        }
        m_popGetWayCtrl.SetCallPopup(trnfCallPopup);
        m_popGetWayCtrl.DisplayGetWay(shortage);
        // The placement is recorded only when the controller exists, since the null check above
        // returns first.
        Config.instance.CreatePlacement("Abandon Shop");
    }
}
