/*
 * Shows the daily quest page or the suppression quest page, chosen by tab toggles or by
 * DisplaySetPage, and forwards each button press to GameUI as a request. Awake wires everything
 * once. DisplaySetPage switches the visible panel, reports the popup state through
 * SetPopupPageEvent and redraws that page from the selected character's quest data. The Update*
 * methods redraw from that same data and take no quest values as arguments.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 퀘스트 팝업: 일일 퀘스트(페이지 1)와 토벌 퀘스트(페이지 2)를 보여주고 완료/보상 요청을 GameUI 로 보낸다.
/// 팝업 상태 값은 800 + 페이지 (GameUI.OpenQuestPopup).
/// </summary>
public class PopupQuestControl : MonoBehaviour
{
    public delegate void SetPopupPageDelegate(int nPg);
    public event SetPopupPageDelegate SetPopupPageEvent;

    private const int k_nPageDaily = 1;
    private const int k_nPageSuppression = 2;

    private GameUI m_gameUI;
    private Transform m_trnfBg;
    private Transform m_trnfDaily;
    private Transform m_trnfSuppression;
    /// <summary>
    /// Starts at 0, which matches neither page, so the first tab switched on passes the guard
    /// below.
    /// </summary>
    private int m_nPage;

    void Awake()
    {
        m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        m_trnfBg = transform.Find("PopupBackground");
        m_trnfDaily = m_trnfBg.Find("DisplayDaily");
        m_trnfSuppression = m_trnfBg.Find("DisplaySuppression");

        Toggle toggleDaily = m_trnfBg.Find("Toggles/Toggle1").GetComponent<Toggle>();
        // The page check stops the loop that would follow when DisplaySetPage itself sets this
        // toggle on.
        toggleDaily.onValueChanged.AddListener((bool bOn) => { if (bOn && m_nPage != k_nPageDaily) DisplaySetPage(k_nPageDaily); });
        Toggle toggleSuppression = m_trnfBg.Find("Toggles/Toggle2").GetComponent<Toggle>();
        toggleSuppression.onValueChanged.AddListener((bool bOn) => { if (bOn && m_nPage != k_nPageSuppression) DisplaySetPage(k_nPageSuppression); });

        m_trnfDaily.Find("ButtonStarGradeUp").GetComponent<Button>().onClick.AddListener(() => m_gameUI.SendDailyQuestRoundStarGradeUpgrade());
        m_trnfDaily.Find("ButtonComplete").GetComponent<Button>().onClick.AddListener(() => m_gameUI.SendDailyQuestRoundComplete());
        m_trnfDaily.Find("ButtonPayComplete").GetComponent<Button>().onClick.AddListener(() => m_gameUI.SendDailyQuestRoundPayComplete());
        m_trnfDaily.Find("ButtonTotalComplete").GetComponent<Button>().onClick.AddListener(() => m_gameUI.SendDailyQuestTotalComplete());
        m_trnfSuppression.Find("ButtonComplete").GetComponent<Button>().onClick.AddListener(() => m_gameUI.SendSuppressionQuestRoundComplete());
    }

    /// <summary>
    /// 0 은 일일 퀘스트 페이지로 연다.
    /// </summary>
    public void DisplaySetPage(int nType)
    {
        // Any value other than 2 opens the daily page, so 0 or 7 both give page 1.
        m_nPage = (nType == k_nPageSuppression) ? k_nPageSuppression : k_nPageDaily;
        // 보여 주는 페이지의 탭을 켠다 (탭의 리스너는 이미 보여 주는 페이지를 다시 열지 않는다).
        m_trnfBg.Find("Toggles/Toggle" + m_nPage).GetComponent<Toggle>().isOn = true;

        m_trnfDaily.gameObject.SetActive(m_nPage == k_nPageDaily);
        m_trnfSuppression.gameObject.SetActive(m_nPage == k_nPageSuppression);

        // Reports 801 for the daily page and 802 for the suppression page.
        if (SetPopupPageEvent != null)
            SetPopupPageEvent(800 + m_nPage);

        if (m_nPage == k_nPageDaily)
            UpdateDailyQuestDisplay();
        else
            UpdateSupressionQuestDisplay();
    }

    public void UpdateDailyQuestDisplay()
    {
        DailyQuest dailyQuest = Config.instance.SelectedPlayCharacter.DailyQuest;
        DailyQuestRound round = (dailyQuest != null) ? dailyQuest.CurrentRound : null;

        bool bRound = round != null;
        // Done once kills reach the target, for example 10 of 10. With no round it is false.
        bool bDone = bRound && round.MonsterKillCount >= round.MonsterCount;

        // The format receives, in order, the monster name, the target count, the kill count and
        // the target count again.
        m_trnfDaily.Find("TextQuest").GetComponent<Text>().text = bRound
            ? string.Format(Config.instance.Dic["A02_TXT_004"], GetMonsterName(round.MonsterId), round.MonsterCount, round.MonsterKillCount, round.MonsterCount)
            : Config.instance.Dic["A02_TXT_068"];
        m_trnfDaily.Find("TextRound").GetComponent<Text>().text = bRound ? round.No.ToString() : string.Empty;
        m_trnfDaily.Find("TextStarGrade").GetComponent<Text>().text = bRound ? round.StarGrade.ToString() : string.Empty;

        // While a round is unfinished, the upgrade button shows only if the star grade has not
        // been raised yet, and the pay-to-complete button shows beside it. Once the round is done,
        // only the complete button shows.
        m_trnfDaily.Find("ButtonStarGradeUp").gameObject.SetActive(bRound && !bDone && !round.IsStarGradeUp);
        m_trnfDaily.Find("ButtonComplete").gameObject.SetActive(bDone);
        m_trnfDaily.Find("ButtonPayComplete").gameObject.SetActive(bRound && !bDone);
        // The total reward button needs quest data, no current round left, and the quest not yet
        // marked completed.
        m_trnfDaily.Find("ButtonTotalComplete").gameObject.SetActive(dailyQuest != null && !bRound && !dailyQuest.Completed);
    }

    /// <summary>
    /// The star grade, reward and all-complete answers each just redraw the daily page from
    /// character data.
    /// </summary>
    public void UpdateDailyQuestRoundStarGradeUpgrade()
    {
        UpdateDailyQuestDisplay();
    }

    public void UpdateDayQuestCompleteReward()
    {
        UpdateDailyQuestDisplay();
    }

    public void UpdateDayQuestAllComplete()
    {
        UpdateDailyQuestDisplay();
    }

    public void UpdateSupressionQuestDisplay()
    {
        SuppressionQuest suppressionQuest = Config.instance.SelectedPlayCharacter.SuppressionQuest;
        SuppressionQuestRound round = (suppressionQuest != null) ? suppressionQuest.CurrentRound : null;

        bool bRound = round != null;
        bool bDone = bRound && round.MonsterKillCount >= round.MonsterCount;

        m_trnfSuppression.Find("TextQuest").GetComponent<Text>().text = bRound
            ? string.Format(Config.instance.Dic["A02_TXT_005"], GetMonsterName(round.MonsterId), round.MonsterCount, round.MonsterKillCount, round.MonsterCount)
            : Config.instance.Dic["A02_TXT_024"];
        m_trnfSuppression.Find("TextRound").GetComponent<Text>().text = bRound ? round.No.ToString() : string.Empty;
        m_trnfSuppression.Find("ButtonComplete").gameObject.SetActive(bDone);
    }

    public void UpdateSuppressionCompleteReward()
    {
        UpdateSupressionQuestDisplay();
    }

    private string GetMonsterName(int nMonsterId)
    {
        Monster monster = Config.instance.MonsterList.Find(a => a.MonsterId == nMonsterId);
        // A missing monster id yields an empty name, so the display still draws.
        return (monster != null) ? monster.Name : string.Empty;
    }
}
