/*
 * Shows a chapter-completion popup when the selected character's recorded main quest id lands
 * exactly on the cumulative quest total that ends a chapter, and shows that chapter's buff values.
 * UpdateChapterOpen either raises OnChapterOpenComplete at once or defers it until
 * CloseChapterOpenPopup. m_nLastClearQuestId holds the id from the previous check, and
 * m_nLastImpactChapterId stops the same chapter from opening twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterOpenControl : MonoBehaviour
{
    private Transform m_trnfAlert;
    private Transform m_trnfBuffContent;

    public delegate void ChapterOpenCompleteDelegate();
    public event ChapterOpenCompleteDelegate OnChapterOpenComplete;
    public delegate void UpdateBattlePowerDelegate();
    public event UpdateBattlePowerDelegate UpdateBattlePowerEvent;

    /// <summary>
    /// Id of the last chapter whose popup was shown; it starts at 0, so any chapter id above 0 can
    /// qualify at first.
    /// </summary>
    private int m_nLastImpactChapterId;

    /// <summary>
    /// Awake overwrites this, so -1 only holds until then.
    /// </summary>
    private int m_nLastClearQuestId = -1;


    void Awake()
    {
        m_trnfAlert = transform.Find("ChapterOpenAlert");
        m_trnfBuffContent = m_trnfAlert.Find("BuffContent");

        // Takes the starting snapshot here, so later checks compare against the id from the
        // previous check.
        UpdateClearQuestId();

        InitString();
    }

    void InitString()
    {
        m_trnfAlert.Find("CompleteTitleText").GetComponent<Text>().text = Config.instance.Dic["A08_TXT_051"];
        m_trnfBuffContent.Find("PhysicalOffense/Text").GetComponent<Text>().text = Config.instance.Dic["A08_TXT_040"];
        m_trnfBuffContent.Find("PhysicalDefense/Text").GetComponent<Text>().text = Config.instance.Dic["A08_TXT_038"];
        m_trnfBuffContent.Find("MagicalOffense/Text").GetComponent<Text>().text = Config.instance.Dic["A08_TXT_041"];
        m_trnfBuffContent.Find("MagicalDefense/Text").GetComponent<Text>().text = Config.instance.Dic["A08_TXT_039"];
        m_trnfBuffContent.Find("MaxHp/Text").GetComponent<Text>().text = Config.instance.Dic["A08_TXT_042"];
        m_trnfBuffContent.Find("Accuracy/Text").GetComponent<Text>().text = Config.instance.Dic["A08_TXT_043"];
        m_trnfBuffContent.Find("Dodge/Text").GetComponent<Text>().text = Config.instance.Dic["A08_TXT_044"];
        m_trnfAlert.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A08_BTN_009"];
    }

    public void UpdateChapterOpen()
    {
        // With no main quest there is nothing to match, so completion is signalled at once.
        if (Config.instance.SelectedPlayCharacter.MainQuest == null)
        {
            if (OnChapterOpenComplete != null)
                OnChapterOpenComplete();

            return;
        }

        int chapterMaxQuestCount = 0;

        // Relies on chapter ids running from 1 to ChapterList.Count; an id not in the list makes
        // Find return null.
        for (int nCheckedChapterId = 1; nCheckedChapterId <= Config.instance.ChapterList.Count; nCheckedChapterId++)
        {
            Chapter CheckedChapter = Config.instance.ChapterList.Find(a => a.ChapterId == nCheckedChapterId);

            chapterMaxQuestCount += CheckedChapter.MainQuestCount;

            // The running total is the last quest id of this chapter. Example: counts 10 and 12
            // give totals 10 and 22; a recorded id of 22 with last shown chapter 1 opens chapter
            // 2.
            if ((chapterMaxQuestCount == m_nLastClearQuestId) &&
                (CheckedChapter.ChapterId > m_nLastImpactChapterId))
            {
                // Refreshes before returning, so the next call compares against the current id.
                UpdateClearQuestId();

                OpenChapterOpenPopup(CheckedChapter);
                return;
            }
        }

        UpdateClearQuestId();

        if (OnChapterOpenComplete != null)
            OnChapterOpenComplete();
    }

    void UpdateClearQuestId()
    {
        m_nLastClearQuestId = Config.instance.SelectedPlayCharacter.MainQuestId;
    }

    public void OpenChapterOpenPopup(Chapter chapter)
    {
        (InGameController.Inst.ControlledView as InGame).PlayBGM("BGM_A_CompChater", false);
        m_nLastImpactChapterId = chapter.ChapterId;

        m_trnfAlert.gameObject.SetActive(true);

        m_trnfAlert.Find("ChapterText/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A08_TXT_049"], chapter.ChapterId, chapter.Name);

        // The "{0:n0}" format adds group separators and drops decimals.
        m_trnfBuffContent.Find("PhysicalOffense/Value").GetComponent<Text>().text = string.Format("{0:n0}", chapter.GetBuffValue(EffectElement.ADD_PHYSICAL_ATTACK_POWER));
        m_trnfBuffContent.Find("PhysicalDefense/Value").GetComponent<Text>().text = string.Format("{0:n0}", chapter.GetBuffValue(EffectElement.ADD_PHYSICAL_DEFENSE));
        m_trnfBuffContent.Find("MagicalOffense/Value").GetComponent<Text>().text = string.Format("{0:n0}", chapter.GetBuffValue(EffectElement.ADD_MAGICAL_ATTACK_POWER));
        m_trnfBuffContent.Find("MagicalDefense/Value").GetComponent<Text>().text = string.Format("{0:n0}", chapter.GetBuffValue(EffectElement.ADD_MAGICAL_DEFENSE));
        m_trnfBuffContent.Find("MaxHp/Value").GetComponent<Text>().text = string.Format("{0:n0}", chapter.GetBuffValue(EffectElement.ADD_MAX_HP));
        m_trnfBuffContent.Find("Accuracy/Value").GetComponent<Text>().text = string.Format("{0:n0}", chapter.GetBuffValue(EffectElement.ADD_ACCURACY_RATE));
        m_trnfBuffContent.Find("Dodge/Value").GetComponent<Text>().text = string.Format("{0:n0}", chapter.GetBuffValue(EffectElement.ADD_DODGE_RATE));

        // Clears earlier handlers so repeated opens don't stack close calls.
        m_trnfAlert.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfAlert.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            CloseChapterOpenPopup();
        });
    }

    public void CloseChapterOpenPopup()
    {
        m_trnfAlert.gameObject.SetActive(false);

        // The battle power update is raised before completion, so listeners see the refreshed
        // power first.
        if (UpdateBattlePowerEvent != null)
            UpdateBattlePowerEvent();

        if (OnChapterOpenComplete != null)
            OnChapterOpenComplete();
    }
}
