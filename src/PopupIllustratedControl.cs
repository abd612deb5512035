/*
 * Drives the collection-book popup. It has a paged overview of continents, a detail view of one
 * continent's monster entries, and two small info popups. All of these are cloned from prefabs in
 * the gui_illustrated bundle the first time they are needed, and afterwards they are only shown or
 * hidden. Progress is read from Config.instance.ContinentList, where a book entry counts as
 * registered once its Count reaches EssenceCount. Awake builds the overview. Clicking a continent
 * tile stores its id in m_nContinentId, builds or reactivates the detail view, and rewires the
 * shared close button so that it returns to the overview and refreshes that tile.
 * UpdateSubmitMonsterEssence is the public entry that writes new counts into the books and
 * refreshes the affected rows.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;
using LitJson;

/// <summary>
/// Must sit on an object with children named PopupBackground and Popup. It also expects a
/// GameObject named GameUI in the scene. Awake looks up all three by name.
/// </summary>
public class PopupIllustratedControl : MonoBehaviour
{
    Transform m_trnfBg;                 // 도감 배경
    Transform m_trnfContinentIllust;    // 대륙별 도감
    Transform m_trnfMonsterIllust;      // 몬스터 상세 도감
    Transform m_trnfPopup;              // 팝업
    Transform m_trnfContinentList;       // 대륙별 도감 리스트
    Transform m_trnfBuffList;           // 몬스터 상세 도감 전체 버프 리스트
    Transform m_trnfMonsterList;        // 몬스터 상세 도감 리스트
    Transform m_trnfPopupInfo;          // 버프 표시 팝업
    Transform m_trnfPopupDetail;        // 아이템 정보 표시 팝업

    GameUI m_GameUI;                    // 게임UI
    /// <summary>
    /// 0 means the continent overview is showing. Any other value is the continent whose detail
    /// view is open, and it selects the branch taken in InstantiateMenu.
    /// </summary>
    int m_nContinentId;                 // 현재 보고있는 대륙
    /// <summary>
    /// Index of the page toggle that is currently on. It starts at 0 to match Toggle0, which
    /// InstantiateToggle switches on.
    /// </summary>
    int m_nConPage;                     // 현재 대륙별 도감 페이지
    ScrollSnap m_scrollSnapCont;        // 대륙별 도감 리스트 좌표
    /// <summary>
    /// False while InstantiateBuffAndMonster is still adding rows over several frames.
    /// SubmitImmediately ignores presses until it turns true.
    /// </summary>
    bool m_bInstantiatedMonster = false;// Instantiated monster Monster

    /// <summary>
    /// Selects which prefab InstantiateDisplay clones: Display0 for the continent overview,
    /// Display1 for one continent's monster list.
    /// </summary>
    enum DISPLAYTYPE
    {
        CONTINENT,
        MONSTER,
    }

    /// <summary>
    /// Selects which popup prefab InstantiatePopup clones and which field receives its
    /// PopupBackground child.
    /// </summary>
    enum POPUPTYPE
    {
        BUFFINFO,
        MONSTER_DETAIL,
    }

    /// <summary>
    /// Raised by SubmitImmediately with the current continent id, and only while at least one entry
    /// there is still unregistered.
    /// </summary>
    public delegate void SendSubmitMonsterEssenseDelegate(int Id);
    /// <summary>
    /// Invoked without a null check, so a handler must be attached before the submit-all button can
    /// be pressed.
    /// </summary>
    public event SendSubmitMonsterEssenseDelegate SendSubmitMonsterEssenseEvent;

    /// <summary>
    /// Runs the continent branch of InstantiateMenu, because m_nContinentId is still 0 at this
    /// point. m_trnfBg must be found before that call, since the cloned display is parented under
    /// it.
    /// </summary>
    void Awake()
    {
        m_GameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        m_trnfBg = transform.Find("PopupBackground");
        m_trnfPopup = transform.Find("Popup");
        InitString();
        InstantiateMenu();
    }

    void InitString()
    {
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A19_NAME_001"];  // 도감
    }

    /// <summary>
    /// Called once, when the overview display is first cloned, so each listener here is added a
    /// single time. The essence shop button stays visible only while GameUI.IsMenuActivated(51)
    /// returns true.
    /// </summary>
    void InitContinentIllust()  // 대륙별 도감 문자열 초기화
    {
        m_trnfContinentIllust.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A19_TXT_001"];  // 도감을 수집하여 보너스를 얻으세요!
        m_trnfContinentIllust.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A19_BTN_007"];   // 도감 보너스
        m_trnfContinentIllust.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            OpenBuffPropPopup();
        });
        m_trnfContinentIllust.Find("ButtonExchangeEssence/Text").GetComponent<Text>().text = Config.instance.Dic["A19_BTN_010"];    // 정령 상점
        m_trnfContinentIllust.Find("ButtonExchangeEssence").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_GameUI.OpenExchangeEssencePopup();
        });
        m_trnfContinentIllust.Find("ButtonExchangeEssence").gameObject.SetActive(m_GameUI.IsMenuActivated(51));    // 정령 상점
    }

    /// <summary>
    /// Called once, when the detail display is first cloned, so the submit-all button gets exactly
    /// one listener.
    /// </summary>
    void InitMonsterIllust()  // 몬스터 도감 문자열 초기화
    {
        m_trnfMonsterIllust.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A19_BTN_009"];    // 전부 등록하기
        m_trnfMonsterIllust.Find("Display0/Image/Text").GetComponent<Text>().text = Config.instance.Dic["A19_TXT_012"];   // 몬스터 도감
        m_trnfMonsterIllust.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            SubmitImmediately();
        });
    }

    /// <summary>
    /// Counts the entries in the given continent whose Count has reached EssenceCount. For example,
    /// 3 of 5 entries at or above their target returns 3. The id must be present in ContinentList.
    /// </summary>
    int GetActiveMonsterIllust(int id)  // 몬스터 도감 보너스 획득 여부 확인
    {
        int ResCnt = 0;
        Config.instance.ContinentList.Find(a => a.ContinentId == id).MonsterBookList.ForEach(a =>
        {
            if (a.Count >= a.EssenceCount)
            {
                ++ResCnt;
            }
        });
        return ResCnt;
    }

    /// <summary>
    /// Fills the overview gauge with registered entries over all entries, summed across every
    /// continent except id 0. For 12 of 40, the text receives 12 and 40 and fillAmount becomes 0.3.
    /// Unlike the tile grid, continent 8 is counted here.
    /// </summary>
    void GetEntireProcess()    // 전체 진행도 수치 가져오기
    {
        int Active = 0, All = 0;
        foreach (var item in Config.instance.ContinentList.FindAll(a => a.ContinentId != 0))
        {
            Active += GetActiveMonsterIllust(item.ContinentId);
            All += Config.instance.ContinentList.Find(a => a.ContinentId == item.ContinentId).MonsterBookList.Count;
        }
        m_trnfContinentIllust.Find("ImageGauge/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_002"], Active, All);    // n/n
        // All must be above zero for a meaningful fill, so at least one book entry has to exist.
        m_trnfContinentIllust.Find("ImageGauge/Image").GetComponent<Image>().fillAmount = (float)Active / (float)All;  // Progress Bar
    }

    /// <summary>
    /// Sums the inventory counts of essence items needed by entries that are still unregistered,
    /// and lights this continent tile's red icon when the sum is positive. It also sets GameUI's
    /// book button from this single continent. When it is called for every tile in turn, that
    /// button ends up reflecting the last continent checked.
    /// </summary>
    public bool SetItemExistIcon(int ContinentId)   // 대륙별 몬스터 정령 아이템 소지여부
    {
        int itemCnt = 0;
        Config.instance.ContinentList.Find(a => a.ContinentId == ContinentId).MonsterBookList.ForEach(a =>
        {
            int PossesionItemCount = Config.instance.SelectedPlayCharacter.GetInventoryItemCount(a.EssenceItemId);
            if (PossesionItemCount > 0)
            {
                if (a.Count < a.EssenceCount)
                {
                    itemCnt += PossesionItemCount;
                }
            }
        });

        if (itemCnt > 0)
        {
            // Grid index derived from the id: ids of 10 and up subtract 2, lower ids subtract 1,
            // then the result is divided by 3. Id 10 gives (10-2)/3 = 2 and id 7 gives (7-1)/3 =
            // 2. These match the pages InstantiateConGrid assigns when ids run consecutively in
            // order with only 8 left out.
            m_trnfContinentList.Find("Grid" + ((ContinentId >= 10 ? (ContinentId - 2) : (ContinentId - 1)) / 3) + "/Continent" + ContinentId + "/ImageRedIcon").GetComponent<Image>().enabled = true;
            m_GameUI.TurnIllustButton(true);
            return true;
        }
        else
        {
            m_trnfContinentList.Find("Grid" + ((ContinentId >= 10 ? (ContinentId - 2) : (ContinentId - 1)) / 3) + "/Continent" + ContinentId + "/ImageRedIcon").GetComponent<Image>().enabled = false;
            m_GameUI.TurnIllustButton(false);
            return false;
        }
    }

    /// <summary>
    /// Copies the chosen tile's red-icon state onto the submit-all button's badge and GameUI's book
    /// button. It therefore relies on SetItemExistIcon having already run for that tile.
    /// </summary>
    void SetSummitButton(Transform trnf)
    {
        bool isItemExist = trnf.Find("ImageRedIcon").GetComponent<Image>().enabled;
        m_trnfMonsterIllust.Find("Button/Image").GetComponent<Image>().enabled = isItemExist;
        m_GameUI.TurnIllustButton(isItemExist);
    }

    /// <summary>
    /// Lays out every continent except ids 0 and 8 in pages of three. Each time the counter hits a
    /// multiple of 3, a new Grid page and its page toggle are created, and the following tiles go
    /// into that page. With 10 continents this yields Grid0 to Grid3, with the last page holding
    /// one tile.
    /// </summary>
    void InstantiateConGrid()   // 대륙별 그리드 생성
    {
        int cnt = 0;
        var ContinentList = Config.instance.ContinentList.FindAll(a => a.ContinentId != 0 && a.ContinentId != 8);   // 하늘 섬만 예외
        Transform grid = null;
        foreach (var item in Config.instance.ContinentList.FindAll(a => a.ContinentId != 0 && a.ContinentId != 8))
        {
            if (cnt % 3 == 0)
            {
                GameObject cloneGrid = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "Grid0"));
                RectTransform trnfCloneGrid = cloneGrid.GetComponent<RectTransform>();
                grid = cloneGrid.transform;
                trnfCloneGrid.name = "Grid" + (cnt / 3);
                trnfCloneGrid.SetParent(m_trnfContinentList);
                trnfCloneGrid.anchoredPosition3D = new Vector3(0, 0, 0);
                trnfCloneGrid.localScale = new Vector3(1, 1, 1);
                trnfCloneGrid.localEulerAngles = new Vector3(0, 0, 0);

                InstantiateToggle(cnt / 3, m_trnfContinentIllust.Find("Pages"));
            }
            ++cnt;
            InstantiateContinent(item.ContinentId, grid);
        }
    }

    /// <summary>
    /// Creates the page indicator named Toggle plus idx, which ContinentPageChange later finds by
    /// that name. Only the first one starts on, and all of them share the parent's ToggleGroup.
    /// </summary>
    void InstantiateToggle(int idx, Transform parentObj)
    {
        GameObject cloneToggle = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "Toggle0"));
        RectTransform trnfCloneToggle = cloneToggle.GetComponent<RectTransform>();
        trnfCloneToggle.SetParent(parentObj);
        trnfCloneToggle.name = "Toggle" + idx;
        trnfCloneToggle.anchoredPosition3D = new Vector3(0, 0, 0);
        trnfCloneToggle.localScale = new Vector3(1, 1, 1);
        trnfCloneToggle.localEulerAngles = new Vector3(0, 0, 0);
        if (idx == 0)
            trnfCloneToggle.GetComponent<Toggle>().isOn = true;
        trnfCloneToggle.GetComponent<Toggle>().group = parentObj.GetComponent<ToggleGroup>();
    }

    /// <summary>
    /// Builds one tile named Continent plus Id under the given page. The cleared text appears only
    /// when every entry is registered and there is at least one entry, so an empty continent shows
    /// 0/0. Ids above the character's OpenedContinentId get the closed overlay switched on.
    /// </summary>
    void InstantiateContinent(int Id, Transform ParentObj) // 대륙별 초기화
    {
        GameObject CloneContinentIllust = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "IllustContinent0"));
        RectTransform trnfContIllust = CloneContinentIllust.GetComponent<RectTransform>();
        trnfContIllust.name = "Continent" + Id;
        trnfContIllust.SetParent(ParentObj);
        trnfContIllust.anchoredPosition3D = new Vector3(0, 0, 0);
        trnfContIllust.localScale = new Vector3(1, 1, 1);
        trnfContIllust.localEulerAngles = new Vector3(0, 0, 0);

        Continent cont = Config.instance.ContinentList.Find(a => a.ContinentId == Id);
        trnfContIllust.Find("Image/ImageTitle/Text").GetComponent<Text>().text = cont.Name;
        trnfContIllust.Find("Image/ImageContIco").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_illustrated", "img_illustrated_" + Id.ToString("00"));
        // Opening a continent hides the overview and points the shared close button at the return
        // path. The id is stored before InstantiateMenu so that it takes the detail branch, and
        // then the view is filled.
        trnfContIllust.Find("Image").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_trnfContinentIllust.gameObject.SetActive(false);
            // Listeners are cleared first, so only one return handler is attached no matter how
            // often tiles are opened.
            m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
            {
                // On return, the overall gauge and the tile for m_nContinentId are recomputed;
                // m_nContinentId still holds the continent just closed.
                CloseDetailed();
                GetEntireProcess();
                UpdateContinent();
            });
            m_nContinentId = Id;
            InstantiateMenu();
            OpenDetailed();
            SetSummitButton(trnfContIllust);
        });

        if (GetActiveMonsterIllust(Id) >= cont.MonsterBookList.Count && GetActiveMonsterIllust(Id) > 0)
        {
            trnfContIllust.Find("Image/TextCount").GetComponent<Text>().text = "<color=#74E521FF>" + Config.instance.Dic["A19_TXT_003"] + "</color>";
        }
        else
        {
            trnfContIllust.Find("Image/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_004"], GetActiveMonsterIllust(Id), cont.MonsterBookList.Count);    // n/n
        }
        SetItemExistIcon(Id);

        if (cont.ContinentId > Config.instance.SelectedPlayCharacter.OpenedContinentId)
        {
            trnfContIllust.Find("ImageClosed").GetComponent<Image>().enabled = true;
        }
            // 봉인된 대륙
    }

    /// <summary>
    /// Builds one monster row named Monster plus ItemId, which UpdateDetailed later finds by that
    /// name. The entry is looked up by essence item id inside the current continent, so
    /// m_nContinentId must already be set. A registered entry hides its button and shows the result
    /// text instead.
    /// </summary>
    void InstantiateMonster(int ItemId)    // 몬스터 초기화
    {
        GameObject CloneMonsterIllust = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "IllustMonster0"));
        RectTransform trnfMonster = CloneMonsterIllust.GetComponent<RectTransform>();
        trnfMonster.SetParent(m_trnfMonsterList);
        trnfMonster.name = "Monster" + ItemId;
        trnfMonster.anchoredPosition3D = new Vector3(0, 0, 0);
        trnfMonster.localScale = new Vector3(1, 1, 1);
        trnfMonster.localEulerAngles = new Vector3(0, 0, 0);

        MonsterBook monsterBook = Config.instance.ContinentList.Find(a => a.ContinentId == m_nContinentId).MonsterBookList.Find(b => b.EssenceItemId == ItemId);
        trnfMonster.Find("BackgroundIcon/ImageIcon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + monsterBook.EssenceItemId);
        trnfMonster.Find("BackgroundIcon/ImageIcon/Text").GetComponent<Text>().text = monsterBook.Name;
        trnfMonster.Find("ImageBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_030"], monsterBook.Count, monsterBook.EssenceCount);   // n/n
        trnfMonster.Find("TextResult").GetComponent<Text>().text = Config.instance.Dic["A19_TXT_031"];   // 등록 완료
        trnfMonster.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A19_BTN_008"];   // 등록하기
        for (int i = 0; i < monsterBook.MonsterBookBuffList.Count; i++)
        {
            InstantiateProps_Monster(monsterBook.MonsterBookBuffList[i].Name, monsterBook.MonsterBookBuffList[i].Value, monsterBook.MonsterBookBuffList[i].AttrId, trnfMonster.Find("TextList"));
        }

        if (monsterBook.Count >= monsterBook.EssenceCount)
        {
            trnfMonster.Find("Button").gameObject.SetActive(false);
            trnfMonster.Find("TextResult").gameObject.SetActive(true);
        }
        trnfMonster.Find("BackgroundIcon/ImageIcon").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfMonster.Find("BackgroundIcon/ImageIcon").GetComponent<Button>().onClick.AddListener(() =>
        {
            OpenMonsterDetailPopup(monsterBook);
        });
        trnfMonster.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        // Calls GetThisIllust, which sends the player toward a spawn of this monster.
        trnfMonster.Find("Button").GetComponent<Button>().onClick.AddListener(() =>     // 등록하기 버튼
        {
            GetThisIllust(monsterBook);
        });
    }

    /// <summary>
    /// Adds one buff line to a monster row, with the value text formatted by attribute id through
    /// Config.instance.FormatAttributeValue.
    /// </summary>
    void InstantiateProps_Monster(string name, float value, int attrid, Transform ParentObj)   // 몬스터 정령 버프 초기화
    {
        GameObject cloneProps = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "Props_Monster"));
        RectTransform trnfProps = cloneProps.GetComponent<RectTransform>();
        trnfProps.SetParent(ParentObj);
        trnfProps.name = "Props";
        trnfProps.anchoredPosition3D = new Vector3(0, 0, 0);
        trnfProps.localScale = new Vector3(1, 1, 1);
        trnfProps.localEulerAngles = new Vector3(0, 0, 0);

        trnfProps.Find("Name").GetComponent<Text>().text = name;
        trnfProps.Find("Value").GetComponent<Text>().text = Config.instance.FormatAttributeValue(attrid, value);
    }

    /// <summary>
    /// Adds one continent bonus line to the detail view's buff list. OpenDetailed calls this once
    /// per bonus after the old lines are destroyed.
    /// </summary>
    void InstantiateProps_Continent(string name, float value, int attrid)   // 대륙 버프 초기화
    {
        GameObject cloneProps = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "Props"));
        RectTransform trnfProps = cloneProps.GetComponent<RectTransform>();
        trnfProps.SetParent(m_trnfBuffList);
        trnfProps.name = "Props";
        trnfProps.anchoredPosition3D = new Vector3(0, 0, 0);
        trnfProps.localScale = new Vector3(1, 1, 1);
        trnfProps.localEulerAngles = new Vector3(0, 0, 0);

        trnfProps.Find("Name").GetComponent<Text>().text = name;
        trnfProps.Find("Value").GetComponent<Text>().text = value.ToString("n0");
        trnfProps.Find("Value").GetComponent<Text>().text = Config.instance.FormatAttributeValue(attrid, value);
    }

    /// <summary>
    /// Builds a display the first time it is needed and only reactivates it afterwards, so its
    /// clone, labels and listeners are created once. The overview branch also connects the page
    /// snap to ContinentPageChange and refreshes the gauge.
    /// </summary>
    void InstantiateMenu()  // 메뉴 초기화
    {
        if (m_nContinentId == 0)
        {
            if (m_trnfContinentIllust == null)
            {
                InstantiateDisplay(DISPLAYTYPE.CONTINENT);
                InitContinentIllust();
                m_trnfContinentList = m_trnfContinentIllust.Find("Scroll View/List");
                InstantiateConGrid();
            }
            else
            {
                m_trnfContinentIllust.gameObject.SetActive(true);
            }

            m_scrollSnapCont = m_trnfContinentList.parent.GetComponent<ScrollSnap>();
            // Paired with the removal in OnDestroy. m_scrollSnapCont is assigned only in this
            // branch, which Awake always runs.
            m_scrollSnapCont.onPageChange += ContinentPageChange;
            GetEntireProcess();
        }
        else
        {
            if (m_trnfMonsterIllust == null)
            {
                InstantiateDisplay(DISPLAYTYPE.MONSTER);
                InitMonsterIllust();
                m_trnfBuffList = m_trnfMonsterIllust.Find("Display0/List");
                m_trnfMonsterList = m_trnfMonsterIllust.Find("Display1/Scroll View/List");
            }
            else
            {
                m_trnfMonsterIllust.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Parents the cloned display under the background, 40 units above its anchor, with unit scale
    /// and no rotation.
    /// </summary>
    void InstantiateDisplay(DISPLAYTYPE type)
    {
        RectTransform rt = null;
        switch (type)
        {
            case DISPLAYTYPE.CONTINENT:
                m_trnfContinentIllust = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "Display0")).transform;
                rt = m_trnfContinentIllust.GetComponent<RectTransform>();
                rt.name = "Display0";
                break;

            case DISPLAYTYPE.MONSTER:
                m_trnfMonsterIllust = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "Display1")).transform;
                rt = m_trnfMonsterIllust.GetComponent<RectTransform>();
                rt.name = "Display1";
                break;
        }

        rt.SetParent(m_trnfBg);
        rt.anchoredPosition3D = new Vector3(0, 40, 0);
        rt.localScale = new Vector3(1, 1, 1);
        rt.localEulerAngles = new Vector3(0, 0, 0);
    }
    
    /// <summary>
    /// Stores the clone's PopupBackground child in the field, while the clone root is what gets
    /// parented, stretched to fill m_trnfPopup through zero offsets, and shown or hidden. A click
    /// on the root closes every popup created so far, not only its own.
    /// </summary>
    void InstantiatePopup(POPUPTYPE type)  // 팝업 초기화
    {
        RectTransform rt = null;
        switch (type)
        {
            case POPUPTYPE.BUFFINFO:
                m_trnfPopupInfo = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "InfoPopup")).transform.Find("PopupBackground");
                rt = m_trnfPopupInfo.parent.GetComponent<RectTransform>();
                rt.name = "InfoPopup";
                break;

            case POPUPTYPE.MONSTER_DETAIL:
                m_trnfPopupDetail = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "DetailPopup")).transform.Find("PopupBackground");
                rt = m_trnfPopupDetail.parent.GetComponent<RectTransform>();
                rt.name = "DetailPopup";
                break;
        }

        rt.SetParent(m_trnfPopup);
        rt.anchoredPosition3D = new Vector3(0, 40, 0);
        rt.offsetMin = new Vector2(0, 0);
        rt.offsetMax = new Vector2(0, 0);
        rt.localScale = new Vector3(1, 1, 1);
        rt.localEulerAngles = new Vector3(0, 0, 0);

        rt.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (m_trnfPopupInfo != null)
                CloseBuffPropPopup();
            if (m_trnfPopupDetail != null)
                CloseMonsterDetailPopup();
        });
    }

    /// <summary>
    /// Unity destroys objects at the end of the frame, so childCount and the indexes stay stable
    /// during this loop. The old rows remain children until that frame ends.
    /// </summary>
    void DestroyMonster()   // 몬스터 인스턴스 삭제
    {
        for (int i = 0; i < m_trnfMonsterList.childCount; i++)
        {
            Destroy(m_trnfMonsterList.GetChild(i).gameObject);
        }
    }

    void DestroyProps()     // 몬스터 버프 인스턴스 삭제
    {
        for (int i = 0; i < m_trnfBuffList.childCount; i++)
        {
            Destroy(m_trnfBuffList.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Fills the detail header for m_nContinentId, clears the previous continent's rows and resets
    /// the scroll to its top. It then adds the continent bonus lines at once and leaves the monster
    /// rows to a coroutine.
    /// </summary>
    void OpenDetailed()     // 도감 상세 열기
    {
        var continent = Config.instance.ContinentList.Find(a => a.ContinentId == m_nContinentId);
        m_trnfMonsterIllust.Find("Display0/Illustrated/ImageTitle/Text").GetComponent<Text>().text = continent.Name;
        m_trnfMonsterIllust.Find("Display0/Illustrated/ImageContIco").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_illustrated", "img_illustrated_" + m_nContinentId.ToString("00"));

        if (GetActiveMonsterIllust(m_nContinentId) >= continent.MonsterBookList.Count && GetActiveMonsterIllust(m_nContinentId) > 0)
        {
            m_trnfMonsterIllust.Find("Display0/Illustrated/TextCount").GetComponent<Text>().text = "<color=#74E521FF>" + Config.instance.Dic["A19_TXT_003"] + "</color>";
        }
        else
        {
            m_trnfMonsterIllust.Find("Display0/Illustrated/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_026"], GetActiveMonsterIllust(m_nContinentId), continent.MonsterBookList.Count);    // 다 잡아요!! n/n
        }

        DestroyMonster();
        DestroyProps();
        m_trnfMonsterIllust.Find("Display1/Scroll View/Scrollbar").GetComponent<Scrollbar>().value = 1;     // 세로 스크롤바 초기화면

        for (int i = 0; i < continent.MonsterBookContinentBuffList.Count; ++i)
        {
            InstantiateProps_Continent(continent.MonsterBookContinentBuffList[i].Name, continent.MonsterBookContinentBuffList[i].Value, continent.MonsterBookContinentBuffList[i].AttrId);
        }

        StartCoroutine(InstantiateBuffAndMonster(continent));
    }

    /// <summary>
    /// Adds one monster row per frame, yielding after each one. The flag brackets the loop, so the
    /// submit-all button does nothing until every row exists.
    /// </summary>
    IEnumerator InstantiateBuffAndMonster(Continent continent)
    {
        m_bInstantiatedMonster = false;
        for (int i = 0; i < continent.MonsterBookList.Count; i++)   // 몬스터 버프
        {
            InstantiateMonster(continent.MonsterBookList[i].EssenceItemId);     // 에센스 아이템
            yield return null;
        }
        m_bInstantiatedMonster = true;
    }

    /// <summary>
    /// Totals the bonuses for the summary popup. For each continent id from 1 to Count-1, a fully
    /// registered continent adds all seven of its bonus values, and every registered entry adds
    /// each of its buffs to the slot with the matching attribute id. For example, a completed
    /// continent with slot 0 worth 100 plus one registered buff of that attribute worth 20 gives
    /// 120. Every continent needs at least seven bonus entries.
    /// </summary>
    void OpenBuffPropPopup()    // 버프 표시 팝업
    {
        float[] Value = new float[7];
        Continent cont = null;
        // Ids come from the loop counter, so each id from 1 through Count-1 must exist in the
        // list.
        for (int i = 1; i < Config.instance.ContinentList.Count; i++)
        {
            cont = Config.instance.ContinentList.Find(a => a.ContinentId == i);
            if (GetActiveMonsterIllust(i) >= cont.MonsterBookList.Count && GetActiveMonsterIllust(i) > 0)
            {
                for (int j = 0; j < 7; j++)
                {
                    Value[j] += cont.MonsterBookContinentBuffList[j].Value;
                }
            }
            cont.MonsterBookList.ForEach(a =>
            {
                if (a.Count >= a.EssenceCount)
                {
                    a.MonsterBookBuffList.ForEach(b =>
                    {
                        for (int j = 0; j < 7; j++)
                        {
                            if (b.AttrId == cont.MonsterBookContinentBuffList[j].AttrId)
                            {
                                Value[j] += b.Value;
                            }
                        }
                    });
                }
            });
        }

        // Continent 1's bonus list supplies the names and attribute ids of the seven rows, so the
        // other continents must keep their bonuses in the same attribute order.
        cont = Config.instance.ContinentList.Find(a => a.ContinentId == 1);
        // The popup is built and titled once. Later calls only rewrite the seven rows and show it
        // again.
        if (m_trnfPopupInfo == null)
        {
            InstantiatePopup(POPUPTYPE.BUFFINFO);
            m_trnfPopupInfo.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A19_TXT_005"];   // 도감 보너스
            m_trnfPopupInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
            {
                CloseBuffPropPopup();
            });
        }
        for (int i = 0; i < 7; i++)
        {
            m_trnfPopupInfo.Find("Grid/Props" + i + "/Name").GetComponent<Text>().text = Config.instance.AttrList.Find(a => a.AttrId == cont.MonsterBookContinentBuffList[i].AttrId).Name;
            m_trnfPopupInfo.Find("Grid/Props" + i + "/Value").GetComponent<Text>().text = Config.instance.FormatAttributeValue(cont.MonsterBookContinentBuffList[i].AttrId, Value[i]);
        }
        m_trnfPopupInfo.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds the item detail popup on first use with its fixed labels. Each call then fills the
    /// title, icon, required level and description from the entry's Item.
    /// </summary>
    void OpenMonsterDetailPopup(MonsterBook monster)
    {
        if (m_trnfPopupDetail == null)
        {
            InstantiatePopup(POPUPTYPE.MONSTER_DETAIL);
            m_trnfPopupDetail.Find("List/Props0/Name").GetComponent<Text>().text = Config.instance.Dic["A19_TXT_033"];  // 필요기술
            m_trnfPopupDetail.Find("List/Props0/Value").GetComponent<Text>().text = Config.instance.Dic["A19_TXT_035"];  // 준비 중
            m_trnfPopupDetail.Find("List/Props1/Name").GetComponent<Text>().text = Config.instance.Dic["A19_TXT_034"];  // 권장 레벨
            m_trnfPopupDetail.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
            {
                CloseMonsterDetailPopup();
            });
        }
        m_trnfPopupDetail.Find("TitleText").GetComponent<Text>().text = monster.Item.Name;
        m_trnfPopupDetail.Find("ImageIcon/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + monster.EssenceItemId);
        m_trnfPopupDetail.Find("List/Props1/Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_036"], monster.Item.CsRequiredHeroLevel); // nLv~ (레벨 이상만 사용가능)
        m_trnfPopupDetail.Find("Text").GetComponent<Text>().text = monster.Item.Description;
        m_trnfPopupDetail.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reverses a tile click: shows the overview again and points the close button back at
    /// GameUI.OnCloseIllustratedPopup.
    /// </summary>
    void CloseDetailed()    // 도감 상세 닫기
    {
        m_trnfMonsterIllust.gameObject.SetActive(false);
        m_trnfContinentIllust.gameObject.SetActive(true);
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_GameUI.OnCloseIllustratedPopup();
        });
    }

    void CloseBuffPropPopup()   // 버프 표시 팝업 닫기
    {
        m_trnfPopupInfo.parent.gameObject.SetActive(false);
    }

    void CloseMonsterDetailPopup()  // 아이템 정보 표시 팝업 닫기
    {
        m_trnfPopupDetail.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing while rows are still being added. When every entry in the continent is already
    /// registered it only shows a toast; otherwise it raises the submit event with the continent
    /// id.
    /// </summary>
    void SubmitImmediately()    // 정령 즉시 등록 버튼 눌렀을 때
    {
        if (m_bInstantiatedMonster == false)
            return;

        if (GetActiveMonsterIllust(m_nContinentId) >= Config.instance.ContinentList.Find(a => a.ContinentId == m_nContinentId).MonsterBookList.Count)
        {
            m_GameUI.DisplayToastMessage(Config.instance.Dic["A19_TXT_039"], 1, ToastPosition.Center);  // 이미 등록이 완료되었습니다
        }
        else
        {
            SendSubmitMonsterEssenseEvent(m_nContinentId);
        }
    }

    /// <summary>
    /// Moves the player toward a listed spawn of this monster with type 1. It refuses outside Town
    /// or Region locations and before the continent's required main chapter is completed. When no
    /// such spawn is listed, the dungeon popup opens instead. Both successful paths close the book
    /// popup.
    /// </summary>
    void GetThisIllust(MonsterBook monster)  // 이 몬스터 잡으러 가기
    {
        if (InGameController.Inst.Location != PlayerLocation.Town && InGameController.Inst.Location != PlayerLocation.Region)
        {
            m_GameUI.DisplayToastMessage(Config.instance.Dic["A28_TXT_142"], 0, ToastPosition.Center);  // 은신처(동굴)에서는 이용할 수 없습니다.
            return;
        }

        Continent monsterContinent = Config.instance.ContinentList.Find(c => c.ContinentId == monster.ContinentId);

        if (Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId < monsterContinent.EnterRequiredMainChapterId)
        {
            m_GameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_050"], monsterContinent.EnterRequiredMainChapterId), 0, ToastPosition.Center);  // 해당 몬스터의 위치로 이동하려면 본편 {0}장을 완료해야 합니다.
            return;
        }

        var monsterPosition = monsterContinent.ContinentMonsterList.Find(b => b.MonsterCharacterId == monster.MonsterCharacterId && b.Type == 1);    // (1 == Normal 몬스터)

        if (monsterPosition != null)
        {
            Vector3 autoPosition = new Vector3(monsterPosition.XPosition, monsterPosition.YPosition, monsterPosition.ZPosition);
            CPlayerObject player = InGameController.Inst.FindPlayer();
            // Stops any current auto behavior before the new target is set.
            player.playerControl.StopAuto(false);
            player.playerControl.AutoMoveTarget(monster.ContinentId, autoPosition, 3f, false);
            Config.instance.SelectedPlayCharacter.IsAutoMovingByIllust = true;
        }
        else
        {
            m_GameUI.OpenDungeonPopup();
        }
        
        m_GameUI.CloseIllustratedPopup();
    }

    /// <summary>
    /// Refreshes the overview tile of the continent just viewed, using the same grid index formula
    /// as SetItemExistIcon, and then re-evaluates its red icon.
    /// </summary>
    void UpdateContinent()      // [!] Update [ 대륙별 ]
    {
        Continent monsBook = Config.instance.ContinentList.Find(a => a.ContinentId == m_nContinentId);
        Transform trnf = m_trnfContinentList.Find("Grid" + ((m_nContinentId >= 10 ? (m_nContinentId - 2) : (m_nContinentId - 1)) / 3) + "/Continent" + m_nContinentId);

        if (GetActiveMonsterIllust(m_nContinentId) >= monsBook.MonsterBookList.Count && GetActiveMonsterIllust(m_nContinentId) > 0)
        {
            trnf.Find("Image/TextCount").GetComponent<Text>().text = "<color=#74E521FF>" + Config.instance.Dic["A19_TXT_003"] + "</color>";
        }
        else
        {
            trnf.Find("Image/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_004"], GetActiveMonsterIllust(m_nContinentId), monsBook.MonsterBookList.Count);    // n/n
        }
        SetItemExistIcon(monsBook.ContinentId);
    }

    /// <summary>
    /// Refreshes one monster row after its count changed. Once the entry is registered, it swaps
    /// the button for the result text, recomputes the header count, and has GameUI recompute battle
    /// power and HP. The submit-all badge is cleared in every case.
    /// </summary>
    void UpdateDetailed(MonsterBook monsterbook)     // [!] Update [ 대륙 상세 ]
    {
        int continentMonsterCount = Config.instance.ContinentList.Find(a => a.ContinentId == m_nContinentId).MonsterBookList.Count;
        Transform trnf = m_trnfMonsterIllust.Find("Display1/Scroll View/List/Monster" + monsterbook.EssenceItemId);

        // 1. 몬스터 진행도 갱신
        trnf.Find("ImageBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_030"], monsterbook.Count, monsterbook.EssenceCount);   // n/n

        // 2. 정령 헌납 버튼 갱신
        if (monsterbook.Count >= monsterbook.EssenceCount)
        {
            trnf.Find("Button").gameObject.SetActive(false);
            trnf.Find("TextResult").gameObject.SetActive(true);

            if (GetActiveMonsterIllust(m_nContinentId) > 0 && GetActiveMonsterIllust(m_nContinentId) >= continentMonsterCount)
            {
                m_trnfMonsterIllust.Find("Display0/Illustrated/TextCount").GetComponent<Text>().text = "<color=#74E521FF>" + Config.instance.Dic["A19_TXT_003"] + "</color>";
            }
            else
            {
                m_trnfMonsterIllust.Find("Display0/Illustrated/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_026"], GetActiveMonsterIllust(m_nContinentId), continentMonsterCount);    // 다 잡아요!! n/n
            }

            m_GameUI.SetBattlePower();  // 전투력 갱신
            m_GameUI.DisplayBattlePower();
            m_GameUI.SetHP();
        }

        // 3. 버튼 비활성화
        m_trnfMonsterIllust.Find("Button/Image").GetComponent<Image>().enabled = false;
    }

    /// <summary>
    /// Applies submitted counts. An empty array only shows a toast. Otherwise each returned entry
    /// is matched by MonsterCharacterId within the current continent. The overview tile is not
    /// touched here; the close handler refreshes it through UpdateContinent.
    /// </summary>
    public void UpdateSubmitMonsterEssence(MonsterBook[] monsterbook)  // [!] Update [ 정령 즉시 등록 ]
    {
        Continent monsBook = Config.instance.ContinentList.Find(a => a.ContinentId == m_nContinentId);
        if (monsterbook.Length == 0)
        {
            m_GameUI.DisplayToastMessage(Config.instance.Dic["A19_TXT_038"], 1, ToastPosition.Center);  // 등록할 수 있는 정령이 존재하지 않습니다
        }
        else
        {
            for (int i = 0; i < monsterbook.Length; ++i)
            {
                MonsterBook book = Config.instance.ContinentList.Find(a => a.ContinentId == m_nContinentId).MonsterBookList.Find(b => b.MonsterCharacterId == monsterbook[i].MonsterCharacterId);
                // The toast reports the gain before SetCount runs. For example, a book at 3 that
                // receives 5 reports 2.
                m_GameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A19_TXT_037"], book.Name, monsterbook[i].Count - book.Count), 0, ToastPosition.Center);  // Toast Message "N개 등록 완료"
                monsBook.MonsterBookList.Find(a => a.MonsterCharacterId == monsterbook[i].MonsterCharacterId).SetCount(monsterbook[i].Count);
                UpdateDetailed(book);   // [!] Update [ 대륙 상세 ]
            }
            // Shows the completion toast whenever the continent ends up fully registered after a
            // submit.
            if (GetActiveMonsterIllust(m_nContinentId) >= monsBook.MonsterBookList.Count && GetActiveMonsterIllust(m_nContinentId) > 0)
            {
                m_GameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A19_TXT_040"], Config.instance.ContinentList.Find(a => a.ContinentId == m_nContinentId).Name), 1, ToastPosition.Center);   // n대륙 도감 완성 축하드립니다!
            }
        }
    }

    /// <summary>
    /// Keeps the page toggles in step with the snap page by turning off the old page's toggle and
    /// turning on the new one. Both are found by their Toggle plus index names. A repeat of the
    /// current page changes nothing.
    /// </summary>
    void ContinentPageChange(int nPageNum)
    {
        if (m_nConPage != nPageNum)
        {
            m_trnfContinentIllust.Find("Pages/Toggle" + m_nConPage).GetComponent<Toggle>().isOn = false;
            m_nConPage = nPageNum;
            m_trnfContinentIllust.Find("Pages/Toggle" + m_nConPage).GetComponent<Toggle>().isOn = true;
        }
    }

    /// <summary>
    /// Removes the handler added in InstantiateMenu. m_scrollSnapCont is assigned during Awake.
    /// </summary>
    void OnDestroy()
    {
        m_scrollSnapCont.onPageChange -= ContinentPageChange;
    }
}
