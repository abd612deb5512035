/*
 * Drives a popup with two modes over one background: a ladder of fame ranks (sections 0 to 3) and
 * a trophy enchant view (sections 4 and 5). EntryAction must run before anything else, because it
 * clones the section prefabs loaded in Awake, resolves their transforms, builds pages of five rank
 * icons, fills labels, wires buttons and shows the character's current rank. The two modes share
 * m_trnfSections and are switched by ChangeHonorDisplay and OpenHonorTrophyDisplay. Rank requests
 * leave through SendAcquireFameEvent, and enchant requests go through GameUI.SendFameTrophyEnchant
 * using nUsableNormalItemCount, which the item checks compute first. UpdateAcquireFame,
 * UpdateTrophyImageCoroutine and NextTrophyActivate are public refresh entry points that re-read
 * the character state from Config.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// 명예제 컨트롤
public class PopupHonorControl : MonoBehaviour {
    /// <summary>
    /// Holds the state of the caution popup's toggle, set through OnChangeValueConfirm. Only the
    /// branch of SendFameTrophyEnchant for a character with at least one active trophy reads it.
    /// When it is true, that branch skips the caution about spending replacement items.
    /// </summary>
    bool isOpenCautionPopup = false;
    /// <summary>
    /// Set from the enchant item type's DailyUseMaxCount on each SendFameTrophyEnchant call. The
    /// red limit message in OpenCautionPopup(false, …) formats this value, so it holds the limit
    /// read during the call that opened that popup.
    /// </summary>
    int MaxEnchantItemCount;
    /// <summary>
    /// Normal enchant items that can be spent right now: the smaller of the owned stack total and
    /// GetItemTypeRemainCount for the item's type. SendFameTrophyEnchant then clamps it to the
    /// step's RequiredItemCount, and OpenUseDiaPopup sends it. Example: 30 owned and 20 remaining
    /// gives 20; with a requirement of 15 the request carries 15.
    /// </summary>
    int nUsableNormalItemCount = 0;
    
    private bool isOpen = false;

    /// <summary>
    /// Parent of every cloned section and of the trophy panels (Image, Button, RequiredItem,
    /// Resource, BackgroundAdditionalBuff). All section lookups go through it.
    /// </summary>
    private Transform m_trnfBg = null; // Background 트랜스폼

    /// <summary>
    /// Fixed slots filled by InitTransform by name. Index 0 holds the info text and the mode
    /// buttons, 1 the paged rank icons, 2 the current-rank stats, 3 the next-rank stats and acquire
    /// button, 4 the trophy toggles, and 5 the trophy image, options and progress slider.
    /// </summary>
    private Transform[] m_trnfSections = new Transform[6]; // 섹션 트랜스폼 어레이

    /// <summary>
    /// DisplayCharacterModel expects child 0 to be the camera. A second child appears only once the
    /// player model has been spawned.
    /// </summary>
    private Transform m_trnfMdl = null; // 캐릭터 모델 트랜스폼

    /// <summary>
    /// The prefabs are loaded once in Awake. CreateSection places clones of them under the
    /// background, so these fields stay as templates and are never parented themselves.
    /// </summary>
    private GameObject m_objSection0 = null; // 명예지 섹션0 오브젝트
    private GameObject m_objSection1 = null; // 명예지 섹션1 오브젝트
    private GameObject m_objSection2 = null; // 명예지 섹션2 오브젝트
    private GameObject m_objSection3 = null; // 명예지 섹션3 오브젝트

    private GameObject m_objSection4 = null; // 명예자격 트로피 섹션4 오브젝트
    private GameObject m_objSection5 = null; // 명예자격 트로피 섹션5 오브젝트

    /// <summary>
    /// MovePage sets this from the arrow buttons, and the arrows read it at click time to compute
    /// the neighbouring page.
    /// </summary>
    private int m_nPageIndex = 0; // 현재 페이지인덱스
    /// <summary>
    /// Remembers which page is visible, so MovePage can hide it before showing the new one. It
    /// starts at 0 to match InitTransform leaving only page 0 active.
    /// </summary>
    private int m_nLastPageIndex = 0; // 이전의 페이지인덱스
    /// <summary>
    /// Children of Section1/HonorClass in creation order. A rank with id n is on page (n - 1) / 5
    /// at child (n - 1) % 5.
    /// </summary>
    private List<Transform> m_trnfPageList = new List<Transform>(); // 페이지리스트

    /// <summary>
    /// One shared highlight that SelectHonorClass moves under whichever rank icon was clicked.
    /// </summary>
    private Transform m_trnfSelect = null; // 선택 트랜스폼

    /// <summary>
    /// The two mode buttons in section 0. Each mode hides its own button and shows the other one.
    /// </summary>
    private Button m_btnHonor = null; // 명예지 버튼
    private Button m_btnTrophy = null; // 명예자격 버튼

    /// <summary>
    /// Found by object name in Awake. It opens the shortage and confirm dialogs and sends the
    /// trophy enchant request.
    /// </summary>
    private GameUI m_GameUI = null; // GameUI컴포넌트

    // 자신의 명예지 아이디
    private int m_nOwnFameId {
        // Read from the selected character on every access, so it reflects a newly acquired rank
        // without caching. DisplayHonor treats 0 or less as holding no rank.
        get {
           return Config.instance.SelectedPlayCharacter.FameId;        
        }
    } 

    // 자신의 명예지 포인트
    private int m_nOwnFamePoint {
        // Also read live, and shown in section 0 with thousand separators.
        get {
           return Config.instance.SelectedPlayCharacter.FamePoint;        
        }
    } 

    /// <summary>
    /// Signature of SendAcquireFameEvent, which SendAcquireFame raises only when the next rank
    /// exists and the character's points reach its requirement.
    /// </summary>
    public delegate void SendAcquireFameDelegate();

    /// <summary>
    /// Receives "BTN" from PlayButtonSound and "CHK" from PlayToggleSound.
    /// </summary>
    public delegate void PlaySoundDelegate(string sSnd);

    /// <summary>
    /// Used by SendAcquireFame to show a centred message when the next rank cannot be acquired.
    /// </summary>
    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);

    // 명예지 획득검사 버튼 델리게이트
    public event SendAcquireFameDelegate SendAcquireFameEvent;

    /// <summary>
    /// PlayButtonSound invokes this directly, so a subscriber must be attached before any button
    /// wired by InsertSoundEvent is clicked.
    /// </summary>
    public event PlaySoundDelegate PlaySound;

    /// <summary>
    /// Invoked directly by SendAcquireFame, so it needs a subscriber before the acquire button is
    /// used.
    /// </summary>
    public event ToastingDelegate ToastingEvent;

    // 초기화
    void Awake() {
        // The popup prefab must contain children named PopupBackground and CharacterModel. Later
        // methods dereference both without null checks.
        m_trnfBg = transform.Find("PopupBackground");
        m_trnfMdl = transform.Find("CharacterModel");

        // All six section templates come from the same asset bundle. CreateSection clones them in
        // index order.
        m_objSection0 = Config.instance.LoadBundleAsset<GameObject>("gui_honor", "Section0");
        m_objSection1 = Config.instance.LoadBundleAsset<GameObject>("gui_honor", "Section1");
        m_objSection2 = Config.instance.LoadBundleAsset<GameObject>("gui_honor", "Section2");
        m_objSection3 = Config.instance.LoadBundleAsset<GameObject>("gui_honor", "Section3");
        m_objSection4 = Config.instance.LoadBundleAsset<GameObject>("gui_honor", "Section4");
        m_objSection5 = Config.instance.LoadBundleAsset<GameObject>("gui_honor", "Section5");

        // Needs a scene object named exactly "GameUI" with a GameUI component, or this line
        // throws.
        m_GameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
    }

    // 트랜스폼 초기화
    private void InitTransform() {
        // The names searched here are the names CreateSection assigns, so CreateSection must run
        // first.
        m_trnfSections[0] = m_trnfBg.Find("Section0");
        m_trnfSections[1] = m_trnfBg.Find("Section1");
        m_trnfSections[2] = m_trnfBg.Find("Section2");
        m_trnfSections[3] = m_trnfBg.Find("Section3");
        m_trnfSections[4] = m_trnfBg.Find("Section4");
        m_trnfSections[5] = m_trnfBg.Find("Section5");

        // Labels of the trophy section's button and of the background's panel are filled from the
        // dictionary here, before the panels are hidden.
        m_trnfSections[4].Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A13_TXT_055"];
        m_trnfBg.Find("Image/Text").GetComponent<Text>().text = Config.instance.Dic["A13_TXT_052"];
        m_trnfBg.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A13_TXT_054"];
        // Clearing the listeners first keeps repeated EntryAction calls from stacking several open
        // handlers on the same button.
        m_trnfSections[4].Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfSections[4].Find("Button").GetComponent<Button>().onClick.AddListener(() => {
            OpenAdditionalBuffPopup(true);
        });
        // The popup starts in rank mode, so the trophy-only panels and sections 4 and 5 are hidden
        // until OpenHonorTrophyDisplay shows them.
        m_trnfBg.Find("Image").gameObject.SetActive(false);
        m_trnfBg.Find("Button").gameObject.SetActive(false);
        m_trnfSections[4].gameObject.SetActive(false);
        m_trnfSections[5].gameObject.SetActive(false);

        GameObject objPage = Config.instance.LoadBundleAsset<GameObject>("gui_honor", "Page");
        GameObject objHonor = Config.instance.LoadBundleAsset<GameObject>("gui_honor", "ImageHonor");

        Transform trnfClass = m_trnfSections[1].Find("HonorClass");

        // Builds the paged rank list: a new page is created whenever the index is a multiple of
        // five, before that index's icon is made. Example with 12 ranks: indices 0, 5 and 10
        // create Page0, Page1 and Page2, and rank 7 (index 6) goes onto Page1.
        for (int nIdx = 0; nIdx < Config.instance.FameList.Count; ++nIdx) {
            int nFameId = nIdx + 1;

            if (nIdx % 5 == 0) {
                Transform trnfPage = GameObject.Instantiate<GameObject>(objPage).transform;
                // The page name carries the page number so the icon step below can find its parent
                // by name.
                trnfPage.name = "Page" + (nIdx / 5).ToString();
                RectTransform rtrnfPage = trnfPage.GetComponent<RectTransform>();
                rtrnfPage.SetParent(trnfClass);
                rtrnfPage.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
                rtrnfPage.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }

            Transform trnfHonor = GameObject.Instantiate<GameObject>(objHonor).transform;
            // Icons are named ImageHonor plus the one-based rank id. InitString, InitButton,
            // LockClass and DisplayHonor all look them up by that name.
            trnfHonor.name = "ImageHonor" + nFameId;
            // The sprite name uses the rank id padded to two digits, so rank 7 loads ico_honor_07.
            trnfHonor.Find("ImageRank").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_honor", "ico_honor_" + (nFameId).ToString("D2"));
            RectTransform rtrnfHonor = trnfHonor.GetComponent<RectTransform>();
            // Finds the page created in this loop, at the same or an earlier index. Anchored
            // position and scale are reset after reparenting so the icon takes the page's layout.
            rtrnfHonor.SetParent(trnfClass.Find("Page" + (nIdx / 5).ToString()));
            rtrnfHonor.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
            rtrnfHonor.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        // Every child of HonorClass becomes a page entry and is hidden. Only page 0 is then shown,
        // so at least one rank must exist for the index below to succeed.
        m_trnfPageList.Clear();
        for (int nIdx = 0; nIdx < trnfClass.childCount; ++nIdx) {
            m_trnfPageList.Add(trnfClass.GetChild(nIdx));
            trnfClass.GetChild(nIdx).gameObject.SetActive(false); // false 처리
        }
        m_trnfPageList[0].gameObject.SetActive(true); // 기본 페이지는 true 처리

        // The selection highlight lives in section 1 and is reparented later by SelectHonorClass.
        m_trnfSelect = m_trnfSections[1].Find("ImageSelect");
    }

    //String and Buff List init     
    private void OpenAdditionalBuffPopup(bool bOpen) {
        // Shows or hides the extra-buff panel. SetAsLastSibling draws it above the other
        // background children. Labels and the close handler are reset on every call, whatever the
        // value of bOpen.
        m_trnfBg.Find("BackgroundAdditionalBuff").gameObject.SetActive(bOpen);
        m_trnfBg.Find("BackgroundAdditionalBuff").SetAsLastSibling();
        m_trnfSections[4].Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A13_TXT_055"];
        m_trnfBg.Find("BackgroundAdditionalBuff/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        // The close button calls back into this method with false, which hides the panel again.
        m_trnfBg.Find("BackgroundAdditionalBuff/ButtonClose").GetComponent<Button>().onClick.AddListener(() => {
            OpenAdditionalBuffPopup(false);
        });
        m_trnfBg.Find("BackgroundAdditionalBuff/ListTitle/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A13_TXT_055"];
        m_trnfBg.Find("BackgroundAdditionalBuff/ListOption/TextTitleCurrent").GetComponent<Text>().text = Config.instance.Dic["A13_TXT_056"];
        // When opening, every row under ListOption is hidden and then re-shown one by one with
        // SetAsLastSibling. The sibling order therefore becomes: current title, current buff rows,
        // divider, next title, next buff rows.
        if (bOpen) {
            Transform ListOption = m_trnfBg.Find("BackgroundAdditionalBuff/ListOption");
            
            for (int nChildIdx = 0; nChildIdx < ListOption.childCount; ++nChildIdx) {
                ListOption.GetChild(nChildIdx).gameObject.SetActive(false); // false 처리
            }
            ListOption.Find("TextTitleCurrent").gameObject.SetActive(true);
            ListOption.Find("TextTitleCurrent").SetAsLastSibling();

            List<FameTrophyBuff> curFameTrophyBuff = new List<FameTrophyBuff>();
            // A CompleteFameTrophyId of -1 means no trophy is complete. The current-buff list then
            // stays empty and only the current title row appears.
            if (Config.instance.SelectedPlayCharacter.CompleteFameTrophyId != -1) {
                curFameTrophyBuff = Config.instance.FameTrophyBuffList.FindAll(a => a.TrophyId == Config.instance.SelectedPlayCharacter.CompleteFameTrophyId);
            }
            if (curFameTrophyBuff != null) {
                for (int nCurAttrIdx = 0; nCurAttrIdx < curFameTrophyBuff.Count; ++nCurAttrIdx) {
                    // Rows are reused by name (TextCurrentAdditionalOption0, 1, …) and a new clone
                    // is made only when the name is missing. Rows from an earlier, longer list
                    // stay hidden because of the reset pass above.
                    Transform CurAdditionalOption = ListOption.Find("TextCurrentAdditionalOption" + nCurAttrIdx);
                    if (CurAdditionalOption == null) {
                        CurAdditionalOption = GameObject.Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_honor", "TextAdditionalOption")).transform;
                        CurAdditionalOption.SetParent(ListOption);
                        CurAdditionalOption.name = "TextCurrentAdditionalOption" + nCurAttrIdx;
                        RectTransform rtrnfOption = CurAdditionalOption.GetComponent<RectTransform>();
                        rtrnfOption.anchoredPosition3D = Vector3.zero;
                        rtrnfOption.localScale = Vector3.one;
                    }
                    else {
                        CurAdditionalOption.gameObject.SetActive(true);
                    }
                    // Each row formats the attribute's display name and its formatted value.
                    // AttrList must contain every AttrId used by the trophy buffs, or Find returns
                    // null here.
                    CurAdditionalOption.GetComponent<Text>().text = string.Format(Config.instance.Dic["A13_TXT_058"], Config.instance.AttrList.Find(id => id.AttrId == curFameTrophyBuff[nCurAttrIdx].AttrId).Name, Config.instance.FormatAttributeValue(curFameTrophyBuff[nCurAttrIdx].AttrId, curFameTrophyBuff[nCurAttrIdx].Value));
                    CurAdditionalOption.SetAsLastSibling();
                }
            }

            ListOption.Find("ImageLine").gameObject.SetActive(true);
            ListOption.Find("ImageLine").SetAsLastSibling();
            ListOption.Find("TextTitleNext").gameObject.SetActive(true);
            ListOption.Find("TextTitleNext").SetAsLastSibling();

            // The next trophy is chosen as follows: trophy 1 when none is complete, otherwise the
            // completed id plus one while that id is below the trophy count. Example with 6
            // trophies: a completed id of 3 lists trophy 4's buffs, and a completed id of 6 leaves
            // the list empty.
            int nTrophyCount = Config.instance.FameTrophyList.Count;
            List<FameTrophyBuff> nextFameTrophyBuff = new List<FameTrophyBuff>();
            if (Config.instance.SelectedPlayCharacter.CompleteFameTrophyId == -1) {
                nextFameTrophyBuff = Config.instance.FameTrophyBuffList.FindAll(a => a.TrophyId == 1);
            }
            else if (Config.instance.SelectedPlayCharacter.CompleteFameTrophyId < nTrophyCount) {
                nextFameTrophyBuff = Config.instance.FameTrophyBuffList.FindAll(a => a.TrophyId == Config.instance.SelectedPlayCharacter.CompleteFameTrophyId + 1);
            }
            if (nextFameTrophyBuff != null) {
                if (Config.instance.SelectedPlayCharacter.CompleteFameTrophyId == -1) {
                    // The title number matches the trophy whose buffs are listed below it: 1 when
                    // none is complete, otherwise the completed id plus one.
                    ListOption.Find("TextTitleNext").GetComponent<Text>().text = string.Format(Config.instance.Dic["A13_TXT_057"], 1);
                }
                else {
                    ListOption.Find("TextTitleNext").GetComponent<Text>().text = string.Format(Config.instance.Dic["A13_TXT_057"], Config.instance.SelectedPlayCharacter.CompleteFameTrophyId + 1);
                }
                for (int nNextAttrIdx = 0; nNextAttrIdx < nextFameTrophyBuff.Count; ++nNextAttrIdx) {
                    // Next-trophy rows use their own name prefix, so they never collide with the
                    // current-trophy rows that share the same ListOption parent.
                    Transform trnfNextOption = ListOption.Find("TextNextAdditionalOption" + nNextAttrIdx);
                    if (trnfNextOption == null) {
                        trnfNextOption = GameObject.Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_honor", "TextAdditionalOption")).transform;
                        trnfNextOption.SetParent(ListOption);
                        trnfNextOption.name = "TextNextAdditionalOption" + nNextAttrIdx;
                        RectTransform rtrnfOption = trnfNextOption.GetComponent<RectTransform>();
                        rtrnfOption.anchoredPosition3D = Vector3.zero;
                        rtrnfOption.localScale = Vector3.one;
                    }
                    else {
                        trnfNextOption.gameObject.SetActive(true);
                    }
                    trnfNextOption.GetComponent<Text>().text = string.Format(Config.instance.Dic["A13_TXT_058"], Config.instance.AttrList.Find(id => id.AttrId == nextFameTrophyBuff[nNextAttrIdx].AttrId).Name, Config.instance.FormatAttributeValue(nextFameTrophyBuff[nNextAttrIdx].AttrId, nextFameTrophyBuff[nNextAttrIdx].Value));
                    trnfNextOption.SetAsLastSibling();
                }
            }
            else {
                ListOption.Find("TextTitleNext").GetComponent<Text>().text = string.Empty;
            }
        }
    }
    // 문자열 초기화
    private void InitString() {
        // Static labels. This must run after InitTransform, since it reaches into sections and
        // pages that InitTransform resolved and built.
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A14_NAME_001"];

        m_trnfSections[0].Find("TextInfo/TextRanking").GetComponent<Text>().text = Config.instance.Dic["A14_TXT_001"];
        m_trnfSections[0].Find("TextInfo/TextHonor").GetComponent<Text>().text = Config.instance.Dic["A14_TXT_003"];
        m_trnfSections[0].Find("TextInfo/TextHonorPoint").GetComponent<Text>().text = Config.instance.Dic["A14_TXT_005"];
        m_trnfSections[0].Find("TextInfo/TextWin").GetComponent<Text>().text = Config.instance.Dic["A14_TXT_006"];

        for (int nIdx = 0; nIdx < Config.instance.FameList.Count; ++nIdx) {
            // Each rank title goes into the Text child of its icon, found on page index / 5 with
            // the same naming as InitTransform.
            m_trnfPageList[nIdx / 5].Find("ImageHonor" + (nIdx + 1) + "/Text").GetComponent<Text>().text = Config.instance.FameList[nIdx].Title;
        }

        m_trnfSections[2].Find("ImageBanner/Text").GetComponent<Text>().text = Config.instance.Dic["A14_TXT_013"];

        m_trnfSections[3].Find("ImageBanner/Text").GetComponent<Text>().text = Config.instance.Dic["A14_TXT_014"];
        m_trnfSections[3].Find("ImageNextRank/TextNextRank").GetComponent<Text>().text = Config.instance.Dic["A14_TXT_015"];
        m_trnfSections[3].Find("ButtonHonor/Text").GetComponent<Text>().text = Config.instance.Dic["A14_BTN_001"];

    }

    // 버튼 초기화
    private void InitButton() {
        for (int nIdx = 0; nIdx < Config.instance.FameList.Count; ++nIdx) {
            // Declared inside the loop body, so each click lambda captures its own rank id rather
            // than a shared loop counter.
            int nFameId = nIdx + 1;

            // Listeners are cleared before adding, and the click sound replaces any existing
            // EventTrigger entries, so repeat calls stay idempotent.
            m_trnfPageList[nIdx / 5].Find("ImageHonor" + (nFameId)).GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfPageList[nIdx / 5].Find("ImageHonor" + (nFameId)).GetComponent<Button>().onClick.AddListener(() => { SelectHonorClass(nFameId); });
            InsertSoundEvent(m_trnfPageList[nIdx / 5].Find("ImageHonor" + nFameId), 1);
        }

        // 명예자격버튼 체크
        m_btnHonor = m_trnfSections[0].Find("HonorButton").GetComponent<Button>();
        m_btnTrophy = m_trnfSections[0].Find("TrophyButton").GetComponent<Button>();

        // The trophy used for the notice mark is trophy 1 when the character has no active trophy
        // (null or empty list), otherwise the trophy of the last entry in ActivateFameTrophy.
        FameTrophy curFameTrophy = null;
        if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy == null || Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count <= 0) {
            curFameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == 1);
        }
        else {
            curFameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == (Config.instance.SelectedPlayCharacter.ActivateFameTrophy[Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count - 1]).FameTrophyId);
        }

        // The notice mark needs all four conditions: the rank reaches the trophy's requirement,
        // free enchants remain, not every trophy is complete, and CheckHonorSymbolcount finds
        // enough items. That last call also refreshes nUsableNormalItemCount. Example: 3 free
        // enchants with 1 used still counts as free remaining.
        if (curFameTrophy.RequiredFameId <= Config.instance.SelectedPlayCharacter.FameId && Config.instance.GameConfig.FameTrophyFreeEnchantCount > Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy
            && Config.instance.SelectedPlayCharacter.CompleteFameTrophyId < Config.instance.FameTrophyList.Count && CheckHonorSymbolcount()) {
            m_trnfSections[0].Find("TrophyButton/ContentsNoticeMark").gameObject.SetActive(true);
        }
        else {
            m_trnfSections[0].Find("TrophyButton/ContentsNoticeMark").gameObject.SetActive(false);
        };

        m_btnHonor.onClick.RemoveAllListeners();
        m_btnHonor.onClick.AddListener(() => { ChangeHonorDisplay(); });
        // The trophy mode button stays disabled until the rank reaches trophy 1's RequiredFameId.
        // UpdateAcquireFame re-enables it once a new rank crosses that threshold.
        if (Config.instance.SelectedPlayCharacter.FameId < Config.instance.FameTrophyList.Find(a => a.TrophyId == 1).RequiredFameId) {
            m_btnTrophy.interactable = false;
        }
        else {
            m_btnTrophy.interactable = true;
        }
        m_btnTrophy.onClick.RemoveAllListeners();
        m_btnTrophy.onClick.AddListener(() => { OpenHonorTrophyDisplay(); });
        // The popup opens in rank mode, so only the button that switches to trophy mode is
        // visible.
        m_btnTrophy.gameObject.SetActive(true);
        m_btnHonor.gameObject.SetActive(false);


        m_trnfSections[1].Find("ButtonLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        // The target page is computed from m_nPageIndex when the click happens. MovePage ignores
        // targets below 0 or past the last page, so the arrows stop at the ends.
        m_trnfSections[1].Find("ButtonLeft").GetComponent<Button>().onClick.AddListener(() => { MovePage(m_nPageIndex - 1); });
        InsertSoundEvent(m_trnfSections[1].Find("ButtonLeft"), 1);
        m_trnfSections[1].Find("ButtonRight").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfSections[1].Find("ButtonRight").GetComponent<Button>().onClick.AddListener(() => { MovePage(m_nPageIndex + 1); });
        InsertSoundEvent(m_trnfSections[1].Find("ButtonRight"), 1);

        m_trnfSections[3].Find("ButtonHonor").GetComponent<Button>().onClick.RemoveAllListeners();
        // The acquire button only raises the request. SendAcquireFame decides whether the points
        // are enough.
        m_trnfSections[3].Find("ButtonHonor").GetComponent<Button>().onClick.AddListener(() => { SendAcquireFame(); });
        InsertSoundEvent(m_trnfSections[3].Find("ButtonHonor"), 1);
    }

    //명예 강화 아이템 수량 검사
    private bool CheckHonorSymbolcount() {
        // Sums stack counts over every inventory slot holding the normal enchant item, and
        // separately the replacement item. Only the normal item is capped by the daily remaining
        // count.
        List<InventorySlot> matches = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(
                match => match.SlotItem is HeroItem &&
                (match.SlotItem as HeroItem).ItemId == Config.instance.GameConfig.FameTrophyEnchantItemId);

        List<InventorySlot> unqiueMatches = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(
                match => match.SlotItem is HeroItem &&
                (match.SlotItem as HeroItem).ItemId == Config.instance.GameConfig.FameTrophyEnchantReplacementItemId);

        Item normalEnchantItem = Config.instance.ItemList.Find(a => a.ItemId == Config.instance.GameConfig.FameTrophyEnchantItemId);
        ItemType itm = Config.instance.ItemTypeList.Find(a => a.ItemTypeId == normalEnchantItem.ItemType);

        FameTrophy fameTrophy = null;
        FameTrophySwitch fameTrophySwitch = null;
        ActivateFameTrophy activateFameTrophy = null;

        int MaxEnchantNormalItemCount = 0;
        int MaxEnchantUniqueItemCount = 0;
        if (matches != null) {
            for (int i = 0; i < matches.Count; i++) {
                MaxEnchantNormalItemCount += matches[i].Count;
            }
        }
        if (unqiueMatches != null) {
            for (int i = 0; i < unqiueMatches.Count; i++) {
                MaxEnchantUniqueItemCount += unqiueMatches[i].Count;
            }
        }

        // Side effect: writes the shared nUsableNormalItemCount field, which OpenUseDiaPopup later
        // sends.
        nUsableNormalItemCount = Math.Min(MaxEnchantNormalItemCount, Config.instance.GetItemTypeRemainCount(normalEnchantItem.ItemType));

        // With an active trophy, the target step is the last active record's switch and entry.
        // When that entry index has reached the switch's entry count, the step rolls over to entry
        // 0 of the next switch. Example: a switch with 5 entries at EntryIdx 5 moves to switch +
        // 1, entry 0.
        if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count > 0) {
            int LastIndex = Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count - 1;
            int nTrophyId = Config.instance.SelectedPlayCharacter.ActivateFameTrophy[LastIndex].FameTrophyId;
            activateFameTrophy = Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Find(a => a.FameTrophyId == nTrophyId);
            int SwitchIdx = activateFameTrophy.FameTrophySwitchId;
            int EntryIdx = activateFameTrophy.FameTrophySwitchEntryId;

            fameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == nTrophyId);
            fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a => a.SwitchId == SwitchIdx);
            int forCountEntry = fameTrophySwitch.SwitchEntryList.Count;
            if (forCountEntry <= EntryIdx) {
                fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a => a.SwitchId == (SwitchIdx + 1));
                EntryIdx = 0;
            }
            // Usable normal items plus all replacement items must reach the step's
            // RequiredItemCount. Example: 4 usable, 2 replacement and a requirement of 6 gives
            // true.
            if (nUsableNormalItemCount + MaxEnchantUniqueItemCount >= fameTrophySwitch.SwitchEntryList[EntryIdx].RequiredItemCount) {
                return true;
            }
            return false;
        }
        else {
            // With no active trophy, the first step of trophy 1, switch 1, list position 0, is the
            // target.
            fameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == 1);
            fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a => a.SwitchId == 1);
            if (nUsableNormalItemCount + MaxEnchantUniqueItemCount >= fameTrophySwitch.SwitchEntryList[0].RequiredItemCount) {
                return true;
            }
            return false;
        }
    }

    //명예랑 버튼 선택시 Display list
    public void ChangeHonorDisplay() {
        // Switches to rank mode, the exact mirror of OpenHonorTrophyDisplay: sections 1 to 3 are
        // shown, the trophy panels hidden, and the mode buttons swapped.
        m_trnfSections[1].gameObject.SetActive(true);
        m_trnfSections[2].gameObject.SetActive(true);
        m_trnfSections[3].gameObject.SetActive(true);
        m_trnfSections[4].gameObject.SetActive(false);
        m_trnfSections[5].gameObject.SetActive(false);
        m_trnfBg.Find("Image").gameObject.SetActive(false);
        m_trnfBg.Find("Button").gameObject.SetActive(false);
        m_trnfBg.Find("RequiredItem").gameObject.SetActive(false);
        m_btnHonor.gameObject.SetActive(false);
        m_btnTrophy.gameObject.SetActive(true);
    }

    // 명예자격 display init
    public void OpenHonorTrophyDisplay() {
        // Switches to trophy mode, clears the four option rows, wires the six toggles, selects a
        // trophy and refreshes the item count label.
        Debug.Log("OpenHonorTrophyDisplay");
        m_trnfSections[1].gameObject.SetActive(false);
        m_trnfSections[2].gameObject.SetActive(false);
        m_trnfSections[3].gameObject.SetActive(false);
        m_trnfSections[4].gameObject.SetActive(true);
        m_trnfSections[5].gameObject.SetActive(true);
        m_trnfBg.Find("Image").gameObject.SetActive(true);
        m_trnfBg.Find("Button").gameObject.SetActive(true);
        m_trnfBg.Find("RequiredItem").gameObject.SetActive(true);
        m_btnHonor.gameObject.SetActive(true);
        m_btnTrophy.gameObject.SetActive(false);

        //option init
        for (int i = 1; i <= 4; ++i) {
            // A single space rather than empty text blanks each gain label. The gain arrow image
            // is hidden until UpdateTrophyImage decides.
            m_trnfSections[5].Find("Option/Image" + i + "/EntryBuff").GetComponent<Text>().text = " ";
            m_trnfSections[5].Find("Option/Image" + (i) + "/Image").gameObject.SetActive(false);
        }
        //toggle function setting
        m_trnfSections[4].Find("Toggle/TrophyImg1").GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { OnValueChangedTrophyToggle(m_trnfSections[4].Find("Toggle/TrophyImg1").GetComponent<Toggle>()); });
        m_trnfSections[4].Find("Toggle/TrophyImg2").GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { OnValueChangedTrophyToggle(m_trnfSections[4].Find("Toggle/TrophyImg2").GetComponent<Toggle>()); });
        m_trnfSections[4].Find("Toggle/TrophyImg3").GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { OnValueChangedTrophyToggle(m_trnfSections[4].Find("Toggle/TrophyImg3").GetComponent<Toggle>()); });
        m_trnfSections[4].Find("Toggle/TrophyImg4").GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { OnValueChangedTrophyToggle(m_trnfSections[4].Find("Toggle/TrophyImg4").GetComponent<Toggle>()); });
        m_trnfSections[4].Find("Toggle/TrophyImg5").GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { OnValueChangedTrophyToggle(m_trnfSections[4].Find("Toggle/TrophyImg5").GetComponent<Toggle>()); });
        m_trnfSections[4].Find("Toggle/TrophyImg6").GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { OnValueChangedTrophyToggle(m_trnfSections[4].Find("Toggle/TrophyImg6").GetComponent<Toggle>()); });

        // Selects the toggle of the last active trophy, or toggle 1 when none is active. Setting
        // isOn raises onValueChanged only when the value actually changes, so an already-selected
        // toggle does not refresh section 5 here.
        int LastIndex = 0;
        int lastTrophyId = 0;
        if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count > 0) {
            LastIndex = Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count - 1;
            lastTrophyId = Config.instance.SelectedPlayCharacter.ActivateFameTrophy[LastIndex].FameTrophyId;
            m_trnfSections[4].Find("Toggle/TrophyImg" + lastTrophyId).GetComponent<Toggle>().isOn = true;

        }
        else {
            m_trnfSections[4].Find("Toggle/TrophyImg1").GetComponent<Toggle>().isOn = true;
        }

        // 실행버튼 클릭
        m_trnfBg.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("Button").GetComponent<Button>().onClick.AddListener(() => { SendFameTrophyEnchant(); });
        // Fills the item count label for the step the character is on, independent of which toggle
        // is selected.
        ChangeEnchantItemCount();
    }

    //명예 강화 텍스트 Display update
    public void ChangeEnchantItemCount() {
        // Repeats the inventory count of CheckHonorSymbolcount without touching the shared field.
        // The label shows owned items (normal plus replacement) over the required count.
        List<InventorySlot> matches = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(
                           match => match.SlotItem is HeroItem &&
                           (match.SlotItem as HeroItem).ItemId == Config.instance.GameConfig.FameTrophyEnchantItemId);

        List<InventorySlot> unqiueMatches = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(
                match => match.SlotItem is HeroItem &&
                (match.SlotItem as HeroItem).ItemId == Config.instance.GameConfig.FameTrophyEnchantReplacementItemId);

        int MaxEnchantNormalItemCount = 0;
        int MaxEnchantUniqueItemCount = 0;

        if (matches != null) {
            for (int i = 0; i < matches.Count; i++) {
                MaxEnchantNormalItemCount += matches[i].Count;
            }
        }
        if (unqiueMatches != null) {
            for (int i = 0; i < unqiueMatches.Count; i++) {
                MaxEnchantUniqueItemCount += unqiueMatches[i].Count;
            }
        }

        int nTrophyId = 0;

        Item normalEnchantItem = Config.instance.ItemList.Find(a => a.ItemId == Config.instance.GameConfig.FameTrophyEnchantItemId);
        ItemType itm = Config.instance.ItemTypeList.Find(a => a.ItemTypeId == normalEnchantItem.ItemType);

        int nUsableCount = Math.Min(MaxEnchantNormalItemCount, Config.instance.GetItemTypeRemainCount(normalEnchantItem.ItemType));

        // The step is found the same way as in CheckHonorSymbolcount: last active record, rolled
        // to the next switch when its entry index reaches the entry count.
        if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count > 0) {
            int LastIndex = Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count - 1;
            nTrophyId = Config.instance.SelectedPlayCharacter.ActivateFameTrophy[LastIndex].FameTrophyId;
            ActivateFameTrophy activateFameTrophy = Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Find(a => a.FameTrophyId == nTrophyId);
            int SwitchIdx = activateFameTrophy.FameTrophySwitchId;
            int EntryIdx = activateFameTrophy.FameTrophySwitchEntryId;

            FameTrophy fameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == nTrophyId);
            FameTrophySwitch fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a => a.SwitchId == SwitchIdx);
            int forCountEntry = fameTrophySwitch.SwitchEntryList.Count;
            int UsableDia = (Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy - Config.instance.GameConfig.FameTrophyFreeEnchantCount) + 1;

            if (forCountEntry <= EntryIdx) {
                fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a => a.SwitchId == (SwitchIdx + 1));
                EntryIdx = 0;
            }

            // The colour test uses capped usable items while the shown number is the uncapped
            // total. Example: 10 normal owned, a daily remainder of 4, 2 replacement and a
            // requirement of 8 show "12" in red, because 4 + 2 is below 8.
            if (nUsableCount + MaxEnchantUniqueItemCount < fameTrophySwitch.SwitchEntryList[EntryIdx].RequiredItemCount) {
                m_trnfBg.Find("RequiredItem/ItemCount").GetComponent<Text>().text = String.Format(Config.instance.Dic["A09_TXT_053"], "<color=#FF0000>" + (MaxEnchantNormalItemCount + MaxEnchantUniqueItemCount).ToString() + "</color>", fameTrophySwitch.SwitchEntryList[EntryIdx].RequiredItemCount);
            }
            else {
                m_trnfBg.Find("RequiredItem/ItemCount").GetComponent<Text>().text = String.Format(Config.instance.Dic["A09_TXT_053"], (MaxEnchantNormalItemCount + MaxEnchantUniqueItemCount).ToString(), fameTrophySwitch.SwitchEntryList[EntryIdx].RequiredItemCount);
            }
        }
        else {
            FameTrophy fameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == 1);
            FameTrophySwitch fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a => a.SwitchId == 1);

            // With no active trophy this also forces toggle 1 on, so the detail view matches the
            // step being counted.
            m_trnfSections[4].Find("Toggle/TrophyImg1").GetComponent<Toggle>().isOn = true;
            if (nUsableCount + MaxEnchantUniqueItemCount < fameTrophySwitch.SwitchEntryList[0].RequiredItemCount) {
                m_trnfBg.Find("RequiredItem/ItemCount").GetComponent<Text>().text = String.Format(Config.instance.Dic["A09_TXT_053"], "<color=#FF0000>" + (MaxEnchantNormalItemCount + MaxEnchantUniqueItemCount).ToString() + "</color>", fameTrophySwitch.SwitchEntryList[0].RequiredItemCount);
            }
            else {
                m_trnfBg.Find("RequiredItem/ItemCount").GetComponent<Text>().text = String.Format(Config.instance.Dic["A09_TXT_053"], (MaxEnchantNormalItemCount + MaxEnchantUniqueItemCount).ToString(), fameTrophySwitch.SwitchEntryList[0].RequiredItemCount);
            }
        }
    }

    //명예 강화 버튼으로 전송
    public void SendFameTrophyEnchant() {
        List<InventorySlot> matches = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(
                        match => match.SlotItem is HeroItem &&
                        (match.SlotItem as HeroItem).ItemId == Config.instance.GameConfig.FameTrophyEnchantItemId);

        List<InventorySlot> unqiueMatches = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(
                match => match.SlotItem is HeroItem &&
                (match.SlotItem as HeroItem).ItemId == Config.instance.GameConfig.FameTrophyEnchantReplacementItemId);

        Item normalEnchantItem = Config.instance.ItemList.Find(a => a.ItemId == Config.instance.GameConfig.FameTrophyEnchantItemId);
        ItemType itm = Config.instance.ItemTypeList.Find(a => a.ItemTypeId == normalEnchantItem.ItemType);

        // Returns while the EnchantFameTrophy command is still in the sent-command list, so repeated clicks do not
        // queue a second enchant request.
        if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.EnchantFameTrophy)) {
            return;
        }
        // nToggleIdx stays 0 when no toggle is on. checkindex ends true only if every entry of the
        // selected trophy is already activated.
        int nToggleIdx = 0;
        bool checkindex = true;

        int MaxEnchantNormalItemCount = 0;
        int MaxEnchantUniqueItemCount = 0;
        // Stores the daily limit so a following limit caution can print it.
        MaxEnchantItemCount = itm.DailyUseMaxCount;

        if (matches != null) {
            for (int i = 0; i < matches.Count; i++) {
                MaxEnchantNormalItemCount += matches[i].Count;
            }
        }
        if (unqiueMatches != null) {
            for (int i = 0; i < unqiueMatches.Count; i++) {
                MaxEnchantUniqueItemCount += unqiueMatches[i].Count;
            }
        }

        nUsableNormalItemCount = Math.Min(MaxEnchantNormalItemCount, Config.instance.GetItemTypeRemainCount(normalEnchantItem.ItemType));

        // Scans toggles TrophyImg1 to TrophyImgN. If several are on, the highest number wins.
        for (int nIdx = 1; nIdx <= m_trnfSections[4].Find("Toggle").childCount; ++nIdx) {
            if (m_trnfSections[4].Find("Toggle/TrophyImg" + nIdx).GetComponent<Toggle>().isOn) {
                nToggleIdx = nIdx;
            }
        }
        if (nToggleIdx != 0) {
            FameTrophy fameTrophyIndex = Config.instance.FameTrophyList.Find(a => a.TrophyId == nToggleIdx);
            // Any entry of the selected trophy that is not yet activated clears checkindex, which
            // lets the request pass the completion guard at the end.
            for (int i = 0; i < fameTrophyIndex.TrophySwitchList.Count; i++) {
                for (int j = 0; j < fameTrophyIndex.TrophySwitchList[i].SwitchEntryList.Count; j++) {
                    if (!fameTrophyIndex.TrophySwitchList[i].SwitchEntryList[j].IsActivate) {
                        checkindex = false;
                    }
                }
            }
        }
        // Paid enchants cost a growing number of diamond units: the count used minus the free
        // allowance, plus one. Example: 3 free and 5 used gives 3, so the price is 3 ×
        // FameTrophyEnchantDia.
        int UsableDia = (Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy - Config.instance.GameConfig.FameTrophyFreeEnchantCount) + 1;
   
        // For the selected trophy the checks run in this order: enough diamonds (only once the
        // free enchants are used up), enough items owned, enough items usable today, and a
        // confirmation when replacement items would be needed. Each failing check opens its popup
        // and returns.
        if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count > 0 && nToggleIdx != 0) {
            ActivateFameTrophy activateFameTrophy = Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Find(a => a.FameTrophyId == nToggleIdx);
            int SwitchIdx = activateFameTrophy.FameTrophySwitchId;
            int EntryIdx = activateFameTrophy.FameTrophySwitchEntryId;

            FameTrophy fameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == nToggleIdx);
            FameTrophySwitch fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a => a.SwitchId == SwitchIdx);
            int forCountEntry = fameTrophySwitch.SwitchEntryList.Count;

            if (forCountEntry <= EntryIdx) {
                fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a => a.SwitchId == (SwitchIdx + 1));
                EntryIdx = 0;
            }
            if (forCountEntry <= EntryIdx && SwitchIdx == 6) {
                Debug.Log("이미 트로피 강화치가 최대입니다.");
                return;
            }

            if (Config.instance.SelectedPlayCharacter.Dia < UsableDia * Config.instance.GameConfig.FameTrophyEnchantDia && Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy >= Config.instance.GameConfig.FameTrophyFreeEnchantCount) {
                m_GameUI.OpenGetWayPopup(ShortageItem.Dia, m_GameUI.OnCloseHonorPopup);
                return;
            }
            // Owning too few items in total, counting the uncapped normal stack, sends the player
            // to the symbol get-way popup.
            if (MaxEnchantNormalItemCount + MaxEnchantUniqueItemCount < fameTrophySwitch.SwitchEntryList[EntryIdx].RequiredItemCount) {
                m_GameUI.OpenGetWayPopup(ShortageItem.HonorSymbol, m_GameUI.OnCloseHonorPopup);
                return;
            }
            // Enough items are owned but the daily cap leaves too few usable, so the popup shows
            // only the limit message built from MaxEnchantItemCount.
            if (MaxEnchantUniqueItemCount + nUsableNormalItemCount < fameTrophySwitch.SwitchEntryList[EntryIdx].RequiredItemCount) {
                OpenCautionPopup(false, 0);
                return;
            }
            // The normal items alone fall short, so replacement items would fill the gap. The
            // confirm caution opens unless the caution toggle was ticked.
            if (MaxEnchantUniqueItemCount + nUsableNormalItemCount >= fameTrophySwitch.SwitchEntryList[EntryIdx].RequiredItemCount && nUsableNormalItemCount < fameTrophySwitch.SwitchEntryList[EntryIdx].RequiredItemCount && !isOpenCautionPopup) {
                OpenCautionPopup(true, nUsableNormalItemCount);
                return;
            }
            //기간제 아이템 최적화
            if (nUsableNormalItemCount > fameTrophySwitch.SwitchEntryList[EntryIdx].RequiredItemCount) {
                nUsableNormalItemCount = fameTrophySwitch.SwitchEntryList[EntryIdx].RequiredItemCount;
            }
        }
        else if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count == 0) {
            FameTrophy fameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == 1);
            FameTrophySwitch fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a => a.SwitchId == 1);

            if (Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.FameTrophyEnchantDia && Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy >= Config.instance.GameConfig.FameTrophyFreeEnchantCount) {
                m_GameUI.OpenGetWayPopup(ShortageItem.Dia, m_GameUI.OnCloseHonorPopup);
                return;
            }
            if (MaxEnchantNormalItemCount + MaxEnchantUniqueItemCount < fameTrophySwitch.SwitchEntryList[0].RequiredItemCount) {
                m_GameUI.OpenGetWayPopup(ShortageItem.HonorSymbol, m_GameUI.OnCloseHonorPopup);
                return;
            }
            if (MaxEnchantUniqueItemCount + nUsableNormalItemCount < fameTrophySwitch.SwitchEntryList[0].RequiredItemCount) {
                OpenCautionPopup(false, 0);
                return;
            }
            if (MaxEnchantUniqueItemCount + nUsableNormalItemCount >= fameTrophySwitch.SwitchEntryList[0].RequiredItemCount && nUsableNormalItemCount < fameTrophySwitch.SwitchEntryList[0].RequiredItemCount) {
                OpenCautionPopup(true, nUsableNormalItemCount);
                return;
            }
            if (nUsableNormalItemCount > fameTrophySwitch.SwitchEntryList[0].RequiredItemCount) {
                nUsableNormalItemCount = fameTrophySwitch.SwitchEntryList[0].RequiredItemCount;
            }
        }

        // These guards run after the item checks. A missing selection, a selected trophy whose
        // successor is already active, or a selected trophy with every entry activated only logs
        // and sends nothing.
        if (nToggleIdx == 0) {
            Debug.Log("트로피를 선택하여 주십시오.");
            return;
        }
        if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Find(a => a.FameTrophyId == nToggleIdx + 1) != null) {
            Debug.Log("이미 트로피 강화치가 최대입니다.");
            return;
        }
        if (checkindex) {
            Debug.Log("모든 트로피가 완성되었습니다.");
            return;
        }
        // Every check passed and nUsableNormalItemCount holds the clamped count for the request.
        OpenUseDiaPopup();
    }

    //명예랑 일반 재화 부족시 UseDia PopUp Open
    private void OpenUseDiaPopup() {
        // Also reached from the caution popup's confirm button, so any open caution is hidden
        // first.
        if(transform.Find("CautionPopup") != null)
            transform.Find("CautionPopup").gameObject.SetActive(false);

        // Once the free allowance is used up, the request goes through a GameUI confirm dialog
        // whose accept callback sends it. Otherwise it is sent at once.
        if (Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy >= Config.instance.GameConfig.FameTrophyFreeEnchantCount) {
            m_GameUI.Confirm(Config.instance.Dic["A13_TXT_066"], Config.instance.Dic["A01_BTN_026"], Config.instance.Dic["A01_BTN_027"], SendFameTrophyEnchantByDia, null);
        }
        else {
            m_GameUI.SendFameTrophyEnchant(nUsableNormalItemCount);
        }
    }
    // PopUp Enchant by Dia
    private void SendFameTrophyEnchantByDia() {
        // Sends the item count stored by the last SendFameTrophyEnchant call. The confirm dialog
        // does not recompute it.
        m_GameUI.SendFameTrophyEnchant(nUsableNormalItemCount);
    }

    //명예 강화시 Caution PopUp Open
    public void OpenCautionPopup(bool isTrue, int nUseItemCount) {
        // Two layouts share the popup. true shows a confirm/close pair and the "don't show"
        // toggle. false shows a single close button and the red daily-limit message.
        transform.Find("CautionPopup").gameObject.SetActive(true);
        if (isTrue) {
            transform.Find("CautionPopup/ImageBackground/Text").GetComponent<Text>().text = Config.instance.Dic["A13_TXT_062"];

            transform.Find("CautionPopup/Button1").gameObject.SetActive(true);
            transform.Find("CautionPopup/Button2").gameObject.SetActive(true);
            transform.Find("CautionPopup/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_034"];
            transform.Find("CautionPopup/Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_035"];
            transform.Find("CautionPopup/Button3").gameObject.SetActive(false);

            transform.Find("CautionPopup/ImageBackground/Toggle").gameObject.SetActive(true);
            transform.Find("CautionPopup/ImageBackground/Toggle/Label").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_043"];

            transform.Find("CautionPopup/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
            // Confirm continues into OpenUseDiaPopup, which applies the diamond confirmation when
            // needed.
            transform.Find("CautionPopup/Button1").GetComponent<Button>().onClick.AddListener(() => { OpenUseDiaPopup();});
            

            transform.Find("CautionPopup/Button2").GetComponent<Button>().onClick.RemoveAllListeners();
            transform.Find("CautionPopup/Button2").GetComponent<Button>().onClick.AddListener(() => { CloseCautionPopup(); });
        }
        else {
            // The limit text formats MaxEnchantItemCount, which SendFameTrophyEnchant set just
            // before opening this popup.
            transform.Find("CautionPopup/ImageBackground/Text").GetComponent<Text>().text = "<color=#FF0000>" + String.Format(Config.instance.Dic["A13_TXT_064"], MaxEnchantItemCount) + "</color>";

            transform.Find("CautionPopup/Button1").gameObject.SetActive(false);
            transform.Find("CautionPopup/Button2").gameObject.SetActive(false);
            transform.Find("CautionPopup/Button3").gameObject.SetActive(true);
            transform.Find("CautionPopup/Button3/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_034"];

            transform.Find("CautionPopup/ImageBackground/Toggle").gameObject.SetActive(false);

            transform.Find("CautionPopup/Button3").GetComponent<Button>().onClick.RemoveAllListeners();
            transform.Find("CautionPopup/Button3").GetComponent<Button>().onClick.AddListener(() => { CloseCautionPopup(); });
        }

    }

    //CautionPopup Toggle
    public void OnChangeValueConfirm(Toggle toggle) {
        // Records the caution toggle so later SendFameTrophyEnchant calls can skip the
        // replacement-item caution.
        isOpenCautionPopup = toggle.isOn;
    }
    //CautionPopup Close
    public void CloseCautionPopup() {
        transform.Find("CautionPopup").gameObject.SetActive(false);
    }

    //명예 강화 by Unique Item
    private void SendFameTrophyEnchantByUniqueItem(int nUseItemCount) {
        // Hides the caution popup and sends the given count directly, with no diamond
        // confirmation.
        transform.Find("CautionPopup").gameObject.SetActive(false);
        m_GameUI.SendFameTrophyEnchant(nUseItemCount);
    }


    // 명예자격 display update
    public void OnValueChangedTrophyToggle(Toggle toggle) {
        // Removing the first nine characters strips the "TrophyImg" prefix, so "TrophyImg4" parses
        // to 4. Toggles must keep that naming or int.Parse throws.
        int nSelIdx = int.Parse(toggle.name.Remove(0, 9));
        if (toggle.isOn) {
            m_trnfSections[5].Find("Trophy/TrophyImg").gameObject.SetActive(true);
            m_trnfSections[4].Find("Toggle/TrophyImg" + nSelIdx + "/Frame").gameObject.SetActive(true);
            // Trophies already completed cannot be enchanted again. Example: with a completed id
            // of 2, selecting 2 disables the execute button and selecting 3 enables it.
            if (nSelIdx <= Config.instance.SelectedPlayCharacter.CompleteFameTrophyId) { 
                m_trnfBg.Find("Button").GetComponent<Button>().interactable = false; 
            } 
            else { 
                m_trnfBg.Find("Button").GetComponent<Button>().interactable = true;
            }
            // Without an active record the trophy is shown at switch 1, entry 0. UpdateTrophyImage
            // takes a zero-based trophy index, hence nSelIdx - 1.
            ActivateFameTrophy activateFameTrophy = Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Find(a => a.FameTrophyId == nSelIdx);
            if (activateFameTrophy == null) {
                UpdateTrophyImage(nSelIdx - 1, 1, 0);
            }
            else {
                UpdateTrophyImage(nSelIdx - 1, activateFameTrophy.FameTrophySwitchId, activateFameTrophy.FameTrophySwitchEntryId);
            }
        }
        else {
            // Turning a toggle off only hides its frame. The newly selected toggle's own event
            // redraws section 5.
            m_trnfSections[4].Find("Toggle/TrophyImg" + nSelIdx + "/Frame").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Redraws section 5 for trophy num + 1 at the given switch and entry, refreshes the dimming of
    /// the trophy toggles, and updates the diamond label.
    /// </summary>
    public void UpdateTrophyImage(int num, int switchId, int entryId) {
        Debug.Log("trophyId ::: " + (num + 1) + " ::: switchId ::: " + switchId + " ::: entryId ::: " + entryId);
        // The sprite index is zero-based, so trophy 1 loads btn_honortrophy_00.
        m_trnfSections[5].Find("Trophy/TrophyImg").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_honor", "btn_honortrophy_" + (num).ToString("00"));

        // Hides Switch0 to Switch(childCount - 2). The loop stops one short so the remaining child
        // of Trophy is left alone.
        for (int i = 0; i < m_trnfSections[5].Find("Trophy").childCount - 1; ++i) {
            m_trnfSections[5].Find("Trophy/Switch" + i).gameObject.SetActive(false); ;
        }
        int SwitchCnt = 0;
        int EntryCnt = 0;
        FameTrophy fameTrophyIndex = null;
        FameTrophySwitch fameTrophySwitchIndex = null;
        // option init
        for (int i = 1; i <= 4; ++i) {
            m_trnfSections[5].Find("Option/option" + (i)).GetComponent<Text>().text = " ";
            m_trnfSections[5].Find("Option/Image" + (i) + "/Text").GetComponent<Text>().text = " ";
        }

        // With no active trophy, only toggle 1 may be enabled, and only when the rank meets trophy
        // 1's requirement. Every other toggle is dimmed.
        if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count <= 0) {
            for (int i = 1; i <= m_trnfSections[4].Find("Toggle").childCount; ++i) {
                if (Config.instance.SelectedPlayCharacter.FameId >= Config.instance.FameTrophyList.Find(a => a.TrophyId == 1).RequiredFameId) {
                    if (i == 1) {
                        m_trnfSections[4].Find("Toggle/TrophyImg" + i + "/dim").gameObject.SetActive(false);
                        m_trnfSections[4].Find("Toggle/TrophyImg" + i).GetComponent<Toggle>().enabled = true;
                    }
                    else {
                        m_trnfSections[4].Find("Toggle/TrophyImg" + i + "/dim").gameObject.SetActive(true);
                        m_trnfSections[4].Find("Toggle/TrophyImg" + i).GetComponent<Toggle>().enabled = false;
                    }
                }
                else {
                    m_trnfSections[4].Find("Toggle/TrophyImg" + i + "/dim").gameObject.SetActive(true);
                    m_trnfSections[4].Find("Toggle/TrophyImg" + i).GetComponent<Toggle>().enabled = false;
                }
            }
        }
        else {
            //toggle dim set
            for (int i = 1; i <= Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count; i++) {
                m_trnfSections[4].Find("Toggle/TrophyImg" + i + "/dim").gameObject.SetActive(false);
                m_trnfSections[4].Find("Toggle/TrophyImg" + i).GetComponent<Toggle>().enabled = true;

                fameTrophyIndex = Config.instance.FameTrophyList.Find(a => a.TrophyId == Config.instance.SelectedPlayCharacter.ActivateFameTrophy[i - 1].FameTrophyId);
                fameTrophySwitchIndex = fameTrophyIndex.TrophySwitchList.Find(a => a.SwitchId == Config.instance.SelectedPlayCharacter.ActivateFameTrophy[i - 1].FameTrophySwitchId);
                SwitchCnt = fameTrophyIndex.TrophySwitchList.Count;
                EntryCnt = fameTrophySwitchIndex.SwitchEntryList.Count;

                // When a record belongs to the last trophy and sits on its final switch's final
                // entry, the execute button is disabled because nothing is left to enchant.
                if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy[i - 1].FameTrophyId == Config.instance.FameTrophyList.Count) {
                    FameTrophy fameTrophyIndex2 = Config.instance.FameTrophyList.Find(a => a.TrophyId == Config.instance.FameTrophyList.Count);
                    int switchIdx = Config.instance.SelectedPlayCharacter.ActivateFameTrophy[i - 1].FameTrophySwitchId;
                    int entryIdx = Config.instance.SelectedPlayCharacter.ActivateFameTrophy[i - 1].FameTrophySwitchEntryId;
                    FameTrophySwitch fameTrophySwitchIndex2 = fameTrophyIndex2.TrophySwitchList.Find(a => a.SwitchId == switchIdx);
                    if(switchIdx == fameTrophyIndex2.TrophySwitchList.Count && entryIdx == fameTrophySwitchIndex2.SwitchEntryList.Count) {
                        m_trnfBg.Find("Button").GetComponent<Button>().interactable = false; 
                    }


                }
            }
            // Toggles beyond the active count are dimmed and disabled, so only trophies with a
            // record can be selected.
            for (int i = Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count + 1; i <= m_trnfSections[4].Find("Toggle").childCount; ++i) {
                m_trnfSections[4].Find("Toggle/TrophyImg" + i + "/dim").gameObject.SetActive(true);
                m_trnfSections[4].Find("Toggle/TrophyImg" + i).GetComponent<Toggle>().enabled = false;
            }
        }

        // Switch objects are indexed by list position, so the first switch of the selected trophy
        // maps to Switch0.
        fameTrophyIndex = Config.instance.FameTrophyList.Find(a => a.TrophyId == num + 1);
        for (int i = 0; i < fameTrophyIndex.TrophySwitchList.Count; i++) {
            if (fameTrophyIndex.TrophySwitchList[i].IsActive) {
                m_trnfSections[5].Find("Trophy/Switch" + i).gameObject.SetActive(true);
            }
        }

        // An entry id of 0 means no progress in the switch yet, so the bar starts empty.
        if (entryId == 0) {
            m_trnfSections[5].Find("Slider/Text").GetComponent<Text>().text = "0%";
            m_trnfSections[5].Find("Slider").GetComponent<Slider>().value = 0;
        }
        if (num != -1) {

            List<float> Value = new List<float>();
            List<int> AttrId = new List<int>();
            SwitchCnt = 0;
            EntryCnt = 0;
            // Reloads the selected trophy and switch. The dimming loop above may have left these
            // locals pointing at another trophy.
            fameTrophyIndex = Config.instance.FameTrophyList.Find(a => a.TrophyId == num + 1);
            fameTrophySwitchIndex = fameTrophyIndex.TrophySwitchList.Find(a => a.SwitchId == switchId);
            SwitchCnt = fameTrophyIndex.TrophySwitchList.Count;
            EntryCnt = fameTrophySwitchIndex.SwitchEntryList.Count;
            // set percent
            if (entryId == 0 || (entryId == EntryCnt && switchId != SwitchCnt))
                m_trnfSections[5].Find("Slider/Text").GetComponent<Text>().text = "0%";
            else
                m_trnfSections[5].Find("Slider/Text").GetComponent<Text>().text = (fameTrophySwitchIndex.SwitchEntryList.Find(a => a.EntryId == entryId).ProgressPercentage / 100).ToString() + "%";
            // check status
            if (switchId == 1 && entryId == 0) {

                FameTrophySwitchEntry fameTrophySwitchEntry = fameTrophySwitchIndex.SwitchEntryList.Find(a => a.EntryId == 1);

                for (int i = 1; i <= fameTrophySwitchEntry.SwitchEntryBuffList.Count; ++i) {
                    AttrId.Add(fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].AttrId);
                    Value.Add(fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].Value);
                    m_trnfSections[5].Find("Option/option" + (i)).GetComponent<Text>().text = Config.instance.GetAttrName(fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].AttrId);
                    m_trnfSections[5].Find("Option/Image" + (i) + "/Text").GetComponent<Text>().text = "0";
                    m_trnfSections[5].Find("Option/Image" + (i) + "/EntryBuff").GetComponent<Text>().text = Config.instance.FormatAttributeValue(AttrId[i - 1], Value[i - 1]);
                    if (Value[i - 1] == 0) {
                        m_trnfSections[5].Find("Option/Image" + (i) + "/Image").gameObject.SetActive(false);
                    }
                    else {
                        m_trnfSections[5].Find("Option/Image" + (i) + "/Image").gameObject.SetActive(true);
                    }
                }
            }
            else {


                FameTrophySwitchEntry fameTrophySwitchEntry = fameTrophySwitchIndex.SwitchEntryList.Find(a => a.EntryId == entryId);
                // The final entry of the final switch is fully enchanted, so current values are
                // shown with no gain and no arrow.
                if (switchId == SwitchCnt && entryId == EntryCnt) {
                    for (int i = 1; i <= fameTrophySwitchEntry.SwitchEntryBuffList.Count; ++i) {
                        m_trnfSections[5].Find("Option/option" + (i)).GetComponent<Text>().text = Config.instance.GetAttrName(fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].AttrId);
                        m_trnfSections[5].Find("Option/Image" + (i) + "/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].AttrId, fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].Value);
                        m_trnfSections[5].Find("Option/Image" + (i) + "/EntryBuff").GetComponent<Text>().text = " ";
                        m_trnfSections[5].Find("Option/Image" + (i) + "/Image").gameObject.SetActive(false);
                    }

                }
                else {
                    // The next step is entry + 1 in the same switch, or entry 1 of the next switch
                    // once the current switch's last entry is reached.
                    FameTrophySwitchEntry fameTrophySwitchEntry2 = null;
                    if (entryId == EntryCnt) {
                        fameTrophySwitchIndex = fameTrophyIndex.TrophySwitchList.Find(a => a.SwitchId == switchId + 1);
                        fameTrophySwitchEntry2 = fameTrophySwitchIndex.SwitchEntryList.Find(a => a.EntryId == 1);
                    }
                    else {
                        fameTrophySwitchEntry2 = fameTrophySwitchIndex.SwitchEntryList.Find(a => a.EntryId == entryId + 1);
                    }

                    for (int j = 0; j < fameTrophySwitchEntry.SwitchEntryBuffList.Count; j++) {
                        AttrId.Add(fameTrophySwitchEntry.SwitchEntryBuffList[j].AttrId);
                        // The gain is the next step's value minus the current one for the same
                        // buff position. Example: current 40 and next 55 show 15. Both entries
                        // must list buffs in the same order and count.
                        Value.Add(fameTrophySwitchEntry2.SwitchEntryBuffList[j].Value - fameTrophySwitchEntry.SwitchEntryBuffList[j].Value);
                    }
                    for (int i = 1; i <= fameTrophySwitchEntry.SwitchEntryBuffList.Count; ++i) {
                        m_trnfSections[5].Find("Option/option" + (i)).GetComponent<Text>().text = Config.instance.GetAttrName(fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].AttrId);
                        m_trnfSections[5].Find("Option/Image" + (i) + "/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].AttrId, fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].Value);
                        m_trnfSections[5].Find("Option/Image" + (i) + "/EntryBuff").GetComponent<Text>().text = Config.instance.FormatAttributeValue(AttrId[i - 1], Value[i - 1]);

                        // The gain arrow image appears only for a non-zero gain.
                        if (Value[i - 1] == 0) {
                            m_trnfSections[5].Find("Option/Image" + (i) + "/Image").gameObject.SetActive(false);
                        }
                        else {
                            m_trnfSections[5].Find("Option/Image" + (i) + "/Image").gameObject.SetActive(true);
                        }
                    }
                }
            }            
            // Status value
            // trophy state
            if (entryId == 0 || (entryId == EntryCnt && switchId != SwitchCnt))
                m_trnfSections[5].Find("Slider").GetComponent<Slider>().value = 0;
            else
                m_trnfSections[5].Find("Slider").GetComponent<Slider>().value = fameTrophySwitchIndex.SwitchEntryList.Find(a => a.EntryId == entryId).ProgressPercentage / 10000.0f;

            // At the end of a non-final switch, entryId is reset to 0 so the final-state check
            // below does not mistake it for the finished trophy.
            if (entryId <= EntryCnt && switchId <= SwitchCnt) {
                if (entryId == EntryCnt && switchId < SwitchCnt) {
                    fameTrophySwitchIndex = fameTrophyIndex.TrophySwitchList.Find(a => a.SwitchId == switchId + 1);
                    entryId = 0;
                }
                //Dia Display
                int UsableDiaCount = Config.instance.GameConfig.FameTrophyFreeEnchantCount - Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy;
                int UsableDia = (Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy - Config.instance.GameConfig.FameTrophyFreeEnchantCount) + 1;

                if ( UsableDiaCount > 0 ) {
                    m_trnfBg.Find("Resource/Text").GetComponent<Text>().text = String.Format(Config.instance.Dic["A13_TXT_053"], Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy, Config.instance.GameConfig.FameTrophyFreeEnchantCount);
                }
                else if (entryId == EntryCnt && switchId == SwitchCnt) {
                    m_trnfBg.Find("Resource/Text").GetComponent<Text>().text = " ";
                }
                else {
                    m_trnfBg.Find("Resource/Text").GetComponent<Text>().text = (UsableDia * Config.instance.GameConfig.FameTrophyEnchantDia).ToString();
                }

            }
        }
    }

    //명예 강화 한단계 게이지 올라가는 함수
    public void UpdateTrophyImageCoroutine(int num, int switchId, int entryId) {
        // Same redraw as UpdateTrophyImage, with three differences: the trophy notice mark is
        // recomputed from free enchants alone, the bar is set before the detail is read, and
        // reaching the end of a non-final switch starts EnchantProgress.
        Debug.Log("trophyId ::: " + (num + 1) + " ::: switchId ::: " + switchId + " ::: entryId ::: " + entryId);
        m_trnfSections[5].Find("Trophy/TrophyImg").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_honor", "btn_honortrophy_" + (num).ToString("00"));
        // The notice mark stays on while free enchants remain.
        if (Config.instance.GameConfig.FameTrophyFreeEnchantCount > Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy) {
            m_trnfSections[0].Find("TrophyButton/ContentsNoticeMark").gameObject.SetActive(true);
        }
        else {
            m_trnfSections[0].Find("TrophyButton/ContentsNoticeMark").gameObject.SetActive(false);
        };

        for (int i = 0; i < m_trnfSections[5].Find("Trophy").childCount - 1; ++i) {
            m_trnfSections[5].Find("Trophy/Switch" + i).gameObject.SetActive(false); ;
        }

        int SwitchCnt = 0;
        int EntryCnt = 0;
        FameTrophy fameTrophyIndex = null;
        FameTrophySwitch fameTrophySwitchIndex = null;
        // option init
        for (int i = 1; i <= 4; ++i) {
            m_trnfSections[5].Find("Option/option" + (i)).GetComponent<Text>().text = " ";
            m_trnfSections[5].Find("Option/Image" + (i) + "/Text").GetComponent<Text>().text = " ";
        }

        if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count <= 0) {
            for (int i = 1; i <= m_trnfSections[4].Find("Toggle").childCount; ++i) {
                if (Config.instance.SelectedPlayCharacter.FameId >= Config.instance.FameTrophyList.Find(a => a.TrophyId == 1).RequiredFameId) {
                    if (i == 1) {
                        m_trnfSections[4].Find("Toggle/TrophyImg" + i + "/dim").gameObject.SetActive(false);
                        m_trnfSections[4].Find("Toggle/TrophyImg" + i).GetComponent<Toggle>().enabled = true;
                    }
                    else {
                        m_trnfSections[4].Find("Toggle/TrophyImg" + i + "/dim").gameObject.SetActive(true);
                        m_trnfSections[4].Find("Toggle/TrophyImg" + i).GetComponent<Toggle>().enabled = false;
                    }
                }
                else {
                    m_trnfSections[4].Find("Toggle/TrophyImg" + i + "/dim").gameObject.SetActive(true);
                    m_trnfSections[4].Find("Toggle/TrophyImg" + i).GetComponent<Toggle>().enabled = false;
                }
            }
        }
        else {
            //toggle dim set
            for (int i = 1; i <= Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count; i++) {
                m_trnfSections[4].Find("Toggle/TrophyImg" + i + "/dim").gameObject.SetActive(false);
                m_trnfSections[4].Find("Toggle/TrophyImg" + i).GetComponent<Toggle>().enabled = true;

                fameTrophyIndex = Config.instance.FameTrophyList.Find(a => a.TrophyId == Config.instance.SelectedPlayCharacter.ActivateFameTrophy[i - 1].FameTrophyId);
                fameTrophySwitchIndex = fameTrophyIndex.TrophySwitchList.Find(a => a.SwitchId == Config.instance.SelectedPlayCharacter.ActivateFameTrophy[i - 1].FameTrophySwitchId);
                SwitchCnt = fameTrophyIndex.TrophySwitchList.Count;
                EntryCnt = fameTrophySwitchIndex.SwitchEntryList.Count;

                if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy[i - 1].FameTrophyId == Config.instance.FameTrophyList.Count) {
                    FameTrophy fameTrophyIndex2 = Config.instance.FameTrophyList.Find(a => a.TrophyId == Config.instance.FameTrophyList.Count);
                    int switchIdx = Config.instance.SelectedPlayCharacter.ActivateFameTrophy[i - 1].FameTrophySwitchId;
                    int entryIdx = Config.instance.SelectedPlayCharacter.ActivateFameTrophy[i - 1].FameTrophySwitchEntryId;
                    FameTrophySwitch fameTrophySwitchIndex2 = fameTrophyIndex2.TrophySwitchList.Find(a => a.SwitchId == switchIdx);
                    if(switchIdx == fameTrophyIndex2.TrophySwitchList.Count && entryIdx == fameTrophySwitchIndex2.SwitchEntryList.Count) {
                        m_trnfBg.Find("Button").GetComponent<Button>().interactable = false; 
                    }
                }
            }
            for (int i = Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count + 1; i <= m_trnfSections[4].Find("Toggle").childCount; ++i) {
                m_trnfSections[4].Find("Toggle/TrophyImg" + i + "/dim").gameObject.SetActive(true);
                m_trnfSections[4].Find("Toggle/TrophyImg" + i).GetComponent<Toggle>().enabled = false;
            }
        }

        fameTrophyIndex = Config.instance.FameTrophyList.Find(a => a.TrophyId == num + 1);
        for (int i = 0; i < fameTrophyIndex.TrophySwitchList.Count; i++) {
            if (fameTrophyIndex.TrophySwitchList[i].IsActive) {
                m_trnfSections[5].Find("Trophy/Switch" + i).gameObject.SetActive(true);
            }
        }
        if (entryId == 0) {
            m_trnfSections[5].Find("Slider/Text").GetComponent<Text>().text = "0%";
            m_trnfSections[5].Find("Slider").GetComponent<Slider>().value = 0;
        }
        else {
            // Progress here reads the switch left in fameTrophySwitchIndex by the dimming loop
            // above, when one ran.
            m_trnfSections[5].Find("Slider/Text").GetComponent<Text>().text = (fameTrophySwitchIndex.SwitchEntryList.Find(a => a.EntryId == entryId).ProgressPercentage / 100).ToString() + "%";
            m_trnfSections[5].Find("Slider").GetComponent<Slider>().value = fameTrophySwitchIndex.SwitchEntryList.Find(a => a.EntryId == entryId).ProgressPercentage / 10000.0f;
        }
        if (num != -1) {

            List<float> Value = new List<float>();
            List<int> AttrId = new List<int>();
            SwitchCnt = 0;
            EntryCnt = 0;
            fameTrophyIndex = Config.instance.FameTrophyList.Find(a => a.TrophyId == num + 1);
            fameTrophySwitchIndex = fameTrophyIndex.TrophySwitchList.Find(a => a.SwitchId == switchId);
            SwitchCnt = fameTrophyIndex.TrophySwitchList.Count;
            EntryCnt = fameTrophySwitchIndex.SwitchEntryList.Count;
            // check status
            if (switchId == 1 && entryId == 0) {

                FameTrophySwitchEntry fameTrophySwitchEntry = fameTrophySwitchIndex.SwitchEntryList.Find(a => a.EntryId == 1);

                for (int i = 1; i <= fameTrophySwitchEntry.SwitchEntryBuffList.Count; ++i) {
                    AttrId.Add(fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].AttrId);
                    Value.Add(fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].Value);
                    m_trnfSections[5].Find("Option/option" + (i)).GetComponent<Text>().text = Config.instance.GetAttrName(fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].AttrId);
                    m_trnfSections[5].Find("Option/Image" + (i) + "/Text").GetComponent<Text>().text = "0";
                    m_trnfSections[5].Find("Option/Image" + (i) + "/EntryBuff").GetComponent<Text>().text = Config.instance.FormatAttributeValue(AttrId[i - 1], Value[i - 1]);
                    if (Value[i - 1] == 0) {
                        m_trnfSections[5].Find("Option/Image" + (i) + "/Image").gameObject.SetActive(false);
                    }
                    else {
                        m_trnfSections[5].Find("Option/Image" + (i) + "/Image").gameObject.SetActive(true);
                    }
                }
            }
            else {
                FameTrophySwitchEntry fameTrophySwitchEntry = fameTrophySwitchIndex.SwitchEntryList.Find(a => a.EntryId == entryId);

                if (switchId == SwitchCnt && entryId == EntryCnt) {
                    for (int i = 1; i <= fameTrophySwitchEntry.SwitchEntryBuffList.Count; ++i) {
                        m_trnfSections[5].Find("Option/option" + (i)).GetComponent<Text>().text = Config.instance.GetAttrName(fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].AttrId);
                        m_trnfSections[5].Find("Option/Image" + (i) + "/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].AttrId, fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].Value);
                        m_trnfSections[5].Find("Option/Image" + (i) + "/EntryBuff").GetComponent<Text>().text = " ";
                        m_trnfSections[5].Find("Option/Image" + (i) + "/Image").gameObject.SetActive(false);
                    }

                }
                else {
                    FameTrophySwitchEntry fameTrophySwitchEntry2 = null;
                    if (entryId == EntryCnt) {
                        fameTrophySwitchIndex = fameTrophyIndex.TrophySwitchList.Find(a => a.SwitchId == switchId + 1);
                        fameTrophySwitchEntry2 = fameTrophySwitchIndex.SwitchEntryList.Find(a => a.EntryId == 1);
                    }
                    else {
                        fameTrophySwitchEntry2 = fameTrophySwitchIndex.SwitchEntryList.Find(a => a.EntryId == entryId + 1);
                    }

                    for (int j = 0; j < fameTrophySwitchEntry.SwitchEntryBuffList.Count; j++) {
                        AttrId.Add(fameTrophySwitchEntry.SwitchEntryBuffList[j].AttrId);
                        Value.Add(fameTrophySwitchEntry2.SwitchEntryBuffList[j].Value - fameTrophySwitchEntry.SwitchEntryBuffList[j].Value);
                    }
                    for (int i = 1; i <= fameTrophySwitchEntry.SwitchEntryBuffList.Count; ++i) {
                        m_trnfSections[5].Find("Option/option" + (i)).GetComponent<Text>().text = Config.instance.GetAttrName(fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].AttrId);
                        m_trnfSections[5].Find("Option/Image" + (i) + "/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].AttrId, fameTrophySwitchEntry.SwitchEntryBuffList[i - 1].Value);
                        m_trnfSections[5].Find("Option/Image" + (i) + "/EntryBuff").GetComponent<Text>().text = Config.instance.FormatAttributeValue(AttrId[i - 1], Value[i - 1]);
                        if (Value[i - 1] == 0) {
                            m_trnfSections[5].Find("Option/Image" + (i) + "/Image").gameObject.SetActive(false);
                        }
                        else {
                            m_trnfSections[5].Find("Option/Image" + (i) + "/Image").gameObject.SetActive(true);
                        }
                    }
                }
            }        
            // Status value
            // trophy state
            if (entryId <= EntryCnt && switchId <= SwitchCnt) {
                // temp carries the possibly rolled-over entry for the label choice, while entryId
                // keeps the real value for the coroutine check at the end.
                int temp = entryId;
                if (entryId == EntryCnt && switchId < SwitchCnt) {
                    fameTrophySwitchIndex = fameTrophyIndex.TrophySwitchList.Find(a => a.SwitchId == switchId + 1);
                    temp = 0;
                }
                //Dia Display
                int UsableDiaCount = Config.instance.GameConfig.FameTrophyFreeEnchantCount - Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy;
                int UsableDia = (Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy - Config.instance.GameConfig.FameTrophyFreeEnchantCount) + 1;

                if (UsableDiaCount > 0 ) {
                    m_trnfBg.Find("Resource/Text").GetComponent<Text>().text = String.Format(Config.instance.Dic["A13_TXT_053"], Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy, Config.instance.GameConfig.FameTrophyFreeEnchantCount);
                }
                else if (temp == EntryCnt && switchId == SwitchCnt) {
                    m_trnfBg.Find("Resource/Text").GetComponent<Text>().text = " ";
                }
                else {
                    m_trnfBg.Find("Resource/Text").GetComponent<Text>().text = (UsableDia * Config.instance.GameConfig.FameTrophyEnchantDia).ToString();
                }
            }
            // At the last entry of a non-final switch the bar is full. Any running reset is
            // stopped before a new one starts, so only one EnchantProgress runs at a time.
            if (entryId == EntryCnt && switchId != SwitchCnt) {
                if (EnchantProgressCoroutine != null) {
                    StopCoroutine(EnchantProgressCoroutine);
                    EnchantProgressCoroutine = null;
                }
                EnchantProgressCoroutine = StartCoroutine("EnchantProgress");
            }
        }
        
    }

    /// <summary>
    /// Handle of the running EnchantProgress, kept so UpdateTrophyImageCoroutine and
    /// NextTrophyActivate can stop it.
    /// </summary>
    Coroutine EnchantProgressCoroutine;
    // Coroutine Display Progress
    IEnumerator EnchantProgress() {
        // After one second a full bar is reset to 0%, so the completed switch shows as full only
        // briefly. A value that is no longer exactly 1 is left unchanged.
        yield return new WaitForSeconds(1.0f);
        if (m_trnfSections[5].Find("Slider").GetComponent<Slider>().value == 1.0f) {
            m_trnfSections[5].Find("Slider/Text").GetComponent<Text>().text = "0%";
            m_trnfSections[5].Find("Slider").GetComponent<Slider>().value = 0;
        }
    }

    // Coroutine Display next trophy activate
    public IEnumerator NextTrophyActivate(int trophyId, int switchId, int entryId) {

        // Marks the trophy complete in the shared character data before choosing one of three
        // outcomes. The pending bar reset is stopped so it cannot clear the full bar shown here.
        Config.instance.SelectedPlayCharacter.CompleteFameTrophyId = trophyId;
        FameTrophy fameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == trophyId);
        FameTrophy nextFameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == trophyId + 1);
        FameTrophySwitch fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a => a.SwitchId == switchId);

        if (EnchantProgressCoroutine != null) {
            StopCoroutine(EnchantProgressCoroutine);
            EnchantProgressCoroutine = null;
        }

        // The last trophy at its final switch and entry shows a full bar and its last switch
        // object (switchId - 1 is the zero-based name), and disables enchanting.
        if (trophyId == Config.instance.FameTrophyList.Count && switchId == fameTrophy.TrophySwitchList.Count && entryId == fameTrophySwitch.SwitchEntryList.Count) {
            m_trnfSections[5].Find("Trophy/Switch" + (switchId - 1)).gameObject.SetActive(true);
            m_trnfSections[5].Find("Slider/Text").GetComponent<Text>().text = "100%";
            m_trnfSections[5].Find("Slider").GetComponent<Slider>().value = 1.0f;
            m_trnfBg.Find("Button").GetComponent<Button>().interactable = false;
        }
        else if (trophyId < Config.instance.FameTrophyList.Count && Config.instance.SelectedPlayCharacter.FameId >= nextFameTrophy.RequiredFameId) {

            Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Add(new ActivateFameTrophy((trophyId + 1), 1, 0));
            m_trnfSections[4].Find("Toggle/TrophyImg" + (trophyId + 1) + "/dim").gameObject.SetActive(false);
            m_trnfSections[4].Find("Toggle/TrophyImg" + (trophyId + 1)).GetComponent<Toggle>().enabled = true;
            m_trnfSections[5].Find("Slider/Text").GetComponent<Text>().text = "100%";
            m_trnfSections[5].Find("Slider").GetComponent<Slider>().value = 1.0f;
            m_trnfSections[5].Find("Trophy/Switch5").gameObject.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            m_trnfSections[4].Find("Toggle/TrophyImg" + (trophyId + 1)).GetComponent<Toggle>().isOn = true;

        }
        else if (Config.instance.SelectedPlayCharacter.FameId < nextFameTrophy.RequiredFameId) {
            m_trnfBg.Find("Button").GetComponent<Button>().interactable = false;
            m_trnfSections[5].Find("Slider/Text").GetComponent<Text>().text = "100%";
            m_trnfSections[5].Find("Slider").GetComponent<Slider>().value = 1.0f;
            m_trnfSections[5].Find("Trophy/Switch5").gameObject.SetActive(true);
        }
    }

    // 입장시 액션
    public void EntryAction() {
        // Order matters: sections must exist before InitTransform finds them, and pages must exist
        // before the label, button, display and lock steps. The last call opens the page of the
        // own rank. Example: rank 7 gives page 1, and rank 0 gives (0 - 1) / 5 = 0 because integer
        // division truncates toward zero.
        CreateSection();
        InitTransform();
        InitString();
        InitButton();
        DisplayHonor();
        LockClass();
        MovePage((m_nOwnFameId - 1) / 5);
    }

    // 섹션생성
    private void CreateSection() {
        // Each clone is named to match the Find paths and parented under the background. Anchored
        // position and scale are set after SetParent, which keeps world coordinates by default.
        RectTransform rtrn0 = GameObject.Instantiate<GameObject>(m_objSection0).GetComponent<RectTransform>();
        rtrn0.name = "Section0";
        rtrn0.SetParent(m_trnfBg);
        rtrn0.anchoredPosition3D = new Vector3(300.0f, -14.0f, 0.0f);
        rtrn0.localScale = Vector3.one;

        RectTransform rtrn1 = GameObject.Instantiate<GameObject>(m_objSection1).GetComponent<RectTransform>();
        rtrn1.name = "Section1";
        rtrn1.SetParent(m_trnfBg);
        rtrn1.anchoredPosition3D = new Vector3(260.0f, -202.0f, 0.0f);
        rtrn1.localScale = Vector3.one;

        RectTransform rtrn2 = GameObject.Instantiate<GameObject>(m_objSection2).GetComponent<RectTransform>();
        rtrn2.name = "Section2";
        rtrn2.SetParent(m_trnfBg);
        rtrn2.anchoredPosition3D = new Vector3(-69.0f, 373.0f, 0.0f);
        rtrn2.localScale = Vector3.one;

        RectTransform rtrn3 = GameObject.Instantiate<GameObject>(m_objSection3).GetComponent<RectTransform>();
        rtrn3.name = "Section3";
        rtrn3.SetParent(m_trnfBg);
        rtrn3.anchoredPosition3D = new Vector3(589.0f, 373.0f, 0.0f);
        rtrn3.localScale = Vector3.one;

        RectTransform rtrn4 = GameObject.Instantiate<GameObject>(m_objSection4).GetComponent<RectTransform>();
        rtrn4.name = "Section4";
        rtrn4.SetParent(m_trnfBg);
        rtrn4.anchoredPosition3D = new Vector3(-6.0f, -11.5f, 0.0f);
        rtrn4.localScale = Vector3.one;

        RectTransform rtrn5 = GameObject.Instantiate<GameObject>(m_objSection5).GetComponent<RectTransform>();
        rtrn5.name = "Section5";
        rtrn5.SetParent(m_trnfBg);
        rtrn5.anchoredPosition3D = new Vector3(647.0f, 115.0f, 0.0f);
        rtrn5.localScale = Vector3.one; 
    }

    // 명예지 표시
    private void DisplayHonor() {
        // The character model is drawn first. Then one of three layouts is chosen: no rank yet, a
        // rank with a successor, or the top rank.
        DisplayCharacterModel(0.16f, 21.0f);

        // With no rank, rank 1 is shown as the target in section 3 and section 2's current stats
        // are hidden.
        if (m_nOwnFameId <= 0) {
            Fame fame = Config.instance.FameList.Find(item => item.FameId == m_nOwnFameId + 1);

            m_trnfSections[0].Find("TextInfo/TextHonor/Text").GetComponent<Text>().text = string.Empty;

            m_trnfSections[2].Find("StatGroup").gameObject.SetActive(false);
            m_trnfSections[3].Find("ButtonHonor").gameObject.SetActive(true);

            for (int nIdx = 0; nIdx < fame.FameBuffList.Count; ++nIdx) {
                SetBuffString(m_trnfSections[3].Find("StatGroup/ImageStatBg" + nIdx), fame.FameBuffList[nIdx] as FameBuff);
            }

            // "#,###,##0" adds group separators and keeps a single zero, so 1234567 shows as
            // 1,234,567 and 0 shows as 0.
            m_trnfSections[3].Find("ImageNextRank/TextNextRank/Text").GetComponent<Text>().text = fame.Point.ToString("#,###,##0");
        }
        else if (m_nOwnFameId > 0 && m_nOwnFameId < Config.instance.FameList.Count) {
            Fame fameCurrent = Config.instance.FameList.Find(item => item.FameId == m_nOwnFameId + 0);
            Fame fameNext = Config.instance.FameList.Find(item => item.FameId == m_nOwnFameId + 1);

            for (int nIdx = 0; nIdx < fameCurrent.FameBuffList.Count; ++nIdx) {
                SetBuffString(m_trnfSections[2].Find("StatGroup/ImageStatBg" + nIdx), fameCurrent.FameBuffList[nIdx] as FameBuff);
            }
            for (int nIdx = 0; nIdx < fameNext.FameBuffList.Count; ++nIdx) {
                SetBuffString(m_trnfSections[3].Find("StatGroup/ImageStatBg" + nIdx), fameNext.FameBuffList[nIdx] as FameBuff);
            }

            m_trnfSections[0].Find("TextInfo/TextHonor/Text").GetComponent<Text>().text = Config.instance.Dic[fameCurrent.TitleKey];

            m_trnfSections[2].Find("StatGroup").gameObject.SetActive(true);

            m_trnfSections[3].Find("ImageNextRank/TextNextRank/Text").GetComponent<Text>().text = fameNext.Point.ToString("#,###,##0");
        }
        else {
            // At or above the rank count, only the current rank is shown. The next-rank panel and
            // the acquire button are hidden.
            Fame fameCurrent = Config.instance.FameList.Find(item => item.FameId == m_nOwnFameId);

            for (int nIdx = 0; nIdx < fameCurrent.FameBuffList.Count; ++nIdx) {
                SetBuffString(m_trnfSections[2].Find("StatGroup/ImageStatBg" + nIdx), fameCurrent.FameBuffList[nIdx] as FameBuff);
            }

            m_trnfSections[0].Find("TextInfo/TextHonor/Text").GetComponent<Text>().text = Config.instance.Dic[fameCurrent.TitleKey];

            m_trnfSections[2].Find("StatGroup").gameObject.SetActive(true);

            m_trnfSections[3].Find("ImageNextRank").gameObject.SetActive(false);
            m_trnfSections[3].Find("StatGroup").gameObject.SetActive(false);
            m_trnfSections[3].Find("ButtonHonor").gameObject.SetActive(false); // 버튼 비활성화
        }

        // 명예지 획득 가능 표시
        bool bAcquirable = CheckAcquirableFame();
        if (bAcquirable) {
            int nPageNum = (m_nOwnFameId - 1) / 5;
            if (m_nOwnFameId > 0) {
                m_trnfPageList[nPageNum].Find("ImageHonor" + m_nOwnFameId + "/ContentsNoticeMark").gameObject.SetActive(true);
            }
            m_trnfSections[3].Find("ButtonHonor/ContentsNoticeMark").gameObject.SetActive(true);
        }
        else {
            int nPageNum = (m_nOwnFameId - 1) / 5;
            if (m_nOwnFameId > 0) {
                m_trnfPageList[nPageNum].Find("ImageHonor" + m_nOwnFameId + "/ContentsNoticeMark").gameObject.SetActive(false);
            }
            m_trnfSections[3].Find("ButtonHonor/ContentsNoticeMark").gameObject.SetActive(false);
        }
        // The mark is cleared from the icon of the previous rank. Example: at rank 6, rank 5's
        // icon on page (6 - 2) / 5 = 0 is cleared.
        if (m_nOwnFameId > 1) {
            int nPageNum = (m_nOwnFameId - 2) / 5;
            m_trnfPageList[nPageNum].Find("ImageHonor" + (m_nOwnFameId - 1) + "/ContentsNoticeMark").gameObject.SetActive(false);
        }

        m_trnfSections[0].Find("TextInfo/TextHonorPoint/Text").GetComponent<Text>().text = m_nOwnFamePoint.ToString("#,###,##0");
        // 랭킹
        if (Config.instance.SelectedPlayCharacter.FieldOfHonorRanking == 1001) {
            m_trnfSections[0].Find("TextInfo/TextRanking/Text").GetComponent<Text>().text = Config.instance.Dic["A09_TXT_091"];
        }
        else {
            m_trnfSections[0].Find("TextInfo/TextRanking/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A14_TXT_002"], Config.instance.SelectedPlayCharacter.FieldOfHonorRanking.ToString("#,###,##0"));
        }
        //명예의 전당 승리 횟수
        m_trnfSections[0].Find("TextInfo/TextWin/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.CurrentFieldOfHonorSuccessiveVictories.ToString("#,##0");
    }

    // 버프 스트링 셋
    private void SetBuffString(Transform trnfStstBg, FameBuff fameBuff) {
        // The target row must have TextStat and TextValue children. The value goes through the
        // shared attribute formatter.
        trnfStstBg.Find("TextStat").GetComponent<Text>().text = fameBuff.Name;
        trnfStstBg.Find("TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(fameBuff.AttrId, fameBuff.Value);
    }

    // 명예지 락 처리
    private void LockClass() {
        // Icons up to and including the own rank are unlocked. Higher ones are locked and their
        // effect hidden. Example: at rank 3, ranks 1 to 3 show unlocked and rank 4 and up show
        // locked.
        for (int nIdx = 1; nIdx <= Config.instance.FameList.Count; ++nIdx) {
            int nPage = (nIdx - 1) / 5;

            if (m_nOwnFameId >= nIdx) {
                // 락 이미지 해제
                m_trnfPageList[nPage].Find("ImageHonor" + nIdx + "/ImageLock").gameObject.SetActive(false);
            }
            else {
                // 락 이미지 활성
                m_trnfPageList[nPage].Find("ImageHonor" + nIdx + "/ImageLock").gameObject.SetActive(true);
                m_trnfPageList[nPage].Find("ImageHonor" + nIdx + "/fx_honor").gameObject.SetActive(false);
            }
        }
    }

    // 명예지 락 해제
    private void RelieveLockClass() {
        // Runs after a new rank is acquired, unlocking that rank's icon and turning its effect on.
        int nPage = (m_nOwnFameId - 1) / 5;

        // 락 이미지 해제
        m_trnfPageList[nPage].Find("ImageHonor" + m_nOwnFameId + "/ImageLock").gameObject.SetActive(false);
        m_trnfPageList[nPage].Find("ImageHonor" + m_nOwnFameId + "/fx_honor").gameObject.SetActive(true);
    }

    // 명예 페이지 무브
    private void MovePage(int nPage) {
        // Out-of-range pages are ignored, which is what stops the arrow buttons at the first and
        // last page.
        if (nPage < 0 || nPage > m_trnfPageList.Count - 1) {
            return;
        }

        m_nPageIndex = nPage;

        // Hiding the last page before showing the new one keeps exactly one page visible, even
        // when both are the same page.
        m_trnfPageList[m_nLastPageIndex].gameObject.SetActive(false); // 이전페이지 off
        m_trnfPageList[nPage].gameObject.SetActive(true); // 참조페이지 on

        m_nLastPageIndex = nPage;
    }

    // 명예지 선택
    private void SelectHonorClass(int nFameId) {
        // Maps the rank to its page and slot. Example: rank 8 is on page 1, child 2. This relies
        // on each page's children being the icons in creation order.
        int nPage = (nFameId - 1) / 5;
        int nChild = (nFameId - 1) % 5;

        m_trnfSelect.SetParent(m_trnfPageList[nPage].GetChild(nChild));

        m_trnfSelect.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfSelect.GetComponent<RectTransform>().rotation = Quaternion.Euler(Vector3.zero);
        m_trnfSelect.GetComponent<RectTransform>().localScale = Vector3.one;

        m_trnfSelect.gameObject.SetActive(true);

        // Clicking the own rank shows the next rank's requirement and buffs, or hides that panel
        // at the top rank.
        if (nFameId == m_nOwnFameId) { // 본인의 명예지 선택
            if (m_nOwnFameId < Config.instance.FameList.Count) {
                Fame nextFame = Config.instance.FameList.Find(item => item.FameId == m_nOwnFameId + 1);

                m_trnfSections[3].Find("ImageBanner/Text").GetComponent<Text>().text = Config.instance.Dic["A14_TXT_014"];

                if (nextFame != null) {
                    m_trnfSections[3].Find("ButtonHonor").gameObject.SetActive(true);
                }
                else {
                    m_trnfSections[3].Find("ButtonHonor").gameObject.SetActive(false);
                }

                m_trnfSections[3].Find("ImageNextRank/TextNextRank/Text").GetComponent<Text>().text = nextFame.Point.ToString("#,###,##0");

                for (int nIdx = 0; nIdx < nextFame.FameBuffList.Count; ++nIdx) {
                    SetBuffString(m_trnfSections[3].Find("StatGroup/ImageStatBg" + nIdx), nextFame.FameBuffList[nIdx] as FameBuff);
                }
                m_trnfSections[3].Find("ImageNextRank").gameObject.SetActive(true);
                m_trnfSections[3].Find("StatGroup").gameObject.SetActive(true);
            }
            else {
                m_trnfSections[3].Find("ImageNextRank").gameObject.SetActive(false);
                m_trnfSections[3].Find("StatGroup").gameObject.SetActive(false);
            }
        }
        else { // 다른 명예지 선택
            Fame curFame = Config.instance.FameList.Find(item => item.FameId == nFameId);

            m_trnfSections[3].Find("ImageBanner/Text").GetComponent<Text>().text = Config.instance.Dic["A14_TXT_026"];

            m_trnfSections[3].Find("ButtonHonor").gameObject.SetActive(false);

            m_trnfSections[3].Find("ImageNextRank/TextNextRank/Text").GetComponent<Text>().text = curFame.Point.ToString("#,###,##0");

            for (int nIdx = 0; nIdx < curFame.FameBuffList.Count; ++nIdx) {
                SetBuffString(m_trnfSections[3].Find("StatGroup/ImageStatBg" + nIdx), curFame.FameBuffList[nIdx] as FameBuff);
            }

            // The one exception is a character with no rank clicking rank 1, which keeps the
            // acquire button available.
            if(m_nOwnFameId == 0 && nFameId == 1) {
                m_trnfSections[3].Find("ButtonHonor").gameObject.SetActive(true);
            }
            m_trnfSections[3].Find("ImageNextRank").gameObject.SetActive(true);
            m_trnfSections[3].Find("StatGroup").gameObject.SetActive(true);
        }
    }

    // 명예지 획득 가능 검사
    private bool CheckAcquirableFame() {
        // Returns true when any rank above the current one is affordable with the current points.
        // With no matching current rank, for example rank 0, any affordable rank counts. Example:
        // at rank 2 with 900 points, rank 3 needing 800 gives true.
        Fame curFame = Config.instance.FameList.Find(fame => fame.FameId == Config.instance.SelectedPlayCharacter.FameId);
        bool bGet = false;

        if(curFame == null) {
            for(int nIdx=0; nIdx<Config.instance.FameList.Count; ++nIdx) {
                if(Config.instance.FameList[nIdx].Point <= Config.instance.SelectedPlayCharacter.FamePoint) {
                    bGet = true;
                    break;
                }
            }
        }
        else {
            for (int nIdx = 0; nIdx < Config.instance.FameList.Count; ++nIdx) {
                if (Config.instance.FameList[nIdx].Point <= Config.instance.SelectedPlayCharacter.FamePoint && Config.instance.FameList[nIdx].FameId > curFame.FameId) {
                    bGet = true;
                    break;
                }
            }
        }
        return bGet;
    }
    // 이벤트 트리거 사운드 설정
    // 1 : Btn_s, 2 : Chk_s
    private void InsertSoundEvent(Transform trnf, int nType) {
        // Replaces every EventTrigger entry on the object with one PointerClick entry. Type 1
        // plays the button sound, type 2 the toggle sound, and any other value adds an entry with
        // no callback. The object must carry an EventTrigger component.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.callback.RemoveAllListeners();
        entry.eventID = EventTriggerType.PointerClick;
        switch (nType) {
            case 1:
                entry.callback.AddListener(PlayButtonSound);
                break;
            case 2:
                entry.callback.AddListener(PlayToggleSound);
                break;
        }
        trnf.GetComponent<EventTrigger>().triggers.Clear();
        trnf.GetComponent<EventTrigger>().triggers.Add(entry);
    }
    // 버튼 사운드 재생 함수
    private void PlayButtonSound(BaseEventData data) {
        PlaySound("BTN");
    }

    // 체크 사운드 재생 함수
    private void PlayToggleSound(BaseEventData data) {
        PlaySound("CHK");
    }

    // 명예지 획득 검사 전송
    private void SendAcquireFame() {
        // The own rank's effect is turned off before checking. Rank 0 has no icon, so it is
        // skipped.
        int nPage = (m_nOwnFameId - 1) / 5;
        if(m_nOwnFameId != 0) {
            m_trnfPageList[nPage].Find("ImageHonor" + m_nOwnFameId + "/fx_honor").gameObject.SetActive(false);
        }
        // Both a missing next rank and too few points end in the same toast. Only the affordable
        // case raises the request event.
        if (Config.instance.FameList.Find(item => item.FameId == m_nOwnFameId + 1) == null) {
            ToastingEvent(Config.instance.Dic["A14_TXT_028"], 0, ToastPosition.Center);
        }
        else {
            if (Config.instance.SelectedPlayCharacter.FamePoint >= Config.instance.FameList.Find(item => item.FameId == m_nOwnFameId + 1).Point) {
                SendAcquireFameEvent();
            }
            else {
                ToastingEvent(Config.instance.Dic["A14_TXT_028"], 0, ToastPosition.Center);
            }
        }
    }

    // 명예지 획득 갱신
    public void UpdateAcquireFame() {
        // Refreshes after a rank change: the display is redrawn, the new icon unlocked, its page
        // opened and the icon selected.
        DisplayHonor();

        RelieveLockClass();
        MovePage((m_nOwnFameId - 1) / 5);
        SelectHonorClass(m_nOwnFameId);
        // Crossing trophy 1's rank requirement enables the trophy mode button. It is never
        // disabled again here.
        if (Config.instance.SelectedPlayCharacter.FameId >= Config.instance.FameTrophyList.Find(a => a.TrophyId == 1).RequiredFameId) {
            m_btnTrophy.interactable = true;
        };
        FameTrophy curFameTrophy = null;
        if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy == null || Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count <= 0) {
            curFameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == 1);
        }
        else {
            curFameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == (Config.instance.SelectedPlayCharacter.ActivateFameTrophy[Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count-1]).FameTrophyId);
        }

        // Unlike InitButton, this notice check looks only at the rank requirement and the free
        // enchants remaining.
        if (curFameTrophy.RequiredFameId <= Config.instance.SelectedPlayCharacter.FameId && Config.instance.GameConfig.FameTrophyFreeEnchantCount > Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy) {
            m_trnfSections[0].Find("TrophyButton/ContentsNoticeMark").gameObject.SetActive(true);
        }
        else {
            m_trnfSections[0].Find("TrophyButton/ContentsNoticeMark").gameObject.SetActive(false);
        };      
        
        // When the last active trophy is fully enchanted and the new rank meets the next trophy's
        // requirement, the next trophy is unlocked here.
        if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count > 0 && Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count < Config.instance.FameTrophyList.Count) {
            bool isMaxEntryId = false;
            ActivateFameTrophy activateFameTrophy = Config.instance.SelectedPlayCharacter.ActivateFameTrophy[Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count - 1];
            curFameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == (activateFameTrophy.FameTrophyId + 1));
            FameTrophy fameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == activateFameTrophy.FameTrophyId);
            FameTrophySwitch fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a => a.SwitchId == activateFameTrophy.FameTrophySwitchId);
            // Fully enchanted means the record is on the trophy's final switch and at that
            // switch's final entry.
            if (activateFameTrophy.FameTrophySwitchId == fameTrophy.TrophySwitchList.Count && activateFameTrophy.FameTrophySwitchEntryId == fameTrophySwitch.SwitchEntryList.Count) {
                isMaxEntryId = true;
            }
            if (Config.instance.SelectedPlayCharacter.FameId >= curFameTrophy.RequiredFameId && isMaxEntryId) {
                for (int i = 1; i < (activateFameTrophy.FameTrophyId + 1); ++i) {
                    m_trnfSections[4].Find("Toggle/TrophyImg" + (i)).GetComponent<Toggle>().isOn = false;
                }
                // Turning this toggle on can redraw section 5 before the new record exists. That
                // redraw dims toggles past the active count, so the two lines after it undim and
                // enable the new toggle again.
                m_trnfSections[4].Find("Toggle/TrophyImg" + (activateFameTrophy.FameTrophyId + 1)).GetComponent<Toggle>().isOn = true; // new Data add
                m_trnfSections[4].Find("Toggle/TrophyImg" + (activateFameTrophy.FameTrophyId + 1) + "/dim").gameObject.SetActive(false);
                m_trnfSections[4].Find("Toggle/TrophyImg" + (activateFameTrophy.FameTrophyId + 1)).GetComponent<Toggle>().enabled = true;
                // The record is added last, at switch 1, entry 0, which matches the fallback the
                // toggle handler used for a trophy without a record.
                Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Add(new ActivateFameTrophy(curFameTrophy.TrophyId, 1, 0));
            }
        }
        
    }

    // 명예지 모델 표시
    private void DisplayCharacterModel(float rectY, float fFOV) {
        Character character = Config.instance.SelectedPlayCharacter;

        // 카메라 처리
        Camera cam = m_trnfMdl.GetChild(0).GetComponent<Camera>();
        // The camera sits above and behind the model, tilted down 10 degrees. Its viewport is
        // shifted left by rect.x = -0.68 and lowered by rectY.
        cam.transform.localPosition = new Vector3(0.0f, 2.9f, -10.0f);
        cam.transform.localEulerAngles = new Vector3(10.0f, 0.0f, 0.0f);
        cam.rect = new Rect(-0.68f, rectY, 1.0f, 1.0f);
        cam.fieldOfView = fFOV;
        
        int nCount = m_trnfMdl.childCount;
        // The model is spawned only when the camera is the sole child, so later calls reuse the
        // existing model.
        if (nCount == 1) {
            // 출력
            Transform pfb = Resources.Load("Characters/Player" + character.ParentHeroId.ToString("0#"), typeof(Transform)) as Transform;
            Transform mdl = GameObject.Instantiate(pfb, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as Transform;
            mdl.name = "Player" + character.ParentHeroId.ToString("0#");
            mdl.SetParent(m_trnfMdl);
            // The model is rotated 180 degrees to face the camera and reset to the root's origin
            // and unit scale.
            mdl.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
            mdl.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            mdl.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            SwitchEquipment swc = mdl.GetComponent<SwitchEquipment>();
            swc.SetBroom(false, Config.instance.SelectedPlayCharacter.MountTierId);
            // A visible costume replaces the gear display. Otherwise the costume is removed and
            // each equipped gear piece is applied with its enchant level.
            if (Config.instance.SelectedPlayCharacter.CostumeId > 0 && Config.instance.SelectedPlayCharacter.CostumeVisible) {
                swc.SetCharacterIdx(character.CharacterId);
                swc.SetCostume(Config.instance.SelectedPlayCharacter.CostumeId, Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
            }
            else {
                swc.Init(character.CharacterId);
                swc.RemoveCostume();
                for (int nIdx = 0; nIdx < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; ++nIdx) {
                    EquippedHeroGear item = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[nIdx];
                    swc.ChangeEquipment(item.SlotId, item.HeroGear.GearId, item.HeroGear.EnchantLevel);
                }
            }
        }
        // The camera is activated last, whether or not a model was spawned in this call.
        m_trnfMdl.GetChild(0).gameObject.SetActive(true);
    }
}
