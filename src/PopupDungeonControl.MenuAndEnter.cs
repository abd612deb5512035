/*
 * Builds and tears down the dungeon popup's UI from prefabs loaded out of the "gui_popupdungeon"
 * bundle, and gates entry into story, experience, gold and party dungeons. The menu index m_nMenu
 * picks one of four display prefabs; InstantiateMenu creates that display first and then caches
 * its list parents and scroll snaps in fields that the grid builders and Destroy*Grid methods
 * reuse later. The party and sky displays share m_ParentPartyList and m_ParentMemberList, so those
 * fields point into whichever of the two was built last. Member cards and their action buttons
 * switch layout on whether m_SkyDungeon is null. The entry handlers compare a play count against
 * configured limits, write the chosen dungeon into Config.instance.SelectedPlayCharacter, and then
 * start the "LoadScene" coroutine on m_GameUI.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using DG.Tweening;
using RTLService;

public partial class PopupDungeonControl: MonoBehaviour
{
	/// <summary>
	/// Fills parentObj with one clickable item cell per story reward, replacing any earlier cells;
	/// the two overloads below repeat this body for experience and gold rewards.
	/// </summary>
	private void InstantiateRewardList(Transform parentObj, List<StoryDungeonAvailableReward> reward)
	{
		// Unity's Destroy is deferred to the end of the frame, so childCount stays fixed while
		// this loop runs and every old child is removed; they stay in the hierarchy until then,
		// next to the newly added cells.
		if (parentObj.childCount > 0)
		{
			for (int i = 0; i < parentObj.childCount; ++i)
			{
				Destroy(parentObj.GetChild(i).gameObject);
			}
		}

		for (int i = 0; i < reward.Count; ++i)
		{
			GameObject newGrid = GameObject.Instantiate(gmObjItemPref);
			RectTransform rtGrid = newGrid.GetComponent<RectTransform>();
			rtGrid.SetParent(parentObj);
			rtGrid.name = "Item" + reward[i].ItemId;
			rtGrid.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rtGrid.localScale = new Vector3(1f, 1f, 1f);
			rtGrid.localEulerAngles = new Vector3(0f, 0f, 0f);

			// Find runs its delegate at once, so capturing the loop variable i is harmless here.
			// Every reward ItemId has to exist in ItemList, because item is dereferenced straight
			// after.
			Item item = Config.instance.ItemList.Find(delegate (Item a) { return a.ItemId == reward[i].ItemId; });

			// Equipment ids carry their grade in the last digit: ItemId 10234 loads icon
			// "item_10230" and frame "grd_04". Other items use their full id for the icon and
			// Grade for the frame, e.g. Grade 3 gives "grd_03".
			if (item.ItemType == (int)ITEM_TYPE.EQUIPMENT)
			{
				rtGrid.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + (item.ItemId/10) * 10);
				rtGrid.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (item.ItemId % 10).ToString("00"));
			}
			else
			{
				rtGrid.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
				rtGrid.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
			}

			// item is declared inside the loop, so each cell's listener opens the info popup for
			// its own item.
			rtGrid.GetComponent<Button>().onClick.AddListener(delegate ()
			{
				OpenItemPopup();
				UpdateItemPopup(item);
			});
		}
	}

	/// <summary>
	/// Same cell building as the story overload, fed with experience dungeon rewards.
	/// </summary>
	private void InstantiateRewardList(Transform parentObj, List<ExpDungeonAvailableReward> reward)
	{
		if (parentObj.childCount > 0)
		{
			for (int i = 0; i < parentObj.childCount; ++i)
			{
				Destroy(parentObj.GetChild(i).gameObject);
			}
		}

		for (int i = 0; i < reward.Count; ++i)
		{
			GameObject newGrid = GameObject.Instantiate(gmObjItemPref);
			RectTransform rtGrid = newGrid.GetComponent<RectTransform>();
			rtGrid.SetParent(parentObj);
			rtGrid.name = "Item" + reward[i].ItemId;
			rtGrid.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rtGrid.localScale = new Vector3(1f, 1f, 1f);
			rtGrid.localEulerAngles = new Vector3(0f, 0f, 0f);

			// Same lookup precondition: the reward's ItemId must be in ItemList.
			Item item = Config.instance.ItemList.Find(delegate (Item a) { return a.ItemId == reward[i].ItemId; });

			if (item.ItemType == (int)ITEM_TYPE.EQUIPMENT)
			{
				rtGrid.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + (item.ItemId / 10) * 10);
				rtGrid.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (item.ItemId % 10).ToString("00"));
			}
			else
			{
				rtGrid.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
				rtGrid.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
			}

			rtGrid.GetComponent<Button>().onClick.AddListener(delegate ()
			{
				OpenItemPopup();
				UpdateItemPopup(item);
			});
		}
	}

	/// <summary>
	/// Same cell building as the story overload, fed with gold dungeon rewards.
	/// </summary>
	private void InstantiateRewardList(Transform parentObj, List<GoldDungeonAvailableReward> reward)
	{
		if (parentObj.childCount > 0)
		{
			for (int i = 0; i < parentObj.childCount; ++i)
			{
				Destroy(parentObj.GetChild(i).gameObject);
			}
		}

		for (int i = 0; i < reward.Count; ++i)
		{
			GameObject newGrid = GameObject.Instantiate(gmObjItemPref);
			RectTransform rtGrid = newGrid.GetComponent<RectTransform>();
			rtGrid.SetParent(parentObj);
			rtGrid.name = "Item" + reward[i].ItemId;
			rtGrid.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rtGrid.localScale = new Vector3(1f, 1f, 1f);
			rtGrid.localEulerAngles = new Vector3(0f, 0f, 0f);

			// Same lookup precondition: the reward's ItemId must be in ItemList.
			Item item = Config.instance.ItemList.Find(delegate (Item a) { return a.ItemId == reward[i].ItemId; });

			if (item.ItemType == (int)ITEM_TYPE.EQUIPMENT)
			{
				rtGrid.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + (item.ItemId / 10) * 10);
				rtGrid.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (item.ItemId % 10).ToString("00"));
			}
			else
			{
				rtGrid.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
				rtGrid.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
			}

			rtGrid.GetComponent<Button>().onClick.AddListener(delegate ()
			{
				OpenItemPopup();
				UpdateItemPopup(item);
			});
		}
	}

	/// <summary>
	/// Creates one popup overlay under m_trnfPopup and keeps its transform in the field for that
	/// type, so later code can find the overlay again through that field.
	/// </summary>
	private void InstantiatePopupDisplay(PopupType type)
	{
		RectTransform newDsiplay = null;

		// Only these five types assign newDsiplay, and the layout steps below need one of them to
		// have matched.
		switch (type)
		{
		case PopupType.STORY:
			m_trnfPopupStory = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "PopupStory")).transform;
			newDsiplay = m_trnfPopupStory.GetComponent<RectTransform>();
			newDsiplay.name = "PopupStory";
			break;
		case PopupType.DAILY:
			m_trnfPopupDaily = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "PopupDaily")).transform;
			newDsiplay = m_trnfPopupDaily.GetComponent<RectTransform>();
			newDsiplay.name = "PopupDaily";
			break;
		case PopupType.PARTY:
			m_trnfPopupParty = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "PopupParty")).transform;
			newDsiplay = m_trnfPopupParty.GetComponent<RectTransform>();
			newDsiplay.name = "PopupParty";
			break;
		case PopupType.EXIT:
			m_trnfPopupExit = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "PopupExit")).transform;
			newDsiplay = m_trnfPopupExit.GetComponent<RectTransform>();
			newDsiplay.name = "PopupExit";
			break;
		case PopupType.INFO:
			m_trnfPopupItemInfo = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "PopupInfo")).transform;
			newDsiplay = m_trnfPopupItemInfo.GetComponent<RectTransform>();
			newDsiplay.name = "PopupInfo";
			break;
		}

		newDsiplay.SetParent(m_trnfPopup);
		newDsiplay.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		// Zero offsets make the rect equal its anchor area, so a stretch-anchored prefab fills the
		// whole popup parent.
		newDsiplay.offsetMin = new Vector2(0, 0);
		newDsiplay.offsetMax = new Vector2(0, 0);
		newDsiplay.localScale = new Vector3(1f, 1f, 1f);
		newDsiplay.localEulerAngles = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Maps m_nMenu 0 to 3 onto prefabs "Display0" to "Display3", stores the result in the matching
	/// dungeon field and parents it under m_trnfBg.
	/// </summary>
	private void InstantiateMenuDisplay()
	{
		RectTransform newDsiplay = null;

		switch (m_nMenu)
		{
		case 0:
			m_trnfStoryDungeon = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "Display0")).transform;
			newDsiplay = m_trnfStoryDungeon.GetComponent<RectTransform>();
			break;
		case 1:
			m_trnfDailyDungeon = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "Display1")).transform;
			newDsiplay = m_trnfDailyDungeon.GetComponent<RectTransform>();
			break;
		case 2:
			m_trnfPartyDungeon = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "Display2")).transform;
			newDsiplay = m_trnfPartyDungeon.GetComponent<RectTransform>();
			break;
		case 3:
			m_trnfSkyDungeon = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "Display3")).transform;
			newDsiplay = m_trnfSkyDungeon.GetComponent<RectTransform>();
			break;
		}
		newDsiplay.SetParent(m_trnfBg);
		// Naming is done after the switch, so every display is named "Display" plus the menu
		// index, e.g. "Display2".
		newDsiplay.name = "Display" + m_nMenu;
		newDsiplay.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		newDsiplay.offsetMax = new Vector2(0, 0);
		newDsiplay.offsetMin = new Vector2(0, 0);
		newDsiplay.localScale = new Vector3(1f, 1f, 1f);
		newDsiplay.localEulerAngles = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// For each menu the display has to be created before the Find calls that follow, because they
	/// search inside the transform it just stored.
	/// </summary>
	private void InstantiateMenu()
	{
		switch (m_nMenu)
		{
		case 0:
			// Clears the selected continent before the continent grid is built, so no continent is
			// treated as chosen until the player picks one.
			m_nSelContId = -1;
			InstantiateMenuDisplay();
			InitString_StoryDungeon();
			m_ParentStoryContinent = m_trnfStoryDungeon.Find("Continent/Scroll View/List");
			m_ParentStoryDungeon = m_trnfStoryDungeon.Find("Dungeon/Scroll View/List");
			m_scrollSnapCont = m_trnfStoryDungeon.Find("Continent/Scroll View").GetComponent<ScrollSnap>();
			m_scrollSnapDun = m_trnfStoryDungeon.Find("Dungeon/Scroll View").GetComponent<ScrollSnap>();
			// The handler is added each time the story display is built; because the display is a
			// new instance, it goes onto that instance's ScrollSnap.
			m_scrollSnapDun.onPageChange += DungeonPageChange;
			InstantiateContinentGrid();
			break;
		case 1:
			InstantiateMenuDisplay();
			m_ParentDailyDungeon = m_trnfDailyDungeon.Find("Dungeon/Scroll View/List");
			InstantiateDailyDungeonGrid();
			break;
		case 2:
			InstantiateMenuDisplay();
			InitString_PartyDungeon();
			m_ParentPartyDungeon = m_trnfPartyDungeon.Find("Dungeon/Scroll View/List");
			// The party and sky branches write the same two list fields, so member cards always go
			// into the display of the menu opened last.
			m_ParentPartyList = m_trnfPartyDungeon.Find("Party/ImageBg/Scroll View0/List");
			m_ParentMemberList = m_trnfPartyDungeon.Find("Party/ImageBg/Scroll View1/List");
			CreatePartyDungeonCard();
			break;
		case 3:
			InstantiateMenuDisplay();
			InitString_SkyDungeon();
			m_ParentSkyDungeon = m_trnfSkyDungeon.Find("Dungeon/Scroll View/List");
			m_ParentPartyList = m_trnfSkyDungeon.Find("Party/ImageBg/Scroll View0/List");
			m_ParentMemberList = m_trnfSkyDungeon.Find("Party/ImageBg/Scroll View1/List");
			CreateSkyDungeonCard();
			break;
		}
	}

	/// <summary>
	/// Adds one member card to m_ParentMemberList. A null m_SkyDungeon selects the party layout
	/// "Card0"; otherwise the sky layout "Card1" is used, which has an extra fp line.
	/// </summary>
	private void instantiateUserCard(ClientCommon.PacketData.PDAccountHero member, bool isLeader = false)
	{
		RectTransform trnfUserCard;

		if (m_SkyDungeon == null)
			trnfUserCard = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "Card0")).GetComponent<RectTransform>();
		else
			trnfUserCard = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "Card1")).GetComponent<RectTransform>();
		
		trnfUserCard.SetParent(m_ParentMemberList);
		trnfUserCard.name = member.accountHeroId.ToString();
		trnfUserCard.anchoredPosition3D = new Vector3(0, 0, 0);
		trnfUserCard.localScale = new Vector3(1, 1, 1);
		trnfUserCard.localEulerAngles = new Vector3(0, 0, 0);

		

		// Face sprite name from the parent hero id and face id padded to two digits: parent hero 3
		// with face 12 gives "img_face_03_12".
		trnfUserCard.Find("PopupBackground/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupdungeon", 
			"img_face_" + Config.instance.GetParentHeroId(member.heroId).ToString("00") + "_" + member.faceId.ToString("00"));
		// RTL.Convert reorders the name for right-to-left display while keeping digits as they
		// are.
		trnfUserCard.Find("PopupBackground/FaceFrame/Text").GetComponent<Text>().text = RTL.Convert(member.name, RTL.NumberFormat.Keep);
		trnfUserCard.Find("PopupBackground/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A07_TXT_088"], member.battlePower);

		if (m_SkyDungeon != null)
		{
			trnfUserCard.Find("PopupBackground/Text1").GetComponent<Text>().text
				= Config.instance.Dic["A07_TXT_158"] + " " + string.Format(Config.instance.Dic["A07_TXT_153"], member.fp);
		}

		// Sharing the list's ToggleGroup lets only one card be on at a time, so turning one on
		// turns the previous one off.
		trnfUserCard.GetComponent<Toggle>().group = m_ParentMemberList.GetComponent<ToggleGroup>();
		trnfUserCard.GetComponent<Toggle>().onValueChanged.AddListener((bool value) =>
		{
			// The player's own card never opens the action popup; a click on it changes the toggle
			// but nothing else.
			if (member.accountHeroId != Config.instance.SelectedPlayCharacter.CharacterAccountId)
			{
				if (m_SkyDungeon == null)
				{
					m_nSelAccountHeroId = member.accountHeroId;
					RectTransform popupTrans = m_trnfPartyDungeon.Find("Party/Popup").GetComponent<RectTransform>();
					// The shared action popup keeps its y and z and moves to 240 units right of
					// the clicked card's x. It shows while the toggle is on and hides when it goes
					// off. m_nSelAccountHeroId records the member that the popup buttons act on.
					popupTrans.anchoredPosition3D = new Vector3(trnfUserCard.anchoredPosition3D.x + 240, popupTrans.anchoredPosition3D.y, popupTrans.anchoredPosition3D.z);
					m_trnfPartyDungeon.Find("Party/Popup").gameObject.SetActive(value);
				}
				else
				{
					m_nSelAccountHeroId = member.accountHeroId;
					RectTransform popupTrans = m_trnfSkyDungeon.Find("Party/Popup").GetComponent<RectTransform>();
					popupTrans.anchoredPosition3D = new Vector3(trnfUserCard.anchoredPosition3D.x + 240, popupTrans.anchoredPosition3D.y, popupTrans.anchoredPosition3D.z);
					m_trnfSkyDungeon.Find("Party/Popup").gameObject.SetActive(value);
				}
			}
		});

		// Leaders get only the leader badge; other members get the ready badge, shown only when
		// partyDungeonReady is set.
		if (isLeader)
		{
			trnfUserCard.Find("Leader").gameObject.SetActive(true);
			trnfUserCard.Find("Leader/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_089"];
		}
		else
		{
			trnfUserCard.Find("Leader").gameObject.SetActive(false);
			trnfUserCard.Find("Ready").gameObject.SetActive(member.partyDungeonReady);
			trnfUserCard.Find("Ready/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_090"];
		}
	}

	/// <summary>
	/// Adds one action button to the member popup of the party or sky display, picked the same way
	/// as the card layout. Its click passes type to OnClickMemberCard.
	/// </summary>
	private void InstantiateButton(BUTTONTYPE type)
	{
		GameObject newButton = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "Button0"));
		RectTransform buttonTrans = newButton.GetComponent<RectTransform>();

		if (m_SkyDungeon == null)
		{
			buttonTrans.SetParent(m_trnfPartyDungeon.Find("Party/Popup/Buttons"));
		}
		else
		{
			buttonTrans.SetParent(m_trnfSkyDungeon.Find("Party/Popup/Buttons"));
		}

		buttonTrans.anchoredPosition3D = new Vector3(0, 0, 0);
		buttonTrans.localScale = new Vector3(1, 1, 1);
		buttonTrans.localEulerAngles = new Vector3(0, 0, 0);

		buttonTrans.GetComponent<Button>().onClick.AddListener(delegate ()
		{
			OnClickMemberCard(type);
		});

		// Sets the object name and label for the three known types; any other type leaves the
		// prefab's default name and text.
		switch (type)
		{
		case BUTTONTYPE.INQUIRY:
			buttonTrans.name = "INQUIRY";
			buttonTrans.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_099"];
			break;
		case BUTTONTYPE.BANISH:
			buttonTrans.name = "BANISH";
			buttonTrans.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_100"];
			break;
		case BUTTONTYPE.APPOINT_MASTER:
			buttonTrans.name = "APPOINT_MASTER";
			buttonTrans.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_101"];
			break;
		}
	}

	/// <summary>
	/// Adds one party row per entry in CursedDock.CursedDockDungeonParty, in list order.
	/// </summary>
	private void InstantiateParty()
	{
		for(int i=0; i< Config.instance.CursedDock.CursedDockDungeonParty.Count; ++i)
		{
			CreatePartyList(Config.instance.CursedDock.CursedDockDungeonParty[i]);
		}
	}

	/// <summary>
	/// Clears both the continent scroll list and its page indicators under "Continent/Pages";
	/// destruction is deferred, so the count read on each loop pass does not shrink.
	/// </summary>
	private void DestroyContinentGrid()
	{
		if (m_ParentStoryContinent.childCount > 0)
		{
			for (int i = 0; i < m_ParentStoryContinent.childCount; ++i)
			{
				Destroy(m_ParentStoryContinent.GetChild(i).gameObject);
			}
		}
		if (m_trnfStoryDungeon.Find("Continent/Pages").childCount > 0)
		{
			for (int i = 0; i < m_trnfStoryDungeon.Find("Continent/Pages").childCount; ++i)
			{
				Destroy(m_trnfStoryDungeon.Find("Continent/Pages").GetChild(i).gameObject);
			}
		}
	}

	/// <summary>
	/// Clears the story dungeon list and its page indicators under "Dungeon/Pages"; the inner count
	/// check is always true inside the loop.
	/// </summary>
	private void DestroyStoryDungeonGrid()
	{
		if (m_ParentStoryDungeon.childCount > 0)
		{
			for (int i = 0; i < m_ParentStoryDungeon.childCount; ++i)
			{
				Destroy(m_ParentStoryDungeon.GetChild(i).gameObject);
			}
		}
		for (int i = 0; i < m_trnfStoryDungeon.Find("Dungeon/Pages").childCount; ++i)
		{
			if (m_trnfStoryDungeon.Find("Dungeon/Pages").childCount > 0)
			{
				Destroy(m_trnfStoryDungeon.Find("Dungeon/Pages").GetChild(i).gameObject);
			}
		}
	}

	/// <summary>
	/// Removes all daily dungeon cells; the list parent itself stays for the next rebuild.
	/// </summary>
	private void DestroyDailyDungeonGrid()
	{
		if(m_ParentDailyDungeon.childCount > 0)
		{
			for(int i=0; i< m_ParentDailyDungeon.childCount; ++i)
			{
				Destroy(m_ParentDailyDungeon.GetChild(i).gameObject);
			}
		}
	}

	/// <summary>
	/// Removes all party dungeon cells; the list parent itself stays for the next rebuild.
	/// </summary>
	private void DestroyPartyDungeonGrid()
	{
		if(m_ParentPartyDungeon.childCount > 0)
		{
			for(int i=0; i< m_ParentPartyDungeon.childCount; ++i)
			{
				Destroy(m_ParentPartyDungeon.GetChild(i).gameObject);
			}
		}
	}

	/// <summary>
	/// Removes all sky dungeon cells; the list parent itself stays for the next rebuild.
	/// </summary>
	private void DestroySkyDungeonGrid()
	{
		if (m_ParentSkyDungeon.childCount > 0)
		{
			for (int i = 0; i < m_ParentSkyDungeon.childCount; ++i)
			{
				Destroy(m_ParentSkyDungeon.GetChild(i).gameObject);
			}
		}
	}
	
	/// <summary>
	/// Resolves the selected dungeon from m_nSelContId and m_nStoryDungeonId. Both lookups must
	/// succeed, because their results are dereferenced without checks.
	/// </summary>
	private void OnClickEnterStoryDungeon(int playcount)
	{
		StoryDungeon storyDungeon = Config.instance.ContinentList.Find(delegate (Continent a) { return a.ContinentId == m_nSelContId; }).StoryDungeonList
			.Find(delegate (StoryDungeon a) { return a.StoryDungeonId == m_nStoryDungeonId; });
		
		// Free entries come first. With StoryDungeonEnterCount 5, play counts 0 to 4 enter
		// directly; 5 to 7 go to the ticket branch, where playcount 5 looks up Turn 3. From 8 on
		// the limit toast is shown.
		if(playcount < Config.instance.GameConfig.StoryDungeonEnterCount)
		{
			Town town = FindObjectOfType<Town>();
			// The selection is written to SelectedPlayCharacter before the scene load starts, so
			// the loaded scene can read which dungeon and difficulty to set up.
			Config.instance.SelectedPlayCharacter.ContinentId = m_nSelContId;
			Config.instance.SelectedPlayCharacter.StoryDungeonId = storyDungeon.StoryDungeonId;
			Config.instance.SelectedPlayCharacter.StoryDungeonDifficultyLevel = m_nDifficulty;
			// StartCoroutine with a string needs a coroutine method named "LoadScene" on
			// m_GameUI's component.
			m_GameUI.StartCoroutine("LoadScene", storyDungeon.SceneName);
		}
		//추가 입장권을 이용한 입장
		else if (playcount - 3 < Config.instance.GameConfig.StoryDungeonEnterCount)
		{
			// The ticket row is matched by difficulty and by Turn equal to playcount minus 2, and
			// a matching row is required, since its ItemId is read directly.
			StoryDungeonAdditionalEnter additionalEnter = Config.instance.StoryDungeonAdditionalEnterList
				.Find(delegate (StoryDungeonAdditionalEnter match) { return match.Difficulty == m_nDifficulty && match.Turn == playcount - 2; });
			int itemCount = Config.instance.SelectedPlayCharacter.GetItemCount(additionalEnter.ItemId);
			// Only checks that at least one ticket item is held before loading; with none, the
			// missing-ticket toast is shown.
			if (itemCount>0)
			{
				Town town = FindObjectOfType<Town>();
				Config.instance.SelectedPlayCharacter.ContinentId = m_nSelContId;
				Config.instance.SelectedPlayCharacter.StoryDungeonId = storyDungeon.StoryDungeonId;
				Config.instance.SelectedPlayCharacter.StoryDungeonDifficultyLevel = m_nDifficulty;
				m_GameUI.StartCoroutine("LoadScene", storyDungeon.SceneName);
			}
			else
			{
				m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_139"], 0, ToastPosition.Center);
			}
		}
		else
		{
			m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_017"], 0, ToastPosition.Center);
		}
	}

	/// <summary>
	/// The daily limit comes from the first ExpDungeonList entry, and entry always loads the fixed
	/// scene "a01_pvp_01".
	/// </summary>
	private void OnClickEnterExpDungeon(int playcount)
	{
		if (playcount < Config.instance.ExpDungeonList[0].EnterCount)
		{
			m_GameUI.StartCoroutine("LoadScene", "a01_pvp_01");
		}
		else
		{
			m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_017"], 0, ToastPosition.Center);
		}
	}

	/// <summary>
	/// The daily limit comes from the first GoldDungeonList entry, and entry always loads the fixed
	/// scene "GoldDungeon".
	/// </summary>
	private void OnClickEnterGoldDungeon(int playcount)
	{
		if (playcount < Config.instance.GoldDungeonList[0].EnterCount)
		{
			m_GameUI.StartCoroutine("LoadScene", "GoldDungeon");
		}
		else
		{
			m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_017"], 0, ToastPosition.Center);
		}
	}

	/// <summary>
	/// Sets the two party buttons to one of three states. A Button counts as off when its component
	/// is disabled and its "Image" overlay is shown.
	/// </summary>
	private void SetPartyButtonActivation(int enterCount, int partyCount, int playCount, int requiredMainQuestId)
	{
		// A main quest below requiredMainQuestId or a play count at the limit locks both buttons,
		// whatever partyCount is.
		if (Config.instance.SelectedPlayCharacter.MainQuestId < requiredMainQuestId 
			|| playCount >= enterCount)
		{
			m_trnfPartyDungeon.Find("Party/Buttons/Button0/Image").gameObject.SetActive(true);
			m_trnfPartyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().enabled = false;
			m_trnfPartyDungeon.Find("Party/Buttons/Button1/Image").gameObject.SetActive(true);
			m_trnfPartyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().enabled = false;
		}
		else if (partyCount == 0)
		{
			m_trnfPartyDungeon.Find("Party/Buttons/Button0/Image").gameObject.SetActive(true);
			m_trnfPartyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().enabled = false;
			m_trnfPartyDungeon.Find("Party/Buttons/Button1/Image").gameObject.SetActive(false);
			m_trnfPartyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().enabled = true;
		}
		else
		{
			m_trnfPartyDungeon.Find("Party/Buttons/Button0/Image").gameObject.SetActive(false);
			m_trnfPartyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().enabled = true;
			m_trnfPartyDungeon.Find("Party/Buttons/Button1/Image").gameObject.SetActive(false);
			m_trnfPartyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().enabled = true;
		}
	}
}
