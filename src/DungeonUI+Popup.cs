/*
 * Builds and drives the in-dungeon popups: a confirm alert, a gold-or-diamond buff purchase, and
 * result panels for arena, team, job and guild battlefields and for tournament trials and finals.
 * Each popup is instantiated from a cached prefab through GetInDungeonObject and stretched into
 * this object or its PanelResult child. The alert, buff and arena popups are created once,
 * flagged, and reopened by rewiring their button listeners, while the battlefield and tournament
 * panels are instantiated again on every open. Result panels start PopupTimer, which counts down
 * on screen and then sends the exit or next-entry request for the battlefield type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class DungeonUI : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Only popups that already exist are closed, because the close methods dereference the stored
    /// transforms, which stay null until the first open.
    /// </summary>
    public void CloseAllPopup()
    {
        if (m_bCreateAlertPopup)
        {
            CloseAlertPopup();
        }
        if (m_bCreateBuffPopup)
        {
            CloseBuffPopup();
        }
    }

    /// <summary>
    /// Set on first open so the alert prefab is instantiated and labelled only once;
    /// m_trnfAlertPopup is null until then.
    /// </summary>
    private bool m_bCreateAlertPopup;
    private Transform m_trnfAlertPopup;

    private void CreateAlertPopup()
    {
        // The cached prefab is copied, so the cache keeps an untouched template. The name is reset
        // because Instantiate appends a clone suffix, and zeroed offsets make the popup's edges
        // sit exactly on its anchors.
        m_trnfAlertPopup = Instantiate(GetInDungeonObject("PopupAlert")).transform;
        RectTransform rtrnfAlertPopup = m_trnfAlertPopup.GetComponent<RectTransform>();
        rtrnfAlertPopup.name = "PopupAlert";
        rtrnfAlertPopup.SetParent(transform);
        rtrnfAlertPopup.anchoredPosition3D = Vector3.zero;
        rtrnfAlertPopup.localScale = Vector3.one;
        rtrnfAlertPopup.offsetMin = Vector2.zero;
        rtrnfAlertPopup.offsetMax = Vector2.zero;
    }

    /// <summary>
    /// Writes the fixed labels from the localization dictionary; it runs once, right after
    /// CreateAlertPopup, so the popup must already exist.
    /// </summary>
    private void InitAlertPopup()
    {
        Transform trnfPopupBackground = m_trnfAlertPopup.Find("PopupBackground");
        trnfPopupBackground.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_NAME_002"];    // 알림
        trnfPopupBackground.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_005"];    // 확인
        trnfPopupBackground.Find("ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_006"];   // 취소
    }

    /// <summary>
    /// Creates the alert on first use, writes the message, then attaches handlers: Apply runs
    /// callBack and then closes, while Close and Cancel only close. Listeners pile up on the
    /// buttons, so CloseAlertPopup has to clear Apply before the next open, or callBack would run
    /// more than once per click.
    /// </summary>
    public void OpenAlertPopup(string displayText, Action callBack)
    {
        if (!m_bCreateAlertPopup)
        {
            CreateAlertPopup();
            InitAlertPopup();
            m_bCreateAlertPopup = true;
        }
        // The popup is reused, so the message and listeners are set again on every open.
        Transform trnfPopupBackground = m_trnfAlertPopup.Find("PopupBackground");
        trnfPopupBackground.Find("Display/Text").GetComponent<Text>().text = displayText;

        Button buttonApply = trnfPopupBackground.Find("ButtonApply").GetComponent<Button>();
        // The lambda defers callBack until the click. UnityEvent calls listeners in the order they
        // were added, so the callback runs before the close listener.
        buttonApply.onClick.AddListener(() => { callBack(); });
        buttonApply.onClick.AddListener(CloseAlertPopup);
        trnfPopupBackground.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(CloseAlertPopup);
        trnfPopupBackground.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(CloseAlertPopup);

        m_trnfAlertPopup.gameObject.SetActive(true);
    }

    private void CloseAlertPopup()
    {
        // Removing the Apply and Cancel listeners stops the handlers added by OpenAlertPopup from
        // stacking across opens. The popup is hidden rather than destroyed, so the next open
        // reuses it.
        Transform trnfPopupBackground = m_trnfAlertPopup.Find("PopupBackground");
        trnfPopupBackground.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopupBackground.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfAlertPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same create-once pattern as the alert: m_trnfBuffPopup stays null until OpenBuffPopup first
    /// runs.
    /// </summary>
    private bool m_bCreateBuffPopup;
    private Transform m_trnfBuffPopup;

    private void CreateBuffPopup()
    {
        // Instantiated from the PopupBPBuff prefab and stretched over this object, as with the
        // alert popup.
        m_trnfBuffPopup = Instantiate(GetInDungeonObject("PopupBPBuff")).transform;
        RectTransform rtrnfBuffPopup = m_trnfBuffPopup.GetComponent<RectTransform>();
        rtrnfBuffPopup.name = "PopupBPBuff";
        rtrnfBuffPopup.SetParent(transform);
        rtrnfBuffPopup.anchoredPosition3D = Vector3.zero;
        rtrnfBuffPopup.localScale = Vector3.one;
        rtrnfBuffPopup.offsetMin = Vector2.zero;
        rtrnfBuffPopup.offsetMax = Vector2.zero;
    }

    /// <summary>
    /// Sets the title, the two option labels under Display/Toggles and the Apply label once. The
    /// description text for each option is filled later by OnValueChangedCostType.
    /// </summary>
    private void InitBuffPopup()
    {
        Transform trnfPopupBackground = m_trnfBuffPopup.Find("PopupBackground");
        trnfPopupBackground.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_NAME_002"];     // 알림
        trnfPopupBackground.Find("Display/Toggles/Image0/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_092"];
        trnfPopupBackground.Find("Display/Toggles/Image1/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_093"];
        trnfPopupBackground.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_005"];  // 적용
    }

    /// <summary>
    /// Each open clears and re-adds the Apply, toggle and Close listeners, so repeated opens leave
    /// one handler per control. Toggle Image0 maps to cost type 0 and Image1 to cost type 1. The
    /// handlers react only when a toggle turns on, so switching options redraws the description
    /// once.
    /// </summary>
    public void OpenBuffPopup()
    {
        if (!m_bCreateBuffPopup)
        {
            CreateBuffPopup();
            InitBuffPopup();
            m_bCreateBuffPopup = true;
        }
        Transform trnfPopupBackground = m_trnfBuffPopup.Find("PopupBackground");
        Transform trnfToggles = trnfPopupBackground.Find("Display/Toggles");

        Button buttonApply = trnfPopupBackground.Find("ButtonApply").GetComponent<Button>();
        // Clearing first keeps a single Apply handler however many times the popup is opened.
        buttonApply.onClick.RemoveAllListeners();
        buttonApply.onClick.AddListener(() =>
        {
            ApplyBuff();
        });

        Toggle tglee = trnfToggles.Find("Image0/Toggle").GetComponent<Toggle>();
        tglee.onValueChanged.RemoveAllListeners();
        tglee.onValueChanged.AddListener((value) =>
        {
            if (value == true)
            {
                OnValueChangedCostType(0);
            }
        });

        tglee = trnfToggles.Find("Image1/Toggle").GetComponent<Toggle>();
        tglee.onValueChanged.RemoveAllListeners();
        tglee.onValueChanged.AddListener((value) =>
        {
            if (value == true)
            {
                OnValueChangedCostType(1);
            }
        });

        // The parent of PopupBackground is the popup root, so this shows the whole popup. Image0
        // is switched on only after its listener exists; if that changes the toggle's value, the
        // listener fills the description for option 0.
        trnfPopupBackground.parent.gameObject.SetActive(true);
        trnfToggles.Find("Image0/Toggle").GetComponent<Toggle>().isOn = true;

        Button buttonClose = trnfPopupBackground.Find("ButtonClose").GetComponent<Button>();
        buttonClose.onClick.RemoveAllListeners();
        buttonClose.onClick.AddListener(() =>
        {
            CloseBuffPopup();
        });
    }

    /// <summary>
    /// Clears the Apply listener and both toggle listeners, then hides the popup. Toggle states are
    /// kept, and SendUseBuff and ReBuffButtonApply read them later. The Close button keeps its
    /// listener until the next OpenBuffPopup replaces it.
    /// </summary>
    private void CloseBuffPopup()
    {
        Transform trnfPopupBackground = m_trnfBuffPopup.Find("PopupBackground");
        Transform trnfToggles = trnfPopupBackground.Find("Display/Toggles");

        trnfPopupBackground.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();

        trnfToggles.Find("Image0/Toggle").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfToggles.Find("Image1/Toggle").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();

        trnfPopupBackground.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// m_sDungeonBuffMessage holds the warning text shown in the alert. m_bIsBuff starts false, so
    /// the first Apply in this object's life buys without checking existing buffs, and later
    /// Applies check first.
    /// </summary>
    private string m_sDungeonBuffMessage;
    private bool m_bIsBuff;
    /// <summary>
    /// With m_bIsBuff true, looks for an AttrId 17 entry in the character's gold and diamond buff
    /// lists. If either list has one, the alert opens with a warning and ReBuffButtonApply as its
    /// confirm action; if neither does, the buff is bought at once. When both match, the diamond
    /// message wins because it is assigned last. Example: the first Apply finds m_bIsBuff false,
    /// sends, and sets the flag; a second Apply with a gold entry present opens the alert instead.
    /// </summary>
    private void ApplyBuff()
    {
        if (m_bIsBuff)
        {
            bool bResult = false;

            BaseBuff money = Config.instance.SelectedPlayCharacter.GoldBuffList.Find((a) => (a.AttrId == 17));
            if (money != null)
            {
                m_sDungeonBuffMessage = Config.instance.Dic["A28_TXT_095"];   // 골드
                bResult = true;
            }
            BaseBuff dia = Config.instance.SelectedPlayCharacter.DiaBuffList.Find((a) => (a.AttrId == 17));
            if (dia != null)
            {
                m_sDungeonBuffMessage = Config.instance.Dic["A28_TXT_097"];   // 다이아
                if (!bResult)
                {
                    bResult = true;
                }
            }

            // bResult is true when either list matched, so m_bIsBuff now records whether a warning
            // is due.
            m_bIsBuff = bResult;

            if (m_bIsBuff)
            {
                OpenAlertPopup(m_sDungeonBuffMessage, ReBuffButtonApply);
            }
            else
            {
                // No existing buff: the flag is restored so later Applies still check, then the
                // buff is bought and the popup closes.
                m_bIsBuff = true;
                SendUseBuff();
                CloseBuffPopup();
            }
        }
        else
        {
            m_bIsBuff = true;
            SendUseBuff();
            CloseBuffPopup();
        }
    }

    /// <summary>
    /// Confirm action of the warning alert. It closes both popups and clears m_bIsBuff, which sends
    /// ApplyBuff down its no-check branch, so the purchase goes through and the flag is set again.
    /// The description is redrawn for whichever toggle is still on.
    /// </summary>
    private void ReBuffButtonApply()
    {
        // Fetched before the popups close; the transform stays valid because closing only hides
        // it.
        Transform trnfPopupBackground = m_trnfBuffPopup.Find("PopupBackground");
        CloseAlertPopup();
        CloseBuffPopup();
        m_bIsBuff = false;
        if (trnfPopupBackground.Find("Display/Toggles/Image0/Toggle").GetComponent<Toggle>().isOn)
        {
            OnValueChangedCostType(0);
        }
        else
        {
            OnValueChangedCostType(1);
        }
        ApplyBuff();
    }

    /// <summary>
    /// Fills the description for cost type nToggleIndex (0 or 1) from the MoneyBuff whose BuffId is
    /// nToggleIndex + 1. Entries with AttrId 0 or below are dropped, then the 17 or the 18 entries
    /// are removed depending on ParentHeroId. Each remaining entry becomes its attribute name, the
    /// value divided by 100 and a percent sign, joined by "/ ". If no MoneyBuff has that BuffId,
    /// moneyBuff is null and the next line throws.
    /// </summary>
    private void OnValueChangedCostType(int nToggleIndex)
    {
        MoneyBuff moneyBuff = Config.instance.MoneyBuffList.Find((a) => (a.BuffId == nToggleIndex + 1));
        List<BaseBuff> buffList = moneyBuff.MoneyBuffAttrList.FindAll((a) => (a.AttrId > 0));
        if (Config.instance.SelectedPlayCharacter.ParentHeroId == 3)
        {
            buffList.RemoveAll((a) => (a.AttrId == 17));                    // 현재 마법사이면 물공(17) 관련 버프리스트 다 지우고
        }
        else
        {
            buffList.RemoveAll((a) => (a.AttrId == 18));                    // 현재 마법사 아니면 마공(18) 관련 버프리스트 다 지우기
        }

        string sBuffValueString = string.Empty;
        for (int i = 0; i < buffList.Count; i++)
        {
            // Example: values 500 and 300 give "<name> 5% / <name> 3% ", with a trailing space
            // after the last entry and no separator.
            sBuffValueString += Config.instance.GetAttrName(buffList[i].AttrId) + " " + (buffList[i].Value / 100f).ToString() + "% ";      // 1 = 0.01%, 10000 = 100%, 500 = 5%
            if (i < buffList.Count - 1)
            {
                sBuffValueString += "/ ";
            }
        }

        // Both cases put the price with thousands separators, the buff list and the duration
        // divided by 60 into a localized template, each wrapped in a green rich-text colour tag;
        // only the template key differs. Example: Price 10000 and Duration 1800 give "10,000" and
        // "30". Any other index leaves the text unchanged.
        switch (nToggleIndex)
        {
            case 0:
                m_trnfBuffPopup.Find("PopupBackground/Display/Text").GetComponent<Text>().text =
                    string.Format(Config.instance.Dic["A28_TXT_094"], "<color=#74E521FF>" + moneyBuff.Price.ToString("n0") + "</color>", "<color=#74E521FF>" + sBuffValueString + "</color>", "<color=#74E521FF>" + (moneyBuff.Duration / 60).ToString() + "</color>");
                break;
            case 1:
                m_trnfBuffPopup.Find("PopupBackground/Display/Text").GetComponent<Text>().text =
                    string.Format(Config.instance.Dic["A28_TXT_096"], "<color=#74E521FF>" + moneyBuff.Price.ToString("n0") + "</color>", "<color=#74E521FF>" + sBuffValueString + "</color>", "<color=#74E521FF>" + (moneyBuff.Duration / 60).ToString() + "</color>");
                break;
        }
    }

    /// <summary>
    /// The buff id follows the toggles the same way OnValueChangedCostType does: 1 by default, 2
    /// when Image1 is on. The id goes out through SendMoneyBuffUseEvent, which must have a
    /// subscriber.
    /// </summary>
    private void SendUseBuff()
    {
        int nBuffId = 1;

        if (m_trnfBuffPopup.Find("PopupBackground/Display/Toggles/Image1/Toggle").GetComponent<Toggle>().isOn)
        {
            nBuffId = 2;
        }

        SendMoneyBuffUseEvent(nBuffId);
    }

    /// <summary>
    /// The auto-play toggle is found under Canvas by OpenDungeonPanel for story dungeons and Ankou
    /// Tomb only; it stays null elsewhere, so the arrow methods depend on those locations.
    /// </summary>
    private Toggle m_autoPlayToggle;

    /// <summary>
    /// Create-once flag for the arena result popup, which, unlike the alert, is parented under the
    /// PanelResult child.
    /// </summary>
    private bool m_bCreateArenaResultPopup;
    private Transform m_trnfArenaResultPopup;

    private void CreateArenaResultPopup()
    {
        m_trnfArenaResultPopup = Instantiate(GetInDungeonObject("PopupArenaResult")).transform;
        RectTransform rtrnfArenaResultPopup = m_trnfArenaResultPopup.GetComponent<RectTransform>();
        rtrnfArenaResultPopup.name = "PopupArenaResult";
        // PanelResult must still exist. After DestroyResultPopup has run, and the destroy has
        // completed at the end of that frame, this Find returns null.
        rtrnfArenaResultPopup.SetParent(transform.Find("PanelResult"));
        rtrnfArenaResultPopup.anchoredPosition3D = Vector3.zero;
        rtrnfArenaResultPopup.localScale = Vector3.one;
        rtrnfArenaResultPopup.offsetMin = Vector2.zero;
        rtrnfArenaResultPopup.offsetMax = Vector2.zero;
    }

    private void InitArenaResultPopup()
    {
        Transform trnfPopupBackground = m_trnfArenaResultPopup.Find("PopupBackground");
        trnfPopupBackground.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_NAME_002"];
        trnfPopupBackground.Find("Display/TextScore").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_083"];              // 점수
        trnfPopupBackground.Find("Display/TextExp").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_085"];                // 경험치
        trnfPopupBackground.Find("Display/TextAchieve").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_173"];             // 업적
        trnfPopupBackground.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_005"];
    }

    /// <summary>
    /// Creates the popup on first use, then writes the three values with the "#,###,##0" pattern,
    /// which groups thousands and prints zero as "0" (1234567 becomes "1,234,567"). Apply gets a
    /// new close listener on each open, and CloseArenaResultPopup removes it again.
    /// </summary>
    public void OpenArenaResultPopup(int nScore, long nExp, int nAchieve)
    {
        if (!m_bCreateArenaResultPopup)
        {
            CreateArenaResultPopup();
            InitArenaResultPopup();
            m_bCreateArenaResultPopup = true;
        }

        Transform trnfPopupBackground = m_trnfArenaResultPopup.Find("PopupBackground");
        trnfPopupBackground.Find("Display/TextScore/TextValue").GetComponent<Text>().text = nScore.ToString("#,###,##0");
        trnfPopupBackground.Find("Display/TextExp/TextValue").GetComponent<Text>().text = nExp.ToString("#,###,##0");
        trnfPopupBackground.Find("Display/TextAchieve/TextValue").GetComponent<Text>().text = nAchieve.ToString("#,###,##0");
        Button buttonApply = trnfPopupBackground.Find("ButtonApply").GetComponent<Button>();
        buttonApply.onClick.AddListener(CloseArenaResultPopup);
        m_trnfArenaResultPopup.gameObject.SetActive(true);
    }

    /// <summary>
    /// Removing the Apply listener undoes the one added by OpenArenaResultPopup, so listeners never
    /// stack.
    /// </summary>
    private void CloseArenaResultPopup()
    {
        Transform trnfPopupBackground = m_trnfArenaResultPopup.Find("PopupBackground");
        trnfPopupBackground.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfArenaResultPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Points at the latest team battlefield panel; each open instantiates a new one and overwrites
    /// this reference.
    /// </summary>
    private Transform m_trnfTeamBattleFieldResultPopup;

    /// <summary>
    /// isWin picks the win or the lose prefab. The two branches differ only in prefab and object
    /// name, and both parent under PanelResult.
    /// </summary>
    private void CreateTeamBattleFieldResultPopup(bool isWin)
    {
        if (isWin)
        {
            m_trnfTeamBattleFieldResultPopup = Instantiate(GetInDungeonObject("DisplayTeamBattleFieldWin")).transform;
            RectTransform rtrnfTeamBattleFieldResultPopup = m_trnfTeamBattleFieldResultPopup.GetComponent<RectTransform>();
            rtrnfTeamBattleFieldResultPopup.name = "DisplayTeamBattleFieldWin";
            rtrnfTeamBattleFieldResultPopup.SetParent(transform.Find("PanelResult"));
            rtrnfTeamBattleFieldResultPopup.anchoredPosition3D = Vector3.zero;
            rtrnfTeamBattleFieldResultPopup.localScale = Vector3.one;
            rtrnfTeamBattleFieldResultPopup.offsetMin = Vector2.zero;
            rtrnfTeamBattleFieldResultPopup.offsetMax = Vector2.zero;
        }
        else
        {
            m_trnfTeamBattleFieldResultPopup = Instantiate(GetInDungeonObject("DisplayTeamBattleFieldLose")).transform;
            RectTransform rtrnfTeamBattleFieldResultPopup = m_trnfTeamBattleFieldResultPopup.GetComponent<RectTransform>();
            rtrnfTeamBattleFieldResultPopup.name = "DisplayTeamBattleFieldLose";
            rtrnfTeamBattleFieldResultPopup.SetParent(transform.Find("PanelResult"));
            rtrnfTeamBattleFieldResultPopup.anchoredPosition3D = Vector3.zero;
            rtrnfTeamBattleFieldResultPopup.localScale = Vector3.one;
            rtrnfTeamBattleFieldResultPopup.offsetMin = Vector2.zero;
            rtrnfTeamBattleFieldResultPopup.offsetMax = Vector2.zero;
        }
    }

    /// <summary>
    /// Sets the heading and the six row labels on the panel just built by
    /// CreateTeamBattleFieldResultPopup, and wires the button to the team battlefield exit request.
    /// </summary>
    private void InitTeamBattleFieldResultPopup(bool isWin)
    {
        if (isWin)
        {
            m_trnfTeamBattleFieldResultPopup.transform.Find("Wim/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_151"]; //승리
        }
        else
        {
            m_trnfTeamBattleFieldResultPopup.transform.Find("Wim/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_152"]; //패배
        }

        Transform trnfItemList = m_trnfTeamBattleFieldResultPopup.Find("RewardList/Content");

        trnfItemList.Find("Item0/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_153"];  //파티명
        trnfItemList.Find("Item1/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_159"];  //'경험치' 표시
        trnfItemList.Find("Item2/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_154"];  //'스코어' 표시
        trnfItemList.Find("Item3/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_160"];  //'심볼 포인트' 표시
        trnfItemList.Find("Item4/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_155"];  //'순위' 표시
        trnfItemList.Find("Item5/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_162"];  //'마력가루' 표시

        m_trnfTeamBattleFieldResultPopup.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_060"];

        m_trnfTeamBattleFieldResultPopup.Find("Button").GetComponent<Button>().onClick.AddListener(TeamBattlefieldController.Inst.SendTeamBattlefieldExit);
    }

    /// <summary>
    /// Builds a new panel, fills rows Item0 to Item5 with team name, exp, score, nAchieve, rank and
    /// magic powder, and shows it. When isDead, the team name and rank rows are hidden. PopupTimer
    /// runs as TEAM, so the exit request is also sent when the countdown ends.
    /// </summary>
    public void OpenTeamBattleFieldResult(bool isWin, string sTeamName, long nExp, int nScore, long nAchieve, int nRank, long nMagicPowder, bool isDead = false)
    {
        CreateTeamBattleFieldResultPopup(isWin);
        InitTeamBattleFieldResultPopup(isWin);

        Transform trnfItemList = m_trnfTeamBattleFieldResultPopup.Find("RewardList/Content");

        trnfItemList.Find("Item0/Value").GetComponent<Text>().text = sTeamName;
        trnfItemList.Find("Item1/Value").GetComponent<Text>().text = nExp.ToString("#,###,##0");
        trnfItemList.Find("Item2/Value").GetComponent<Text>().text = nScore.ToString("#,###,##0");
        trnfItemList.Find("Item3/Value").GetComponent<Text>().text = nAchieve.ToString("#,###,##0");
        trnfItemList.Find("Item4/Value").GetComponent<Text>().text = nRank.ToString("#,###,##0");
        trnfItemList.Find("Item5/Value").GetComponent<Text>().text = nMagicPowder.ToString("#,###,##0");

        if (isDead)
        {
            trnfItemList.Find("Item0").gameObject.SetActive(false);
            trnfItemList.Find("Item4").gameObject.SetActive(false);
        }

        StartCoroutine(PopupTimer(m_trnfTeamBattleFieldResultPopup, BattlefieldType.TEAM));
        m_trnfTeamBattleFieldResultPopup.gameObject.SetActive(true);
    }

    private void CloseTeamBattleFieldResultPopup()
    {
        m_trnfTeamBattleFieldResultPopup.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfTeamBattleFieldResultPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Latest job or guild battlefield panel, replaced on each open like the team panel.
    /// </summary>
    private Transform m_trnfBattleFieldResultPopup;

    private void CreateBattleFieldResultPopup(bool isWin)
    {
        if (isWin)
        {
            m_trnfBattleFieldResultPopup = Instantiate(GetInDungeonObject("DisplayBattleFieldWin")).transform;
            RectTransform rtrnfTeamBattleFieldResultPopup = m_trnfBattleFieldResultPopup.GetComponent<RectTransform>();
            rtrnfTeamBattleFieldResultPopup.name = "DisplayBattleFieldWin";
            rtrnfTeamBattleFieldResultPopup.SetParent(transform.Find("PanelResult"));
            rtrnfTeamBattleFieldResultPopup.anchoredPosition3D = Vector3.zero;
            rtrnfTeamBattleFieldResultPopup.localScale = Vector3.one;
            rtrnfTeamBattleFieldResultPopup.offsetMin = Vector2.zero;
            rtrnfTeamBattleFieldResultPopup.offsetMax = Vector2.zero;
        }
        else
        {
            m_trnfBattleFieldResultPopup = Instantiate(GetInDungeonObject("DisplayBattleFieldLose")).transform;
            RectTransform rtrnfTeamBattleFieldResultPopup = m_trnfBattleFieldResultPopup.GetComponent<RectTransform>();
            rtrnfTeamBattleFieldResultPopup.name = "DisplayBattleFieldLose";
            rtrnfTeamBattleFieldResultPopup.SetParent(transform.Find("PanelResult"));
            rtrnfTeamBattleFieldResultPopup.anchoredPosition3D = Vector3.zero;
            rtrnfTeamBattleFieldResultPopup.localScale = Vector3.one;
            rtrnfTeamBattleFieldResultPopup.offsetMin = Vector2.zero;
            rtrnfTeamBattleFieldResultPopup.offsetMax = Vector2.zero;
        }
    }

    /// <summary>
    /// The shared labels are always set. The Item0 label and the button's exit listener are added
    /// only for guild battles, so in job battles this method gives the button no handler.
    /// </summary>
    private void InitBattleFieldResultPopup(bool isWin, bool isGuild)
    {
        if (isWin)
        {
            m_trnfBattleFieldResultPopup.transform.Find("Wim/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_151"]; //승리
        }
        else
        {
            m_trnfBattleFieldResultPopup.transform.Find("Wim/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_152"]; //패배
        }

        Transform trnfItemList = m_trnfBattleFieldResultPopup.Find("RewardList/Content");

        trnfItemList.Find("Item1/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_159"];  //'경험치' 표시
        trnfItemList.Find("Item2/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_154"];  //'스코어' 표시
        trnfItemList.Find("Item3/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_160"];  //'심볼 포인트' 표시
        trnfItemList.Find("Item4/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_155"];  //'순위' 표시
        trnfItemList.Find("Item5/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_162"];  //'마력가루' 표시

        m_trnfBattleFieldResultPopup.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_060"];

        if (isGuild)
        {
            trnfItemList.Find("Item0/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_163"];  //길드명

            m_trnfBattleFieldResultPopup.Find("Button").GetComponent<Button>().onClick.AddListener(GuildBattlefieldController.Inst.SendGuildBattlefieldExit);
        }
    }

    /// <summary>
    /// Same flow as the team version, with nFame in Item3. The team name passes through
    /// RTLService's converter with Farsi number formatting before display. PopupTimer gets GUILD or
    /// JOB, and the JOB case ends the countdown without sending anything.
    /// </summary>
    public void OpenBattleFieldResult(bool isWin, string sTeamName, long nExp, int nScore, long nFame, int nRank, long nMagicPowder, bool isGuild, bool isDead = false)
    {
        CreateBattleFieldResultPopup(isWin);
        InitBattleFieldResultPopup(isWin, isGuild);

        Transform trnfItemList = m_trnfBattleFieldResultPopup.Find("RewardList/Content");

        trnfItemList.Find("Item0/Value").GetComponent<Text>().text = RTLService.RTL.Convert(sTeamName, RTLService.RTL.NumberFormat.Farsi);
        trnfItemList.Find("Item1/Value").GetComponent<Text>().text = nExp.ToString("#,###,##0");
        trnfItemList.Find("Item2/Value").GetComponent<Text>().text = nScore.ToString("#,###,##0");
        trnfItemList.Find("Item3/Value").GetComponent<Text>().text = nFame.ToString("#,###,##0");
        trnfItemList.Find("Item4/Value").GetComponent<Text>().text = nRank.ToString("#,###,##0");
        trnfItemList.Find("Item5/Value").GetComponent<Text>().text = nMagicPowder.ToString("#,###,##0");

        if (isDead)
        {
            trnfItemList.Find("Item0").gameObject.SetActive(false);
            trnfItemList.Find("Item4").gameObject.SetActive(false);
        }

        StartCoroutine(PopupTimer(m_trnfBattleFieldResultPopup, isGuild ? BattlefieldType.GUILD : BattlefieldType.JOB));
        m_trnfBattleFieldResultPopup.gameObject.SetActive(true);
    }

    private void CloseBattleFieldResultPopup()
    {
        m_trnfBattleFieldResultPopup.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBattleFieldResultPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Latest tournament trial result panel; each open instantiates a new copy of the shared
    /// complete-reward prefab.
    /// </summary>
    private Transform m_trnfTournamentArenaTrialResultPopup;

    private void CreateTournamentArenaTrialResultPopup()
    {
        m_trnfTournamentArenaTrialResultPopup = Instantiate(GetInDungeonObject("DisplayTournamentArenaCompleteReward")).transform;
        RectTransform rtrnfTournamentArenaTrialResultPopup = m_trnfTournamentArenaTrialResultPopup.GetComponent<RectTransform>();
        rtrnfTournamentArenaTrialResultPopup.name = "PopupTournamentArenaResult";
        rtrnfTournamentArenaTrialResultPopup.SetParent(transform.Find("PanelResult"));
        rtrnfTournamentArenaTrialResultPopup.anchoredPosition3D = Vector3.zero;
        rtrnfTournamentArenaTrialResultPopup.localScale = Vector3.one;
        rtrnfTournamentArenaTrialResultPopup.offsetMin = Vector2.zero;
        rtrnfTournamentArenaTrialResultPopup.offsetMax = Vector2.zero;
    }

    /// <summary>
    /// Ranks 1 through CutOffRanking inclusive qualify, and the button gets the final-entry label
    /// and request. A rank of 0 or below, or above the cutoff, gets the trial-exit label and
    /// request. Example: with a cutoff of 8, rank 8 qualifies and rank 9 exits.
    /// </summary>
    private void InitTournamentArenaTrialResultPopup(int nMyRanking)
    {
        m_trnfTournamentArenaTrialResultPopup.transform.Find("Wim/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_093"]; // 시즌 종료
        Transform trnfItemList0 = m_trnfTournamentArenaTrialResultPopup.Find("RewardList/Content0");
        Transform trnfItemList1 = m_trnfTournamentArenaTrialResultPopup.Find("RewardList/Content1");
        trnfItemList0.Find("Item0/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_035"];    // 토너먼트 전에서 획득한 포인트
        trnfItemList0.Find("Item1/Text").GetComponent<Text>().text = Config.instance.Dic["A14_TXT_001"];    // 등급
        trnfItemList1.Find("Item0/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_159"];    // 경험치
        trnfItemList1.Find("Item1/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_160"];    // 심볼포인트
        trnfItemList1.Find("Item2/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_161"];    // 명성

        if (nMyRanking > 0 && nMyRanking <= Config.instance.TournamentArenaFinal.CutOffRanking)
        {
            m_trnfTournamentArenaTrialResultPopup.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_059"];
            m_trnfTournamentArenaTrialResultPopup.Find("Button").GetComponent<Button>().onClick.AddListener(((InGame)InGameController.Inst.ControlledView).gameUI.SendTournamentArenaFinalEnter);    // 입장 했을 경우 토너먼트 입장으로
        }
        else
        {
            m_trnfTournamentArenaTrialResultPopup.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_036"];  // 토너먼트 예선 마을로 이동
            m_trnfTournamentArenaTrialResultPopup.Find("Button").GetComponent<Button>().onClick.AddListener(TournamentArenaTrialController.Inst.SendTournamentArenaTrialExit);   // 입장 안했을 경우 던전 나가기.
        }

    }

    /// <summary>
    /// Creates and labels a new panel. Content0 gets points and rank; Content1 gets exp, then
    /// nRewardAchievePoint in Item1 and nRewardFamePoint in Item2. The close listener is added
    /// after the one from Init, so a click first sends the request and then hides the panel and
    /// PanelResult. PopupTimer receives the same qualification test, so a timeout takes the same
    /// route as the button.
    /// </summary>
    public void OpenTournamentArenaTrialResultPopup(int nPoint, int nMyRanking, long nRewardExp, int nRewardFamePoint, int nRewardAchievePoint)
    {
        CreateTournamentArenaTrialResultPopup();
        InitTournamentArenaTrialResultPopup(nMyRanking);

        Transform trnfItemList0 = m_trnfTournamentArenaTrialResultPopup.Find("RewardList/Content0");
        Transform trnfItemList1 = m_trnfTournamentArenaTrialResultPopup.Find("RewardList/Content1");
        trnfItemList0.Find("Item0/Value").GetComponent<Text>().text = nPoint.ToString("#,###,##0");
        trnfItemList0.Find("Item1/Value").GetComponent<Text>().text = nMyRanking.ToString("#,###,##0");
        trnfItemList1.Find("Item0/Value").GetComponent<Text>().text = nRewardExp.ToString("#,###,##0");
        trnfItemList1.Find("Item1/Value").GetComponent<Text>().text = nRewardAchievePoint.ToString("#,###,##0");
        trnfItemList1.Find("Item2/Value").GetComponent<Text>().text = nRewardFamePoint.ToString("#,###,##0");

        m_trnfTournamentArenaTrialResultPopup.Find("Button").GetComponent<Button>().onClick.AddListener(CloseTournamentArenaResultPopup);

        StartCoroutine(PopupTimer(m_trnfTournamentArenaTrialResultPopup, BattlefieldType.TOURNAMENTARENATRIAL, nMyRanking > 0 && nMyRanking <= Config.instance.TournamentArenaFinal.CutOffRanking ? true : false));
        m_trnfTournamentArenaTrialResultPopup.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides PanelResult as well as the panel, so the result area is closed but not destroyed.
    /// </summary>
    private void CloseTournamentArenaResultPopup()
    {
        m_trnfTournamentArenaTrialResultPopup.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfTournamentArenaTrialResultPopup.gameObject.SetActive(false);

        transform.Find("PanelResult").gameObject.SetActive(false);
    }

    /// <summary>
    /// Raises OpenTournamentArenaTrialResultPopupEvent with the whole result object; the event must
    /// have a subscriber.
    /// </summary>
    public void OpenTournamentArenaTrialResultPopup(TournamentArenaTrialResult tournamentArenaTrialResult)
    {
        OpenTournamentArenaTrialResultPopupEvent(tournamentArenaTrialResult);
    }

    private Transform m_trnfTournamentArenaFinalResultPopup;

    /// <summary>
    /// Uses the same prefab and the same object name as the trial panel.
    /// </summary>
    private void CreateTournamentArenaFinalResultPopup()
    {
        m_trnfTournamentArenaFinalResultPopup = Instantiate(GetInDungeonObject("DisplayTournamentArenaCompleteReward")).transform;
        RectTransform rtrnfTournamentArenaFinalResultPopup = m_trnfTournamentArenaFinalResultPopup.GetComponent<RectTransform>();
        rtrnfTournamentArenaFinalResultPopup.name = "PopupTournamentArenaResult";
        rtrnfTournamentArenaFinalResultPopup.SetParent(transform.Find("PanelResult"));
        rtrnfTournamentArenaFinalResultPopup.anchoredPosition3D = Vector3.zero;
        rtrnfTournamentArenaFinalResultPopup.localScale = Vector3.one;
        rtrnfTournamentArenaFinalResultPopup.offsetMin = Vector2.zero;
        rtrnfTournamentArenaFinalResultPopup.offsetMax = Vector2.zero;
    }

    /// <summary>
    /// Unlike the trial, the button always gets the final-exit label and request, with no rank
    /// test.
    /// </summary>
    private void InitTournamentArenaFinalResultPopup()
    {
        m_trnfTournamentArenaFinalResultPopup.transform.Find("Wim/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_093"]; // 시즌 종료
        Transform trnfItemList0 = m_trnfTournamentArenaFinalResultPopup.Find("RewardList/Content0");
        Transform trnfItemList1 = m_trnfTournamentArenaFinalResultPopup.Find("RewardList/Content1");
        trnfItemList0.Find("Item0/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_035"];    // 토너먼트 전에서 획득한 포인트
        trnfItemList0.Find("Item1/Text").GetComponent<Text>().text = Config.instance.Dic["A14_TXT_001"];    // 등급
        trnfItemList1.Find("Item0/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_159"];    // 경험치
        trnfItemList1.Find("Item1/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_160"];    // 심볼포인트
        trnfItemList1.Find("Item2/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_161"];    // 명성

        m_trnfTournamentArenaFinalResultPopup.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_036"];  // 토너먼트 예선 마을로 이동
        m_trnfTournamentArenaFinalResultPopup.Find("Button").GetComponent<Button>().onClick.AddListener(TournamentArenaFinalController.Inst.SendTournamentArenaFinalExit);
    }

    /// <summary>
    /// Same layout as the trial panel. No close listener is added, and PopupTimer's flag is false,
    /// so the timeout sends the final-exit request.
    /// </summary>
    public void OpenTournamentArenaFinalResultPopup(int nPoint, int nMyRanking, long nRewardExp, int nRewardFamePoint, int nRewardAchievePoint)
    {
        CreateTournamentArenaFinalResultPopup();
        InitTournamentArenaFinalResultPopup();

        Transform trnfItemList0 = m_trnfTournamentArenaFinalResultPopup.Find("RewardList/Content0");
        Transform trnfItemList1 = m_trnfTournamentArenaFinalResultPopup.Find("RewardList/Content1");
        trnfItemList0.Find("Item0/Value").GetComponent<Text>().text = nPoint.ToString("#,###,##0");
        trnfItemList0.Find("Item1/Value").GetComponent<Text>().text = nMyRanking.ToString("#,###,##0");
        trnfItemList1.Find("Item0/Value").GetComponent<Text>().text = nRewardExp.ToString("#,###,##0");
        trnfItemList1.Find("Item1/Value").GetComponent<Text>().text = nRewardAchievePoint.ToString("#,###,##0");
        trnfItemList1.Find("Item2/Value").GetComponent<Text>().text = nRewardFamePoint.ToString("#,###,##0");
        
        StartCoroutine(PopupTimer(m_trnfTournamentArenaFinalResultPopup, BattlefieldType.TOURNAMENTARENAFINAL, false));
        m_trnfTournamentArenaFinalResultPopup.gameObject.SetActive(true);
    }

    public void OpenTournamentArenaFinalResultPopup(TournamentArenaFinalResult tournamentArenaFinalResult)
    {
        OpenTournamentArenaFinalResultPopupEvent(tournamentArenaFinalResult);
    }

    /// <summary>
    /// Shows a countdown in the panel's Timer/Text once per second, then sends the request for the
    /// battlefield type. The tournament types start from their configured ResultPopupTime; the
    /// others start at 11. The pre-decrement loop shows count - 1 down to 1: a start of 11 shows 10
    /// through 1, about ten seconds. isWin matters only for TOURNAMENTARENATRIAL, where true enters
    /// the final and false leaves the trial.
    /// </summary>
    private IEnumerator PopupTimer(Transform parent, BattlefieldType type, bool isWin = false)
    {
        int count = 11;
        if (type == BattlefieldType.TOURNAMENTARENATRIAL)
        {
            count = Config.instance.TournamentArenaTrial.ResultPopupTime;
        }
        else if(type == BattlefieldType.TOURNAMENTARENAFINAL)
        {
            count = Config.instance.TournamentArenaFinal.ResultPopupTime;
        }
        
        // A start of 1 or less skips the loop and acts at once.
        while (--count > 0)
        {
            parent.Find("Timer/Text").GetComponent<UnityEngine.UI.Text>().text = string.Format(Config.instance.Dic["A27_TXT_187"], count);
            yield return new UnityEngine.WaitForSeconds(1f);
        }
        switch (type)
        {
            case BattlefieldType.TEAM:
                TeamBattlefieldController.Inst.SendTeamBattlefieldExit();
                break;
            case BattlefieldType.GUILD:
                GuildBattlefieldController.Inst.SendGuildBattlefieldExit();
                break;
            case BattlefieldType.JOB:
                // Job battlefield: the countdown just finishes and no request is sent.
                break;
            case BattlefieldType.TOURNAMENTARENATRIAL:
                if (!isWin)// 토너먼트 예선 승리하고 결승으로 강제 이동
                    TournamentArenaTrialController.Inst.SendTournamentArenaTrialExit();
                else
                    ((InGame)InGameController.Inst.ControlledView).gameUI.SendTournamentArenaFinalEnter();
                break;
            case BattlefieldType.TOURNAMENTARENAFINAL:
                TournamentArenaFinalController.Inst.SendTournamentArenaFinalExit();
                break;
            // NONE and any unlisted value only log.
            default:
                UnityEngine.Debug.Log("DungeonUI.PopupTimer() parameter error");
                break;
        }
    }

    /// <summary>
    /// Battlefield kind that PopupTimer uses to choose its start count and its final action.
    /// </summary>
    private enum BattlefieldType
    {
        NONE = 0,
        TEAM,
        JOB,
        GUILD,
        TOURNAMENTARENATRIAL,
        TOURNAMENTARENAFINAL
    }
}
