/*
 * Runs the in-game quest panel. It writes the main quest's title and guide into ImageQuest1 and
 * keeps the sub-quest pages (ImageQuest0/3 for daily, 1/4 for suppression, 2/5 for assignments) in
 * a circular swipe list. Button handlers either start auto-quest coroutines on the player or jump
 * to content, and the main quest completion round trip is handled here too. UpdateSubQuest sets
 * the Can* flags that DoQuest2 and DoQuest3 check, so it must run first. selectedEntryList, filled
 * by AssignListadd, is scanned through GetCountAssign by both DoQuest4 and UpdateAssignSet. A
 * session-time popup lives in m_trTimePopup, and its coroutine runs until ClosePopupTime clears
 * that field.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using RTLService;

public partial class GameUI : MonoBehaviour
{
    /// <summary>
    /// Fills the main quest title and guide text. With no main quest, the title is blanked and a
    /// fallback dictionary text is shown. Otherwise the guide depends on the quest type: progress
    /// text while the objective is unmet, then CompleteGuide plus the completion message and NPC
    /// marker once it is met. The completion message is shown on every call made while the quest is
    /// in that state.
    /// </summary>
    public void SetQuest1()
    {
        if (Config.instance.SelectedPlayCharacter.MainQuest == null)
        {
            m_trnfPanelQuest.Find("ImageQuest1/Title").GetComponent<Text>().text = string.Empty;
            m_trnfPanelQuest.Find("ImageQuest1/Text").GetComponent<Text>().text = Config.instance.Dic["A08_TXT_006"];
        }
        else
        {
            MainQuest mainQuest = Config.instance.SelectedPlayCharacter.MainQuest;
            // The title format gets the quest id as {0} and the name as {1}.
            m_trnfPanelQuest.Find("ImageQuest1/Title").GetComponent<Text>().text = String.Format(Config.instance.Dic["A02_TXT_003"], mainQuest.MainQuestId, mainQuest.Name);

            // Quest types not listed below leave the guide text as it was.
            switch (mainQuest.Type)
            {
                case QuestType.Talk:
                    m_trnfPanelQuest.Find("ImageQuest1/Text").GetComponent<Text>().text = mainQuest.CompleteGuide;
                    // The delegate may have no subscribers, hence the null check. It gets the
                    // completing NPC's id with true; SendCompleteMainQuest later sends false for
                    // the same NPC.
                    if (UpdateQuestNpc != null)
                        UpdateQuestNpc(mainQuest.CompleteNpcId, true);
                    break;

                case QuestType.Kill:
                    // Kill progress: with 3 of 5 killed, TargetGuide is formatted with 3 and 5. At
                    // 5 of 5, or above, the quest counts as complete.
                    if (mainQuest.MonsterKilledCount < mainQuest.MonsterCount)
                    {
                        m_trnfPanelQuest.Find("ImageQuest1/Text").GetComponent<Text>().text = String.Format(mainQuest.TargetGuide, mainQuest.MonsterKilledCount, mainQuest.MonsterCount);
                    }
                    else
                    {
                        ShowQuestCompeleteMessage();
                        m_trnfPanelQuest.Find("ImageQuest1/Text").GetComponent<Text>().text = mainQuest.CompleteGuide;
                        if (UpdateQuestNpc != null)
                            UpdateQuestNpc(mainQuest.CompleteNpcId, true);
                    }
                    break;

                case QuestType.Collect:
                    // Works like the Kill case, but uses the held item count against the required
                    // item count.
                    if (mainQuest.HoldItemCount < mainQuest.ItemCount)
                    {
                        m_trnfPanelQuest.Find("ImageQuest1/Text").GetComponent<Text>().text = String.Format(mainQuest.TargetGuide, mainQuest.HoldItemCount, mainQuest.ItemCount);
                    }
                    else
                    {
                        ShowQuestCompeleteMessage();
                        m_trnfPanelQuest.Find("ImageQuest1/Text").GetComponent<Text>().text = mainQuest.CompleteGuide;
                        if (UpdateQuestNpc != null)
                            UpdateQuestNpc(mainQuest.CompleteNpcId, true);
                    }
                    break;

                // These three types have no counter. They rely on the ObjectiveCompleted flag,
                // which is set elsewhere, for example by SetMainQuestComplete for WalkOrFlight.
                case QuestType.WalkOrFlight:
                case QuestType.Dialogue:
                case QuestType.KillAnyMonster:
                    if (mainQuest.ObjectiveCompleted)
                    {
                        ShowQuestCompeleteMessage();
                        m_trnfPanelQuest.Find("ImageQuest1/Text").GetComponent<Text>().text = mainQuest.CompleteGuide;
                        if (UpdateQuestNpc != null)
                            UpdateQuestNpc(mainQuest.CompleteNpcId, true);
                    }
                    else
                    {
                        m_trnfPanelQuest.Find("ImageQuest1/Text").GetComponent<Text>().text = mainQuest.TargetGuide;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// These flags start false, so DoQuest2 and DoQuest3 return at once until UpdateSubQuest has
    /// stored true for them.
    /// </summary>
    bool CanDailyQuest { get; set;}
    bool CanSupressionQuest { get; set; }
    bool CanEtc { get; set; }

    /// <summary>
    /// Stores which sub-quest pages are available, then builds and refreshes each one. Every page
    /// is instantiated before it is updated because the update methods look up children of the
    /// pages just created. The etc pages depend on menu 13, the same check that UpdateAssignSet
    /// makes.
    /// </summary>
    void UpdateSubQuest(bool canDaily, bool canSupress)
    {
        this.CanDailyQuest = canDaily;
        this.CanSupressionQuest = canSupress;
        this.CanEtc = IsMenuActivated(13);

        if (CanEtc)
        {
            this.InstantiateEtc();
            this.UpdateAssignSet();
        }

        if (canDaily)
        {
            this.InstantiateDailyQuestPanel();
            this.UpdateDailyQuest();
        }

        if (canSupress)
        {
            this.InstantiateSupressionQuestPanel();
            this.UpdateSupressionQuest();
        }
    }

    /// <summary>
    /// Main quest button. The guards run in order: flying-lift toast, no quest (movement
    /// re-enabled), a special case that opens the character popup when quest 79 is reached at total
    /// level 100, and the level requirement (opens the assignment popup). Only after all of these
    /// does it start auto-questing on the player.
    /// </summary>
    public void DoQuest1()
    {
        if (InGameController.Inst.FindPlayer().IsInFlyingLiftSequence)
        {
            this.DisplayToastMessage(Config.instance.Dic["A02_TXT_120"], 0, ToastPosition.Center);
            return;
        }

        Character mychar = Config.instance.SelectedPlayCharacter;

        if (mychar.MainQuest == null)
        {
            this.IsMovable = true;
            return;
        }

        if (mychar.MainQuestId == 79 && mychar.TotalLevel == 100)
        {
            this.OpenCharacterPopup(4);
            return;
        }

        if (mychar.TotalLevel < mychar.MainQuest.RequiredHeroLevel)
        {
            Debug.Log("HeroLevel < RequiredHeroLevel");
            this.OpenAssignmentPopup();
            this.IsMovable = true;
            return;
        }

        // A PlayerControl must exist in the scene, but the coroutine is started on the one found
        // through the object named "Player".
        if (FindObjectOfType<PlayerControl>() != null)
        {
            // An unfinished KillAnyMonster quest gets a toast instead of auto-questing.
            if (Config.instance.SelectedPlayCharacter.MainQuest.Type == QuestType.KillAnyMonster && Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted == false)
            {
                this.DisplayToastMessage(Config.instance.Dic["A08_TXT_050"], 0, ToastPosition.Center);
            }
            else
            {
                PlayerControl playerCtrl = GameObject.Find("Player").GetComponent<PlayerControl>();
                if (playerCtrl != null)
                {
                    this.IsMovable = true;
                    // The coroutine is started by string name, so only StopCoroutine with that
                    // same name can stop it.
                    playerCtrl.StartCoroutine("StartAutoQuest");
                }
            }
        }
    }

    /// <summary>
    /// Daily quest button. It does nothing without the flag from UpdateSubQuest or without a
    /// current round. Then, depending on the page label and the kill progress, it goes to the daily
    /// quest giver or starts auto-hunting.
    /// </summary>
    public void DoQuest2()
    {
        if (CanDailyQuest == false)
            return;

        if (InGameController.Inst.FindPlayer().IsInFlyingLiftSequence)
        {
            this.DisplayToastMessage(Config.instance.Dic["A02_TXT_120"], 0, ToastPosition.Center);
            return;
        }

        if (Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound != null)
        {
            // When the ImageQuest0 label equals dictionary entry A02_TXT_118, the daily quest is
            // started. The current server date is saved per character account under the "DQDT:"
            // key, then the page is refreshed.
            if (m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest0/Text").GetComponent<Text>().text == Config.instance.Dic["A02_TXT_118"])
            {
                GoToDailyQuest();

                DateTime now = Config.instance.GameConfig.GetCurrentServerTime();
                // ToShortDateString uses the current culture's short date format, so the stored
                // string follows the device locale.
                PlayerPrefs.SetString("DQDT:" + Config.instance.SelectedPlayCharacter.CharacterAccountId, now.ToShortDateString());

                this.UpdateDailyQuest();
            }
            else if(Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.MonsterCount <= Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.MonsterKillCount)
            {
                GoToDailyQuest();
            }
            else
            {
                PlayerControl playerCtrl = GameObject.Find("Player").GetComponent<PlayerControl>();
                if(playerCtrl != null)
                {
                    // The string overload passes IsTeleport as the coroutine's single argument.
                    // The flag is cleared right after, so a teleport request applies to one start
                    // only.
                    playerCtrl.StartCoroutine("StartAutoDailyQuest", this.IsTeleport);
                    IsTeleport = false;
                }
            }
        }
    }

    /// <summary>
    /// One-shot request read and reset by DoQuest2 and DoQuest3 whenever they start an auto-hunt
    /// coroutine.
    /// </summary>
    public bool IsTeleport { get; set; }

    /// <summary>
    /// Suppression quest button. It follows the same flow as DoQuest2 but without the label check:
    /// go to the quest giver when the kills are done, otherwise auto-hunt.
    /// </summary>
    public void DoQuest3()
    {
        if (CanSupressionQuest == false )
            return;

        if (InGameController.Inst.FindPlayer().IsInFlyingLiftSequence)
        {
            this.DisplayToastMessage(Config.instance.Dic["A02_TXT_120"], 0, ToastPosition.Center);
            return;
        }

        if (Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound != null)
        {
            if (Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound.MonsterCount <= Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound.MonsterKillCount)
            {
                GoToSupressQuest();
            }
            else
            {
                PlayerControl playerCtrl = GameObject.Find("Player").GetComponent<PlayerControl>();
                if(playerCtrl != null)
                {
                    playerCtrl.StartCoroutine("StartAutoSuppressionQuest", this.IsTeleport);
                    IsTeleport = false;
                }
            }
        }
    }

    /// <summary>
    /// Assignment button. It finds the first selectedEntryList entry with remaining count above
    /// zero and goes to the content mapped to that entry's index. Because GetCountAssign writes the
    /// etc page text on each call, the page ends up showing the entry that was found.
    /// </summary>
    public void DoQuest4()
    {
        if (!IsMenuActivated(9))
            return;

        // -1 stays when no entry has a remaining count, so the switch falls to default and nothing
        // happens.
        int index = -1;

        if (InGameController.Inst.FindPlayer().IsInFlyingLiftSequence)
        {
            this.DisplayToastMessage(Config.instance.Dic["A02_TXT_120"], 0, ToastPosition.Center);
            return;
        }

        for (int i=0; i<selectedEntryList.Count; i++)
        {
            if (GetCountAssign(selectedEntryList[i]) > 0)
            {                
                index = i;
                break;
            }
        }
        
        // Cases match positions in AssignListadd. For example, if "moco" has 0 left and "anku" has
        // 2, index is 1 and GoToSpecificTraining runs. Index 15 ("tournamentarena") has no case
        // and does nothing.
        switch (index)
        {
            case 0:     GoToDailyDungeon();     break;
            case 1:     GoToSpecificTraining(); break;
            case 2:     GoToSpecificTraining(); break;
            case 3:     GoToActualTraining();   break;
            case 4:     GoToSpecificTraining(); break;
            case 5:     GoToBattleField();      break;
            case 6:     GoToBattleField();      break;
            case 7:     GoToFieldOfHonor();     break;
            case 8:     GoToSpecificTraining(); break;
            case 9:     GoToGouthanMine();      break;
            case 10:    GotoPartyDungeon();     break;
            case 11:    GoToDailyDungeon();     break;
            case 12:    GotoInfiniteTop();      break;
            case 13:    GotoPartyDungeon();     break;
            case 14:    GotoPartyDungeon();     break;
            default:
                break;
        }
    }

    /// <summary>
    /// Ensures the scroll is visible and, the first time, builds the two assignment pages from the
    /// "ImageQuest2" prefab in the "gui_game" bundle. Both copies get the names the rest of this
    /// class looks up and are wired to DoQuest4.
    /// </summary>
    public void InstantiateEtc()
    {
        if (!m_trnfPanelQuest.Find("ImageQuestScroll").gameObject.activeSelf)
            m_trnfPanelQuest.Find("ImageQuestScroll").gameObject.SetActive(true);

        // ImageQuest2 acts as the marker, so the pair is created only once.
        if (m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest2") == null)
        {
            Transform trnfList          = m_trnfPanelQuest.Find("ImageQuestScroll/List");
            GameObject goImageQuest2    = Config.instance.LoadBundleAsset<GameObject>("gui_game", "ImageQuest2");

            RectTransform rectImageQuest2       = (Instantiate(goImageQuest2) as GameObject).GetComponent<RectTransform>();
            rectImageQuest2.name                = "ImageQuest2";
            // SetParent keeps the world position by default, so the local position, scale and
            // rotation are reset afterward to sit the page at the list origin.
            rectImageQuest2.SetParent(trnfList);
            rectImageQuest2.anchoredPosition3D  = new Vector3(0f, 0f, 0f);
            rectImageQuest2.localScale          = new Vector3(1f, 1f, 1f);
            rectImageQuest2.localEulerAngles    = new Vector3(0f, 0f, 0f);

            rectImageQuest2.GetComponent<Button>().onClick.RemoveAllListeners();
            rectImageQuest2.GetComponent<Button>().onClick.AddListener(DoQuest4);

            // The second copy, named ImageQuest5, pairs with ImageQuest2 in the circular scroll.
            // All page-name checks in this class treat the two alike.
            RectTransform rectImageQuest5       = (Instantiate(goImageQuest2) as GameObject).GetComponent<RectTransform>();
            rectImageQuest5.name                = "ImageQuest5";
            rectImageQuest5.SetParent(trnfList);
            rectImageQuest5.anchoredPosition3D  = new Vector3(0f, 0f, 0f);
            rectImageQuest5.localScale          = new Vector3(1f, 1f, 1f);
            rectImageQuest5.localEulerAngles    = new Vector3(0f, 0f, 0f);

            rectImageQuest5.GetComponent<Button>().onClick.RemoveAllListeners();
            rectImageQuest5.GetComponent<Button>().onClick.AddListener(DoQuest4);
        }

        // With more than two pages, the toggle is shown and the swipe controller enabled. The
        // activeSelf check means this happens once.
        if (m_trnfPanelQuest.Find("ImageQuestScroll/List").childCount > 2 && !m_trnfPanelQuest.Find("Toggle").gameObject.activeSelf)
        {
            m_trnfPanelQuest.Find("Toggle").gameObject.SetActive(true);
            m_subQuestSwipeCtrl.enabled = true;
        }
    }

    /// <summary>
    /// Moves ImageQuest0 through ImageQuest5 to the end in numeric order, skipping any that are
    /// missing. The list ends as 0..5, with any other children ahead of them, and the swipe
    /// controller is then reinitialised to match.
    /// </summary>
    public void SortQuestPanel()
    {
        Transform trnfList = m_trnfPanelQuest.Find("ImageQuestScroll/List");

        for(int i = 0; i < 6; i++)
        {
            Transform trnfImage = trnfList.Find("ImageQuest" + i);
            if (trnfImage == null)
            {
                continue;
            }
            trnfImage.SetAsLastSibling();
        }

        m_subQuestSwipeCtrl.Init();
    }

    /// <summary>
    /// Rotates the sorted list so that a page with active content leads. Each pass looks at the
    /// first child. It stops there if that child is a daily page with a current round, a
    /// suppression page with a current round, or an etc page after the first two passes. Otherwise
    /// the child is moved to the end.
    /// </summary>
    public void SetQuestPanel()
    {
        SortQuestPanel();

        Transform trnfList = m_trnfPanelQuest.Find("ImageQuestScroll/List");
        // The pass limit is half the child count plus one: with six pages, at most four rotations.
        for(int i = 0; i < trnfList.childCount / 2 + 1; i++)
        {
            Transform trnfChild = trnfList.GetChild(0);
            if (trnfChild.name.Contains("ImageQuest0") || trnfChild.name.Contains("ImageQuest3"))
            {
                if(Config.instance.SelectedPlayCharacter.DailyQuest != null && Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound != null)
                {
                    break;
                }
            }
            else if (trnfChild.name.Contains("ImageQuest1") || trnfChild.name.Contains("ImageQuest4"))
            {
                if (Config.instance.SelectedPlayCharacter.SuppressionQuest != null && Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound != null)
                {
                    break;
                }
            }
            else if ((trnfChild.name.Contains("ImageQuest2") || trnfChild.name.Contains("ImageQuest5")) && i > 1)
            {
                break;
            }

            // Example: with no daily round and an active suppression round, pass 0 moves
            // ImageQuest0 to the end and pass 1 stops on ImageQuest1, leaving 1,2,3,4,5,0.
            trnfChild.SetAsLastSibling();            
        }

        // The last child is then moved to the front, so the page the loop stopped on becomes the
        // second child. In the example this restores 0,1,2,3,4,5.
        trnfList.GetChild(trnfList.childCount - 1).SetAsFirstSibling();
        m_subQuestSwipeCtrl.Init();
    }

    /// <summary>
    /// Refreshes the assignment pages. It returns early as soon as one entry has a remaining count,
    /// leaving that entry's text from GetCountAssign. When none do, it shows Q-LOG_DESC_0001 and,
    /// unless bPassQuestPanel is set, reorders the panel.
    /// </summary>
    public void UpdateAssignSet(bool bPassQuestPanel = false)
    {
        if (!IsMenuActivated(13))
            return;

        if(m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest2") == null)
        {
            InstantiateEtc();
        }

        for (int i = 0; i < selectedEntryList.Count; i++)
        {
            if (GetCountAssign(selectedEntryList[i]) > 0)
            {
                return;
            }
        }

        // This overwrite is needed because the loop above left the last entry's text, possibly
        // empty, on both pages.
        m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest2/Text").GetComponent<Text>().text = Config.instance.Dic["Q-LOG_DESC_0001"];
        m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest5/Text").GetComponent<Text>().text = Config.instance.Dic["Q-LOG_DESC_0001"];

        if(!bPassQuestPanel)
            SetQuestPanel();
    }

    /// <summary>
    /// The order is significant: DoQuest4 maps these positions (0 to 15) to destinations. Entries
    /// are appended without clearing, so a second call would repeat all 16.
    /// </summary>
    private void AssignListadd()
    {
        selectedEntryList.Add("moco");
        selectedEntryList.Add("anku");
        selectedEntryList.Add("sanche");
        selectedEntryList.Add("coral");
        selectedEntryList.Add("arena");
        selectedEntryList.Add("teamfight");
        selectedEntryList.Add("guildfight");
        selectedEntryList.Add("fight");
        selectedEntryList.Add("colo");
        selectedEntryList.Add("cloud");
        selectedEntryList.Add("eren");
        selectedEntryList.Add("seint");
        selectedEntryList.Add("infinite");
        selectedEntryList.Add("atown");
        selectedEntryList.Add("secret");
        selectedEntryList.Add("tournamentarena");
    }

    /// <summary>
    /// Returns how many uses remain for an assignment, clamped at zero. As a side effect it writes
    /// that assignment's progress text into both etc pages. If the menu is inactive or the name is
    /// unknown, the result is 0 and the text becomes empty.
    /// </summary>
    public int GetCountAssign(string assignment)
    {
        int nVipExtraCount = 0;
        int nValue = 0;

        string strContent = string.Empty;

        // The VIP bonus fetched here is used only for the "anku" display text. The "anku" value
        // uses its own bonus, read only when VIPLevel is above zero.
        VIPLevel mVipLevel = Config.instance.SelectedPlayCharacter.GetMyVIPLevel();
        if (mVipLevel != null)
            nVipExtraCount = mVipLevel.AdditionalTombEnterCount;

        switch(assignment)
        {
            case "moco":
                if (IsMenuActivated(24))
                {
                    // Only the first entry of ExpDungeonList is counted. The same applies to
                    // GoldDungeonList for "seint".
                    nValue      = Config.instance.ExpDungeonList[0].EnterCount - Config.instance.ExpDungeonList[0].PlayCount;
                    strContent  = string.Format(Config.instance.Dic["Q-LOG_DESC_0002"], Config.instance.ExpDungeonList[0].PlayCount, Config.instance.ExpDungeonList[0].EnterCount);
                }
                else
                    nValue = 0;
                break;

            case "anku":
                if (IsMenuActivated(13)) 
                {
                    int nExtraCount = 0;
                    if(Config.instance.SelectedPlayCharacter.VIPLevel > 0)
                        nExtraCount = Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalTombEnterCount;

                    // Example: EnterCount 3 plus a VIP bonus of 1, minus PlayCount 2, gives 2
                    // remaining. The text shows 2 played out of 4.
                    nValue          = Config.instance.AnkouTomb.EnterCount + nExtraCount - Config.instance.AnkouTomb.PlayCount;
                    strContent      = string.Format(Config.instance.Dic["Q-LOG_DESC_0003"], Config.instance.AnkouTomb.PlayCount, Config.instance.AnkouTomb.EnterCount + nVipExtraCount);
                }
                else
                    nValue = 0;
                break;

            case "sanche":
                if (IsMenuActivated(14))
                {
                    int nExtraCount = 0;
                    if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
                        nExtraCount = Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalTradeShipEnterCount;

                    nValue      = Config.instance.TradeShip.EnterCount + nExtraCount - Config.instance.TradeShip.PlayCount;
                    strContent  = string.Format(Config.instance.Dic["Q-LOG_DESC_0004"], Config.instance.TradeShip.PlayCount, Config.instance.TradeShip.EnterCount + nExtraCount);
                }
                else
                    nValue = 0;
                break;

            case "seint":
                if (IsMenuActivated(25))
                {
                    nValue      = Config.instance.GoldDungeonList[0].EnterCount - Config.instance.GoldDungeonList[0].PlayCount;
                    strContent  = string.Format(Config.instance.Dic["Q-LOG_DESC_0013"], Config.instance.GoldDungeonList[0].PlayCount, Config.instance.GoldDungeonList[0].EnterCount);
                }
                else
                    nValue = 0;
                break;

            case "eren":
                if (IsMenuActivated(26))
                {
                    nValue      = Config.instance.CursedDock.EnterCount - Config.instance.CursedDock.PlayCount;
                    strContent  = string.Format(Config.instance.Dic["Q-LOG_DESC_0012"], Config.instance.CursedDock.PlayCount, Config.instance.CursedDock.EnterCount);
                }
                else
                    nValue = 0;
                break;

            case "colo":
                if (IsMenuActivated(20))
                {
                    nValue      = Config.instance.BossAnnihilation.MaxPlayCount - Config.instance.BossAnnihilation.PlayCount;
                    strContent  = string.Format(Config.instance.Dic["Q-LOG_DESC_0002"], Config.instance.BossAnnihilation.PlayCount, Config.instance.BossAnnihilation.MaxPlayCount);
                }
                else
                    nValue = 0;
                break;

            case "coral":
                if (IsMenuActivated(23))
                {
                    // "coral" returns whole minutes of RemainTime, not a play count: 150 seconds
                    // returns 2, and the text shows 2 and 30.
                    nValue      = (int)(Config.instance.ActualTraining.RemainTime / 60);
                    strContent  = string.Format(Config.instance.Dic["Q-LOG_DESC_0005"], nValue, (int)(Config.instance.ActualTraining.RemainTime % 60));
                }
                else
                    nValue = 0;
                break;

            case "arena":
                if (IsMenuActivated(21))
                {
                    nValue      = Config.instance.Arena.MaxPlayCount - Config.instance.Arena.PlayCount;
                    strContent  = string.Format(Config.instance.Dic["Q-LOG_DESC_0006"], Config.instance.Arena.PlayCount, Config.instance.Arena.MaxPlayCount);
                }
                else
                    nValue = 0;
                break;

            case "tournamentarena":
                if (IsMenuActivated(53))
                {
                    nValue=Config.instance.TournamentArenaTrial.MaxPlayCount-Config.instance.TournamentArenaTrial.PlayCount;
                    strContent=string.Format(Config.instance.Dic["Q-LOG_DESC_0017"],Config.instance.TournamentArenaTrial.PlayCount,Config.instance.TournamentArenaTrial.MaxPlayCount);
                }
                else
                    nValue=0;
                break;
                
            case "secret":
                if (IsMenuActivated(45))
                {
                    nValue      = Config.instance.SecretChamber.EnterCount - Config.instance.SecretChamber.PlayCount;
                    strContent  = string.Format(Config.instance.Dic["Q-LOG_DESC_0016"], Config.instance.SecretChamber.PlayCount, Config.instance.SecretChamber.EnterCount);
                }
                else
                    nValue = 0;
                break;

            case "atown":
                if (IsMenuActivated(44))
                {
                    nValue      = Config.instance.FallenCity.EnterCount - Config.instance.FallenCity.PlayCount;
                    strContent  = string.Format(Config.instance.Dic["Q-LOG_DESC_0015"], Config.instance.FallenCity.PlayCount, Config.instance.FallenCity.EnterCount);
                }
                else
                    nValue = 0;
                break;

            case "fight":
                if (IsMenuActivated(8))
                {
                    nValue      = Config.instance.FOH.FreeChallengeCount - Config.instance.FOH.FreePlayCount;
                    strContent  = string.Format(Config.instance.Dic["Q-LOG_DESC_0009"], Config.instance.FOH.FreePlayCount, Config.instance.FOH.FreeChallengeCount);
                }
                else
                    nValue = 0;
                break;

            case "cloud":
                if (IsMenuActivated(22))
                {
                    // "cloud" returns the mining count itself and displays it against a fixed 30.
                    nValue      = Config.instance.GameConfig.GouthanMineMiningCount;
                    strContent  = string.Format(Config.instance.Dic["Q-LOG_DESC_0015"], nValue, 30);
                }
                else
                    nValue = 0;
                break;

            case "teamfight":
                {
                    TeamBattlefield mfield = Config.instance.TeamBattlefield;
                    if (IsMenuActivated(21))
                    {
                        // The team and guild battlefields count as 1 remaining while entry is
                        // admitted, otherwise 0. The text shows the play count out of 1.
                        if (mfield.IsEnterAdmitted)
                            nValue = 1;
                        else
                            nValue = 0;

                        strContent = string.Format(Config.instance.Dic["Q-LOG_DESC_0007"], mfield.PlayCount, 1);
                    }
                    else
                        nValue = 0;
                }
                break;

            case "guildfight":
                {
                    GuildBattlefield mfield = Config.instance.GuildBattlefield;
                    if (IsMenuActivated(21))
                    {
                        if (mfield.IsEnterAdmitted)
                            nValue = 1;
                        else
                            nValue = 0;

                        strContent = string.Format(Config.instance.Dic["Q-LOG_DESC_0007"], mfield.PlayCount, 1);
                    }
                    else
                        nValue = 0;
                }
                break;

            case "infinite":
                    if (IsMenuActivated(29))
                    {
                        // "infinite" returns the sweep count directly.
                        nValue = Config.instance.SelectedPlayCharacter.AbyssTowerSweepCount;
                        strContent = string.Format(Config.instance.Dic["Q-LOG_DESC_0015"], nValue, 1);
                    }
                    else
                        nValue = 0;
                    break;

            default:
                break;
        }

        m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest2/Text").GetComponent<Text>().text = strContent;
        m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest5/Text").GetComponent<Text>().text = strContent;

        // A play count above the allowance, for example 4 played of 3, would give -1 and is
        // reported as 0.
        if (nValue < 0)
            nValue = 0;

        return nValue;
    }

    /// <summary>
    /// Both toggle states advance the circular scroll by one page, so every toggle change moves to
    /// the next page.
    /// </summary>
    public void OnValueChangedQuest()
    {
        if (m_trnfPanelQuest.Find("Toggle").GetComponent<Toggle>().isOn)
        {
            m_trnfPanelQuest.Find("ImageQuestScroll").GetComponent<SlowSwipeCircularScroll>().ToNextPage(true);
        }
        else
        {
            m_trnfPanelQuest.Find("ImageQuestScroll").GetComponent<SlowSwipeCircularScroll>().ToNextPage(true);
        }
    }

    /// <summary>
    /// Shows the border on daily or suppression pages when the character's matching auto-quest
    /// setting is true, and hides it on assignment pages. Pages with other names leave the border
    /// as it is.
    /// </summary>
    public void OnPageChangedQuest(Transform currentPage)
    {
        bool autoQuestBaseSetting = true; // default true

        if (currentPage.name.Contains("ImageQuest0") || currentPage.name.Contains("ImageQuest3"))
        {
            this.SetVisibleSubQuestBorder(Config.instance.SelectedPlayCharacter.AutoDailyQuest == autoQuestBaseSetting);
        }
        else if (currentPage.name.Contains("ImageQuest1") || currentPage.name.Contains("ImageQuest4"))
        {
            this.SetVisibleSubQuestBorder(Config.instance.SelectedPlayCharacter.AutoSuppressionQuest == autoQuestBaseSetting);
        }
        else if (currentPage.name.Contains("ImageQuest2") || currentPage.name.Contains("ImageQuest5"))
        {
            this.SetVisibleSubQuestBorder(false);
        }
    }

    public void OnQuestComplete()
    {
        SendCompleteMainQuest();
    }

    /// <summary>
    /// Clears the NPC marker set by SetQuest1, sets m_bQuest, and asks the controller to complete
    /// the main quest. MainQuest must be non-null whenever the delegate has subscribers.
    /// </summary>
    public void SendCompleteMainQuest()
    {
        if (UpdateQuestNpc != null)
            UpdateQuestNpc(Config.instance.SelectedPlayCharacter.MainQuest.CompleteNpcId, false);

        this.m_bQuest = true;
        _controller.SendCompleteMainQuest();
    }

    /// <summary>
    /// Handles main quest completion. Pending gear rewards open the gear popup first. Otherwise
    /// pending marbles open the marble popup. Only with neither does it resubscribe to quest
    /// updates, schedule menu activation, show the new quest, and clear m_bQuest. The gacha notice
    /// coroutine and the assignment displays are refreshed in every case.
    /// </summary>
    public void UpdateCompleteMainQuest()
    {
        Debug.Log("UpdateCompleteMainQuest : " + _controller.GearInventorySlotList.Count);
        m_trnfPanelQuest.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_002"];

        if (_controller.GearInventorySlotList.Count > 0)
        {
            // With auto questing enabled, movement stays off while the reward popup is open.
            if(Config.instance.GameConfig.AutoQuestBaseSetting)
                this.IsMovable = false;

            this.OpenGearPopup();
        }
        else if (MarbleInventorySlotList.Count > 0)
        {
            if (Config.instance.GameConfig.AutoQuestBaseSetting)
                this.IsMovable = false;

            this.OpenMarblePopup();
        }
        else
        {
            if (Config.instance.SelectedPlayCharacter.MainQuest != null)
            {
                Config.instance.SelectedPlayCharacter.MainQuest.UpdateMainQuest += new MainQuest.UpdateMainQuestDelegate(OnUpdateMainQuest);
            }

            // Invoke calls by name and passes no arguments, which is why the parameterless
            // overload exists.
            this.Invoke("UpdateMenuActivationByQuest", 1f);
            this.ShowNewQuestMessage();
            this.SetQuest1();
            this.m_bQuest = false;
        }

        // Stopped before restarting by name, so only one NoticeFreeGacha coroutine runs.
        this.StopCoroutine("NoticeFreeGacha");
        this.StartCoroutine("NoticeFreeGacha");

        UpdateAssignmentButton();
        UpdateAssignSet();
    }

    /// <summary>
    /// Marks a WalkOrFlight main quest complete when nDv matches its target continent id, then
    /// refreshes the quest text. Any other quest type or id is ignored.
    /// </summary>
    public void SetMainQuestComplete(int nDv)
    {
        if (Config.instance.SelectedPlayCharacter.MainQuest == null)
            return;

        if (Config.instance.SelectedPlayCharacter.MainQuest.Type == QuestType.WalkOrFlight && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == nDv)
        {
            Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted = true;
            SetQuest1();
        }
    }

    /// <summary>
    /// Runs activation with the effect, then shows the exchange button once menu 7 is active and
    /// the button is still hidden.
    /// </summary>
    public void UpdateMenuActivationByQuest()
    {
        this.UpdateMenuActivationByQuest(true);

        if (IsMenuActivated(7) && m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuExchange").gameObject.activeSelf == false)
        {
            m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuExchange").gameObject.SetActive(true);
        }
    }

    public void UpdateMenuActivationByQuest(bool playActivationEffect)
    {
        m_menuActivationCtrl.UpdateMenuActivationByQuest(playActivationEffect);
    }

    public void UpdateChapterOpen()
    {
        m_chapterOpenCtrl.UpdateChapterOpen();
    }

    /// <summary>
    /// Builds the session info popup under the canvas: title, server name, login time, and a
    /// play-time row kept current by UpdateTimePopup. A NullReferenceException during setup is only
    /// logged. If that happens before the coroutine starts, the popup stays partly filled and
    /// static.
    /// </summary>
    void OpenPopupTime()
    {
        m_trTimePopup = (Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_game", "PanelPopupTime")) as GameObject).transform;

        try
        {
            RectTransform back = m_trTimePopup.GetComponent<RectTransform>();

            back.SetParent(m_trnfCanvas);
            back.name = "PanelPopupTime";

            back.anchoredPosition3D = new Vector3(0f, 0f, 0f);
            back.localScale = new Vector3(1f, 1f, 1f);
            back.localEulerAngles = new Vector3(0f, 0f, 0f);

            Transform trnfBackground = m_trTimePopup.Find("Background");
            trnfBackground.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A39_NAME_001"];

            Button buttonClose = trnfBackground.Find("ButtonClose").GetComponent<Button>();
            buttonClose.onClick.RemoveAllListeners();
            buttonClose.onClick.AddListener(ClosePopupTime);

            Transform trnfList = trnfBackground.Find("ImageBg/List");

            trnfList.Find("ImageServer/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A39_TXT_001"];
            // The server name is passed through RTL.Convert with English number formatting before
            // display.
            trnfList.Find("ImageServer/TextContent").GetComponent<Text>().text = RTL.Convert(Config.instance.SelectedServerName, RTL.NumberFormat.English, false);

            trnfList.Find("ImageTime/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A39_TXT_002"];
            // Month, day, hour, minute and second are zero-padded to two digits (March becomes
            // "03"). The year is passed unpadded.
            trnfList.Find("ImageTime/TextContent").GetComponent<Text>().text = string.Format(Config.instance.Dic["A39_TXT_003"],
                Config.instance.LoginTime.Year, Config.instance.LoginTime.Month.ToString("D2"), Config.instance.LoginTime.Day.ToString("D2"), Config.instance.LoginTime.Hour.ToString("D2"),
                Config.instance.LoginTime.Minute.ToString("D2"), Config.instance.LoginTime.Second.ToString("D2"));

            trnfList.Find("ImagePlayTime/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A39_TXT_004"];
            StartCoroutine(UpdateTimePopup());
        }
        catch (NullReferenceException e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Clearing the field after Destroy is what ends the UpdateTimePopup loop on its next frame.
    /// </summary>
    void ClosePopupTime()
    {
        Destroy(m_trTimePopup.gameObject);
        m_trTimePopup = null;
    }

    /// <summary>
    /// Updates the play time every frame while the popup exists. Elapsed time is measured from
    /// Config.instance.StartTime in real seconds, so it includes time spent paused.
    /// </summary>
    IEnumerator UpdateTimePopup()
    {
        Transform trnfTextPlayTime = m_trTimePopup.Find("Background/ImageBg/List/ImagePlayTime/TextContent");
        Text textPlayTime = trnfTextPlayTime.GetComponent<Text>();

        while (m_trTimePopup != null)
        {
            int nPlayTime = (int)(Time.realtimeSinceStartup - Config.instance.StartTime);

            // Example: 3725 seconds gives 1 hour, a remainder of 125, then 2 minutes and 5
            // seconds, shown as "01", "02", "05". D2 is a minimum width, so 100 hours or more
            // prints three digits.
            int nHour = nPlayTime / 3600;
            nPlayTime = nPlayTime % 3600;
            int nMin = nPlayTime / 60;
            int nSec = nPlayTime % 60;

            textPlayTime.text = string.Format(Config.instance.Dic["A39_TXT_005"], nHour.ToString("D2"), nMin.ToString("D2"), nSec.ToString("D2"));
            yield return null;
        }
    }
}
