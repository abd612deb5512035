/*
 * Opens, fills and closes the dungeon screen's popups (number pad, item info, story and daily
 * dungeon lists, exit and party) and switches between the four dungeon menu tabs. Popup roots are
 * created lazily through InstantiatePopupDisplay the first time they are needed and later only
 * reactivated. The menu handler runs when a tab toggle changes. It checks party state and unlock
 * requirements, hides the other menu roots, restyles the tab labels, then builds or shows the
 * chosen menu. m_nMenu holds the current tab and m_nDifficulty the story difficulty; both gate
 * their handlers so repeated events do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;


public partial class PopupDungeonControl : MonoBehaviour {
	void OpenNumberPadPopup() {
		m_trnfPopupParty.Find("NumberInput").gameObject.SetActive(true);
		// m_sInputBattlePower must hold a whole number, since int.Parse throws otherwise. "n0"
		// adds group separators and no decimals, so "12345" shows as "12,345" under a
		// comma-grouping culture.
		m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageGoldQuantity/Text").GetComponent<Text>().text = int.Parse(m_sInputBattlePower).ToString("n0");
	}

	void OpenItemPopup() {
		// The first call builds the popup and wires its close button; later calls bring the
		// existing one to the front and show it.
		if (m_trnfPopupItemInfo == null)
		{
			InstantiatePopupDisplay(PopupDungeonControl.PopupType.INFO);
			InitGearPopupString();
			m_trnfPopupItemInfo.Find("ImageItemInfo/Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];	// 장착 가능 미리보기 클래스
			// Listeners are cleared before one is added, so the close button holds exactly one
			// CloseItemPopup handler.
			m_trnfPopupItemInfo.Find("ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
			m_trnfPopupItemInfo.Find("ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(()=>{ CloseItemPopup(); });
		}
		else
		{
			m_trnfPopupItemInfo.gameObject.transform.SetAsLastSibling();
			m_trnfPopupItemInfo.gameObject.SetActive(true);
		}
	}

	void OpenStoryDungeonPopup() {
		if (m_trnfPopupStory == null) {
			InstantiatePopupDisplay(PopupDungeonControl.PopupType.STORY);
			// Integration Test Localization Setting
			InitString_PopupStory();

			m_ParentStoryPopup = m_trnfPopupStory.Find("Display1/Scroll View/List");
		}

		// Popup Open 후 Event Handling용.
		// Story Popup의 최초진입 후 표시되는 Popup은 Story Difficulty Toggle 활성화시점 Callback 호출이 중복되므로 여기서.
		// Popup Close 전까지 Callback 재호출 차단을 위함.
		m_bStoryDungeonPopupInit = true;
		// Resetting to 0 means a following difficulty callback with a nonzero index counts as a
		// change in OnValueChangedHardnessToggle and raises StoryDungeonInfoEvent.
		m_nDifficulty = 0;

		// All three toggles are cleared first, so Toggle3 really changes from off to on and its
		// value-changed event fires even if it was already on.
		m_trnfPopupStory.Find("Display0/Toggles/Toggle1").GetComponent<Toggle>().isOn = false;
		m_trnfPopupStory.Find("Display0/Toggles/Toggle2").GetComponent<Toggle>().isOn = false;
		m_trnfPopupStory.Find("Display0/Toggles/Toggle3").GetComponent<Toggle>().isOn = false;
		m_trnfPopupStory.Find("Display0/Toggles/Toggle3").GetComponent<Toggle>().isOn = true;
	}

	void OpenDailyDungeonPopup() {
		// The list parent is cached only on first creation and reused on later openings.
		if (m_trnfPopupDaily == null) {
			InstantiatePopupDisplay(PopupDungeonControl.PopupType.DAILY);
			// Integration Test Localization Setting
			InitString_PopupDaily();

			m_ParentDailyPopup = m_trnfPopupDaily.Find("Display1/Scroll View/List");
		}
		else m_trnfPopupDaily.gameObject.SetActive(true);
	}

	#region Update Dynamic Data
	/// <summary>
	/// Needs m_trnfPopupItemInfo to exist already, so OpenItemPopup must run before this.
	/// </summary>
	void UpdateItemPopup(Item item) {
		Transform trnfDisplay = m_trnfPopupItemInfo.Find("ImageItemInfo");

		trnfDisplay.Find("ItemName").GetComponent<Text>().text = item.Name;				// 아이템명
		// For this type the item id carries the grade in its last digit. Id 12345 loads image
		// "item_12340" and frame "grd_05".
		if (item.ItemType == (int)ITEM_TYPE.SELECTION_WEAPON) {
			// 장비는 특별한 방식으로 
			trnfDisplay.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId/10*10);		// 아이템 이미지
			trnfDisplay.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (item.ItemId%10).ToString("00"));	// 아이템 이미지 Frame(grd)
		}
		else {
			trnfDisplay.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);	// 아이템 이미지
			// Other items use their own id for the image and Grade for the frame, so grade 3 gives
			// "grd_03".
			trnfDisplay.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));	// 아이템 이미지 Frame(grd)
		}
		trnfDisplay.Find("Item/ImageEquipment").gameObject.SetActive(true);
		trnfDisplay.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];			// 장착 가능 미리보기 클래스
		trnfDisplay.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;								// 아이템 타입명

		// colorIdx 8 marks a level requirement the selected character has not reached. A required
		// level of 30 against TotalLevel 25 gives 8; 25 against 30 keeps 1.
		int colorIdx = 1;
		if (item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel) colorIdx = 8;
		trnfDisplay.Find("Item/TextLvl/Text").GetComponent<Text>().text = SettingFontColor(colorIdx, string.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel.ToString()));		// 아이템 착용 레벨
		trnfDisplay.Find("Item/TextLvl").GetComponent<Text>().text = SettingFontColor(colorIdx, string.Format(Config.instance.Dic["A03_TXT_058"], item.CsRequiredHeroLevel.ToString()));	// 강탈 아이템 드랍 몹 레벨

		trnfDisplay.Find("TextDescription").GetComponent<Text>().text = item.Description;								// 아이템 설명
	}
	#endregion

	void CloseItemPopup() {
		m_trnfPopupItemInfo.gameObject.SetActive(false);
	}

	void CloseNumberPadPopup() {
		m_trnfPopupParty.Find("NumberInput").gameObject.SetActive(false);
	}

	void CloseExitPopup() {
		// Button0's listeners are cleared on close so the button keeps no handler from this
		// opening.
		m_trnfPopupExit.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfPopupExit.gameObject.SetActive(false);
	}

	void ClosePartyPopup() {
		m_trnfPopupParty.gameObject.SetActive(false);
	}

	void CloseStoryDungeonPopup() {
		m_trnfPopupStory.gameObject.SetActive(false);
	}

	void CloseDailyDungeonPopup() {
		// Listeners are cleared as in CloseExitPopup, so the next opening starts with no handler
		// on Button0.
		m_trnfPopupDaily.Find("Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfPopupDaily.gameObject.SetActive(false);
	}

	public void OnValueChangedMenuToggle(Toggle toggle) {
		// The tab index is the last character of the toggle name, so "Toggle2" gives 2. This only
		// works for single-digit tab names.
		int num = int.Parse(toggle.name.Substring(toggle.name.Length - 1));

		// Events for a toggle turning off, or for the tab already shown, are ignored. This also
		// swallows the re-check made when an unlock test fails below.
		if (toggle.isOn && num != m_nMenu) {
			// While the character is in a dungeon party, leaving tab 2 or 3 opens an exit popup
			// instead and the tab does not switch.
			if (Config.instance.SelectedPlayCharacter.IsDungeonParty) {
				// 파티던전 입장 시, Menu컨텐츠 설명 Popup
				// PartyDungeon :: Story Menu(2), SkyDungeon Menu(4)
				if (m_nMenu == 2) { OpenExitPopup(PopupDungeonControl.ExitType.MENU); return; }
				else if (m_nMenu == 3) { OpenExitPopup(PopupDungeonControl.ExitType.SKYMENU); return; }
			}

			switch (num) {
				case 0 :
					// Each tab case follows the same pattern: record the tab, hide the other menu
					// roots, give the chosen label an outline and the darker color, give the
					// others the lighter color, then build or show its root.
					m_nMenu = num;	// menu Index update
					#region Disable Parent Game Object
					if (m_trnfDailyDungeon != null) { m_trnfDailyDungeon.gameObject.SetActive(false); }
					if (m_trnfPartyDungeon != null) { m_trnfPartyDungeon.gameObject.SetActive(false); }
					if (m_trnfSkyDungeon != null) { m_trnfSkyDungeon.gameObject.SetActive(false); }
					#endregion
					#region Setting Outline
					m_trnfToggle.Find("Toggle0/Label").GetComponent<Outline>().enabled = true;
					m_trnfToggle.Find("Toggle0/Label").GetComponent<Text>().text = "<color=#6D3C1EFF>"+Config.instance.Dic["A07_BTN_001"]+"</color>";
					m_trnfToggle.Find("Toggle1/Label").GetComponent<Outline>().enabled = false;
					m_trnfToggle.Find("Toggle1/Label").GetComponent<Text>().text = "<color=#DBA771FF>"+Config.instance.Dic["A07_BTN_002"]+"</color>";
					m_trnfToggle.Find("Toggle2/Label").GetComponent<Outline>().enabled = false;
					m_trnfToggle.Find("Toggle2/Label").GetComponent<Text>().text = "<color=#DBA771FF>"+Config.instance.Dic["A07_BTN_071"]+"</color>";
					m_trnfToggle.Find("Toggle3/Label").GetComponent<Outline>().enabled = false;
					m_trnfToggle.Find("Toggle3/Label").GetComponent<Text>().text = "<color=#DBA771FF>"+Config.instance.Dic["A07_BTN_103"]+"</color>";
					#endregion
					// InstantiateMenu builds the menu on the first visit. Later visits reset the
					// scroll snap to page 0 and select continent 1 again.
					if (m_trnfStoryDungeon == null) InstantiateMenu();
					else {
						m_trnfStoryDungeon.gameObject.SetActive(true);
						m_scrollSnapCont.ChangePage(0);

						// m_nSelContId stays at -1 while Grid0/Cont1 is switched on and is set to
						// 1 only afterwards.
						m_nSelContId = -1;
						_selectedContinent = m_ParentStoryContinent.Find("Grid0/Cont1").GetComponent<Toggle>();
						_selectedContinent.isOn = true;
						m_nSelContId = 1;
					}

					// Cases 0 to 2 clear m_SkyDungeon; only the sky tab sets it.
					m_SkyDungeon = null;
					break;
				case 1:
					m_nMenu = num;
					#region Disable Parent Game Object
					if (m_trnfStoryDungeon != null) { m_trnfStoryDungeon.gameObject.SetActive(false); }
					if (m_trnfPartyDungeon != null) { m_trnfPartyDungeon.gameObject.SetActive(false); }
					if (m_trnfSkyDungeon != null) { m_trnfSkyDungeon.gameObject.SetActive(false); }
					#endregion
					#region Setting Outline
					m_trnfToggle.Find("Toggle0/Label").GetComponent<Outline>().enabled = false;
					m_trnfToggle.Find("Toggle0/Label").GetComponent<Text>().text = "<color=#DBA771FF>"+Config.instance.Dic["A07_BTN_001"]+"</color>";
					m_trnfToggle.Find("Toggle1/Label").GetComponent<Outline>().enabled = true;
					m_trnfToggle.Find("Toggle1/Label").GetComponent<Text>().text = "<color=#6D3C1EFF>"+Config.instance.Dic["A07_BTN_002"]+"</color>";
					m_trnfToggle.Find("Toggle2/Label").GetComponent<Outline>().enabled = false;
					m_trnfToggle.Find("Toggle2/Label").GetComponent<Text>().text = "<color=#DBA771FF>"+Config.instance.Dic["A07_BTN_071"]+"</color>";
					m_trnfToggle.Find("Toggle3/Label").GetComponent<Outline>().enabled = false;
					m_trnfToggle.Find("Toggle3/Label").GetComponent<Text>().text = "<color=#DBA771FF>"+Config.instance.Dic["A07_BTN_103"]+"</color>";
					#endregion
					if (m_trnfDailyDungeon == null) InstantiateMenu();
					else m_trnfDailyDungeon.gameObject.SetActive(true);

					m_SkyDungeon = null;
					break;
				case 2:
					// A locked tab shows the required quest id in a toast. It then turns the
					// previous tab's toggle back on, which undoes the selection without changing
					// m_nMenu.
					if (Config.instance.SelectedPlayCharacter.MainQuestId < Config.instance.FallenCity.RequiredMainQuestId) {
						m_GameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A07_TXT_128"], Config.instance.FallenCity.RequiredMainQuestId), 0, ToastPosition.Center);
						m_trnfToggle.Find("Toggle" + m_nMenu).GetComponent<Toggle>().isOn = true;
						return;
					}
					m_nMenu = num;
					#region Disable Parent Game Object
					if (m_trnfStoryDungeon != null) { m_trnfStoryDungeon.gameObject.SetActive(false); }
					if (m_trnfDailyDungeon != null) { m_trnfDailyDungeon.gameObject.SetActive(false); }
					if (m_trnfSkyDungeon != null) { m_trnfSkyDungeon.gameObject.SetActive(false); }
					#endregion
					#region Setting Outline
					m_trnfToggle.Find("Toggle0/Label").GetComponent<Outline>().enabled = false;
					m_trnfToggle.Find("Toggle0/Label").GetComponent<Text>().text = "<color=#DBA771FF>"+Config.instance.Dic["A07_BTN_001"]+"</color>";
					m_trnfToggle.Find("Toggle1/Label").GetComponent<Outline>().enabled = false;
					m_trnfToggle.Find("Toggle1/Label").GetComponent<Text>().text = "<color=#DBA771FF>"+Config.instance.Dic["A07_BTN_002"]+"</color>";
					m_trnfToggle.Find("Toggle2/Label").GetComponent<Outline>().enabled = true;
					m_trnfToggle.Find("Toggle2/Label").GetComponent<Text>().text = "<color=#6D3C1EFF>"+Config.instance.Dic["A07_BTN_071"]+"</color>";
					m_trnfToggle.Find("Toggle3/Label").GetComponent<Outline>().enabled = false;
					m_trnfToggle.Find("Toggle3/Label").GetComponent<Text>().text = "<color=#DBA771FF>"+Config.instance.Dic["A07_BTN_103"]+"</color>";
					#endregion
					if (m_trnfPartyDungeon == null) InstantiateMenu();
					else m_trnfPartyDungeon.gameObject.SetActive(true);

					// This line dereferences m_trnfPartyDungeon right after the build-or-show
					// step, so InstantiateMenu must set it. The list scrolls back to its start and
					// the first party dungeon is selected.
					m_trnfPartyDungeon.Find("Dungeon/Scrollbar").GetComponent<Scrollbar>().value = 0f;
					m_ParentPartyDungeon.GetChild(0).GetComponent<Toggle>().isOn = true;

					m_SkyDungeon = null;
					break;
				case 3:
					// Finds the smallest RequiredMainQuestId across SkyDungeonList, with 0 meaning
					// none found yet. Requirements 300, 120 and 500 give 120.
					int mainQuestId = 0;
					for (int i = 0; i < Config.instance.SkyDungeonList.Count; ++i) {
						if (mainQuestId == 0) mainQuestId = Config.instance.SkyDungeonList[i].RequiredMainQuestId;
						else if (mainQuestId > Config.instance.SkyDungeonList[i].RequiredMainQuestId) mainQuestId = Config.instance.SkyDungeonList[i].RequiredMainQuestId;
					}

					// This test uses <= where the party tab uses <, so a MainQuestId equal to the
					// minimum, such as 120 against 120, still blocks the tab. With an empty list
					// the minimum stays 0.
					if (Config.instance.SelectedPlayCharacter.MainQuestId <= mainQuestId) {
						m_GameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A07_TXT_128"], mainQuestId), 0, ToastPosition.Center);
						m_trnfToggle.Find("Toggle" + m_nMenu).GetComponent<Toggle>().isOn = true;
						return;
					}
					m_nMenu = num;
					#region Disable Parent Game Object
					if (m_trnfStoryDungeon != null) { m_trnfStoryDungeon.gameObject.SetActive(false); }
					if (m_trnfDailyDungeon != null) { m_trnfDailyDungeon.gameObject.SetActive(false); }
					if (m_trnfPartyDungeon != null) { m_trnfPartyDungeon.gameObject.SetActive(false); }
					#endregion
					#region Setting Outline
					m_trnfToggle.Find("Toggle0/Label").GetComponent<Outline>().enabled = false;
					m_trnfToggle.Find("Toggle0/Label").GetComponent<Text>().text = "<color=#DBA771FF>"+Config.instance.Dic["A07_BTN_001"]+"</color>";
					m_trnfToggle.Find("Toggle1/Label").GetComponent<Outline>().enabled = false;
					m_trnfToggle.Find("Toggle1/Label").GetComponent<Text>().text = "<color=#DBA771FF>"+Config.instance.Dic["A07_BTN_002"]+"</color>";
					m_trnfToggle.Find("Toggle2/Label").GetComponent<Outline>().enabled = false;
					m_trnfToggle.Find("Toggle2/Label").GetComponent<Text>().text = "<color=#DBA771FF>"+Config.instance.Dic["A07_BTN_071"]+"</color>";
					m_trnfToggle.Find("Toggle3/Label").GetComponent<Outline>().enabled = true;
					m_trnfToggle.Find("Toggle3/Label").GetComponent<Text>().text = "<color=#6D3C1EFF>"+Config.instance.Dic["A07_BTN_103"]+"</color>";
					#endregion
					if (m_trnfSkyDungeon == null) InstantiateMenu();
					else m_trnfSkyDungeon.gameObject.SetActive(true);

					// Like the party tab, this needs m_trnfSkyDungeon set after the build-or-show
					// step. It resets the scrollbar and selects the first sky dungeon.
					m_trnfSkyDungeon.Find("Dungeon/Scrollbar").GetComponent<Scrollbar>().value = 0f;
					m_ParentSkyDungeon.GetChild(0).GetComponent<Toggle>().isOn = true;

					// For Test, 대륙 몇 종류 밖에 구현 안해놔서 1번 고정
					m_SkyDungeon = Config.instance.SkyDungeonList.Find(a => a.ContinentId == 1);
					break;
			}
		}
	}

	public void OnValueChangedHardnessToggle(int HardIdx) {
		// The info event fires only when the index changes, so repeated callbacks for the same
		// difficulty do not reload the dungeon info.
		if(m_nDifficulty != HardIdx){
			m_nDifficulty = HardIdx;
			StoryDungeonInfoEvent.Invoke(m_nStoryDungeonId);
		}
	}

	public void DisplayMenuPage(int num){
		// Switching happens by turning the tab's toggle on, so the toggle's own value-changed
		// event drives the change. If that toggle is already on, nothing changes.
		m_trnfToggle.Find("Toggle" + num).GetComponent<Toggle>().isOn = true;
	}
}
