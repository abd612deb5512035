/*
 * Drives a growth popup with two tabs. Tab 0 lists growth goals for the selected character's
 * current total level and rates each one as below, at or above its target. Tab 1 previews the
 * preset gear of each tier on a 3D character model and opens a detail panel per slot. Awake fills
 * the static labels and turns on the first left toggle; the toggle handler instantiates each tab
 * prefab from the "gui_growth" bundle the first time it is shown and only reactivates it
 * afterwards. On tab 1, picking a tier rebuilds display-only HeroGear objects from Config tables
 * through SetHeroGear, stores them in the 12-entry m_arrHeroGear array and sums their battle
 * points; clicking a slot reads that array back to fill the detail panel. Shared data comes from
 * Config.instance and GameUI, and sounds go out through the PlaySound event, so a listener must be
 * attached before any click or toggle handler fires.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PopupGrowthControl : MonoBehaviour {
	public delegate void PlaySoundDelegate(string sSnd);
	/// <summary>
	/// Raised with "BTN" for button clicks and with "CHK" for toggle changes. It is invoked
	/// directly without a null check, so at least one handler must be subscribed before any UI
	/// callback here runs; otherwise the call throws NullReferenceException.
	/// </summary>
	public event PlaySoundDelegate PlaySound;

	
	/// <summary>
	/// Found in Awake by the scene object name "GameUI". Every shortcut in the event region goes
	/// through it, including the final CloseGrowthPopup call.
	/// </summary>
	private GameUI _gameUI;
	/// <summary>
	/// Captured once in Awake, while other methods read Config.instance.SelectedPlayCharacter
	/// directly. Both refer to the same character only as long as the selection stays the same
	/// while this popup exists.
	/// </summary>
	private Character m_character;

	private Transform m_trnfBg;
	/// <summary>
	/// Parent of the model camera and of the instantiated character model. The camera under it is
	/// off while tab 0 or the detail panel is showing, and on for tab 1.
	/// </summary>
	private Transform m_trnfMdl;
	/// <summary>
	/// Created on the first slot click by OnDisplayEquipmentPopup and reused after that. It is null
	/// until then, so InitGearString cannot run earlier.
	/// </summary>
	private Transform m_trnfEqmtInfo;
	/// <summary>
	/// Instance produced by DisplayCharacterModel. DisplayEquipmentImage calls SwitchEquipment on
	/// it, so the model must exist before any tier toggle turns on.
	/// </summary>
	private Transform m_characterMdl;
	/// <summary>
	/// Template row that MakeTextOptRare clones for comparison and option lines. Only the transform
	/// of the loaded bundle asset is kept; the asset itself is never placed in the hierarchy.
	/// </summary>
	private Transform m_trnfOptPref;

	/// <summary>
	/// Twelve entries, where index i matches button EqmtNN with NN = i + 1. Rebuilt on every tier
	/// change and null where the tier has no gear for that slot. Indices 1 and 2 share one HeroGear
	/// instance, and so do indices 3 and 4.
	/// </summary>
	private HeroGear[] m_arrHeroGear;
	/// <summary>
	/// Sum of BattlePoint over the non-null entries of m_arrHeroGear for the tier on screen.
	/// </summary>
	private int m_nTotalBattlePoint;
	private int m_nEquippedGearEnchantLevelAverage;
	private int m_nEquippedGearElementalLevel;
	/// <summary>
	/// Written only by SetHeroSkillLevelAverage.
	/// </summary>
	private int m_nHeroSkillLevelAverage;

	
	
	#region Unity
	/// <summary>
	/// Runs setup in order: scene references first, then labels and the first tab, and only then
	/// the gear array. The array can be allocated after InitDisplay0 because the tab 0 path it
	/// triggers never reads it; tab 1, which does read it, opens only on a later toggle change.
	/// </summary>
	void Awake()
	{
		_gameUI = GameObject.Find( "GameUI" ).GetComponent<GameUI>();
		m_character = Config.instance.SelectedPlayCharacter;

		m_trnfBg = transform.Find("PopupBackground");
		m_trnfMdl = transform.Find("PopupBackground/CharacterModel");

		m_trnfOptPref = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;

		InitString();
		// InitToggles(0) sets the first left toggle on, and its onValueChanged listener creates
		// Display0. Toggle.isOn raises onValueChanged only when the value actually changes, so if
		// that toggle already starts on, the listener does not run here.
		InitDisplay0();
		m_arrHeroGear = new HeroGear[12];
		m_nTotalBattlePoint = 0;
	}
	
	#endregion
	
	#region init
	/// <summary>
	/// Fills the popup title and the two left tab labels from Config.instance.Dic.
	/// </summary>
	private void InitString()
	{
		m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A25_NAME_001"];
		m_trnfBg.Find("Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A25_BTN_001"];
		m_trnfBg.Find("Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A25_BTN_002"];
	}

	/// <summary>
	/// Writes the fixed labels of the equipment detail panel. It dereferences m_trnfEqmtInfo, so it
	/// can run only after OnDisplayEquipmentPopup has instantiated that panel. It is called once
	/// from there, right after creation, because these labels do not change between opens.
	/// </summary>
	public void InitGearString()
	{
		Transform trnfImgEqmtOpt = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions");
		Transform trnfImgEqmtInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo");
		Transform trnfImgItemInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
		Transform trnfImgQstItemInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageQuestItemInfo");

		trnfImgEqmtInfo.Find("Item/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_181"]; // 전투력
		trnfImgEqmtInfo.Find("TextOptionCnd").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_279"];
		trnfImgEqmtInfo.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];

		trnfImgEqmtOpt.Find("Scroll View/Viewport/Content/TextOptionRare/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_178"]; //미개봉
		trnfImgEqmtOpt.Find("Scroll View/Viewport/Content/TextOptionAttr/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_179"]; // 미인챈

		// The same battle-power label key is written into this second panel as into the equipment
		// info panel above, plus a placeholder value key.
		Transform trnfImgEtprItemInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem");
		trnfImgEtprItemInfo.Find("TextDescription").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_184"]; //장비의 정체
		trnfImgEtprItemInfo.Find("Item/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_181"]; //전투력
		trnfImgEtprItemInfo.Find("Item/TextBattlePower/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_182"]; //???
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/TextDisassemble").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_053"]; //분해 시 마법의 가루를 획득할 수 있습니다.

		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextSellPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_188"]; //장비 판매 가격
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_193"]; //소유중인 장비수
	}

	/// <summary>
	/// Creates the detail panel on first use and only reactivates it later, so listeners and static
	/// labels are set up once. Zero offsets with unit scale make the instance fill its parent
	/// instead of keeping the prefab's size.
	/// </summary>
	private void OnDisplayEquipmentPopup()
	{
		if( m_trnfEqmtInfo == null )
		{
			m_trnfEqmtInfo = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_growth", "PopupEquipmentInfo").transform);
			m_trnfEqmtInfo.SetParent(transform);
			m_trnfEqmtInfo.name = "PopupEquipmentInfo";

			RectTransform rt = m_trnfEqmtInfo.GetComponent<RectTransform>();
			rt.anchoredPosition3D = Vector3.zero;
			rt.localScale = Vector3.one;
			rt.offsetMax = Vector3.zero;
			rt.offsetMin = Vector3.zero;

			m_trnfEqmtInfo.gameObject.SetActive(true);
		
			// Listeners that came with the prefab are removed first, so the close button does
			// exactly the close action and the sound added below.
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(CloseEquipmentPopup);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(() => OnPlaySound("BTN"));

			InitGearString();
		}
		else m_trnfEqmtInfo.gameObject.SetActive(true);

		// The model camera is switched off while the panel is open, and CloseEquipmentPopup
		// switches it back on.
		m_trnfMdl.Find("Main Camera").gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the panel without destroying it, so the next slot click reuses the same instance and
	/// only refreshes its contents.
	/// </summary>
	private void CloseEquipmentPopup()
	{
		m_trnfEqmtInfo.gameObject.SetActive(false);
		m_trnfMdl.Find("Main Camera").gameObject.SetActive(true);
	}
	#endregion
	
	#region init
	/// <summary>
	/// Walks the left menu toggles by index and looks each one up by the name "Toggle" + i, so
	/// children must be named Toggle0, Toggle1 and so on. With enabledToggle = -1 no toggle is
	/// switched. Otherwise only the matching toggle is set on, which fires OnValueChangedLeftMenu
	/// if it was off.
	/// </summary>
	private void InitToggles( int enabledToggle = -1 )
	{
		for(int i = 0; i < m_trnfBg.Find("Toggles").childCount; ++i)
		{
			Toggle toggle = m_trnfBg.Find("Toggles/Toggle" + i).GetComponent<Toggle>();
			// Removing listeners first keeps repeated calls from stacking duplicate handlers on
			// the same toggle.
			toggle.onValueChanged.RemoveAllListeners();
			// Type 1 attaches the "BTN" sound to a pointer click through the toggle's
			// EventTrigger.
			InsertSoundEvent( toggle.transform, 1 );
			// The lambda ignores the new value and passes the toggle itself. The toggle is
			// declared inside the loop body, so each lambda captures its own toggle.
			toggle.onValueChanged.AddListener( (value) => OnValueChangedLeftMenu(toggle) );

			if( enabledToggle != -1 )
			{
				if( i == enabledToggle ) toggle.isOn = true;
			}
		}
	}

	private void InitDisplay0()
	{
		InitToggles(0);
	}

	/// <summary>
	/// Prepares tab 1. The model is spawned before the tier toggles because creating the toggles
	/// switches Toggle0 on, which runs DisplayEquipmentImage, and that calls SwitchEquipment on
	/// m_characterMdl. Advanced characters get nine tier toggles and others get eight. Only the
	/// ninth maps to tier 9, where DisplayEquipmentImage switches from ParentHeroId to CharacterId.
	/// </summary>
	private void InitDisplay1()
	{
		// init characters
		DisplayCharacterModel(m_character.ParentHeroId);
		if( Config.instance.SelectedPlayCharacter.IsAdvanced )
			OnCreateDisplay1Items(9);
		else
			OnCreateDisplay1Items(8);

		// Formats the route hint with a continent name key as its argument.
		m_trnfBg.Find("Displays/Display1/ImageCenterBackground/Inventory/TextGetPath").GetComponent<Text>().text = string.Format(Config.instance.Dic["A25_TXT_009"], Config.instance.Dic["CONTINENT_NAME_0001"]);
		
	}
	#endregion
	
	#region create
	
	
	/// <summary>
	/// Instantiates the DisplayN prefab under Displays and names it "Display" + N so
	/// OnValueChangedLeftMenu can find it next time, then fills it. Only N = 0 and N = 1 get
	/// content; any other number just creates the prefab.
	/// </summary>
	private void OnCreateDisplay(int nDisplayNum)
	{
		// create display prefabs
		Transform trnfBgParant = m_trnfBg.Find("Displays");
		Transform t = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_growth", "Display"+nDisplayNum).transform);
		t.SetParent( trnfBgParant );
		t.name = "Display" + nDisplayNum;

		RectTransform rt = t.GetComponent<RectTransform>();
		rt.anchoredPosition3D = Vector3.zero;
		rt.localScale = new Vector3(1f, 1f, 1f);

		Debug.Log( "OnCreateDisplayOnCreateDisplayOnCreateDisplay : " + nDisplayNum );

		if (nDisplayNum == 0) {
						
			// Recommended battle power for the character's current Level and Tradition. Find
			// returns null when no row matches, and reading RecommendBattlePower from it then
			// throws, so the level table must have a row for every reachable level and tradition
			// pair.
			float nRecBattle = Config.instance.CharacterLevelList
				.Find(a=>a.Level == Config.instance.SelectedPlayCharacter.Level && a.Trandition == Config.instance.SelectedPlayCharacter.Tradition)
				.RecommendBattlePower;

			Text tStar = trnfBgParant.Find("Display0/ImageBackground/ImageFrameName/Text").GetComponent<Text>();
			tStar.text = string.Format(Config.instance.Dic["A25_TXT_044"]);

			Text tNowBattle = trnfBgParant.Find("Display0/TextNowBattle").GetComponent<Text>();
			tNowBattle.text = string.Format(Config.instance.Dic["A25_TXT_045"], Config.instance.SelectedPlayCharacter.BattlePower);

			Text tBattle = trnfBgParant.Find("Display0/TextNextBattle").GetComponent<Text>();
			tBattle.text = string.Format(Config.instance.Dic["A25_TXT_047"], Config.instance.SelectedPlayCharacter.TotalLevel, nRecBattle);

			Slider tSlider = trnfBgParant.Find("Display0/Slider").GetComponent<Slider>();
			tSlider.interactable = false;
			// Ratio of current to recommended battle power, for example 4500 / 6000 = 0.75. Slider
			// clamps the value it is given to its min and max, so a character above the
			// recommendation shows a full bar.
			tSlider.value = Config.instance.SelectedPlayCharacter.BattlePower / nRecBattle;

			Text tPercnet = trnfBgParant.Find("Display0/Slider/Text").GetComponent<Text>();
			// Percentage with the "##.#" format: 4500 * 100 / 6000 = 75 prints "75" and 62.5
			// prints "62.5". A value under 1, such as 0.4, prints ".4" because the format has no
			// forced leading zero.
			tPercnet.text = string.Format(Config.instance.Dic["A25_TXT_046"], (Config.instance.SelectedPlayCharacter.BattlePower * 100f / nRecBattle).ToString("##.#"));

			// BOTTOM //
			OnCreateDisplayBottom();
		} else if (nDisplayNum == 1) {
			// Equipment Display
			InitDisplay1();

			m_trnfBg.Find("Displays/Display1/ImageRightBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A25_TXT_001"];
			// 사냥터 이동하기
			m_trnfBg.Find("Displays/Display1/ImageCenterBackground/Inventory/ButtonGetPath/Text").GetComponent<Text>().text = Config.instance.Dic["A25_BTN_014"];

			// Wires the twelve slot buttons Eqmt01 to Eqmt12. (i+1).ToString("00") pads the
			// number, so i = 0 gives "Eqmt01". Existing listeners are removed first, then the
			// sound and the slot click are added.
			for(int i = 0; i < 12; ++i)
			{
				t.Find("ImageCenterBackground/Inventory/Equipments/Eqmt" + (i+1).ToString("00")).GetComponent<Button>().onClick.RemoveAllListeners();
				// Copy of i for the lambda. The for-loop variable is shared by all iterations, so
				// capturing i directly would give every button its final value, 12.
				int nNum = i;
				t.Find("ImageCenterBackground/Inventory/Equipments/Eqmt" + (i+1).ToString("00")).GetComponent<Button>().onClick.AddListener( ()=> OnPlaySound("BTN") );
				t.Find("ImageCenterBackground/Inventory/Equipments/Eqmt" + (i+1).ToString("00")).GetComponent<Button>().onClick.AddListener( ()=> ClickEqmtSlot(nNum) );
			}

		}
	}
	
	
	private void OnCreateDisplayCurrentItems(int itemCount, int nBottomNum)
	{
	}
	
	/// <summary>
	/// Creates itemCount tier toggles in one ToggleGroup. Each is named "Toggle" + i so
	/// OnValueChangedTierMenu can read the index back from the last character of the name. The last
	/// step switches Toggle0 on, which immediately shows the first tier.
	/// </summary>
	private void OnCreateDisplay1Items(int itemCount)
	{
		Transform trnfParent = m_trnfBg.Find("Displays/Display1/ImageRightBackground/TierToggles/Viewport/Content");
		
		for (int i = 0; i < itemCount; ++i)
		{
			Transform t = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_growth", "Display1TierToggle").transform);
			t.SetParent(trnfParent);
			t.name = "Toggle" + i;
			
			// Label keys by index: i = 0 to 5 use "A25_TXT_00" + (i+2), giving "A25_TXT_002" to
			// "A25_TXT_007". i = 6 and 7 use "A25_TXT_0" + (i+34), giving "A25_TXT_040" and
			// "A25_TXT_041". i = 8 uses "A25_TXT_055".
			if( i >= 6 && i < 8)
			{
				t.transform.Find("Label").GetComponent<Text>().text = Config.instance.Dic["A25_TXT_0" + (i+34)];
			}
			else if( i == 8)
			{
				t.transform.Find("Label").GetComponent<Text>().text = Config.instance.Dic["A25_TXT_055"];
			}
			else
			{
				t.transform.Find("Label").GetComponent<Text>().text = Config.instance.Dic["A25_TXT_00" + (i+2)];
			}
			
			// All tier toggles share the ToggleGroup on the content object, so turning one on
			// turns the previously active one off.
			t.GetComponent<Toggle>().group = trnfParent.GetComponent<ToggleGroup>();
			
			t.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			Toggle toggle = t.GetComponent<Toggle>();
			t.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			// Every change, on or off, calls OnValueChangedTierMenu and requests the "CHK" sound.
			// The handler itself does nothing for a toggle going off.
			t.GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { OnValueChangedTierMenu(toggle); PlaySound("CHK"); } );

			RectTransform rt = t.GetComponent<RectTransform>();
			rt.anchoredPosition3D = Vector3.zero;
			rt.localScale = new Vector3(1f, 1f, 1f);
		}
		
		// Index 0 corresponds to tier 1, because the handler calls DisplayEquipmentImage(nNum +
		// 1).
		trnfParent.Find("Toggle0").GetComponent<Toggle>().isOn = true;
	}

	/// <summary>
	/// Spawns the preview model and sets up the camera that renders it. The camera's position,
	/// angle, viewport rect and field of view are fixed values, so the framing is the same for
	/// every hero. The prefab path pads the id to two digits, so 3 gives "Characters/Player03".
	/// Resources.Load returns null when no such asset exists, and Instantiate then throws.
	/// </summary>
	private void DisplayCharacterModel(int characterId)
	{
		Camera mainCamera = m_trnfMdl.Find("Main Camera").GetComponent<Camera>();
		
		mainCamera.transform.localPosition = new Vector3(0f, 2.9f, -10f);
		mainCamera.transform.localEulerAngles = new Vector3(10f, 0f, 0f);
		mainCamera.rect = new Rect(-0.26f, 0.2f, 1f, 1f);
		mainCamera.fieldOfView = 23f;
		
		// character model
		Transform tCharacter = (Resources.Load("Characters/" + "Player" + characterId.ToString("00"), typeof(Transform))) as Transform;
		Transform trnfCharacter = Instantiate(tCharacter, new Vector3(0f, 0f, 0f), Quaternion.identity);
		// Named like the prefab, so the clone does not keep Unity's "(Clone)" suffix.
		trnfCharacter.name = "Player"  +characterId.ToString("00");
		trnfCharacter.SetParent(m_trnfMdl);
		trnfCharacter.localEulerAngles = new Vector3(0f, 180f, 0f);
		trnfCharacter.localPosition = new Vector3(0f, 0f, 0f);
		trnfCharacter.localScale = new Vector3(1f, 1f, 1f);

		m_characterMdl = trnfCharacter;
		// The prefab is chosen by the id passed in, which is ParentHeroId from InitDisplay1, while
		// SwitchEquipment is initialised with the character's own CharacterId; the two may differ.
		m_characterMdl.GetComponent<SwitchEquipment>().Init( m_character.CharacterId );
	}
	
	/// <summary>
	/// Adds the goal list under Display0's background and names it "Display0Bottom".
	/// OnCreateDisplayItem finds its content parent by exactly that path, so this name and the call
	/// order here must stay together.
	/// </summary>
	private void OnCreateDisplayBottom()
	{
		Transform trnfBgParant = m_trnfBg.Find("Displays/Display0/ImageBackground");
		
		Transform t = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_growth", "Display0TabDisplay").transform);
		t.SetParent(trnfBgParant);
		t.name = "Display0Bottom";
		RectTransform rt = t.GetComponent<RectTransform>();
		// Fixed pixel position for the list and fixed viewport size, overriding the prefab's own
		// layout.
		rt.anchoredPosition3D = new Vector3(0f, -235f, 0f);
		rt.localScale = new Vector3(1f, 1f, 1f);
		
		t.Find("Viewport").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, -15f, 0f);
		t.Find("Viewport").GetComponent<RectTransform>().sizeDelta = new Vector2(1528f, 650f);

		OnCreateDisplayItem();
	}
	
	/// <summary>
	/// Builds one row per growth entry and treats the list position as the entry id. i runs from 1
	/// to Count; each row is named "Display0Item" + i, described by the entry with EntryId == i,
	/// and rated by the HeroLevelGrowthEntry for that id at the character's TotalLevel. Entries
	/// flagged as advanced are skipped until TotalLevel reaches HeroAdvanceActivationLevel.
	/// Skipping leaves gaps in the row names but not in the ids.
	/// </summary>
	private void OnCreateDisplayItem()
	{
		for( int i = 1; i <= Config.instance.GrowthEntryList.Count; i++ )
		{
			Debug.Log("HeroAdvanceActivationLevel ::: "  + Config.instance.GameConfig.HeroAdvanceActivationLevel);
			// For example, with an activation level of 60 and TotalLevel 55, every isAdvancedEntry
			// row is skipped; at 60 or above they appear.
			if( Config.instance.GrowthEntryList[i-1].isAdvancedEntry && Config.instance.SelectedPlayCharacter.TotalLevel < Config.instance.GameConfig.HeroAdvanceActivationLevel )
				continue;

			// Per-iteration copy for the button lambda. Capturing i directly would give every
			// button the value Count + 1 that i holds after the loop ends.
			int Index = i;

			Transform trnfParent = m_trnfBg.Find("Displays/Display0/ImageBackground/Display0Bottom/Viewport/Content");
			Transform t = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_growth", "Display0Item").transform);
			t.SetParent(trnfParent);
			t.name = "Display0Item" + i;

			string sDesc = Config.instance.GrowthEntryList.Find(a=>a.EntryId == i).DescriptionKey;
			// Target value for this entry at the current TotalLevel. A missing row makes Find
			// return null and the .Value access throws, so the table needs a row for each entry
			// and level.
			int nValue = Config.instance.HeroLevelGrowthEntryList.Find(a=>a.EntryId == i && a.Level == Config.instance.SelectedPlayCharacter.TotalLevel).Value;
			trnfParent.Find("Display0Item"+i + "/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_growth", "img_growth_" + i.ToString("00"));
			// The default goal text formats the target number. Entries 9, 10 and 11 overwrite it
			// below.
			trnfParent.Find("Display0Item"+i + "/TextGoal").GetComponent<Text>().text = string.Format(Config.instance.Dic[sDesc], nValue);

			// For these three entries the target value is an id into FameList, AchieveList or
			// ContinentList, and the row shows that item's title or name key instead of the raw
			// number.
			switch(i)
			{
				// 명성
				case 9:
					trnfParent.Find("Display0Item"+i + "/TextGoal").GetComponent<Text>().text = string.Format(Config.instance.Dic[sDesc],
					                                                                                          Config.instance.Dic[Config.instance.FameList.Find(a=>a.FameId == nValue).TitleKey]);
					break;
					// 업적
				case 10:
					trnfParent.Find("Display0Item"+i + "/TextGoal").GetComponent<Text>().text = string.Format(Config.instance.Dic[sDesc],
					                                                                                          Config.instance.Dic[Config.instance.AchieveList.Find(a=>a.AchieveId == nValue).TitleKey]);
					break;
					// 몬스터 도감
				case 11:
					trnfParent.Find("Display0Item"+i + "/TextGoal").GetComponent<Text>().text = string.Format(Config.instance.Dic[sDesc],
					                                                                                          Config.instance.Dic[Config.instance.ContinentList.Find(a=>a.ContinentId == nValue).NameKey]);
					break;
			}

			// 진화의 길
			if( i == 12 )
			{
				// Entry 12 is rated by IsAdvanced alone rather than by EvaluateEntry. When
				// advanced it uses the same color as status 1 below; otherwise it uses the color
				// of status -1.
				if( Config.instance.SelectedPlayCharacter.IsAdvanced )
				{
					trnfParent.Find("Display0Item"+i + "/TextState").GetComponent<Text>().text = string.Format(Config.instance.Dic["A25_TXT_053"]);
					trnfParent.Find("Display0Item"+i + "/TextState").GetComponent<Text>().color = new Color32(116, 229, 33, 255);
				}
				else
				{
					trnfParent.Find("Display0Item"+i + "/TextState").GetComponent<Text>().text = string.Format(Config.instance.Dic["A25_TXT_054"]);
					trnfParent.Find("Display0Item"+i + "/TextState").GetComponent<Text>().color = new Color32(255, 0, 0, 255);
				}
			}
			else
			{
				// EvaluateEntry returns -1 when the character is below the target, 0 when exactly
				// at it and 1 when above. Each result picks its own label key and color; any other
				// value leaves TextState as the prefab had it.
				switch(EvaluateEntry(Config.instance.HeroLevelGrowthEntryList.Find(a=>a.EntryId == i  && a.Level == Config.instance.SelectedPlayCharacter.TotalLevel)))
				{
					case -1:
						trnfParent.Find("Display0Item"+i + "/TextState").GetComponent<Text>().text = string.Format(Config.instance.Dic["A25_TXT_050"]);
						trnfParent.Find("Display0Item"+i + "/TextState").GetComponent<Text>().color = new Color32(255, 0, 0, 255);
						break;
					case 0:
						trnfParent.Find("Display0Item"+i + "/TextState").GetComponent<Text>().text = string.Format(Config.instance.Dic["A25_TXT_049"]);
						trnfParent.Find("Display0Item"+i + "/TextState").GetComponent<Text>().color = new Color32(106, 213, 255, 255);
						break;
					case 1:
						trnfParent.Find("Display0Item"+i + "/TextState").GetComponent<Text>().text = string.Format(Config.instance.Dic["A25_TXT_048"]);
						trnfParent.Find("Display0Item"+i + "/TextState").GetComponent<Text>().color = new Color32(116, 229, 33, 255);
						break;
				}
			}


			// Every row gets the same button text, and a click passes the captured entry id to
			// MoveImmediately.
			trnfParent.Find("Display0Item"+i + "/ButtonImmediatelyMove/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A25_BTN_038"]);
			Button tButton = trnfParent.Find("Display0Item"+i + "/ButtonImmediatelyMove").GetComponent<Button>();
			tButton.onClick.RemoveAllListeners();
			tButton.onClick.AddListener( ()=> MoveImmediately(Index) );
		}
	}
	#endregion

	#region event
	/// <summary>
	/// Maps a growth entry id to the screen that improves it. Menus gated by MenuActivationList
	/// open only if IsMenuActivated reports them unlocked; otherwise a toast shows the
	/// RequiredMainQuestId of that activation row. After the switch the growth popup closes, also
	/// after such a toast and for ids without a case. Only entries 12 and 14 to 16 return early and
	/// leave the popup open.
	/// </summary>
	private void MoveImmediately(int entryNum)
	{
		switch(entryNum)
		{
			case 1: _gameUI.OpenGachaMarketPopup(); break;
			// Entries 2, 3 and 4 share one activation check and one shortcut.
			case 2:
			case 3:
			case 4:
				if( _gameUI.IsMenuActivated(6) ) _gameUI.ShortCutRefinery( 11, string.Empty ); 
				else
					_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A25_TXT_051"]
				                                            , Config.instance.MenuActivationList.Find(a=>a.ActivationNo == 6).RequiredMainQuestId), 0, ToastPosition.Center);
				break;
			case 5: 
				if( _gameUI.IsMenuActivated(30) ) _gameUI.ShortCutRefinery( 12, string.Empty ); 
				else
					_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A25_TXT_051"]
				                                            , Config.instance.MenuActivationList.Find(a=>a.ActivationNo == 30).RequiredMainQuestId), 0, ToastPosition.Center);
				break;
			case 6: 
				if( _gameUI.IsMenuActivated(32) ) _gameUI.OpenCharacterPopup(5); 
				else
					_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A25_TXT_051"]
				                                            , Config.instance.MenuActivationList.Find(a=>a.ActivationNo == 32).RequiredMainQuestId), 0, ToastPosition.Center);
				break;
			case 7: 
				if( _gameUI.IsMenuActivated(35) ) _gameUI.OpenPetPopup(); 
				else
					_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A25_TXT_051"]
				                                            , Config.instance.MenuActivationList.Find(a=>a.ActivationNo == 35).RequiredMainQuestId), 0, ToastPosition.Center);
				break;
			case 8: 
				if( _gameUI.IsMenuActivated(34) ) _gameUI.OpenCharacterPopup(6); 
				else
					_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A25_TXT_051"]
				                                            , Config.instance.MenuActivationList.Find(a=>a.ActivationNo == 34).RequiredMainQuestId), 0, ToastPosition.Center);
				break;
			case 9: 
				if( _gameUI.IsMenuActivated(8) ) _gameUI.OpenHonorPopup(); 
				else
					_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A25_TXT_051"]
				                                            , Config.instance.MenuActivationList.Find(a=>a.ActivationNo == 8).RequiredMainQuestId), 0, ToastPosition.Center);
				break;
			case 10: 
				_gameUI.OpenAchievePopup(0); 
				break;
			case 11: 
				if( _gameUI.IsMenuActivated(36) ) _gameUI.OpenIllustedPopup(); 
				else
					_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A25_TXT_051"]
				                                            , Config.instance.MenuActivationList.Find(a=>a.ActivationNo == 36).RequiredMainQuestId), 0, ToastPosition.Center);
				break;
			case 12: 
				// A character that is already advanced gets a toast and stays in this popup; any
				// other character is sent to the advance quest popup.
				if( Config.instance.SelectedPlayCharacter.IsAdvanced )
				{
					_gameUI.DisplayToastMessage(Config.instance.Dic["A25_TXT_052"], 0, ToastPosition.Center);
					return;
				}
				_gameUI.OpenAdvanceQuestPopup();
				break;
			case 13: _gameUI.OpenInventoryPopup(); break;
			case 14: 
			case 15: 
			case 16:
				// The reverse of entry 12: these shortcuts require an advanced character, and
				// others get a toast instead.
				if( !Config.instance.SelectedPlayCharacter.IsAdvanced )
				{
					_gameUI.DisplayToastMessage(Config.instance.Dic["A03_TXT_485"], 0, ToastPosition.Center);
					return;
				}
				_gameUI.ShortCutUltimateRefinery( 21, string.Empty );
				break;
		}
		_gameUI.CloseGrowthPopup( false );
	}

	/// <summary>
	/// Handles a left menu toggle. The tab number is the last character of the toggle name, so
	/// "Toggle1" gives 1; only single-digit suffixes work, and "Toggle10" would parse as 0. Turning
	/// on makes the label larger (32) and darker, shows the tab or creates it on first use, and
	/// sets the model camera. Turning off restores size 30 and the lighter color, and hides the tab
	/// without destroying it.
	/// </summary>
	private void OnValueChangedLeftMenu(Toggle toggle)
	{
		int nNum = 0;
		Text text = toggle.transform.Find("Label").GetComponent<Text>();
		
		nNum = int.Parse(toggle.name.Substring(toggle.name.Length - 1));
		
		if( toggle.isOn ) { 
			text.fontSize = 32;
			text.resizeTextMaxSize = 32;
			text.color = new Color32(109, 60, 30, 255);
			
			if( m_trnfBg.Find("Displays/Display" + nNum) != null ) m_trnfBg.Find("Displays/Display" + nNum).gameObject.SetActive (true);
			else OnCreateDisplay(nNum);

			switch( nNum )
			{
				// Tab 0 hides the model camera and tab 1 shows it; any other tab leaves the camera
				// as it is.
				case 0: m_trnfMdl.Find("Main Camera").gameObject.SetActive(false); break;
				case 1: m_trnfMdl.Find("Main Camera").gameObject.SetActive(true); break;
			}
		} else {
			text.fontSize = 30;
			text.resizeTextMaxSize = 30;
			text.color = new Color32(219, 167, 113, 255);
			
			if( m_trnfBg.Find("Displays/Display" + nNum) != null ) m_trnfBg.Find("Displays/Display" + nNum).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reads the number from the toggle name the same way for tab 0's inner toggles. The matching
	/// "Display" + N + "Bottom" object is shown or hidden, and the checkmark image follows isOn.
	/// When the object is missing, it is created through OnCreateDisplayBottom.
	/// </summary>
	private void OnValueChangedDisplay0Menu(Toggle toggle)
	{
		int nNum = 0; 
		Text text = toggle.transform.Find("Label").GetComponent<Text>();
		
		nNum = int.Parse(toggle.name.Substring(toggle.name.Length - 1));
		
		if( toggle.isOn ) { 
			if( m_trnfBg.Find("Displays/Display0/ImageBackground/Display" + nNum + "Bottom") != null ) m_trnfBg.Find("Displays/Display0/ImageBackground/Display" + nNum + "Bottom").gameObject.SetActive(true);
			else OnCreateDisplayBottom();

			m_trnfBg.Find("Displays/Display0/ImageBackground/Toggles/Toggle" + nNum).GetComponent<Transform>().Find("Background/Checkmark/Image").gameObject.SetActive(toggle.isOn);
		} else {
			if( m_trnfBg.Find("Displays/Display0/ImageBackground/Display" + nNum + "Bottom") != null ) m_trnfBg.Find("Displays/Display0/ImageBackground/Display" + nNum + "Bottom").gameObject.SetActive(false);
			
			m_trnfBg.Find("Displays/Display0/ImageBackground/Toggles/Toggle" + nNum).GetComponent<Transform>().Find("Background/Checkmark/Image").gameObject.SetActive(toggle.isOn);
		}
	}

	/// <summary>
	/// Turns a tier toggle index into a title key and a tier number. Indices 6 to 9 use "A25_TXT_0"
	/// + (nNum+34), so 7 gives "A25_TXT_041"; lower indices use "A25_TXT_00" + (nNum+2), so 0 gives
	/// "A25_TXT_002". The tier shown is nNum + 1, so Toggle0 shows tier 1 and Toggle8 shows tier 9.
	/// Only the toggle going on does any work.
	/// </summary>
	private void OnValueChangedTierMenu(Toggle toggle)
	{
		int nNum = 0; 
		nNum = int.Parse(toggle.name.Substring(toggle.name.Length - 1));

		if( toggle.isOn )
		{
			if( nNum >= 6 && nNum <= 9 )
			{
				m_trnfBg.Find("Displays/Display1/ImageCenterBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A25_TXT_0" + (nNum+34)]; 
			}
			else
			{
				m_trnfBg.Find("Displays/Display1/ImageCenterBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A25_TXT_00" + (nNum+2)]; 
			}
			DisplayEquipmentImage(nNum+1);
		}

	}

	/// <summary>
	/// Fills the twelve inventory slots with the preset gear of one tier and updates the model and
	/// the total battle power. For each slot the code looks in the tier's set for a gear of a fixed
	/// GearType. If one is found, SetHeroGear builds a display HeroGear; it is drawn in the slot,
	/// stored in m_arrHeroGear and, for most types, sent to the model through
	/// SwitchEquipment.ChangeEquipment. If none is found, the slot shows a numbered placeholder.
	/// </summary>
	void DisplayEquipmentImage(int nTier)
	{
		Transform trnfParent = m_trnfBg.Find("Displays/Display1/ImageCenterBackground/Inventory/Equipments");
		
		List<Gear> gearList = new List<Gear>();
		List<HeroSetGear> heroSetGearList = new List<HeroSetGear>();

		// Set entries are keyed by ParentHeroId below tier 9 and by the character's own
		// CharacterId from tier 9 on. For example, nTier 8 for a hero with ParentHeroId 2 filters
		// HeroId == 2, while nTier 9 filters HeroId == CharacterId.
		if(nTier < 9)
			heroSetGearList = Config.instance.HeroSetGearList.FindAll(a=>a.Tier == nTier && a.HeroId == m_character.ParentHeroId);
		else
			heroSetGearList = Config.instance.HeroSetGearList.FindAll(a=>a.Tier == nTier && a.HeroId == m_character.CharacterId);

		for(int i = 0; i < heroSetGearList.Count; ++i)
		{
			// Resolves each set entry to its Gear row so that entries can be matched by GearType.
			// The two lists keep the same order.
			gearList.Add(Config.instance.GearList.Find(a=>a.GearId == heroSetGearList[i].GearId));
		}

		// Clears the previous tier first, so slots without gear in this tier count as empty when
		// clicked.
		for(int i = 0; i < m_arrHeroGear.Length; ++i) m_arrHeroGear[i] = null;

		// Twelve slot transforms in button order. The two "_opt" slots repeat the gear of the slot
		// before them, which is why indices 1 and 2, and 3 and 4, are assigned together.
		Transform trnfSlot1 = trnfParent.Find("Eqmt01");
		Transform trnfSlot2 = trnfParent.Find("Eqmt02");
		Transform trnfSlot2_opt = trnfParent.Find("Eqmt03");
		Transform trnfSlot3 = trnfParent.Find("Eqmt04");
		Transform trnfSlot3_opt = trnfParent.Find("Eqmt05");
		Transform trnfSlot4 = trnfParent.Find("Eqmt06");
		Transform trnfSlot5 = trnfParent.Find("Eqmt07");
		Transform trnfSlot6 = trnfParent.Find("Eqmt08");
		Transform trnfSlot7 = trnfParent.Find("Eqmt09");
		Transform trnfSlot8 = trnfParent.Find("Eqmt10");
		Transform trnfSlot9 = trnfParent.Find("Eqmt11");
		Transform trnfSlot10 = trnfParent.Find("Eqmt12");

		// 무기
		if(gearList.Find(b=>b.GearType == 401) != null
		   && heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 401).GearId) != null)
		{
			// The lookup from the condition is repeated here. SetHeroGear is called once for the
			// image and again for the stored entry, so the drawn and stored objects are separate
			// instances with equal values.
			HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 401).GearId);
			DisplayHeroGearImage(trnfSlot1, SetHeroGear(tHeroSetGear));
			m_arrHeroGear[0] = SetHeroGear(tHeroSetGear);
		}
		else DisplayHeroGearSlotReset(trnfSlot1, 7);

		// 보조무기
		if(gearList.Find(b=>b.GearType == 402) != null
		   && heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 402).GearId) != null)
		{
			HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 402).GearId);
			DisplayHeroGearImage(trnfSlot2, SetHeroGear(tHeroSetGear)); DisplayHeroGearImage(trnfSlot2_opt, SetHeroGear(tHeroSetGear));
			// One instance goes into both indices, so clicking either of the two slots opens the
			// same data.
			m_arrHeroGear[1] = m_arrHeroGear[2] = SetHeroGear(tHeroSetGear);
		}
		else { DisplayHeroGearSlotReset(trnfSlot2, 8); DisplayHeroGearSlotReset(trnfSlot2_opt, 8); }

		// 악세서리 - 망토 - 팔찌
		if(gearList.Find(b=>b.GearType == 403) != null
		   && heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 403).GearId) != null)
		{
			HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 403).GearId);
			DisplayHeroGearImage(trnfSlot3, SetHeroGear(tHeroSetGear)); DisplayHeroGearImage(trnfSlot3_opt, SetHeroGear(tHeroSetGear));
			m_arrHeroGear[3] = m_arrHeroGear[4] = SetHeroGear(tHeroSetGear);
		}
		else { DisplayHeroGearSlotReset(trnfSlot3, 9); DisplayHeroGearSlotReset(trnfSlot3_opt, 9); }

		//  갑옷 (용기사는 - 갑옷  - 도포)
		if(m_character.CharacterId == 12 && nTier > 8) 
		{
			// From tier 9 on, characters 12, 22 and 32 use armour types 102, 107 and 106
			// respectively in Eqmt06 and model slot 6.
			if(gearList.Find(b=>b.GearType == 102) != null
				&& heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 102).GearId) != null)
			{
				HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 102).GearId);
				DisplayHeroGearImage(trnfSlot4, SetHeroGear(tHeroSetGear));
				m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(6, tHeroSetGear.GearId, tHeroSetGear.EnchantLevel);
				m_arrHeroGear[5] = SetHeroGear(tHeroSetGear);
			}
			else DisplayHeroGearSlotReset(trnfSlot4, 5);

			// Eqmt07 gets no gear in these three branches and always shows placeholder 6.
			DisplayHeroGearSlotReset(trnfSlot5, 6);
		}
		else if(m_character.CharacterId == 22 && nTier > 8) 
		{
			if(gearList.Find(b=>b.GearType == 107) != null
				&& heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 107).GearId) != null)
			{
				HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 107).GearId);
				DisplayHeroGearImage(trnfSlot4, SetHeroGear(tHeroSetGear));
				m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(6, tHeroSetGear.GearId, tHeroSetGear.EnchantLevel);
				m_arrHeroGear[5] = SetHeroGear(tHeroSetGear);
			}
			else DisplayHeroGearSlotReset(trnfSlot4, 5);

			DisplayHeroGearSlotReset(trnfSlot5, 6);
		}
		else if(m_character.CharacterId == 32 && nTier > 8) 
		{
			if(gearList.Find(b=>b.GearType == 106) != null
				&& heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 106).GearId) != null)
			{
				HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 106).GearId);
				DisplayHeroGearImage(trnfSlot4, SetHeroGear(tHeroSetGear));
				m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(6, tHeroSetGear.GearId, tHeroSetGear.EnchantLevel);
				m_arrHeroGear[5] = SetHeroGear(tHeroSetGear);
			}
			else DisplayHeroGearSlotReset(trnfSlot4, 5);

			DisplayHeroGearSlotReset(trnfSlot5, 6);
		}
		else if(m_character.ParentHeroId == 1)
		{
			// Other characters pick armour by ParentHeroId: type 101, 103 or 105 fills Eqmt06 and
			// model slot 6, and type 201 fills Eqmt07 and model slot 7.
			if(gearList.Find(b=>b.GearType == 101) != null
			   && heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 101).GearId) != null)
			{
				HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 101).GearId);
				DisplayHeroGearImage(trnfSlot4, SetHeroGear(tHeroSetGear));
				m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(6, tHeroSetGear.GearId, tHeroSetGear.EnchantLevel);
				m_arrHeroGear[5] = SetHeroGear(tHeroSetGear);
			}
			else DisplayHeroGearSlotReset(trnfSlot4, 5);

			if(gearList.Find(b=>b.GearType == 201) != null
			   && heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 201).GearId) != null)
			{
				// Operator precedence reads this as nTier <= 8 || (nTier > 8 && CharacterId ==
				// 11). So type 201 is drawn at tiers up to 8 for every character of this hero, and
				// above tier 8 only for CharacterId 11.
				if(nTier <= 8 || nTier > 8 && m_character.CharacterId == 11 ) {
					HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 201).GearId);
					DisplayHeroGearImage(trnfSlot5, SetHeroGear(tHeroSetGear));
					m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(7, tHeroSetGear.GearId, tHeroSetGear.EnchantLevel);
					m_arrHeroGear[6] = SetHeroGear(tHeroSetGear);
				}
			}
			else DisplayHeroGearSlotReset(trnfSlot5, 6);
		}
		else if(m_character.ParentHeroId == 2)
		{
			if(gearList.Find(b=>b.GearType == 103) != null
			   && heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 103).GearId) != null)
			{
				HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 103).GearId);
				DisplayHeroGearImage(trnfSlot4, SetHeroGear(tHeroSetGear));
				m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(6, tHeroSetGear.GearId, tHeroSetGear.EnchantLevel);
				m_arrHeroGear[5] = SetHeroGear(tHeroSetGear);
			}
			else DisplayHeroGearSlotReset(trnfSlot4, 5);

			if(gearList.Find(b=>b.GearType == 201) != null
			   && heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 201).GearId) != null)
			{
				if(nTier <= 8 || nTier > 8 && m_character.CharacterId == 21 ) {
					HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 201).GearId);
					DisplayHeroGearImage(trnfSlot5, SetHeroGear(tHeroSetGear));
					m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(7, tHeroSetGear.GearId, tHeroSetGear.EnchantLevel);
					m_arrHeroGear[6] = SetHeroGear(tHeroSetGear);
				}
			}
			else DisplayHeroGearSlotReset(trnfSlot5, 6);
		}
		else if(m_character.ParentHeroId == 3)
		{
			if(gearList.Find(b=>b.GearType == 105) != null
			   && heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 105).GearId) != null)
			{
				HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 105).GearId);
				DisplayHeroGearImage(trnfSlot4, SetHeroGear(tHeroSetGear));
				m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(6, tHeroSetGear.GearId, tHeroSetGear.EnchantLevel);
				m_arrHeroGear[5] = SetHeroGear(tHeroSetGear);
			}
			else DisplayHeroGearSlotReset(trnfSlot4, 5);

			if(gearList.Find(b=>b.GearType == 201) != null
			   && heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 201).GearId) != null)
			{
				if(nTier <= 8 || nTier > 8 && m_character.CharacterId == 31 ) {
					HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 201).GearId);
					DisplayHeroGearImage(trnfSlot5, SetHeroGear(tHeroSetGear));
					m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(7, tHeroSetGear.GearId, tHeroSetGear.EnchantLevel);
					m_arrHeroGear[6] = SetHeroGear(tHeroSetGear);
				}
			}
			else DisplayHeroGearSlotReset(trnfSlot5, 6);
		}

		// 휘장
		if(gearList.Find(b=>b.GearType == 301) != null
		   && heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 301).GearId) != null)
		{
			// Types 301, 302, 303 and 304 go to Eqmt08 to Eqmt11 and to model slots 8 to 11.
			// Placeholders 1 to 4 are used when a type is missing.
			HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 301).GearId);
			DisplayHeroGearImage(trnfSlot6, SetHeroGear(tHeroSetGear));
			m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(8, tHeroSetGear.GearId, tHeroSetGear.EnchantLevel);
			m_arrHeroGear[7] = SetHeroGear(tHeroSetGear);
		}
		else DisplayHeroGearSlotReset(trnfSlot6, 1);

		// 부적
		if(gearList.Find(b=>b.GearType == 302) != null
		   && heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 302).GearId) != null)
		{
			HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 302).GearId);
			DisplayHeroGearImage(trnfSlot7, SetHeroGear(tHeroSetGear));
			m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(9, tHeroSetGear.GearId, tHeroSetGear.EnchantLevel);
			m_arrHeroGear[8] = SetHeroGear(tHeroSetGear);
		}
		else DisplayHeroGearSlotReset(trnfSlot7, 2);

		// 문장
		if(gearList.Find(b=>b.GearType == 303) != null
		   && heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 303).GearId) != null)
		{
			HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 303).GearId);
			DisplayHeroGearImage(trnfSlot8, SetHeroGear(tHeroSetGear));
			m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(10, tHeroSetGear.GearId, tHeroSetGear.EnchantLevel);
			m_arrHeroGear[9] = SetHeroGear(tHeroSetGear);
		}
		else DisplayHeroGearSlotReset(trnfSlot8, 3);

		// 힘의 보석
		if(gearList.Find(b=>b.GearType == 304) != null
		   && heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 304).GearId) != null)
		{
			HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 304).GearId);
			DisplayHeroGearImage(trnfSlot9, SetHeroGear(tHeroSetGear));
			m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(11, tHeroSetGear.GearId, tHeroSetGear.EnchantLevel);
			m_arrHeroGear[10] = SetHeroGear(tHeroSetGear);
		}
		else DisplayHeroGearSlotReset(trnfSlot9, 4);

		// 밤의 보석
		if(gearList.Find(b=>b.GearType == 501) != null
		   && heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 501).GearId) != null)
		{
			// Type 501 fills Eqmt12 and is not sent to the model.
			HeroSetGear tHeroSetGear = heroSetGearList.Find(a=>a.GearId == gearList.Find(b=>b.GearType == 501).GearId);
			DisplayHeroGearImage(trnfSlot10, SetHeroGear(tHeroSetGear));
			m_arrHeroGear[11] = SetHeroGear(tHeroSetGear);
		}
		else DisplayHeroGearSlotReset(trnfSlot10, 10);

		// 전투력
		m_nTotalBattlePoint = 0;

		// Totals BattlePoint over all twelve indices. A gear stored at two indices (1 and 2, or 3
		// and 4) adds its points once per index, so one worth 300 contributes 600.
		for(int i= 0; i < m_arrHeroGear.Length; ++i)
		{
			if(m_arrHeroGear[i] != null)
			{
				m_nTotalBattlePoint += m_arrHeroGear[i].BattlePoint;
			}
		}

		m_trnfBg.Find("Displays/Display1/ImageCenterBackground/Inventory/ImageBattlePoint/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A25_TXT_008"], m_nTotalBattlePoint);
	}

	/// <summary>
	/// Fills the detail panel for one HeroGear, section by section: header and requirements, base
	/// options, a comparison with the gear the character has equipped in the same slot, random
	/// options, attribute enchant, runes, bless, and two ultimate sections. The panel instance is
	/// reused between clicks, so each section first resets the rows it may have filled for a
	/// previous gear.
	/// </summary>
	private void DisplayHeroGearInfo(HeroGear heroGear)
	{
		OnDisplayEquipmentPopup();

		Transform trnfImgEqmtInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo");

		trnfImgEqmtInfo.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;
		trnfImgEqmtInfo.Find("Item/TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString("#,##0");
		
		Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);

		if( gear != null )
		{
			// Ultimate gear leaves the tier out of the header format, while the other branch
			// passes ItemColor, Tier and GradeName. When the gear id is missing from GearList,
			// neither branch writes the header.
			if( gear.IsUltimateGear )
			{
				trnfImgEqmtInfo.Find("Item/TextTier2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_448"], 
				                                                                              heroGear.ItemColor, heroGear.GradeName);
			}
			else
			{
				trnfImgEqmtInfo.Find("Item/TextTier2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], 
				                                                                              heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
			}
		}
		
		// GearType values below 200 show the hand and weapon rows. The hand label chooses between
		// two keys by TwoHand.
		if(heroGear.GearType < 200)
		{
			trnfImgEqmtInfo.Find("Item/TextHand").gameObject.SetActive(true);
			trnfImgEqmtInfo.Find("Item/Image").gameObject.SetActive(true);
			trnfImgEqmtInfo.Find("Item/TextWeapon").gameObject.SetActive(true);

			if(heroGear.TwoHand)
				trnfImgEqmtInfo.Find("Item/TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_206"];
			else
				trnfImgEqmtInfo.Find("Item/TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_205"];
		}
		else
		{
			trnfImgEqmtInfo.Find("Item/TextHand").gameObject.SetActive(false);
			trnfImgEqmtInfo.Find("Item/Image").gameObject.SetActive(false);
			trnfImgEqmtInfo.Find("Item/TextWeapon").gameObject.SetActive(false);
		}

		DisplayHeroGearImage(trnfImgEqmtInfo.Find("Item"), heroGear);
		
		// Rich-text color for unmet conditions (FF0000 is red), passed into format key
		// A03_TXT_211.
		string color = "FF0000";
		Transform trnfTextCon = trnfImgEqmtInfo.Find("TextOptionCnd");
		
		// When CheckCharacterType is false, both the job label and its value are wrapped in that
		// color; met conditions use the plain keys.
		if(heroGear.CheckCharacterType)
		{
			trnfTextCon.Find("TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
			trnfTextCon.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;
		} 
		else
		{
			trnfTextCon.Find("TextJob").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, Config.instance.Dic["A03_TXT_057"]);
			trnfTextCon.Find("TextJob/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, heroGear.CharacterName);
		}
		
		// The level requirement is met when RequiredHeroLevel is at most TotalLevel. For example,
		// 50 against level 52 is met and 55 is not.
		if(heroGear.RequiredHeroLevel <= m_character.TotalLevel)
		{
			trnfTextCon.Find("TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];
			trnfTextCon.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel);
		}
		else
		{
			trnfTextCon.Find("TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, Config.instance.Dic["A03_TXT_058"]);
			trnfTextCon.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel));
		}


		// Only two stat requirement rows exist, and they are checked in the order strength,
		// agility, intelligence, stamina. The first positive requirement goes to TextStat1 and
		// every later one to TextStat2. With three or more positive requirements, only the first
		// and the last stay visible.
		trnfTextCon.Find("TextStat1").gameObject.SetActive(false);
		trnfTextCon.Find("TextStat2").gameObject.SetActive(false);
		
		int nCount = 0;
		if(heroGear.RequiredStrength > 0) {
			// White by default; red when the selected character's stat is below the requirement.
			string color2 = "FFFFFF";
			if(heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength) {
				color2 = "FF0000";
			}
			
			if(nCount == 0) {
				trnfTextCon.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(1));
				trnfTextCon.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredStrength);
				trnfTextCon.Find("TextStat1").gameObject.SetActive(true);
			}
			else {
				trnfTextCon.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(1));
				trnfTextCon.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredStrength);
				trnfTextCon.Find("TextStat2").gameObject.SetActive(true);
			}
			
			nCount++;
		}
		
		if(heroGear.RequiredAgility > 0) {
			string color2 = "FFFFFF";
			if(heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility) {
				color2 = "FF0000";
			}
			
			if(nCount == 0) {
				trnfTextCon.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(2));
				trnfTextCon.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredAgility);
				trnfTextCon.Find("TextStat1").gameObject.SetActive(true);
			}
			else {
				trnfTextCon.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(2));
				trnfTextCon.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredAgility);
				trnfTextCon.Find("TextStat2").gameObject.SetActive(true);
			}
			
			nCount++;
		}
		
		if(heroGear.RequiredIntelligence > 0) {
			string color2 = "FFFFFF";
			if(heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence) {
				color2 = "FF0000";
			}
			
			if(nCount == 0) {
				trnfTextCon.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(3));
				trnfTextCon.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredIntelligence);
				trnfTextCon.Find("TextStat1").gameObject.SetActive(true);
			}
			else {
				trnfTextCon.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(3));
				trnfTextCon.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredIntelligence);
				trnfTextCon.Find("TextStat2").gameObject.SetActive(true);
			}
			
			nCount++;
		}
		
		if(heroGear.RequiredStamina > 0) {
			string color2 = "FFFFFF";
			if(heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina) {
				color2 = "FF0000";
			}
			
			if(nCount == 0) {
				trnfTextCon.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(4));
				trnfTextCon.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredStamina);
				trnfTextCon.Find("TextStat1").gameObject.SetActive(true);
			}
			else {
				trnfTextCon.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(4));
				trnfTextCon.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredStamina);
				trnfTextCon.Find("TextStat2").gameObject.SetActive(true);
			}
		}

		// 아이템 옵션
		trnfTextCon = trnfImgEqmtInfo.Find("TextOption");
		
		// Three base option rows are hidden and then filled in attribute order from TextOpt1
		// upward. nCnt is the next free row, so the rows stay contiguous; a gear with only Agility
		// and MaxHp uses TextOpt1 and TextOpt2.
		for(int i = 0; i < 3; ++i) 
		{
			trnfTextCon.Find("TextOpt" + (i+1)).gameObject.SetActive(false);
		}
		
		int nCnt = 1;
		if(heroGear.Strength > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(1);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(1, heroGear.Strength));
			nCnt++;
		}
		
		if(heroGear.Agility > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(2);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(2, heroGear.Agility));
			nCnt++;
		}
		
		if(heroGear.Stamina > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(4);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(4, heroGear.Stamina));
			nCnt++;
		}
		
		if(heroGear.Intelligence > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(3);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(3, heroGear.Intelligence));
			nCnt++;
		}
		
		if(heroGear.MaxHp > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(5);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(5, heroGear.MaxHp));
			nCnt++;
		}
		
		if(heroGear.MaxMp > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(6);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(6, heroGear.MaxMp));
			nCnt++;
		}
		
		if(heroGear.PhysicalOffense > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(7);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(7, heroGear.PhysicalOffense));
			nCnt++;
		}
		
		if(heroGear.MagicalOffense > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(8);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(8, heroGear.MagicalOffense));
			nCnt++;
		}
		
		if(heroGear.PhysicalDefense > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(9);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(9, heroGear.PhysicalDefense));
			nCnt++;
		}
		
		if(heroGear.MagicalDefense > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(10);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(10, heroGear.MagicalDefense));
			nCnt++;
		}
		
		if(heroGear.Accuracy > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(11);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(11, heroGear.Accuracy));
			nCnt++;
		}
		
		if(heroGear.Dodge > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(12);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(12, heroGear.Dodge));
			nCnt++;
		}
		
		if(heroGear.Critical > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(13);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(13, heroGear.Critical));
			nCnt++;
		}
		
		if(heroGear.Block > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(14);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(14, heroGear.Block));
			nCnt++;
		}
		
		if(heroGear.AttackSpeed > 0) {
			Debug.Log(heroGear.AttackSpeed);
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(15);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(15, heroGear.AttackSpeed));
			nCnt++;
		}
		
		if(heroGear.MoveSpeed > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(16);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(16, heroGear.MoveSpeed));
			nCnt++;
		}
		
		if(heroGear.PhysicalOffenseAmp > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(17);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(17, heroGear.PhysicalOffenseAmp));
			nCnt++;
		}
		
		if(heroGear.MagicalOffenseAmp > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(18);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(18, heroGear.MagicalOffenseAmp));
			nCnt++;
		}
		
		if(heroGear.PhysicalDefenseAmp > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(29);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(29, heroGear.PhysicalDefenseAmp));
			nCnt++;
		}
		
		if(heroGear.MagicalDefenseAmp > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(30);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(30, heroGear.MagicalDefenseAmp));
			nCnt++;
		}
		
		if(heroGear.HpAmp > 0) {
			trnfTextCon.Find("TextOpt" + nCnt).gameObject.SetActive(true);
			trnfTextCon.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName(19);
			trnfTextCon.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(19, heroGear.HpAmp));
			nCnt++;
		}

		// For ultimate gear, the option header also shows the rate from
		// GetUltimateNormalEnchantRate.
		if(heroGear.Gear.IsUltimateGear)
		{
			trnfTextCon.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"]  + " " + string.Format(Config.instance.Dic["A03_TXT_496"],
			                                                                   heroGear.GetUltimateNormalEnchantRate());
		}
		else
		{
			trnfTextCon.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
		}

		//분해시 아이템
		trnfImgEqmtInfo.Find("TextDisassemble/Text").GetComponent<Text>().text = heroGear.MagicPowderCount.ToString("#,##0");
		
		// 장비의 비교정보
		Transform trnfTextOptChg = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");
		trnfTextOptChg.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_076"];
		// i holds the starting child count and j only counts passes. Each pass destroys child 0,
		// and DestroyImmediate removes it at once, so the next child moves to index 0. With
		// Destroy the child would stay until the end of the frame, and every pass would hit the
		// same object.
		for(int i = trnfTextOptChg.childCount, j = 0; j < i; ++j)
		{
			DestroyImmediate(trnfTextOptChg.GetChild(0).gameObject);
		}
		trnfTextOptChg.gameObject.SetActive(true);
		
		// The comparison target is the gear the character has equipped in this gear's
		// EquippedSlotId. Slots 2 and 4 are paired with slots 3 and 5: if the first is empty and
		// the second is filled, the second is compared. For example, slot 2 empty and slot 3
		// filled compares against slot 3.
		int nSlotId = heroGear.EquippedSlotId;
		HeroGear eqmt = m_character.GetEquippedHeroGear(nSlotId);
		HeroGear eqmt2 = null;
		
		if(nSlotId == 2 || nSlotId == 4)
		{
			eqmt2 = m_character.GetEquippedHeroGear(nSlotId + 1);
			if(eqmt == null && eqmt2 != null) eqmt = eqmt2;
		}
		
		// With nothing to compare against, the comparison header and its divider are hidden.
		if(eqmt == null)
		{
			trnfTextOptChg.gameObject.SetActive(false);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit1").gameObject.SetActive(false);
		}
		else 
		{
			trnfTextOptChg.gameObject.SetActive(true);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit1").gameObject.SetActive(true);

			// 74E521 marks a gain and FF0000 a loss; MakeTextOptRare picks between them by the
			// sign of the difference.
			string sColor1 = "74E521";
			string sColor2 = "FF0000";

			// Each difference is this gear minus the equipped one, and a zero difference adds no
			// row. For example, 120 - 150 = -30 adds a row showing 30 in the loss color.
			float _value = heroGear.TotalStrength - eqmt.TotalStrength;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 1, _value, sColor1, sColor2);
			
			_value = heroGear.TotalAgility - eqmt.TotalAgility;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 2, _value, sColor1, sColor2);
			
			_value = heroGear.TotalIntelligence - eqmt.TotalIntelligence;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 3, _value, sColor1, sColor2);
			
			_value = heroGear.TotalStamina - eqmt.TotalStamina;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 4, _value, sColor1, sColor2);
			
			_value = heroGear.TotalMaxHp - eqmt.TotalMaxHp;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 5, _value, sColor1, sColor2);
			
			_value = heroGear.TotalMaxMp - eqmt.TotalMaxMp;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 6, _value, sColor1, sColor2);
			
			_value = heroGear.TotalPhysicalOffense - eqmt.TotalPhysicalOffense;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 7, _value, sColor1, sColor2);
			
			_value = heroGear.TotalMagicalOffense - eqmt.TotalMagicalOffense;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 8, _value, sColor1, sColor2);
			
			_value = heroGear.TotalPhysicalDefense - eqmt.TotalPhysicalDefense;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 9, _value, sColor1, sColor2);
			
			_value = heroGear.TotalMagicalDefense - eqmt.TotalMagicalDefense;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 10, _value, sColor1, sColor2);
			
			_value = heroGear.TotalAccuracy - eqmt.TotalAccuracy;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 11, _value, sColor1, sColor2);
			
			_value = heroGear.TotalDodge - eqmt.TotalDodge;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 12, _value, sColor1, sColor2);
			
			_value = heroGear.TotalCritical - eqmt.TotalCritical;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 13, _value, sColor1, sColor2);
			
			_value = heroGear.TotalBlock - eqmt.TotalBlock;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 14, _value, sColor1, sColor2);
			
			_value = heroGear.TotalAttackSpeed - eqmt.TotalAttackSpeed;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 15, _value, sColor1, sColor2);
			
			_value = heroGear.TotalMoveSpeed - eqmt.TotalMoveSpeed;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 16, _value, sColor1, sColor2);
			
			// Amplification differences are multiplied by 10000 before formatting, so a difference
			// of 0.015 becomes 150. All other attributes are passed unscaled.
			_value = (heroGear.TotalPhysicalOffenseAmp - eqmt.TotalPhysicalOffenseAmp) * 10000f;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 17, _value, sColor1, sColor2);
			
			_value = (heroGear.TotalMagicalOffenseAmp - eqmt.TotalMagicalOffenseAmp) * 10000f;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 18, _value, sColor1, sColor2);
			
			_value = (heroGear.TotalHpAmp - eqmt.TotalHpAmp) * 10000f;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 19, _value, sColor1, sColor2);
			
			_value = (heroGear.TotalMpAmp - eqmt.TotalMpAmp) * 10000f;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 20, _value, sColor1, sColor2);
			
			_value = heroGear.TotalHpPerSecond - eqmt.TotalHpPerSecond;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 21, _value, sColor1, sColor2);
			
			_value = heroGear.TotalMpPerSecond - eqmt.TotalMpPerSecond;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 22, _value, sColor1, sColor2);
			
			_value = heroGear.TotalHpPerHit - eqmt.TotalHpPerHit;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 23, _value, sColor1, sColor2);
			
			_value = heroGear.TotalMpPerHit - eqmt.TotalMpPerHit;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 24, _value, sColor1, sColor2);
			
			_value = heroGear.TotalAddDamage - eqmt.TotalAddDamage;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 25, _value, sColor1, sColor2);
			
			_value = heroGear.TotalDamageReduction - eqmt.TotalDamageReduction;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 26, _value, sColor1, sColor2);
			
			_value = heroGear.TotalOptDamageReflex - eqmt.TotalOptDamageReflex;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 27, _value, sColor1, sColor2);
			
			_value = heroGear.TotalAllStat - eqmt.TotalAllStat;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 28, _value, sColor1, sColor2);
			
			_value = (heroGear.TotalPhysicalDefenseAmp - eqmt.TotalPhysicalDefenseAmp) * 10000f;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 29, _value, sColor1, sColor2);
			
			_value = (heroGear.TotalMagicalDefenseAmp - eqmt.TotalMagicalDefenseAmp) * 10000f;
			if(_value != 0) MakeTextOptRare(trnfTextOptChg, 30, _value, sColor1, sColor2);
		}

		// 장비의 보정치
		Transform trnfTextOptRare = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");
		// Random option rows are rebuilt from scratch on every call.
		trnfTextOptRare.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];
		
		int nCount2 = trnfTextOptRare.childCount;
		// Deletes from the last child down to index 1 and leaves child 0 in place. Counting
		// downward keeps the remaining indices valid while children are removed.
		for(int i = nCount2 - 1; i > 0; --i)
		{
			Transform trnfItem = trnfTextOptRare.GetChild(i);
			DestroyImmediate(trnfItem.gameObject);
		}
		
		// Hidden first; it is shown again below only if no option row gets added.
		trnfTextOptRare.Find("TextNo").gameObject.SetActive(false);
		
		// Each positive random option adds one row in the default white colors of MakeTextOptRare,
		// in fixed attribute id order from 1 to 30.
		if(heroGear.OptStrength > 0) {
			MakeTextOptRare(trnfTextOptRare, 1, heroGear.OptStrength);
		}
		if(heroGear.OptAgility > 0) {
			MakeTextOptRare(trnfTextOptRare, 2, heroGear.OptAgility);
		}
		if(heroGear.OptIntelligence > 0) {
			MakeTextOptRare(trnfTextOptRare, 3, heroGear.OptIntelligence);
		}
		if(heroGear.OptStamina > 0) {
			MakeTextOptRare(trnfTextOptRare, 4, heroGear.OptStamina);
		}
		if(heroGear.OptMaxHp > 0) {
			MakeTextOptRare(trnfTextOptRare, 5, heroGear.OptMaxHp);
		}
		if(heroGear.OptMaxMp > 0) {
			MakeTextOptRare(trnfTextOptRare, 6, heroGear.OptMaxMp);
		}
		if(heroGear.OptPhysicalOffense > 0) {
			MakeTextOptRare(trnfTextOptRare, 7, heroGear.OptPhysicalOffense);
		}
		if(heroGear.OptMagicalOffense > 0) {
			MakeTextOptRare(trnfTextOptRare, 8, heroGear.OptMagicalOffense);
		}
		if(heroGear.OptPhysicalDefense > 0) {
			MakeTextOptRare(trnfTextOptRare, 9, heroGear.OptPhysicalDefense);
		}
		if(heroGear.OptMagicalDefense > 0) {
			MakeTextOptRare(trnfTextOptRare, 10, heroGear.OptMagicalDefense);
		}
		if(heroGear.OptAccuracy > 0) {
			MakeTextOptRare(trnfTextOptRare, 11, heroGear.OptAccuracy);
		}
		if(heroGear.OptDodge > 0) {
			MakeTextOptRare(trnfTextOptRare, 12, heroGear.OptDodge);
		}
		if(heroGear.OptCritical > 0) {
			MakeTextOptRare(trnfTextOptRare, 13, heroGear.OptCritical);
		}
		if(heroGear.OptBlock > 0) {
			MakeTextOptRare(trnfTextOptRare, 14, heroGear.OptBlock);
		}
		if(heroGear.OptAttackSpeed > 0) {
			MakeTextOptRare(trnfTextOptRare, 15, heroGear.OptAttackSpeed);
		}
		if(heroGear.OptMoveSpeed > 0) {
			MakeTextOptRare(trnfTextOptRare, 16, heroGear.OptMoveSpeed);
		}
		if(heroGear.OptPhysicalOffenseAmp > 0) {
			MakeTextOptRare(trnfTextOptRare, 17, heroGear.OptPhysicalOffenseAmp);
		}
		if(heroGear.OptMagicalOffenseAmp > 0) {
			MakeTextOptRare(trnfTextOptRare, 18, heroGear.OptMagicalOffenseAmp);
		}
		if(heroGear.OptHpAmp > 0) {
			MakeTextOptRare(trnfTextOptRare, 19, heroGear.OptHpAmp);
		}
		if(heroGear.OptMpAmp > 0) {
			MakeTextOptRare(trnfTextOptRare, 20, heroGear.OptMpAmp);
		}
		if(heroGear.OptHpPerSecond > 0) {
			MakeTextOptRare(trnfTextOptRare, 21, heroGear.OptHpPerSecond);
		}
		if(heroGear.OptMpPerSecond > 0) {
			MakeTextOptRare(trnfTextOptRare, 22, heroGear.OptMpPerSecond);
		}
		if(heroGear.OptHpPerHit > 0) {
			MakeTextOptRare(trnfTextOptRare, 23, heroGear.OptHpPerHit);
		}
		if(heroGear.OptMpPerHit > 0) {
			MakeTextOptRare(trnfTextOptRare, 24, heroGear.OptMpPerHit);
		}
		if(heroGear.OptAddDamage > 0) {
			MakeTextOptRare(trnfTextOptRare, 25, heroGear.OptAddDamage);
		}
		if(heroGear.OptDamageReduction > 0) {
			MakeTextOptRare(trnfTextOptRare, 26, heroGear.OptDamageReduction);
		}
		if(heroGear.OptDamageReflex > 0) {
			MakeTextOptRare(trnfTextOptRare, 27, heroGear.OptDamageReflex);
		}
		if(heroGear.OptAllStat > 0) {
			MakeTextOptRare(trnfTextOptRare, 28, heroGear.OptAllStat);
		}
		if(heroGear.OptPhysicalDefenseAmp > 0) {
			MakeTextOptRare(trnfTextOptRare, 29, heroGear.OptPhysicalDefenseAmp);
		}
		if(heroGear.OptMagicalDefenseAmp > 0) {
			MakeTextOptRare(trnfTextOptRare, 30, heroGear.OptMagicalDefenseAmp);
		}
		
		// The count includes the kept "TextNo" child. Fewer than 2 children means no option row
		// was added this time. In that case the "none" label is shown again.
		if(trnfTextOptRare.childCount < 2) trnfTextOptRare.Find("TextNo").gameObject.SetActive(true);
		
		// 장비의 속성강화정보
		Transform trnfParent = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
		Transform trnfTextOptAtr = trnfParent.Find("TextOptionAttr");
		
		// Shown only when attrEnchantEnabled is set. The header shows the current level over the
		// grade's MaxGearAttrEnchantLevel, which requires a GradeList row for heroGear.Grade. Gear
		// built by SetHeroGear always has level 0 and lands in the TextNo branch.
		if(heroGear.attrEnchantEnabled)
		{
			int nMaxAttrEnchLevel
				= Config.instance.GradeList.Find(a=>a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;
			trnfTextOptAtr.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, nMaxAttrEnchLevel);
			trnfTextOptAtr.gameObject.SetActive(true);
			trnfParent.Find("ImageSplit2").gameObject.SetActive(true);
			
			if(heroGear.AttrEnchantLevel == 0)
			{
				trnfTextOptAtr.Find("TextNo").gameObject.SetActive(true);
				for(int i = 0; i < 2; ++i)
					trnfTextOptAtr.Find("TextAttr" + i).gameObject.SetActive(false);
			}
			else
			{
				trnfTextOptAtr.Find("TextNo").gameObject.SetActive(false);
				List<GearAttrEnchantLevelAttr> list = heroGear.GetGearAttrEnchantLevelAttrList();
				
				// At most two attribute rows; rows beyond the list length are hidden. The icon
				// name uses the last two digits of the gear type's enchant material item id, so
				// 30412 % 100 = 12 gives "elem_12".
				for(int i = 0; i < 2; ++i)
				{
					if(i < list.Count)
					{
						Transform t = trnfTextOptAtr.Find("TextAttr" + i);
						t.gameObject.SetActive(true);
						t.GetComponent<Text>().text = Config.instance.GetAttrName(list[i].AttrId);
						t.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + Config.instance.GearTypeList.Find(a=>a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100);
						t.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(list[i].AttrId, list[i].Value));
					}
					else
						trnfTextOptAtr.Find("TextAttr" + i).gameObject.SetActive(false);
				}
			}
		}
		else
		{
			trnfTextOptAtr.gameObject.SetActive(false);
			trnfParent.Find("ImageSplit2").gameObject.SetActive(false);
		}
		
		// 보석 or 룬
		Transform trnfTextOptPier = trnfParent.Find("TextOptionPiercing");
		// Runes are shown only when both the gear and its grade allow them.
		Grade tGrade = Config.instance.GradeList.Find(a=>a.GradeId == heroGear.Grade);
		if(heroGear.RuneEnchantEnabled && tGrade.RuneEnchantEnabled)
		{
			trnfTextOptPier.gameObject.SetActive(true);
			trnfParent.Find("ImageSplit3").gameObject.SetActive(true);
			trnfTextOptPier.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];
			
			List<GearTypeRune> listRune
				= Config.instance.GearTypeRuneList.FindAll(a=>a.GearType == heroGear.GearType);
			
			trnfParent.Find("ImageSplit3").gameObject.SetActive(true);
			trnfTextOptPier.gameObject.SetActive(true);
			
			// Hides spare rows from index listRune.Count upward until a "TextP" name is not found,
			// then fills rows 0 to Count - 1. This works for any number of rows in the prefab.
			for(int i = listRune.Count; trnfTextOptPier.Find("TextP" + i) != null; ++i) {
				trnfTextOptPier.Find("TextP" + i).gameObject.SetActive(false);
			}
			for(int i = 0; i < listRune.Count; ++i) {
				Transform tTrnf = trnfTextOptPier.Find("TextP" + i);
				tTrnf.gameObject.SetActive(true);
				HeroGearRune listRuneEnchantInfo
					= heroGear.HeroGearRuneList.Find(a=>a.RuneId == listRune[i].RuneId);

				// A rune the gear has values for shows its own attribute and value. A rune without
				// values shows the rune's default attribute with "0". In both cases TextMax falls
				// back to A05_TXT_236 when there is no enchant setting for this gear, grade and
				// rune, or when its MaxValue is zero or less.
				if(listRuneEnchantInfo != null)
				{
					tTrnf.GetComponent<Text>().text = Config.instance.GetAttrName(listRuneEnchantInfo.AttrId);
					GearRune gRune = Config.instance.GearRuneList.Find(a=>a.RuneId == listRuneEnchantInfo.RuneId);
					// Socket icon from the last two digits of the material item id, the same way
					// as the element icon.
					tTrnf.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gRune.MaterialItemId % 100);
					tTrnf.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(listRuneEnchantInfo.AttrId, listRuneEnchantInfo.Value);
					GearRuneEnchantSetting listRuneEnch
						= Config.instance.GearRuneEnchantSettingList.Find(a=>a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRuneEnchantInfo.RuneId);
					
					if(listRuneEnch != null)
					{
						tTrnf.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(listRuneEnchantInfo.AttrId, listRuneEnch.MaxValue)); 
						if(listRuneEnch.MaxValue <= 0)
							tTrnf.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
					} else {
						tTrnf.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
					}
					
				} else {

					GearRune gRune = Config.instance.GearRuneList.Find(a=>a.RuneId == listRune[i].RuneId);
					tTrnf.GetComponent<Text>().text = Config.instance.GetAttrName(gRune.AttrId);
					tTrnf.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gRune.MaterialItemId % 100);
					tTrnf.Find("Text").GetComponent<Text>().text = "0";
					GearRuneEnchantSetting listRuneEnch
						= Config.instance.GearRuneEnchantSettingList.Find(a=>a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[i].RuneId);
					
					if(listRuneEnch != null)
					{
						tTrnf.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gRune.AttrId, listRuneEnch.MaxValue)); 
						if(listRuneEnch.MaxValue <= 0)
							tTrnf.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
					} else {
						tTrnf.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
					}
				}
			}
		}
		else
		{
			trnfTextOptPier.gameObject.SetActive(false);
			trnfParent.Find("ImageSplit3").gameObject.SetActive(false);
		}
		
		// 축복 옵션
		Transform trnfTextOptBss = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionBless");
		trnfTextOptBss.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_173"];
		
		// The section is hidden when all five bless values sum to zero. Otherwise one bless line
		// shows the first positive value in the order strength, agility, stamina, intelligence,
		// critical.
		if(heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical == 0)
		{
			trnfTextOptBss.gameObject.SetActive(false);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit4").gameObject.SetActive(false);
		}
		else
		{
			trnfTextOptBss.gameObject.SetActive(true);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit4").gameObject.SetActive(true);
			
			if(heroGear.BlessStrength > 0)
			{
				trnfTextOptBss.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(1);
				trnfTextOptBss.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(1, heroGear.BlessStrength));
			}
			else if(heroGear.BlessAgility > 0)
			{
				trnfTextOptBss.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(2);
				trnfTextOptBss.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(2, heroGear.BlessAgility));
			}
			else if(heroGear.BlessStamina > 0)
			{
				trnfTextOptBss.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(4);
				trnfTextOptBss.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(4, heroGear.BlessStamina));
			}
			else if(heroGear.BlessIntelligence > 0)
			{
				trnfTextOptBss.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(3);
				trnfTextOptBss.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(3, heroGear.BlessIntelligence));
			}
			else if(heroGear.BlessCritical > 0)
			{
				trnfTextOptBss.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(13);
				trnfTextOptBss.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(13, heroGear.BlessCritical));
			}
		}

		// gear type description
		trnfImgEqmtInfo.Find("Item/TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;


		// 진화 보정치
		Transform trnfTextUltimate = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionUltimate");
		// Awakening attributes of Type 4 for this gear at its current awakening level.
		List<UltimateAwakeLevelAttr> ultimateAwakeLevelAttrList = Config.instance.UltimateAwakeLevelAttrList.FindAll(level=>{
			return level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4;
		});
		
		// FindAll returns an empty list rather than null, so Count == 0 is the check that hides
		// the section when no rows match. Non-ultimate gear always hides it.
		if(!heroGear.Gear.IsUltimateGear || ultimateAwakeLevelAttrList == null || ultimateAwakeLevelAttrList.Count == 0)
		{
			trnfTextUltimate.gameObject.SetActive(false);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit5").gameObject.SetActive(false);
		}
		else 
		{
			trnfTextUltimate.gameObject.SetActive(true);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit5").gameObject.SetActive(true);
			
			trnfTextUltimate.Find("Button").gameObject.SetActive(false);
			// Level 0 shows only the section title; higher levels put the level text in front of
			// it.
			if(heroGear.AwakeningLevel > 0)
			{
				trnfTextUltimate.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
			} else {
				trnfTextUltimate.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_450"];
			}
			
			// Sorts by AttrId ascending so the rows come out in a fixed attribute order.
			ultimateAwakeLevelAttrList.Sort(delegate(UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b) {
				if (a.AttrId > b.AttrId) {
					return 1;
				} else if (a.AttrId < b.AttrId) {
					return -1;
				} else {
					return 0;
				}
			} );
			
			// Hides every child, including the Button hidden just above. The first Count children
			// by index are then reused as rows in sorted order.
			for(int i = 0; i < trnfTextUltimate.childCount; ++i)
			{
				trnfTextUltimate.GetChild(i).gameObject.SetActive(false);
			}
			
			for(int i = 0; i < ultimateAwakeLevelAttrList.Count; ++i)
			{
				Transform trnf = trnfTextUltimate.GetChild(i);
				if( trnf == null) continue;
				
				trnf.gameObject.SetActive(true);
				trnf.GetComponent<Text>().text = Config.instance.GetAttrName(ultimateAwakeLevelAttrList[i].AttrId);
				trnf.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName(ultimateAwakeLevelAttrList[i].AttrId);
				// This write replaces the name written on the line above. The value shown comes
				// from GetUltimateOption for the attribute, and TextMax shows AttrMaxValue from
				// the table.
				trnf.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(ultimateAwakeLevelAttrList[i].AttrId, heroGear.GetUltimateOption(ultimateAwakeLevelAttrList[i].AttrId));
				trnf.Find("TextMax").GetComponent<Text>().text
					= string.Format(Config.instance.Dic["A03_TXT_398"],
					                Config.instance.FormatAttributeValue(ultimateAwakeLevelAttrList[i].AttrId, ultimateAwakeLevelAttrList[i].AttrMaxValue));
			}
		}
		
		
		// 진화 보석
		Transform trnfTextUltimateGem = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionGem");
		// Type 5 rows feed the gem section. It follows the same rules, but finds its rows by the
		// names TextP0, TextP1 and so on.
		ultimateAwakeLevelAttrList = Config.instance.UltimateAwakeLevelAttrList.FindAll(level=>{
			return level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5;
		});
		
		if(!heroGear.Gear.IsUltimateGear || ultimateAwakeLevelAttrList == null || ultimateAwakeLevelAttrList.Count == 0)
		{
			trnfTextUltimateGem.gameObject.SetActive(false);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit6").gameObject.SetActive(false);
		}
		else 
		{
			trnfTextUltimateGem.gameObject.SetActive(true);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit6").gameObject.SetActive(true);
			
			trnfTextUltimateGem.Find("Button").gameObject.SetActive(false);
			if(heroGear.AwakeningLevel > 0)
			{
				trnfTextUltimateGem.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
			} else {
				trnfTextUltimateGem.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_451"];
			}
			
			ultimateAwakeLevelAttrList.Sort(delegate(UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b) {
				if (a.AttrId > b.AttrId) {
					return 1;
				} else if (a.AttrId < b.AttrId) {
					return -1;
				} else {
					return 0;
				}
			} );
			
			// Only rows 0 to Count - 1 are written here; rows past the end of the list keep
			// whatever they showed before.
			for(int i = 0; i < ultimateAwakeLevelAttrList.Count; ++i)
			{
				Transform t = trnfTextUltimateGem.Find("TextP" + i);
				t.GetComponent<Text>().text = Config.instance.GetAttrName(ultimateAwakeLevelAttrList[i].AttrId);
				t.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(ultimateAwakeLevelAttrList[i].AttrId, heroGear.GetGemOption(ultimateAwakeLevelAttrList[i].AttrId));
				t.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(ultimateAwakeLevelAttrList[i].AttrId, ultimateAwakeLevelAttrList[i].AttrMaxValue));
			}
		}
	}
	
	/// <summary>
	/// Draws a gear into a slot transform: sprite "eqmt_" + GearId, tier text via SetTierTextColor,
	/// a bless icon only when a bless value is positive, and grade frame "grd_" + Grade padded to
	/// two digits (grade 3 gives "grd_03"). The same method also draws the detail panel's Item
	/// transform, which is why the optional ImageItemDis child is checked for null.
	/// </summary>
	private void DisplayHeroGearImage(Transform trnfSlot, HeroGear heroGear)
	{
		trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
		trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
		
		SetTierTextColor( trnfSlot.Find("TextTier"), heroGear );

		if(heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical > 0)
		{
			trnfSlot.Find("ImageOption").gameObject.SetActive(true);
			trnfSlot.Find("ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("00"));
		}
		else 
		{
			trnfSlot.Find("ImageOption").gameObject.SetActive(false);
		}
		
		trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("00"));
		
		if( trnfSlot.Find("ImageItemDis") != null )
		{
			trnfSlot.Find("ImageItemDis").gameObject.SetActive(false);
			trnfSlot.Find("ImageItemDis/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_039"];
		}
	}

	/// <summary>
	/// Shows an empty slot: no bless icon, the frame for grade 01, and placeholder "img_noeqm_" +
	/// the padded number, so 7 gives "img_noeqm_07".
	/// </summary>
	private void DisplayHeroGearSlotReset(Transform trnfSlot, int nSlotNo)
	{
		trnfSlot.Find("ImageOption").gameObject.SetActive(false);
		trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
		trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_growth", "img_noeqm_" + nSlotNo.ToString("00"));
	}

	/// <summary>
	/// nSlotNo is the 0-based index bound when the buttons were created. Clicking an empty entry
	/// does nothing.
	/// </summary>
	private void ClickEqmtSlot(int nSlotNo)
	{
		if(m_arrHeroGear[nSlotNo] != null) DisplayHeroGearInfo(m_arrHeroGear[nSlotNo]);
	}

	/// <summary>
	/// Shortcut table for indices 0 to 8. It turns the main game camera back on before opening the
	/// target and then closes this popup; an unknown index only closes it.
	/// </summary>
	private void ClickMoveImmediately(int nNum)
	{
		_gameUI.ToggleMainCamera( true );

		switch( nNum )
		{
			case 0: _gameUI.ShortCutRefinery( 11, string.Empty ); break;
			case 1: _gameUI.ShortCutRefinery( 12, string.Empty ); break;
			case 2: _gameUI.ShortCutRefinery( 13, string.Empty ); break;
			case 3: _gameUI.OpenDungeonPopup(); break;
			case 4: _gameUI.OpenVIPPopup( -1 ); break;
			case 5: _gameUI.OpenHonorPopup(); break;
			case 6: _gameUI.OpenAchievePopup( 0 ); break;
			case 7: _gameUI.OpenCharacterPopup( 3 ); break;
			case 8: _gameUI.OpenCharacterPopup( 4 ); break;
		}
		_gameUI.CloseGrowthPopup( false );
	}
	#endregion

	#region useful
	/// <summary>
	/// Clones the option row template under trnfParant and formats it by sign. Non-negative values
	/// use sColor1 with key A03_TXT_209; negative values use sColor2 with key A03_TXT_210 and the
	/// absolute value, so -30 shows 30 in sColor2. Both defaults are FFFFFF, so calls that pass
	/// only the value draw in white.
	/// </summary>
	private void MakeTextOptRare(Transform trnfParant, int attrid, float nValue, string sColor1 = "FFFFFF", string sColor2 = "FFFFFF")
	{
		Transform t = Instantiate(m_trnfOptPref, trnfParant.position, Quaternion.identity);
		RectTransform rt = t.GetComponent<RectTransform>();
		// The parent is set after instantiation and the local transform is then reset. The row
		// takes its layout from its new parent instead of the world position it was created at.
		rt.SetParent(trnfParant);
		rt.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		rt.offsetMax = new Vector2(0f, 1f);
		rt.offsetMin = new Vector2(0f, 1f);
		rt.localScale = new Vector3(1f, 1f, 1f);
		rt.localEulerAngles = new Vector3(0f, 0f, 0f);

		if (nValue >= 0f) {
			t.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor1, Config.instance.GetAttrName(attrid));
			t.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], sColor1, Config.instance.FormatAttributeValue(attrid, nValue));
		} else {
			t.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor2, Config.instance.GetAttrName(attrid));
			t.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], sColor2, Config.instance.FormatAttributeValue(attrid, Mathf.Abs(nValue)));
		}

	}
	#endregion
	
	#region item
	/// <summary>
	/// Hex rich-text color for tiers 1 to 5; any other tier gives an empty string.
	/// </summary>
	public string ItemColor(int tier) {
		switch(tier) {
			case 1: return "FFFFFF";
			case 2: return "74E521";
			case 3: return "10D5FF";
			case 4: return "FC29FF";
			case 5: return "FF7200";
			default: return string.Empty;
		}
	}
	
	/// <summary>
	/// Grade label for grades 1 to 5; any other grade gives an empty string.
	/// </summary>
	public string ItemGradeString(int grade) {
		switch(grade) {
			case 1: return Config.instance.Dic["A03_TXT_034"];
			case 2: return Config.instance.Dic["A03_TXT_035"];
			case 3: return Config.instance.Dic["A03_TXT_036"];
			case 4: return Config.instance.Dic["A03_TXT_037"];
			case 5: return Config.instance.Dic["A03_TXT_038"];
			default: return string.Empty;
		}
	}
	#endregion

	#region set HeroGear
	/// <summary>
	/// Builds a display-only HeroGear for a preset set entry, with every value at its table
	/// maximum. Elemental level comes from the tier's MaxElementalLevel, socket count from the
	/// gear's MaxSocketCount, and attributes from GearAttr MaxValue. Type 1 rows feed base
	/// attributes, Type 2 random options and Type 3 bless values. The result is marked as not owned
	/// and identified, with attribute enchant level 0.
	/// </summary>
	HeroGear SetHeroGear(HeroSetGear setGear)
	{
		List<GearAttr> setGearAttrList = Config.instance.GearAttrList.FindAll(a=>a.GearId == setGear.GearId);

		HeroGear heroGear = new HeroGear();
		
		heroGear.AccountHeroGearId		= string.Empty;
		heroGear.GearId					= setGear.GearId;
		heroGear.Grade					= setGear.Grade;
		heroGear.Owned					= false;
		heroGear.Identified				= true;
		heroGear.EnchantLevel			= setGear.EnchantLevel;
		heroGear.ElementalId			= 0;
		// Find returns null for a tier or gear id missing from these tables, and the member access
		// then throws. Each set entry needs matching GearTierList and GearList rows.
		heroGear.ElementalLevel			= Config.instance.GearTierList.Find(a=>a.Tier == setGear.Tier).MaxElementalLevel;
		heroGear.SocketCount			= Config.instance.GearList.Find(a=>a.GearId == setGear.GearId).MaxSocketCount;
		
		// The ternary passes the real AttrId when a row with that id and type exists, and 0
		// otherwise; SetAttrValue then looks for attribute 0 and returns 0 if there is no such
		// row. The (int) cast truncates, so a MaxValue of 12.9 is stored as 12.
		heroGear.Strength				= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 1 && a.Type == 1) != null ? 1 : 0 ) );
		heroGear.Agility				= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 2 && a.Type == 1) != null ? 2 : 0 ) );
		heroGear.Stamina				= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 4 && a.Type == 1) != null ? 4 : 0 ) );
		heroGear.Intelligence			= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 3 && a.Type == 1) != null ? 3 : 0 ) );
		heroGear.MaxHp					= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 5 && a.Type == 1) != null ? 5 : 0 ) );
		heroGear.MaxMp					= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 6 && a.Type == 1) != null ? 6 : 0 ) );
		heroGear.PhysicalOffense		= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 7 && a.Type == 1) != null ? 7 : 0 ) );
		heroGear.MagicalOffense			= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 8 && a.Type == 1) != null ? 8 : 0 ) );
		heroGear.PhysicalDefense		= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 9 && a.Type == 1) != null ? 9 : 0 ) );
		heroGear.MagicalDefense			= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 10 && a.Type == 1) != null ? 10 : 0 ) );
		heroGear.Accuracy				= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 11 && a.Type == 1) != null ? 11 : 0 ) );
		heroGear.Dodge					= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 12 && a.Type == 1) != null ? 12 : 0 ) );
		heroGear.Critical				= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 13 && a.Type == 1) != null ? 13 : 0 ) );
		heroGear.Block					= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 14 && a.Type == 1) != null ? 14 : 0 ) );
		// AttackSpeed and MoveSpeed keep their float value without a cast.
		heroGear.AttackSpeed			= SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 15 && a.Type == 1) != null ? 15 : 0 ) );
		heroGear.MoveSpeed				= SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 16 && a.Type == 1) != null ? 16 : 0 ) );
		
		heroGear.PhysicalOffenseAmp		= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 17 && a.Type == 1) != null ? 17 : 0 ) );
		heroGear.MagicalOffenseAmp		= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 18 && a.Type == 1) != null ? 18 : 0 ) );
		heroGear.PhysicalDefenseAmp		= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 29 && a.Type == 1) != null ? 29 : 0 ) );
		heroGear.MagicalDefenseAmp		= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 30 && a.Type == 1) != null ? 30 : 0 ) );
		heroGear.HpAmp					= (int)SetAttrValue( setGear.GearId, 1, (setGearAttrList.Find(a=>a.AttrId == 19 && a.Type == 1) != null ? 19 : 0 ) );
		
		heroGear.OptStrength			= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 1 && a.Type == 2) != null ? 1 : 0 ) );
		heroGear.OptAgility				= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 2 && a.Type == 2) != null ? 2 : 0 ) );
		heroGear.OptIntelligence		= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 3 && a.Type == 2) != null ? 3 : 0 ) );
		heroGear.OptStamina				= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 4 && a.Type == 2) != null ? 4 : 0 ) );
		heroGear.OptMaxHp				= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 5 && a.Type == 2) != null ? 5 : 0 ) );
		heroGear.OptMaxMp				= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 6 && a.Type == 2) != null ? 6 : 0 ) );
		heroGear.OptPhysicalOffense		= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 7 && a.Type == 2) != null ? 7 : 0 ) );
		heroGear.OptMagicalOffense		= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 8 && a.Type == 2) != null ? 8 : 0 ) );
		heroGear.OptPhysicalDefense		= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 9 && a.Type == 2) != null ? 9 : 0 ) );
		heroGear.OptMagicalDefense		= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 10 && a.Type == 2) != null ? 10 : 0 ) );
		heroGear.OptAccuracy			= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 11 && a.Type == 2) != null ? 11 : 0 ) );
		heroGear.OptDodge				= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 12 && a.Type == 2) != null ? 12 : 0 ) );
		heroGear.OptCritical			= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 13 && a.Type == 2) != null ? 13 : 0 ) );
		heroGear.OptBlock				= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 14 && a.Type == 2) != null ? 14 : 0 ) );
		heroGear.OptAttackSpeed			= SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 15 && a.Type == 2) != null ? 15 : 0 ) );
		heroGear.OptMoveSpeed			= SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 16 && a.Type == 2) != null ? 16 : 0 ) );
		
		heroGear.OptPhysicalOffenseAmp	= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 17 && a.Type == 2) != null ? 17 : 0 ) );
		heroGear.OptMagicalOffenseAmp	= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 18 && a.Type == 2) != null ? 18 : 0 ) );
		heroGear.OptHpAmp				= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 19 && a.Type == 2) != null ? 19 : 0 ) );
		heroGear.OptMpAmp				= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 20 && a.Type == 2) != null ? 20 : 0 ) );
		heroGear.OptHpPerSecond			= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 21 && a.Type == 2) != null ? 21 : 0 ) );
		heroGear.OptMpPerSecond			= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 22 && a.Type == 2) != null ? 22 : 0 ) );
		heroGear.OptHpPerHit			= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 23 && a.Type == 2) != null ? 23 : 0 ) );
		heroGear.OptMpPerHit			= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 24 && a.Type == 2) != null ? 24 : 0 ) );
		heroGear.OptAddDamage			= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 25 && a.Type == 2) != null ? 25 : 0 ) );
		heroGear.OptDamageReduction		= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 26 && a.Type == 2) != null ? 26 : 0 ) );
		heroGear.OptDamageReflex		= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 27 && a.Type == 2) != null ? 27 : 0 ) );
		heroGear.OptAllStat				= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 28 && a.Type == 2) != null ? 28 : 0 ) );
		
		heroGear.OptPhysicalDefenseAmp	= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 29 && a.Type == 2) != null ? 29 : 0 ) );
		heroGear.OptMagicalDefenseAmp	= (int)SetAttrValue( setGear.GearId, 2, (setGearAttrList.Find(a=>a.AttrId == 30 && a.Type == 2) != null ? 30 : 0 ) );
		
		heroGear.BlessStrength			= (int)SetAttrValue( setGear.GearId, 3, (setGearAttrList.Find(a=>a.AttrId == 1 && a.Type == 3) != null ? 1 : 0 ) );
		heroGear.BlessAgility			= (int)SetAttrValue( setGear.GearId, 3, (setGearAttrList.Find(a=>a.AttrId == 2 && a.Type == 3) != null ? 2 : 0 ) );
		heroGear.BlessIntelligence		= (int)SetAttrValue( setGear.GearId, 3, (setGearAttrList.Find(a=>a.AttrId == 3 && a.Type == 3) != null ? 3 : 0 ) );
		heroGear.BlessStamina			= (int)SetAttrValue( setGear.GearId, 3, (setGearAttrList.Find(a=>a.AttrId == 4 && a.Type == 3) != null ? 4 : 0 ) );
		heroGear.BlessCritical			= (int)SetAttrValue( setGear.GearId, 3, (setGearAttrList.Find(a=>a.AttrId == 13 && a.Type == 3) != null ? 13 : 0 ) );
		
		heroGear.AttrEnchantLevel		= 0;

		return heroGear;
	}

	/// <summary>
	/// Returns MaxValue of the GearAttr row matching gear, type and attribute, or 0 when there is
	/// no such row. Nothing is rolled, so the preview always shows the top value.
	/// </summary>
	float SetAttrValue(int gearId, int type, int attrId)
	{
		GearAttr tAttr = Config.instance.GearAttrList.Find(a=>a.GearId == gearId && a.Type == type && a.AttrId == attrId);
		if(tAttr == null) return 0f;
		if(tAttr.MaxValue == 0) return 0;
		return tAttr.MaxValue;
	}
	#endregion

	#region set HeroSkillLevel
	/// <summary>
	/// Integer average of the character's skill levels, so levels 3, 4 and 4 give 11 / 3 = 3. With
	/// an empty skill list the division throws DivideByZeroException.
	/// </summary>
	void SetHeroSkillLevelAverage()
	{
		int total = 0;
		
		for(int i = 0; i < m_character.AccountHeroSkillList.Count; ++i)
		{
			total += m_character.AccountHeroSkillList[i].Level;
		}
		
		m_nHeroSkillLevelAverage = total / m_character.AccountHeroSkillList.Count;
	}
	#endregion

	/// <summary>
	/// Wrapper so button lambdas can raise the event by sound id.
	/// </summary>
	private void OnPlaySound(string nDv)	{ PlaySound(nDv); }

	/// <summary>
	/// Replaces every EventTrigger entry on the transform with one PointerClick entry. Type 1 plays
	/// "BTN", type 2 plays "CHK", and any other type adds an entry with no callback. The transform
	/// must carry an EventTrigger component.
	/// </summary>
	private void InsertSoundEvent(Transform trnf, int nType)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.callback.RemoveAllListeners();
		entry.eventID = EventTriggerType.PointerClick;

		switch( nType )
		{
			case 1: entry.callback.AddListener( PlayButtonSound ); break;
			case 2: entry.callback.AddListener( PlayToggleSound ); break;
		}
		trnf.GetComponent<EventTrigger>().triggers.Clear();
		trnf.GetComponent<EventTrigger>().triggers.Add( entry );
	}
	
	private void PlayButtonSound(BaseEventData data) { PlaySound("BTN"); }
	private void PlayToggleSound(BaseEventData data) { PlaySound("CHK"); }

	void Start()
	{
	}

	/// <summary>
	/// Sends a growth entry to its evaluator together with the entry's target Value. Every
	/// evaluator returns -1 below the target, 0 when equal and 1 above it; a target tier of 5 with
	/// a best equipped tier of 6 gives 1. Ids without a case, including 12, return 0.
	/// </summary>
	private int EvaluateEntry(HeroLevelGrowthEntry heroLevelGrowthEntry)
	{
		int result = 0;

		switch(heroLevelGrowthEntry.EntryId)
		{
			// equipped tier
			case 1: result = EvaluateEquippedTier(heroLevelGrowthEntry.Value); break;
			// equipped weapon
			case 2: result = EvaluateEquippedWeapon(heroLevelGrowthEntry.Value); break;
			// equipped defend
			case 3: result = EvaluateEquippedDefend(heroLevelGrowthEntry.Value); break;
			// equipped accessory
			case 4: result = EvaluateEquippedAccessory(heroLevelGrowthEntry.Value); break;
			// equipped attribute enchientment
			case 5: result = EvaluateEquippedAttrEnch(heroLevelGrowthEntry.Value); break;
			// equipped flight
			case 6: result = EvaluateEquippedFlight(heroLevelGrowthEntry.Value); break;  
			// equpped pet
			case 7: result = EvaluateEquippedPet(heroLevelGrowthEntry.Value); break;
			// equipped constellation
			case 8: result = EvaluateConstellation(heroLevelGrowthEntry.Value); break;
			// fame
			case 9: result = EvaluateFame(heroLevelGrowthEntry.Value); break;
			// achievement
			case 10: result = EvaluateAchievement(heroLevelGrowthEntry.Value); break; 
			// monster book
			case 11: result = EvaluateMonsterIllust(heroLevelGrowthEntry.Value); break;

			// 진화 전용
			// equipped ultimate
			case 13: result = EvaluateEquippedUltimate(heroLevelGrowthEntry.Value); break;
			// equipped weapon
			case 14: result = EvaluateEquippedUltimateWeapon(heroLevelGrowthEntry.Value); break;
			// equipped defend
			case 15: result = EvaluateEquippedUltimateDefend(heroLevelGrowthEntry.Value); break;
			// equipped accessory
			case 16: result = EvaluateEquippedUltimateAccessory(heroLevelGrowthEntry.Value); break;

			default: result = 0; break;
		}

		return result;
	}

	/// <summary>
	/// Highest Tier among equipped gear. Starting from -1 means a character with nothing equipped
	/// is below any target of 0 or more.
	/// </summary>
	private int EvaluateEquippedTier(int nVal)
	{
		int nMaxTier = -1;
		
		for(int i=0; i<Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; ++i) {
			if(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear.Tier > nMaxTier) {
				nMaxTier = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear.Tier;
			}
		}
		
		if(nMaxTier < nVal) return -1;
		else if(nMaxTier == nVal) return 0;
		return 1;
	}

	/// <summary>
	/// Counts equipped ultimate gear and compares that count with the target.
	/// </summary>
	private int EvaluateEquippedUltimate(int nVal)
	{
		int nCount = 0;
		
		for(int i=0; i<Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; ++i) {
			if(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear.Gear.IsUltimateGear) {
				nCount++;
			}
		}
		
		if(nCount < nVal) return -1;
		else if(nCount == nVal) return 0;
		return 1;
	}

	/// <summary>
	/// Enchant level of the gear in slot 6, or 0 when that slot is empty.
	/// </summary>
	private int EvaluateEquippedWeapon(int nVal)
	{
		EquippedHeroGear eqmt
			= Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a=>a.HeroGear.EquippedSlotId == 6);
		int nVall = 0;
		
		if(eqmt != null) {
			nVall = eqmt.HeroGear.EnchantLevel;
		}
		
		if(nVall < nVal) return -1;
		else if(nVall == nVal) return 0;
		return 1;
	}

	/// <summary>
	/// Highest enchant level across slots 8 to 11; empty slots count as 0.
	/// </summary>
	private int EvaluateEquippedDefend(int nVal)
	{
		int[] nArrSlotId = new int[]{8, 9, 10, 11};
		int nLVal = 0;
		
		for(int i = 0; i < nArrSlotId.Length; ++i)
		{
			EquippedHeroGear tEqmt
				= Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a=>a.HeroGear.EquippedSlotId == nArrSlotId[i]);
			
			if(tEqmt != null) {
				if(tEqmt.HeroGear.EnchantLevel > nLVal) {
					nLVal = tEqmt.HeroGear.EnchantLevel;
				}
			}
		}
		
		if(nLVal < nVal) return -1;
		else if(nLVal == nVal) return 0;
		return 1;
	}

	/// <summary>
	/// Same as the previous evaluator, for slots 1 to 5.
	/// </summary>
	private int EvaluateEquippedAccessory(int nVal)
	{
		int[] nArrSlotId = new int[]{1, 2, 3, 4, 5};
		int nLVal = 0;
		
		for(int i = 0; i < nArrSlotId.Length; ++i) {
			EquippedHeroGear tEqmt
				= Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a=>a.HeroGear.EquippedSlotId == nArrSlotId[i]);
			
			if(tEqmt != null) {
				if(tEqmt.HeroGear.EnchantLevel > nLVal) {
					nLVal = tEqmt.HeroGear.EnchantLevel;
				}
			}
		}
		if(nLVal < nVal) return -1;
		else if(nLVal == nVal) return 0;
		return 1;
	}

	/// <summary>
	/// Highest AttrEnchantLevel of any equipped gear, or 0 when nothing is equipped.
	/// </summary>
	private int EvaluateEquippedAttrEnch(int nVal)
	{
		int nMaxAttrEnchLevel = 0;
		
		for(int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; ++i)
		{
			if(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear.AttrEnchantLevel > nMaxAttrEnchLevel) {
				nMaxAttrEnchLevel = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear.AttrEnchantLevel;
			}
		}
		
		if(nMaxAttrEnchLevel < nVal) return -1;
		else if(nMaxAttrEnchLevel == nVal) return 0;
		return 1;
	}

	/// <summary>
	/// Compares MountTierId with the target directly.
	/// </summary>
	private int EvaluateEquippedFlight(int nVal)
	{
		if(Config.instance.SelectedPlayCharacter.MountTierId < nVal) return -1;
		else if(Config.instance.SelectedPlayCharacter.MountTierId == nVal) return 0;
		return 1;
	}

	/// <summary>
	/// Highest level among equipped pets, or -1 with no pet, so any target of 0 or more is unmet.
	/// </summary>
	private int EvaluateEquippedPet(int nVal)
	{
		int maxPetLevel = -1;
		
		for(int i=0; i<Config.instance.SelectedPlayCharacter.EquippedPetList.Count; ++i)
		{
			if(Config.instance.SelectedPlayCharacter.EquippedPetList[i].HeroPet.Level > maxPetLevel) {
				maxPetLevel = Config.instance.SelectedPlayCharacter.EquippedPetList[i].HeroPet.Level;
			}
		}
		
		if(maxPetLevel < nVal) return -1;
		else if(maxPetLevel == nVal) return 0;
		return 1;
	}

	/// <summary>
	/// Largest MaxCycle over every step of every entry in Config.instance.ConstellationList. The
	/// selected character is not consulted here.
	/// </summary>
	private int EvaluateConstellation(int nVal)
	{
		int maxStep = 0;
		
		for(int i = 0; i < Config.instance.ConstellationList.Count; ++i)
		{
			Constellation constellation = Config.instance.ConstellationList[i];
			
			for(int j = 0; j < constellation.ConstellationStepList.Count; ++j)
			{
				if(constellation.ConstellationStepList[j].MaxCycle > maxStep) {
					maxStep = constellation.ConstellationStepList[j].MaxCycle;
				}
			}
		}
		
		if(maxStep < nVal) return -1;
		else if(maxStep == nVal) return 0;
		return 1;
	}

	/// <summary>
	/// Fame and achievement ids are compared numerically with the target, so higher ids count as
	/// further progress.
	/// </summary>
	private int EvaluateFame(int nVal)
	{
		if(Config.instance.SelectedPlayCharacter.FameId < nVal) return -1;
		else if(Config.instance.SelectedPlayCharacter.FameId == nVal) return 0;
		return 1;
	}

	private int EvaluateAchievement(int nVal)
	{
		if(Config.instance.SelectedPlayCharacter.AchieveId < nVal) return -1;
		else if(Config.instance.SelectedPlayCharacter.AchieveId == nVal) return 0;
		return 1;
	}

	/// <summary>
	/// In each continent, in list order, the first monster book with Count at least EssenceCount
	/// marks that continent, and the break moves on to the next continent. The result is the id of
	/// the last marked continent in list order; marks on continents 1 and then 3 give 3.
	/// </summary>
	private int EvaluateMonsterIllust(int nVal)
	{
		int nMaxContinentId = 0;
		
		for(int i = 0; i < Config.instance.ContinentList.Count; ++i)
		{
			for(int j = 0; j < Config.instance.ContinentList[i].MonsterBookList.Count; ++j)
			{
				MonsterBook monsterBook = Config.instance.ContinentList[i].MonsterBookList[j];
				
				if(monsterBook.Count >= monsterBook.EssenceCount)
				{
					nMaxContinentId = Config.instance.ContinentList[i].ContinentId;
					break;
				}
			}
		}
		
		if(nMaxContinentId < nVal) return -1;
		else if(nMaxContinentId == nVal) return 0;
		return 1;
	}


	/// <summary>
	/// Awakening level of an ultimate weapon in slot 6. A non-ultimate weapon or an empty slot
	/// counts as 0.
	/// </summary>
	private int EvaluateEquippedUltimateWeapon(int nVal)
	{
		EquippedHeroGear eqmt
			= Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a=>a.HeroGear.EquippedSlotId == 6);
		int nVall = 0;
		
		if(eqmt != null && eqmt.HeroGear.Gear.IsUltimateGear) {
			nVall = eqmt.HeroGear.AwakeningLevel;
		}
		
		if(nVall < nVal) return -1;
		else if(nVall == nVal) return 0;
		return 1;
	}
	/// <summary>
	/// Highest awakening level among ultimate gear in slots 8 to 11; other gear counts as 0.
	/// </summary>
	private int EvaluateEquippedUltimateDefend(int nVal)
	{
		int[] nArrSlotId = new int[]{8, 9, 10, 11};
		int nLVal = 0;
		
		for(int i = 0; i < nArrSlotId.Length; ++i)
		{
			EquippedHeroGear tEqmt
				= Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a=>a.HeroGear.EquippedSlotId == nArrSlotId[i]);
			
			if(tEqmt != null && tEqmt.HeroGear.Gear.IsUltimateGear) {
				if(tEqmt.HeroGear.AwakeningLevel > nLVal) {
					nLVal = tEqmt.HeroGear.AwakeningLevel;
				}
			}
		}
		
		if(nLVal < nVal) return -1;
		else if(nLVal == nVal) return 0;
		return 1;
	}
	
	/// <summary>
	/// Same as the previous evaluator, for slots 1 to 5.
	/// </summary>
	private int EvaluateEquippedUltimateAccessory(int nVal)
	{
		int[] nArrSlotId = new int[]{1, 2, 3, 4, 5};
		int nLVal = 0;
		
		for(int i = 0; i < nArrSlotId.Length; ++i) {
			EquippedHeroGear tEqmt
				= Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a=>a.HeroGear.EquippedSlotId == nArrSlotId[i]);
			
			if(tEqmt != null && tEqmt.HeroGear.Gear.IsUltimateGear) {
				if(tEqmt.HeroGear.AwakeningLevel > nLVal) {
					nLVal = tEqmt.HeroGear.AwakeningLevel;
				}
			}
		}
		if(nLVal < nVal) return -1;
		else if(nLVal == nVal) return 0;
		return 1;
	}

	/// <summary>
	/// Writes the tier label for non-ultimate gear in white with a dark one-pixel outline. A null
	/// transform is ignored, and ultimate gear or a gear id missing from GearList clears the text.
	/// </summary>
	private void SetTierTextColor(Transform trText, HeroGear heroGear)
	{
		if( trText == null ) return;

		Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
		
		if( gear == null || gear.IsUltimateGear )
		{
			trText.GetComponent<Text>().text = string.Empty;
			return;
		}

		Text text = trText.GetComponent<Text>();
		text.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
		text.color = new Color32(255, 255, 255, 255);
		
		Outline line = trText.GetComponent<Outline>( );
		// The outline is added only once per text object. Its values are applied again below, so
		// an outline that came with the prefab gets the same look.
		if(line == null) {
			line = trText.gameObject.AddComponent<Outline>();
			line.effectColor = new Color32(44, 40, 37, 255);
			line.effectDistance = new Vector2( 1, -1 );
			line.useGraphicAlpha = true;
		}
		
		line.effectColor = new Color32(44, 40, 37, 255);
		line.effectDistance = new Vector2( 1, -1 );
		line.useGraphicAlpha = true;
		trText.gameObject.SetActive(true);
	}
}
