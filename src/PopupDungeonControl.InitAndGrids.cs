/*
 * Builds the dungeon popup's UI from the shared Config singleton: it fills localized labels, wires
 * button and toggle listeners, and instantiates bundle prefabs into paged grids. Continent cards
 * go five to a grid, story dungeon cards four to a grid with page toggles, and the daily grid
 * holds one exp card and one gold card. Selecting a continent rebuilds the story dungeon grid for
 * the continent stored in m_nSelContId. InitParameter's -1 must therefore be set before the
 * continent grid is built, so that the default continent 1 triggers the first build. Each card
 * reads its lock, clear and play-count state from Config once, when it is created.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;
using System.Collections.Generic;

public partial class PopupDungeonControl : MonoBehaviour
{
	// Popup 다국어
	void InitString_PopupParty()
    {
        // Each label is looked up by path under m_trnfPopupParty, so renaming a child in the
        // prefab breaks that line with a null reference rather than a missing text.
        m_trnfPopupParty.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_NAME_034"];//"모험파티 생성";
        m_trnfPopupParty.Find("PopupBackground/ImageBg/Text/Text0/Text0").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_106"];//"전투력 입력";
        m_trnfPopupParty.Find("PopupBackground/ImageBg/Text/Text0/Text1").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_108"];//"자동 파티 검색";
        m_trnfPopupParty.Find("PopupBackground/ImageBg/Text/Text1/Text0").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_107"];//"자동 파티 시작";
        m_trnfPopupParty.Find("PopupBackground/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_085"];//"파티 리스트\n보기";
        
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageTitle/Text").GetComponent<Text>().text              = Config.instance.Dic["A07_TXT_110"];   //"전투력 입력"

        // The key is built by concatenation: i = 1 gives "A07_BTN_086" and i = 9 gives
        // "A07_BTN_094", so this scheme only holds while 85 + i stays two digits.
        for( int i = 1; i < 10; ++i )
            m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button" + i + "/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_0" + (85 + i)];
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button0/Text").GetComponent<Text>().text                 = Config.instance.Dic["A07_BTN_095"];   //"0"
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonOk/Text").GetComponent<Text>().text                 = Config.instance.Dic["A07_BTN_096"];   //"확인"

        // Every listener here is added, not replaced, so a second call to this method would make
        // each click or toggle fire its handler twice.
        m_trnfPopupParty.Find("PopupBackground/ImageBg/Text/Text0/Input Field").GetComponent<Button>().onClick.AddListener(OpenNumberPadPopup);
        // The two toggles write straight into the flags that InitParameter sets to true, so these
        // flags follow the toggles only after the user changes them.
        m_trnfPopupParty.Find("PopupBackground/ImageBg/Text/Text0/Toggle").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool _value)
        {
            m_bGetBattlePower = _value;
        });
        m_trnfPopupParty.Find("PopupBackground/ImageBg/Text/Text1/Toggle").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool _value)
        {
            m_bGetAutoStart = _value;
        });
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(CloseNumberPadPopup);
        m_trnfPopupParty.Find("PopupBackground/Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            // A running party list refresh coroutine is stopped and its handle cleared before the
            // create-party flow starts, so no refresh keeps running alongside it.
            if (m_RefreshPartyList != null)
            {
                StopCoroutine(m_RefreshPartyList);
                m_RefreshPartyList = null;
            }

            OnClickCreateParty();
        });
        // Each digit, delete and OK button passes its own transform, found again by path when
        // clicked, so OnClickDialNumber can tell which key was pressed.
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button0").GetComponent<Button>().onClick.AddListener(delegate { OnClickDialNumber(m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button0")); });
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button1").GetComponent<Button>().onClick.AddListener(delegate { OnClickDialNumber(m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button1")); });
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button2").GetComponent<Button>().onClick.AddListener(delegate { OnClickDialNumber(m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button2")); });
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button3").GetComponent<Button>().onClick.AddListener(delegate { OnClickDialNumber(m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button3")); });
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button4").GetComponent<Button>().onClick.AddListener(delegate { OnClickDialNumber(m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button4")); });
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button5").GetComponent<Button>().onClick.AddListener(delegate { OnClickDialNumber(m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button5")); });
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button6").GetComponent<Button>().onClick.AddListener(delegate { OnClickDialNumber(m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button6")); });
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button7").GetComponent<Button>().onClick.AddListener(delegate { OnClickDialNumber(m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button7")); });
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button8").GetComponent<Button>().onClick.AddListener(delegate { OnClickDialNumber(m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button8")); });
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button9").GetComponent<Button>().onClick.AddListener(delegate { OnClickDialNumber(m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button9")); });
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonDel").GetComponent<Button>().onClick.AddListener(delegate { OnClickDialNumber(m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonDel")); });
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonOk").GetComponent<Button>().onClick.AddListener(delegate { OnClickDialNumber(m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonOk")); });
        // The popup's own close button goes to ClosePartyPopup, while the number pad's close
        // button above goes to CloseNumberPadPopup.
        m_trnfPopupParty.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(ClosePartyPopup);
    }

    //변수 초기화
    void InitParameter()
    {
        // These defaults must be in place before the continent grid is built, because the
        // continent toggle listener compares against m_nSelContId.
        m_bClosePopup            = false;
        m_nMenu                  = -1;
        m_nDifficulty            = 0;
        // -1 matches no continent, so the first continent selection always counts as a change and
        // builds the story dungeon grid.
        m_nSelContId             = -1;
        m_bGetBattlePower        = true;
        m_bGetAutoStart          = true;
        // The battle power input is held as a string and starts at "0".
        m_sInputBattlePower      = "0";
        m_nSelAccountHeroId      = -1;
    }
     
    // 팝업장비 다국어
    void InitGearPopupString()
    {
        // Both labels sit under ImageItemInfo/Item, so the parent is found once and reused.
        Transform temp = m_trnfPopupItemInfo.Find("ImageItemInfo");
        temp.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];//"직업";
        temp.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];//"레벨";
    }

    void InitButton()
    {
        GameObject toggle0 = m_trnfToggle.Find("Toggle0").gameObject;
        // The handler fires on both switch-on and switch-off, and receives the toggle itself so it
        // can tell which of the four menu toggles changed.
        toggle0.GetComponent<Toggle>().onValueChanged.AddListener(delegate { OnValueChangedMenuToggle(toggle0.GetComponent<Toggle>()); });
        GameObject toggle1 = m_trnfToggle.Find("Toggle1").gameObject;
        toggle1.GetComponent<Toggle>().onValueChanged.AddListener(delegate { OnValueChangedMenuToggle(toggle1.GetComponent<Toggle>()); });
        GameObject toggle2 = m_trnfToggle.Find("Toggle2").gameObject;
        toggle2.GetComponent<Toggle>().onValueChanged.AddListener(delegate { OnValueChangedMenuToggle(toggle2.GetComponent<Toggle>()); });
        GameObject toggle3 = m_trnfToggle.Find("Toggle3").gameObject;
        toggle3.GetComponent<Toggle>().onValueChanged.AddListener(delegate { OnValueChangedMenuToggle(toggle3.GetComponent<Toggle>()); });
    }

    /// <summary>
    /// Adds one page indicator toggle under parentObj and joins it to that parent's ToggleGroup.
    /// Every index uses the same "Toggle0" prefab and only the name changes, so index 2 yields a
    /// child named "Toggle2".
    /// </summary>
    void InstantiateToggle(int idx, Transform parentObj)
    {
        GameObject objectMember = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "Toggle0"));
        RectTransform trnfMember = objectMember.GetComponent<RectTransform>();
        // SetParent keeps the world position by default, so position, scale and rotation are reset
        // afterwards to sit cleanly inside the layout.
        trnfMember.SetParent(parentObj);
        trnfMember.name = "Toggle" + idx;
        trnfMember.anchoredPosition3D = new Vector3(0, 0, 0);
        trnfMember.localScale = new Vector3(1, 1, 1);
        trnfMember.localEulerAngles = new Vector3(0, 0, 0);
        // Only the first page toggle starts on, which makes the first page the one marked as
        // current.
        if (idx == 0)
        {
            trnfMember.GetComponent<Toggle>().isOn = true;
        }
        
        trnfMember.GetComponent<Toggle>().group = parentObj.GetComponent<ToggleGroup>();
    }

	/// <summary>
	/// Lays out continent cards in grids of five under m_ParentStoryContinent. Continents with id 0
	/// or 8 are filtered out, and continents with a null or empty story dungeon list are skipped
	/// without advancing the counter. For example, with seven eligible continents, cards 0–4 land
	/// in Grid0 and cards 5–6 in Grid1.
	/// </summary>
	void InstantiateContinentGrid()
    {
		Transform parentObj = null;
		List<Continent> continentList = Config.instance.ContinentList.FindAll(delegate (Continent _continent)
		{
			return _continent.ContinentId != 0 && _continent.ContinentId != 8;
		});

        // Because i starts at 0, the first eligible continent always creates Grid0 before any card
        // needs parentObj, so parentObj is never null when a card is added.
        int i = 0;
		foreach (var _continent in continentList)
		{
			if (_continent.StoryDungeonList != null && _continent.StoryDungeonList.Count > 0)
			{
				if (i % 5 == 0)  // Grid 생성 후 일정 개수를 채우면 또 다른 Grid를 생성
				{
					int grid = i / 5;
					GameObject objectGrid = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "ConGrid0"));
					RectTransform trnfGrid = objectGrid.GetComponent<RectTransform>();
					parentObj = objectGrid.transform;
					trnfGrid.SetParent(m_ParentStoryContinent);
					trnfGrid.name = "Grid" + grid;
					trnfGrid.anchoredPosition3D = new Vector3(0, 0, 0);
					trnfGrid.localScale = new Vector3(1, 1, 1);
					trnfGrid.localEulerAngles = new Vector3(0, 0, 0);
				}

                // The card is created after its grid, so a continent card's toggle can reach the
                // shared ToggleGroup through parentObj.parent.
                InstantiateContinentCard(_continent, parentObj);
                i++;
			}
		}
    }

    /// <summary>
    /// Rebuilds the story dungeon pages for the continent in m_nSelContId, four cards per grid
    /// under m_ParentStoryDungeon. Page toggles are added only once a second grid exists. With 9
    /// dungeons, grids 0, 1 and 2 are made: toggles 0 and 1 are added with Grid1 and toggle 2 with
    /// Grid2, while a single page gets no toggles. An empty list builds nothing.
    /// </summary>
    void InstantiateStoryDungeonGrid()
    {
		Transform parentObj = null;
		Transform trnfToggles = null;
		// The lookup uses m_nSelContId, so the continent listener sets that id before calling this
		// method.
		List<StoryDungeon> dungeonList = Config.instance.ContinentList.Find(delegate (Continent _continent) {return _continent.ContinentId == m_nSelContId;}).StoryDungeonList;
        for (int i = 0; i < dungeonList.Count; i++)
        {
			if (i % 4 == 0)  // Grid 생성 후 일정 개수를 채우면 또 다른 Grid를 생성
			{
				int grid = i / 4;
				GameObject objectGrid = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "DunGrid0"));
				RectTransform trnfGrid = objectGrid.GetComponent<RectTransform>();
				parentObj = objectGrid.transform;
                // The same Pages transform is looked up again for each new grid. Only the last
                // result is used, and only when grid > 0.
                trnfToggles = m_trnfStoryDungeon.Find("Dungeon/Pages");
                trnfGrid.name = "Grid" + grid;
                trnfGrid.SetParent(m_ParentStoryDungeon);
				trnfGrid.anchoredPosition3D = new Vector3(0, 0, 0);
				trnfGrid.localScale = new Vector3(1, 1, 1);
				trnfGrid.localEulerAngles = new Vector3(0, 0, 0);
                if(grid > 0)
                {
                    if(grid == 1)
                    {
                        InstantiateToggle(0, trnfToggles);
                        InstantiateToggle(1, trnfToggles);
                    }
                    else
                    {
                        InstantiateToggle(grid, trnfToggles);
                    }
                }
			}
            InstantiateStoryDungeonCard(dungeonList[i], parentObj);
        }
    }

    /// <summary>
    /// The daily dungeon page always holds one grid named Grid0. The exp card is added before the
    /// gold card, which fixes their sibling order in the layout.
    /// </summary>
    void InstantiateDailyDungeonGrid()
    {
		Transform parentObj = null;
		GameObject objectGrid = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "DunGrid1"));
		RectTransform trnfGrid = objectGrid.GetComponent<RectTransform>();
		parentObj = objectGrid.transform;
		trnfGrid.SetParent(m_ParentDailyDungeon);
		trnfGrid.name = "Grid0";
		trnfGrid.anchoredPosition3D = new Vector3(0, 0, 0);
		trnfGrid.localScale = new Vector3(1, 1, 1);
		trnfGrid.localEulerAngles = new Vector3(0, 0, 0);

        //그리드 설정
		InstantiateExpDungeonCard(parentObj);
        InstantiateGoldDungeonCard(parentObj);
    }

	/// <summary>
	/// Creates a continent card whose toggle joins the ToggleGroup on the grid's parent, so
	/// continents across all grids act as one exclusive group. The listener restyles the card and,
	/// on selecting a different continent, rebuilds the dungeon pages.
	/// </summary>
	void InstantiateContinentCard(Continent continent, Transform parentObj)
    {
        GameObject objectMember = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "Continent0"));
        RectTransform trnfMember = objectMember.GetComponent<RectTransform>();
        trnfMember.SetParent(parentObj);
		trnfMember.name = "Cont" + continent.ContinentId;
        trnfMember.anchoredPosition3D = new Vector3(0, 0, 0);
        trnfMember.localScale = new Vector3(1, 1, 1);
        trnfMember.localEulerAngles = new Vector3(0, 0, 0);
        // The sprite name pads the id to two digits, so continent 3 loads "ico_country_03".
        trnfMember.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupdungeon", "ico_country_" + continent.ContinentId.ToString("00"));
        trnfMember.Find("Text").GetComponent<Text>().text = continent.Name;
        trnfMember.GetComponent<Toggle>().group = parentObj.parent.GetComponent<ToggleGroup>();
		trnfMember.GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool _value)
		{
			trnfMember.Find("CheckMark").GetComponent<Image>().enabled = _value;
			trnfMember.Find("Text").GetComponent<Outline>().enabled = _value;
			if (_value)
			{
				_selectedContinent = trnfMember.GetComponent<Toggle>();
				// A selected card gets the checkmark, a text outline and the (190, 60, 30) text
				// color, and it is stored in _selectedContinent. A deselected card loses both and
				// returns to (219, 167, 113).
				trnfMember.Find("Text").GetComponent<Text>().color = new Color32(190, 60, 30, 255);
			}
			else
			{
				trnfMember.Find("Text").GetComponent<Text>().color = new Color32(219, 167, 113, 255);
			}

			// The rebuild runs only on selection of a continent other than the current one. The
			// order is: snap back to page 0, destroy the old grid, store the new id, then build,
			// because InstantiateStoryDungeonGrid reads m_nSelContId.
			if (_value && continent.ContinentId != m_nSelContId)
			{
				m_scrollSnapDun.ChangePage(0);
                DestroyStoryDungeonGrid();
				m_nSelContId = continent.ContinentId;
				InstantiateStoryDungeonGrid();
			}
		});

		// Continent 1 is preselected while cards are being built. Setting isOn fires the listener
		// above when the value changes, and with m_nSelContId at -1 this builds that continent's
		// dungeon pages right away.
		if (continent.ContinentId == 1)
		{
            _selectedContinent = trnfMember.GetComponent<Toggle>();
			_selectedContinent.isOn = true;
		}
	}

	/// <summary>
	/// Fills one story dungeon card. A card is unlocked only when the character's MainQuestId is
	/// strictly greater than RequiredMainQuestId. The play-count text and the cleared state are
	/// derived from PlayCount against the configured StoryDungeonEnterCount.
	/// </summary>
	void InstantiateStoryDungeonCard(StoryDungeon dungeon, Transform parentObj)
    {
		GameObject objectMember = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "Dungeon0"));
		RectTransform trnfMember = objectMember.GetComponent<RectTransform>();

        string playCount = string.Empty;
        int calculatedPlayCount = dungeon.PlayCount;

		trnfMember.SetParent(parentObj);
        trnfMember.name = "Card" + dungeon.StoryDungeonId;
		trnfMember.anchoredPosition3D = new Vector3(0, 0, 0);
		trnfMember.localScale = new Vector3(1, 1, 1);
		trnfMember.localEulerAngles = new Vector3(0, 0, 0);
		trnfMember.Find("ImageTitle/Text").GetComponent<Text>().text = dungeon.Name;
		trnfMember.Find("ImageLock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_115"], dungeon.RequiredMainQuestId);
		trnfMember.Find("ImagePrev").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupdungeon", "dungeon_" + dungeon.StoryDungeonId.ToString("000"));
		// This block only ever hides the lock and enables the button. A card that stays locked
		// keeps the prefab's own lock panel and button state.
		if (Config.instance.SelectedPlayCharacter.MainQuestId > dungeon.RequiredMainQuestId)
		{
			trnfMember.Find("ImagePanel").gameObject.SetActive(false);
			trnfMember.Find("ImageLock").gameObject.SetActive(false);
			trnfMember.Find("ImagePrev").GetComponent<Button>().interactable = true;
		}

		// The threshold compares against GameConfig.StoryDungeonEnterCount, while the text below
		// shows dungeon.EnterCount. With a threshold of 3, PlayCount 5 adds the label and shows 2,
		// which is below 3, so the card stays open. PlayCount 6 shows 3 and marks the card cleared
		// and disabled.
		if (dungeon.PlayCount >= Config.instance.GameConfig.StoryDungeonEnterCount)
		{
			playCount = Config.instance.Dic["A07_TXT_136"];
			calculatedPlayCount = dungeon.PlayCount - 3;
            if (dungeon.PlayCount - 3 >= Config.instance.GameConfig.StoryDungeonEnterCount)
			{
                // The clear check runs after the unlock check, so a cleared card is disabled even
                // when it is unlocked.
                trnfMember.Find("ImagePanel").gameObject.SetActive(true);
                trnfMember.Find("ImageClear").gameObject.SetActive(true);
				trnfMember.Find("ImagePrev").GetComponent<Button>().interactable = false;
			}
		}
		// A char is concatenated between the label and the count, so when playCount is empty the
		// text starts with a single space.
		trnfMember.Find("PlayCount").GetComponent<Text>().text = playCount + ' ' + string.Format(Config.instance.Dic["A07_TXT_130"],calculatedPlayCount , dungeon.EnterCount);
        // The lambda captures this card's dungeon and stores its id before OpenStoryDungeonPopup
        // runs.
        trnfMember.Find("ImagePrev").GetComponent<Button>().onClick.AddListener(()=>
        {
            m_nStoryDungeonId = dungeon.StoryDungeonId;
            OpenStoryDungeonPopup();
        });
	}

	/// <summary>
	/// Builds the single exp dungeon card from the first entry of ExpDungeonList, using the fixed
	/// sprite "dungeon_100". Unlike story cards, it compares the raw PlayCount with the entry's own
	/// EnterCount.
	/// </summary>
	void InstantiateExpDungeonCard(Transform parentObj)
    {
		GameObject objectMember = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "Dungeon1"));
		RectTransform trnfMember = objectMember.GetComponent<RectTransform>();
        trnfMember.SetParent(parentObj);
		trnfMember.name = "CardExp";
		trnfMember.anchoredPosition3D = new Vector3(0, 0, 0);
		trnfMember.localScale = new Vector3(1, 1, 1);
		trnfMember.localEulerAngles = new Vector3(0, 0, 0);
        ExpDungeon expDungeon = Config.instance.ExpDungeonList[0];
        trnfMember.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_044"];
        trnfMember.Find("ImageLock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_115"], expDungeon.RequiredMainQuestId);
		trnfMember.Find("ImagePrev").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupdungeon", "dungeon_100");
        trnfMember.Find("PlayCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A07_TXT_130"], expDungeon.PlayCount, expDungeon.EnterCount);
		if (Config.instance.SelectedPlayCharacter.MainQuestId > expDungeon.RequiredMainQuestId)
		{
			trnfMember.Find("ImagePanel").gameObject.SetActive(false);
			trnfMember.Find("ImageLock").gameObject.SetActive(false);
			trnfMember.Find("ImagePrev").GetComponent<Button>().interactable = true;
		}

		// The cleared check comes after the unlock check, so reaching EnterCount re-covers the
		// card and disables its button even after unlocking.
		if (expDungeon.PlayCount >= expDungeon.EnterCount)
		{
            trnfMember.Find("ImagePanel").gameObject.SetActive(true);
            trnfMember.Find("ImageClear").gameObject.SetActive(true);
			trnfMember.Find("ImagePrev").GetComponent<Button>().interactable = false;
		}
        trnfMember.Find("ImagePrev").GetComponent<Button>().onClick.AddListener(()=>
        {
            // A click only raises ExpDungeonInfoEvent. Whatever opens next comes from that event's
            // listeners, not from this card.
            ExpDungeonInfoEvent.Invoke();
        });
	}

	/// <summary>
	/// Mirrors the exp card for the first GoldDungeonList entry, with the "dungeon_101" sprite and
	/// GoldDungeonInfoEvent.
	/// </summary>
	void InstantiateGoldDungeonCard(Transform parentObj)
	{
		GameObject objectMember = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "Dungeon1"));
		RectTransform trnfMember = objectMember.GetComponent<RectTransform>();
		trnfMember.SetParent(parentObj);
		trnfMember.name = "CardGold";
		trnfMember.anchoredPosition3D = new Vector3(0, 0, 0);
		trnfMember.localScale = new Vector3(1, 1, 1);
		trnfMember.localEulerAngles = new Vector3(0, 0, 0);
        GoldDungeon goldDungeon = Config.instance.GoldDungeonList[0];
		trnfMember.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_045"];
		trnfMember.Find("ImageLock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_115"], goldDungeon.RequiredMainQuestId);
		trnfMember.Find("ImagePrev").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupdungeon", "dungeon_101");
		trnfMember.Find("PlayCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A07_TXT_130"], goldDungeon.PlayCount, goldDungeon.EnterCount);
		if (Config.instance.SelectedPlayCharacter.MainQuestId > goldDungeon.RequiredMainQuestId)
		{
			trnfMember.Find("ImagePanel").gameObject.SetActive(false);
			trnfMember.Find("ImageLock").gameObject.SetActive(false);
			trnfMember.Find("ImagePrev").GetComponent<Button>().interactable = true;
		}

		// As with the exp card, PlayCount reaching EnterCount overrides the unlock above and
		// leaves the card covered, marked and not clickable.
		if (goldDungeon.PlayCount >= goldDungeon.EnterCount)
		{
			trnfMember.Find("ImagePanel").gameObject.SetActive(true);
			trnfMember.Find("ImageClear").gameObject.SetActive(true);
			trnfMember.Find("ImagePrev").GetComponent<Button>().interactable = false;
		}
		trnfMember.Find("ImagePrev").GetComponent<Button>().onClick.AddListener(()=>
		{
			GoldDungeonInfoEvent.Invoke();
		});
	}
}
