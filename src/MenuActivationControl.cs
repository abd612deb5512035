/*
 * Queues menu-unlock notices and plays them one at a time over the HUD. The UpdateMenuActivation*
 * methods turn hero skill and main quest progress into queue entries. Update dequeues one entry
 * only while nothing is playing, and OpenMenuActivationAlert shows it and schedules the close
 * after 2 seconds. ProcessCloseAlertSequence then flies the alert icon to the real menu button,
 * flashes, resets the panel and clears m_bIsPlaying, so the next entry can start. Menu buttons are
 * found under the Canvas by joining a panel path and a button path taken from two integer-keyed
 * tables. Listeners learn results through events, including completion once the queue is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MenuActivationControl : MonoBehaviour
{
    /// <summary>
    /// Raised when no more notices are pending: either straight from UpdateMenuActivationByQuest,
    /// or at the end of the close sequence when the last notice was not a skill notice.
    /// </summary>
    public delegate void MenuActivationCompleteDelegate();
    public event MenuActivationCompleteDelegate OnMenuActivationComplete;

    /// <summary>
    /// Receives the activation state of entries numbered 15 and 16, gathered in
    /// UpdateMenuActivationByQuest.
    /// </summary>
    public delegate void UpdateSubQuestDelegate(bool canDaily, bool canSupress);
    public event UpdateSubQuestDelegate OnUpdateSubQuest;

    /// <summary>
    /// Raised at the end of the close sequence when the queue is empty, but only if
    /// OnMenuActivationComplete also has a listener.
    /// </summary>
    public delegate void PopupClearDelegate();
    public event PopupClearDelegate PopupClearEvent;
    /// <summary>
    /// Gets the activation state of the entry numbered 32 on each UpdateMenuActivationByQuest pass.
    /// </summary>
    public System.Action<bool> OnUpdateCanFlying;
    /// <summary>
    /// Pet Riding을 업데이트할 때 호출하는 함수
    /// </summary>
    public System.Action<bool> OnUpdatePetRiding;
    private enum MenuType
    {
        RightTop = 0,
        Bottom = 1,
        TownMenu = 2,
        LeftTop = 3,
    }

    /// <summary>
    /// Compared with MenuActivation.DisplayType; only the new-icon type changes button visibility.
    /// </summary>
    private const int DisplayType_NewIcon = 1;
    private const int DisplayType_ExsitIcon = 2;
    private const int DisplayType_SkillIcon = 3;

    /// <summary>
    /// Panel path prefix for each menu type number as passed in by callers; skill notices use 2,
    /// the bottom panel.
    /// </summary>
    private Dictionary<int, string> m_dicMenutypePath = new Dictionary<int, string>()
        {
            {1, "PanelMenuRightTop/"},
            {2, "PanelMenuBottom/"},
            {3, "PanelMenuRightBottom1/"},
            {4, "PanelMenuLeftTop/"},
        };

    private struct IconPathAttribute
    {
        public string canvasPath;
        public string imagePath;
        public IconPathAttribute(string canvasPath, string imagePath)
        {
            this.canvasPath = canvasPath;
            this.imagePath = imagePath;
        }

    }

    /// <summary>
    /// Button object name under the panel's "Grid" and the path of its Image child, keyed by icon
    /// id.
    /// </summary>
    private Dictionary<int, IconPathAttribute> m_dicIconIdPath = new Dictionary<int, IconPathAttribute>()
    {
        {1          , new IconPathAttribute("ButtonMenuDungeon", "Image")},
        {2          , new IconPathAttribute("ButtonMenuFriends", "Menu/Image")},
        {3          , new IconPathAttribute("ButtonMenuGuild", "Menu/Image") },
        {4          , new IconPathAttribute("ButtonMenuSelect", "Image")},
        {5          , new IconPathAttribute("ButtonMenuSwap", "Image")},
        {6          , new IconPathAttribute("ButtonMenuRefinery", "Menu/Image")},
        {7          , new IconPathAttribute("ButtonMenuExchange", "Image")},
        {8          , new IconPathAttribute("ButtonMenuArena", "Image")},
        {9          , new IconPathAttribute("ButtonMenuAssignment", "Image")},
        {10         , new IconPathAttribute("ButtonMenuIllust", "Menu/Image")},
        {11         , new IconPathAttribute("ButtonMenuEssense", "Menu/Image")},

        {100        , new IconPathAttribute("ButtonMenuTraining", "Image")},
        {101        , new IconPathAttribute("ButtonMenuQuests", "Menu/Image")},
        {102        , new IconPathAttribute("ButtonMenuCharacter", "Menu/Image")},
        {103        , new IconPathAttribute("ButtonMenuPets", "Menu/Image")},
        {104        , new IconPathAttribute("ButtonMenuCollection", "Menu/Image")}
    };

    private const float IconEasingOutTime = 0.6f;
    private const float IconEasingInTime = 2f;

    private Camera m_uiCamera;
    private Transform m_trnfCanvas;
    private Transform m_trnfNewIconAlert;
    /// <summary>
    /// Replaced at each alert by the button the icon flies to, or by the alert's own icon frame
    /// when none was found.
    /// </summary>
    [SerializeField]
    private Transform m_rtrnfTargetIcon;

    private RectTransform m_rectTransform;
    private RectTransform m_rtrnfAlertIconFrame;
    private Text m_textAlertContent;
    private Text m_textAlertTitle;
    private Image m_imageAlertIcon;
    private Image m_imageFlashEffect;

    /// <summary>
    /// Target of the fly animation in this object's local rect space, written by
    /// ProcessCloseAlertSequence.
    /// </summary>
    private Vector2 m_targetIconPosition = new Vector2();
    /// <summary>
    /// Set by SetOnCanClose and cleared when the close sequence starts, so one alert starts only
    /// one close sequence.
    /// </summary>
    private bool m_bCanCloseNoticePanel = false;

    /// <summary>
    /// Caches the UI camera, canvas and alert child objects by name; the flash overlay starts
    /// hidden.
    /// </summary>
    void Awake()
    {
        m_uiCamera = GameObject.Find("UI Camera").GetComponent<Camera>();

        m_trnfCanvas = GameObject.Find("Canvas").transform;
        m_trnfNewIconAlert = transform.Find("MenuActivationAlert");
        m_imageFlashEffect = transform.Find("FlashEffect").GetComponent<Image>();
        m_rtrnfAlertIconFrame = m_trnfNewIconAlert.Find("Alert/IconFrame").GetComponent<RectTransform>();
        m_rectTransform = GetComponent<RectTransform>();
        m_textAlertContent = m_trnfNewIconAlert.Find("Alert/Text").GetComponent<Text>();
        m_textAlertTitle = m_trnfNewIconAlert.Find("Alert/TitleText").GetComponent<Text>();
        m_imageAlertIcon = m_trnfNewIconAlert.Find("Alert/IconFrame/Icon").GetComponent<Image>();

        m_imageFlashEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// One pending notice; skillOpen marks notices made from hero skills, which do not raise
    /// OnMenuActivationComplete when they end the queue.
    /// </summary>
    private struct MenuActivationQueueEntry
    {
        public string title;
        public string description;
        public Sprite iconSprite;
        public RectTransform targetRectTransform;
        public bool skillOpen;

        public MenuActivationQueueEntry(string title, string description, Sprite iconSprite, RectTransform targetRectTransform, bool skillOpen = false)
        {
            this.title = title;
            this.description = description;
            this.iconSprite = iconSprite;
            this.targetRectTransform = targetRectTransform;
            this.skillOpen = skillOpen;
        }
    }

    Queue<MenuActivationQueueEntry> m_qMenuOpen = new Queue<MenuActivationQueueEntry>();

    /// <summary>
    /// True from OpenMenuActivationAlert until 0.5 seconds after the close sequence resets the
    /// panel; Update holds the queue while it is set.
    /// </summary>
    bool m_bIsPlaying = false;
    void Update()
    {
        // Starts at most one notice per frame, and only when none is on screen.
        if (m_qMenuOpen.Count > 0 && !m_bIsPlaying)
        {
            MenuActivationQueueEntry entry = m_qMenuOpen.Dequeue();
            MonoBehaviour.print("Dequeue ===" + entry.title
                + " :: " + entry.description
                + " :: " + entry.iconSprite
                + " :: " + entry.targetRectTransform);
            OpenMenuActivationAlert(entry.title, entry.description, entry.iconSprite, entry.targetRectTransform, entry.skillOpen);
        }
    }

    int m_nLastImpactHeroLevel = 0;
    int m_nLastImpactQuestId = 0;
    /// <summary>
    /// Queues a skill notice for opened skills whose required hero level is above the character's
    /// old level. m_nLastImpactHeroLevel then holds that requirement, and the check against
    /// TotalLevel blocks further notices until TotalLevel passes it. For example, with TotalLevel
    /// 10, a skill needing 12 is queued, and later skills are skipped until TotalLevel exceeds 12.
    /// </summary>
    public void UpdateMenuActivationByLevel()
    {
        int heroLevel = Config.instance.SelectedPlayCharacter.OldLevel;
        int totalLevel = Config.instance.SelectedPlayCharacter.TotalLevel;

        var skills = Config.instance.SelectedPlayCharacter.AccountHeroSkillList;
        if (skills == null)
            return;

        for (int i = 0; i < Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Count; i++)
        {
            int skillIdx = i;
            if (skills[skillIdx] == null)
                continue;

            var heroSkill = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == skills[skillIdx].HeroSkillId);
            if (heroSkill == null)
                continue;

            if (skills[skillIdx].IsOpened && heroSkill.RequiredHeroLevel > heroLevel
                && m_nLastImpactHeroLevel < totalLevel)
            {
                RectTransform rtrnfIconRect = FindIconRectTransform(102, 2);
                // The sprite name pads the skill id to three digits, so id 7 loads "sk_007" from
                // "gui_skills". The target is "PanelMenuBottom/Grid/ButtonMenuCharacter" (icon
                // 102, type 2).
                m_qMenuOpen.Enqueue(new MenuActivationQueueEntry(heroSkill.Name, Config.instance.Dic["A02_TXT_064"], Config.instance.LoadBundleAsset<Sprite>("gui_skills", "sk_" + heroSkill.HeroSkillId.ToString("000")), rtrnfIconRect, true));
                m_nLastImpactHeroLevel = heroSkill.RequiredHeroLevel;

                // Turns on the bottom panel's toggle, so the button the notice flies to is in its
                // opened panel.
                OpenIconParent(2);
            }
        }
    }
 
    /// <summary>
    /// Queues a notice for every opened ultimate skill on each call; no record of earlier calls is
    /// kept.
    /// </summary>
    public void UpdateMenuActivationAdvance()
    {
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Count; i++)
        {
            AccountHeroSkill skill = Config.instance.SelectedPlayCharacter.AccountHeroSkillList[i];
            if (!skill.HeroSkill.IsUltimateSkill)
                continue;
            if (skill.IsOpened)
            {
                RectTransform rtrnfIconRect = FindIconRectTransform(102, 2);
                m_qMenuOpen.Enqueue(new MenuActivationQueueEntry(skill.HeroSkill.Name, Config.instance.Dic["A02_TXT_064"], Config.instance.LoadBundleAsset<Sprite>("gui_skills", "sk_" + skill.HeroSkill.HeroSkillId.ToString("000")), rtrnfIconRect, true));
                OpenIconParent(2);
            }
        }
    }

    /// <summary>
    /// Queues a notice for an opened ultimate skill when the raised skill's required hero level is
    /// below the ultimate's, and its old level is still under the ultimate's all-skill level
    /// requirement.
    /// </summary>
    public void UpdateMenuActivationBySkillLevel(AccountHeroSkill levelUpSkill)
    {
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Count; i++)
        {
            AccountHeroSkill skill = Config.instance.SelectedPlayCharacter.AccountHeroSkillList[i];
            if (!skill.HeroSkill.IsUltimateSkill)
                continue;
            // 상승하는 스킬엘벨이 기여하는 궁극기인가
            if (levelUpSkill.HeroSkill.RequiredHeroLevel >= skill.HeroSkill.RequiredHeroLevel)
                continue;

            if (skill.IsOpened && levelUpSkill.OldLevel < skill.HeroSkill.RequiredAllSkillLevel)
            {
                skill.OldLevel = skill.Level; // 상승 이펙트 통지를 위한 처리
                RectTransform rtrnfIconRect = FindIconRectTransform(102, 2);
                m_qMenuOpen.Enqueue(new MenuActivationQueueEntry(skill.HeroSkill.Name, Config.instance.Dic["A02_TXT_064"], Config.instance.LoadBundleAsset<Sprite>("gui_skills", "sk_" + skill.HeroSkill.HeroSkillId.ToString("000")), rtrnfIconRect, true));
                OpenIconParent(2);
            }
        }
    }
    /// <summary>
    /// Handles main quest progress in three steps: it queues a notice for the entry unlocked by the
    /// quest just done, refreshes button visibility and feature flags for every entry, then reports
    /// completion when nothing is left to show.
    /// </summary>
    public void UpdateMenuActivationByQuest(bool playActivationEffect)
    {
        bool isDaily = false, isSurpress = false;
        int heroMainQuestId = Config.instance.SelectedPlayCharacter.MainQuestId;


        // Matches the entry whose required quest is the one just before the current main quest;
        // MainQuestId 8 matches RequiredMainQuestId 7.
        MenuActivation menuActivationsByQuest = Config.instance.MenuActivationList.Find(a => a.RequiredMainQuestId + 1 == heroMainQuestId);
        // m_nLastImpactQuestId keeps the same quest from queuing its notice twice; without
        // playActivationEffect, only the visibility and flag refresh below runs.
        if (menuActivationsByQuest != null && playActivationEffect && m_nLastImpactQuestId < heroMainQuestId)
        {
            // The panel is opened before the sprite and button are looked up.
            OpenIconParent(menuActivationsByQuest.MenuType);
            Sprite iconSprite = GetIconSprite(menuActivationsByQuest.IconId, menuActivationsByQuest.MenuType);
            RectTransform rtrnfTargetIcon = FindIconRectTransform(menuActivationsByQuest.IconId, menuActivationsByQuest.MenuType);
            m_qMenuOpen.Enqueue(new MenuActivationQueueEntry(menuActivationsByQuest.Title, menuActivationsByQuest.Description, iconSprite, rtrnfTargetIcon));
            m_nLastImpactQuestId = heroMainQuestId;
        }

        for (int i = 0; i < Config.instance.MenuActivationList.Count; i++)
        {
            MenuActivation menuActivation = Config.instance.MenuActivationList[i];

            RectTransform targetIcon = FindIconRectTransform(menuActivation.IconId, menuActivation.MenuType);


            if (targetIcon != null)
            {
                switch (menuActivation.DisplayType)
                {
                    case DisplayType_NewIcon:
                        // A new-icon button is visible only once its required quest is behind the
                        // current one; with required 7, it is shown at quest 8 and hidden at quest
                        // 7.
                        targetIcon.gameObject.SetActive(menuActivation.RequiredMainQuestId < heroMainQuestId);
                        break;
                    case DisplayType_ExsitIcon:
                        break;
                    case DisplayType_SkillIcon:
                        break;
                    default:
                        break;
                }
            }


            // These entry numbers feed flags and callbacks rather than buttons. For 15 and 16 the
            // last matching entry in the list sets the value, and without one the flag stays
            // false.
            if (menuActivation.ActivationNo == 15)
                isDaily = menuActivation.IsMenuActivated;
            else if (menuActivation.ActivationNo == 16)
                isSurpress = menuActivation.IsMenuActivated;
            else if (menuActivation.ActivationNo == 32 && OnUpdateCanFlying != null)
                OnUpdateCanFlying(menuActivation.IsMenuActivated);
            else if (menuActivation.ActivationNo == 35 && OnUpdatePetRiding != null)
                OnUpdatePetRiding(menuActivation.IsMenuActivated);
        }

        if (OnUpdateSubQuest != null)
            OnUpdateSubQuest(isDaily, isSurpress);

        // Completion is raised here only when no notice is queued or on screen; otherwise the
        // close sequence raises it after the last notice.
        if (OnMenuActivationComplete != null && m_qMenuOpen.Count <= 0 && playActivationEffect && !m_trnfNewIconAlert.gameObject.activeInHierarchy)
        {
            OnMenuActivationComplete();
        }
    }

    bool m_bSkillOpen = false;
    /// <summary>
    /// Shows one notice: it plays the menu-open music, marks playback busy and stops auto questing
    /// if it is on, then fills the panel. Both delayed calls run after 2 seconds;
    /// CloseMenuActivationAlert acts only after SetOnCanClose has set the flag.
    /// </summary>
    public void OpenMenuActivationAlert(string title, string description, Sprite iconSprite, RectTransform rtrnfTargetIcon, bool skillOpen)
    {
        print("OpenMenuActivationAlert");
        (InGameController.Inst.ControlledView as InGame).PlayBGM("BGM_A_Openmenu", false);
        m_bIsPlaying = true;
        PlayerControl control = MonoBehaviour.FindObjectOfType<PlayerControl>();
        if (control != null && Config.instance.SelectedPlayCharacter.AutoQuest)
            control.StopAuto(false);

        m_textAlertContent.text = description;
        m_textAlertTitle.text = title;

        m_rtrnfTargetIcon = rtrnfTargetIcon;

        if (m_rtrnfTargetIcon == null)
            m_rtrnfTargetIcon = m_rtrnfAlertIconFrame;

        m_imageAlertIcon.sprite = iconSprite;
        m_trnfNewIconAlert.gameObject.SetActive(true);
        m_bSkillOpen = skillOpen;

        Invoke("SetOnCanClose", 2f);
        Invoke("CloseMenuActivationAlert", 2f);
    }

    /// <summary>
    /// Starts the close sequence only when closing is allowed, and clears the flag first so a
    /// repeat call does nothing.
    /// </summary>
    public void CloseMenuActivationAlert()
    {
        if (m_bCanCloseNoticePanel)
        {
            m_bCanCloseNoticePanel = false;
            StartCoroutine(ProcessCloseAlertSequence());
        }
    }

    /// <summary>
    /// Plays the alert icon's flight to the target button, then a flash and an end effect. After
    /// that it resets the panel, waits 0.5 seconds and frees the queue for the next notice.
    /// </summary>
    IEnumerator ProcessCloseAlertSequence()
    {
        // Activates the target button and gives it one frame before its world position is read.
        m_rtrnfTargetIcon.gameObject.SetActive(true);
        yield return null;

        // Moves the button position from world to screen and then into this object's rect space,
        // so it can be used as the frame's anchored position.
        Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(m_uiCamera, m_rtrnfTargetIcon.transform.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_rectTransform, screenPoint, m_uiCamera, out m_targetIconPosition);

        // Wind-up point opposite the target at 30 percent distance; a target at (200,-100) gives
        // (-60,30).
        Vector2 inverted = m_targetIconPosition * -0.3f;

        // First 0.6 seconds: eases out from the centre to the wind-up point. Second 0.6 seconds:
        // eases in from there to the target.
        for (float t = 0f; t < IconEasingOutTime; t += Time.deltaTime)
        {
            m_rtrnfAlertIconFrame.anchoredPosition = Vector2.Lerp(Vector2.zero, inverted, TweenFunctions.EaseQuadOut(0f, 1f, t, IconEasingOutTime));
            yield return null;
        }

        for (float t = 0f; t < IconEasingOutTime; t += Time.deltaTime)
        {
            m_rtrnfAlertIconFrame.anchoredPosition = Vector2.Lerp(inverted, m_targetIconPosition, TweenFunctions.EaseQuadIn(0f, 1f, t, IconEasingOutTime));
            yield return null;
        }

        // Snaps to the exact target, since the frame-stepped loops stop short of t = 1.
        m_rtrnfAlertIconFrame.anchoredPosition = m_targetIconPosition;

        m_rtrnfTargetIcon.gameObject.SetActive(true);
        m_imageFlashEffect.gameObject.SetActive(true);


        // Time is doubled, so the white flash fades to clear over about 0.5 seconds.
        for (float t = 0f; t < 1f; t += Time.deltaTime * 2f)
        {
            m_imageFlashEffect.color = Color.Lerp(Color.white, Color.clear, t);
            yield return null;
        }
        m_imageFlashEffect.gameObject.SetActive(false);


        m_rtrnfAlertIconFrame.Find("IconEndEffect").gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        m_rtrnfAlertIconFrame.Find("IconEndEffect").gameObject.SetActive(false);

        // Resets the frame position, text, sprite and panel so the next notice starts from the
        // centre.
        m_rtrnfAlertIconFrame.anchoredPosition = Vector2.zero;
        m_textAlertContent.text = string.Empty;
        m_imageAlertIcon.sprite = null;
        m_trnfNewIconAlert.gameObject.SetActive(false);
        m_trnfNewIconAlert.GetComponent<Image>().DOFade(0f, 0.5f);
        m_trnfNewIconAlert.GetComponent<Image>().DORewind(true);

        yield return new WaitForSeconds(0.5f);
        m_bIsPlaying = false;
        // m_bSkillOpen still holds the last notice's value here.
        if (m_qMenuOpen.Count <= 0 && OnMenuActivationComplete != null)
        {
            if (PopupClearEvent != null)
                PopupClearEvent();
            if(!m_bSkillOpen)
                OnMenuActivationComplete();
        }
    }

    /// <summary>
    /// Switches on the "Toggle" under the panel for this menu type, for example
    /// "PanelMenuBottom/Toggle" for 2; unknown types or a missing toggle do nothing.
    /// </summary>
    private void OpenIconParent(int menuType)
    {
        Transform trnfParent = m_dicMenutypePath.ContainsKey(menuType) ? m_trnfCanvas.Find(m_dicMenutypePath[menuType] + "Toggle") : null;
        if (trnfParent != null)
        {
            trnfParent.GetComponent<Toggle>().isOn = true;
        }
    }

    /// <summary>
    /// Takes the sprite from the live menu button. An empty image path means the button's own
    /// Image; otherwise it is read from the child at that path, such as "Menu/Image". Null comes
    /// back when the button, child or Image is missing.
    /// </summary>
    private Sprite GetIconSprite(int iconId, int menuType)
    {
        RectTransform targetIcon = FindIconRectTransform(iconId, menuType);
        string imagePath = GetImagePath(iconId);
        Image iconImage = null;
        if (targetIcon != null)
        {
            if (string.IsNullOrEmpty(imagePath))
            {
                iconImage = targetIcon.GetComponent<Image>();
            }
            else
            {
                Transform targetImageTrnf = targetIcon.Find(imagePath);
                if (targetImageTrnf != null)
                    iconImage = targetImageTrnf.GetComponent<Image>();
                else
                {
                    print("ICON IS NULL");
                    return null;
                }
            }
        }
        return iconImage != null ? iconImage.sprite : null;
    }

    /// <summary>
    /// Builds "&lt;panel&gt;Grid/&lt;button&gt;", for example type 1 and icon 8 give
    /// "PanelMenuRightTop/Grid/ButtonMenuArena". It returns null for an unknown type or id, or when
    /// no such object exists.
    /// </summary>
    private RectTransform FindIconRectTransform(int iconId, int menuType)
    {
        if (!m_dicMenutypePath.ContainsKey(menuType) || !m_dicIconIdPath.ContainsKey(iconId))
            return null;

        // Looks the Canvas up again when the cached reference is not set.
        if (m_trnfCanvas == null)
            m_trnfCanvas = GameObject.Find("Canvas").transform;

        string buttonPath = m_dicMenutypePath[menuType] + "Grid/" + m_dicIconIdPath[iconId].canvasPath;
        Transform targetIconTrnf = m_trnfCanvas.Find(buttonPath);

        if (targetIconTrnf != null)
        {
            return targetIconTrnf.GetComponent<RectTransform>();
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns null for an unknown icon id.
    /// </summary>
    private string GetImagePath(int iconId)
    {
        if (!m_dicIconIdPath.ContainsKey(iconId))
            return null;

        string imagePath = m_dicIconIdPath[iconId].imagePath;

        return imagePath;
    }

    /// <summary>
    /// Called by Invoke from OpenMenuActivationAlert after 2 seconds to allow the close sequence.
    /// </summary>
    void SetOnCanClose()
    {
        m_bCanCloseNoticePanel = true;
    }
}
