// The UI prefabs' authored children: prefabs are not written, so where the code walks a prefab's fixed children (rows,
// pages and their dots, sockets, gem rows) or relies on its tabs switching each other off, the start registers them
// (EngineHost.RegisterAsset): as many children as the prefab would hold, under the names the code finds, a
// ToggleGroup over each set of tabs that forms one, and the calls the prefab's inspector sets on its buttons and
// toggles where nothing in the code wires them (EngineHost.Wire).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Prefabs
{
	public static void Register()
	{
		Rewards();
		Friends();
		Party();
		Guild();
		Refinery();
		Pets();
		QuestReward();
		Talk();
		CharacterPopup();
		CharacterTabs();
		Map();
		Warehouse();
		NewServerEvent();
		Hud();
	}

	// The rewards popup ("gui_reward:PanelPopupReward"): its tabs Toggle0-8, one a display (the menu switches displays
	// 0-8), are one group, each wired to the popup's OnValueChangedLeftMenu with itself. Its displays are not in it: a tab
	// makes its display from "gui_reward:Display<n>" (OnCreateDisplay), and the daily activity's reward rows are the
	// code's own copies, one a DailyActiveRewardList entry (OnCreateDisplay2ActivitiesReward).
	static void Rewards()
	{
		EngineHost.RegisterAsset<GameObject>("gui_reward:PanelPopupReward", go =>
			Tabs(go, "PopupBackground/Toggles", 9, "Toggle", go.GetComponent<PopupRewardControl>(), "OnValueChangedLeftMenu"));
	}


	// The friends popup: its card pages and their dots.
	static void Friends()
	{
		EngineHost.RegisterAsset<GameObject>("gui_friend:PanelPopupFriend", go =>
		{
			// InitTransform takes the scroll content's children as the card pages, five cards a page (card i on page i / 5):
			// ten pages hold the 50 friends, enemies or blocked players that the data's game config allows of each.
			Rows(go, "PopupBackground/Display/ScrollView/Viewport/Content", "Page", 10);
			// CheckPageCount shows page i's dot as CircleGroup's child i; a page change turns on "CircleGroup/Toggle<page>" alone.
			Tabs(go, "PopupBackground/Display/CircleGroup", 10);
			// The tabs friends, enemies, blocked (InitToggle): turning one on turns the shown one off.
			Tabs(go, "PopupBackground/Toggles", 3);
		});
	}


	// The party popup: its tabs.
	static void Party()
	{
		// InitToggle wires each child of Toggles by its index (my party, nearby parties, nearby users); ActivateDisplayToggle(0)
		// after a join, a banish or a settings change turns tab 0 on, which must turn the shown tab off.
		EngineHost.RegisterAsset<GameObject>("gui_party:PanelPopupParty", go => Tabs(go, "PopupBackground/Toggles", 3));
	}


	// The guild pages that PopupGuildControl.CreateGuild makes ("gui_guild:" + "GuildManagement" with a guild, else
	// "NonGuildManagement"): their tabs, Toggle0-3 and Toggle0-2 (k_nDisplayCount), one group each; InitToggle wires them.
	static void Guild()
	{
		EngineHost.RegisterAsset<GameObject>("gui_guild:GuildManagement", go => Tabs(go, "Toggles", 4));
		EngineHost.RegisterAsset<GameObject>("gui_guild:NonGuildManagement", go => Tabs(go, "Toggles", 3));
	}


	// The ultimate enchant and making popups: their tabs, gem sockets and gem rows.
	static void Refinery()
	{
		// The ultimate refinery's enchant workshop (PopupUltimateRefineryControl.CreateReinforcementRefinery).
		EngineHost.RegisterAsset<GameObject>("gui_refinery:UltimateReinforcementRefinery", go =>
		{
			// Its tabs: awaken, enchant, gem (Toggle0-2, ENCHANT .. ENCHANT_RUNE).
			Tabs(go, "Toggles", 3);
			// The enchant tab's gold and diamond choice (InitUltimateEnchant wires them); its reset turns both off.
			Tabs(go, "LeftDisplay/Display1/Bottom", new[] { "ImageBotLeftBg", "ImageBotRightBg" }).allowSwitchOff = true;
			// Each tab's list tabs, equipped and bag (Toggle0-1, CheckContain's 0 and 1); ActivateInventory turns both
			// off before it turns one on, so the group lets them all be off.
			for (int i = 0; i < 3; i++)
				Tabs(go, "RightDisplay/Toggles" + i, 2).allowSwitchOff = true;
			// The gem tab's five sockets and five gem choices (InitDisplay's GemSocket0-4 and Toggle0-4); it turns the
			// choices off as the tab opens.
			Rows(go, "LeftDisplay/Display2/SlotTopCenter/GemSockets", "GemSocket", 5);
			Tabs(go, "LeftDisplay/Display2/ImageMidBg/Gems/Toggles", 5).allowSwitchOff = true;
		});

		// The ultimate refinery's gem workshop (CreateMakingRefinery), loaded once the game data is there.
		EngineHost.RegisterAsset<GameObject>("gui_refinery:UltimateMakingRefinery", go =>
		{
			// Its tabs: extract, create (InitToggle's Toggle0-1).
			Tabs(go, "Toggles", 2);
			// The create tab's making list: a row for each gem that the data's create recipes make, as InitGemCreating
			// indexes the rows straight into that list; one of them chosen at a time, all off as the tab opens.
			int nGems = Config.instance.UltimateGemCreateRecipeList.Select(a => a.ItemId).Distinct().Count();
			Rows(go, "RightDisplay/MakingList/Slots", "Slot", nGems);
			Tabs(go, "RightDisplay/MakingList/Slots", Enumerable.Range(0, nGems).Select(i => "Slot" + i + "/Tab").ToArray()).allowSwitchOff = true;
		});
	}


	// The pet popup: its tabs (pet / bead) and the bead sockets.
	static void Pets()
	{
		// The two tabs, pet (Toggle0/Display0) and bead (Toggle1/Display1): PopupPetControl's k_nDisplayCount.
		EngineHost.RegisterAsset<GameObject>("gui_pet:PanelPopupPet", go => Tabs(go, "PopupBackground/Toggles", 2));
		// The pet bag's pages of twenty slots (CreatePetInventory puts slot i on page i / 20), enough for the game
		// config's bag.
		EngineHost.RegisterAsset<GameObject>("gui_pet:Display0", go =>
			Rows(go, "PetInventory/Inventory/Viewport/Content", "Page", (Config.instance.GameConfig.PetInventorySlotCount + 19) / 20));
		// The bead sockets (UpdateBeadDisplay: child i is socket i + 1), as many as the game config's sockets.
		EngineHost.RegisterAsset<GameObject>("gui_pet:Display1", go =>
			Rows(go, "LeftDisplay/BeadEquip", "Socket", Config.instance.GameConfig.BeadSocketCount));
	}


	// The quest reward popup ("popup:PanelPopupQuestReward"): its reward button, which GameUI.OpenQuestRewardPopup
	// gives only the button sound and InitDisplay enables by level, hands the quest in (OnGetQuestReward).
	static void QuestReward()
	{
		EngineHost.RegisterAsset<GameObject>("popup:PanelPopupQuestReward", go =>
			EngineHost.Wire(go.transform.Find("PopupBackground/ButtonGetReward").GetComponent<Button>().onClick, go.GetComponent<PopupQuestRewardControl>(), "OnGetQuestReward", null));
	}


	// The talk popups ("popup:PanelPopupNpcTalk", the story's, and "popup:PanelPopupDungeonTalk", a dungeon's): their Next
	// button (PopupBackground/ButtonNext), which GameUI.OpenNpcTalkPopup and OpenDungeonTalkPopup give only the button sound,
	// shows the next line (OnNextScript), the last one closing the talk.
	static void Talk()
	{
		EngineHost.RegisterAsset<GameObject>("popup:PanelPopupNpcTalk", go =>
			EngineHost.Wire(go.transform.Find("PopupBackground/ButtonNext").GetComponent<Button>().onClick, go.GetComponent<PopupNpcTalkControl>(), "OnNextScript", null));
		EngineHost.RegisterAsset<GameObject>("popup:PanelPopupDungeonTalk", go =>
			EngineHost.Wire(go.transform.Find("PopupBackground/ButtonNext").GetComponent<Button>().onClick, go.GetComponent<PopupDungeonTalkControl>(), "OnNextScript", null));
	}


	// The character sub-popup ("gui_popupcharacter:PanelPopupCharacterPopup"), which the code labels and wires none of:
	// the stat reset panel's reset button (ImageInit/ButtonInit, OnInitiateStat), the suggested-stats panel's apply button
	// (ImageRcmdStat/ButtonApply, OnChangeState), and the bag's item info: its stepper's minus button (StepperMinus with the
	// stepper's Text), the item's use and sell buttons (OnUseHeroItem, OnSellHeroItem), the gear's put-on, take-off and
	// disassemble buttons (ButtonWear, ButtonOff, ButtonDisasmb: OnPutOnGear, OnTakeOffGear, OnDisassembleGear), and its
	// enchant button (ImageEquipmentInfo/Buttons/ButtonEnch, A03_BTN_037) and attribute option's button (TextOptionAttr/Button),
	// which the code labels and shows by the gear: OnGoRefinery with the reinforce page's enchant tab (11, GameUI.OnGoRefinery's
	// enchant of the bound weapon) and its attribute tab (12, what the refinery's own gear infos give the same button).
	static void CharacterPopup()
	{
		EngineHost.RegisterAsset<GameObject>("gui_popupcharacter:PanelPopupCharacterPopup", go =>
		{
			PopupCharacterPopupControl popup = go.GetComponent<PopupCharacterPopupControl>();
			EngineHost.Wire(go.transform.Find("ImageInit/ButtonInit").GetComponent<Button>().onClick, popup, "OnInitiateStat", null);
			EngineHost.Wire(go.transform.Find("ImageRcmdStat/ButtonApply").GetComponent<Button>().onClick, popup, "OnChangeState", null);
			Transform info = go.transform.Find("EquipmentInfo");
			EngineHost.Wire(info.Find("ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<Button>().onClick, popup, "StepperMinus", info.Find("ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>());
			EngineHost.Wire(info.Find("ImageItemInfo/Buttons/ButtonUse").GetComponent<Button>().onClick, popup, "OnUseHeroItem", null);
			EngineHost.Wire(info.Find("ImageItemInfo/Buttons/ButtonSell").GetComponent<Button>().onClick, popup, "OnSellHeroItem", null);
			EngineHost.Wire(info.Find("ImageEquipmentInfo/Buttons/ButtonWear").GetComponent<Button>().onClick, popup, "OnPutOnGear", null);
			EngineHost.Wire(info.Find("ImageEquipmentInfo/Buttons/ButtonOff").GetComponent<Button>().onClick, popup, "OnTakeOffGear", null);
			EngineHost.Wire(info.Find("ImageEquipmentInfo/Buttons/ButtonDisasmb").GetComponent<Button>().onClick, popup, "OnDisassembleGear", null);
			EngineHost.Wire(info.Find("ImageEquipmentInfo/Buttons/ButtonEnch").GetComponent<Button>().onClick, popup, "OnGoRefinery", 11);
			EngineHost.Wire(info.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionAttr/Button").GetComponent<Button>().onClick, popup, "OnGoRefinery", 12);
		});
	}


	// The character popup ("gui_popupcharacter:PanelPopupCharacter", a path that also starts its sub-popup's): its tabs
	// Toggle0-7 (InitString labels them, DisplayCharacterContents fills displays 0-7) are one group, each wired to
	// OnValueChangedLeftLeftMenu with itself.
	static void CharacterTabs()
	{
		EngineHost.RegisterAsset<GameObject>("gui_popupcharacter:PanelPopupCharacter", go =>
		{
			if (go.name == "PanelPopupCharacter")
				Tabs(go, "PopupBackground/Toggles", 8, "Toggle", go.GetComponent<PopupCharacterControl>(), "OnValueChangedLeftLeftMenu");
		});
	}


	// The map popup ("gui_map:PanelPopupMap"): its tabs Toggle0-1 (whole map, local map), one group, each wired to
	// OnValueChangedTab with itself (turning Toggle1 on builds the local map, DisplayContinentInfo); the local map's list
	// tabs ToggleMap0-2 (NPC, monster, portal), one group (DisplayLocalInfo switches its allowSwitchOff), each wired to
	// OnValueChangedToggleMap with itself.
	static void Map()
	{
		EngineHost.RegisterAsset<GameObject>("gui_map:PanelPopupMap", go =>
		{
			PopupMapControl popup = go.GetComponent<PopupMapControl>();
			Tabs(go, "PopupBackground/Toggles", 2, "Toggle", popup, "OnValueChangedTab");
			Tabs(go, "PopupBackground/Display1/ImageToggles/Toggles", 3, "ToggleMap", popup, "OnValueChangedToggleMap");
		});
	}


	// The warehouse ("gui_warehouse:PanelPopupWarehouse"): its gold button (Warehouse/ButtonGoldManagement,
	// DisplayGoldManagement), which InitString labels and nothing wires.
	static void Warehouse()
	{
		EngineHost.RegisterAsset<GameObject>("gui_warehouse:PanelPopupWarehouse", go =>
			EngineHost.Wire(go.transform.Find("PopupBackground/Warehouse/ButtonGoldManagement").GetComponent<Button>().onClick, go.GetComponent<PopupWarehouseControl>(), "DisplayGoldManagement", null));
	}


	// The new-server event popup ("gui_newserver:PanelPopupNewServerEvent"): its reward slots under Display2/RewardPanel,
	// which the code walks by index (child i is day i + 1; the ribbons label them in cycles of seven, InitString's i % 7):
	// seven, one a day of the event's week.
	static void NewServerEvent()
	{
		EngineHost.RegisterAsset<GameObject>("gui_newserver:PanelPopupNewServerEvent", go => Rows(go, "PopupBackground/Display2/RewardPanel", "Slot", 7));
	}


	// The hero's overhead HUD ("gui_game:HUD"): its auto-battle button (AutoBattle/HUDButton) calls HUDControl's
	// OpenGameSettingPopup, which the code names and hides on other heroes (GameUI.CreateHUD) and wires nowhere.
	static void Hud()
	{
		EngineHost.RegisterAsset<GameObject>("gui_game:HUD", go =>
			EngineHost.Wire(go.transform.Find("AutoBattle/HUDButton").GetComponent<Button>().onClick, go.GetComponent<HUDControl>(), "OpenGameSettingPopup", null));
	}


	// nCount children, named sName + index, under sPath of the prefab (made if missing).
	static void Rows(GameObject prefab, string sPath, string sName, int nCount)
	{
		Transform parent = prefab.transform.Find(sPath);
		for (int i = 0; i < nCount; i++)
			new GameObject(sName + i).transform.SetParent(parent, false);
	}

	// The tabs sName + 0 .. sName + (nCount-1).
	static ToggleGroup Tabs(GameObject prefab, string sPath, int nCount, string sName = "Toggle", MonoBehaviour script = null, string sMethod = null)
	{
		return Tabs(prefab, sPath, Enumerable.Range(0, nCount).Select(i => sName + i).ToArray(), script, sMethod);
	}

	// One ToggleGroup (returned) over the tabs asNames under sPath of the prefab; with a script, the inspector's call of
	// its sMethod with the tab itself on each tab.
	static ToggleGroup Tabs(GameObject prefab, string sPath, string[] asNames, MonoBehaviour script = null, string sMethod = null)
	{
		Transform toggles = prefab.transform.Find(sPath);
		ToggleGroup group = toggles.gameObject.AddComponent<ToggleGroup>();
		foreach (string sName in asNames)
		{
			Toggle toggle = toggles.Find(sName).GetComponent<Toggle>();
			toggle.group = group;
			if (script != null)
				EngineHost.Wire(toggle.onValueChanged, script, sMethod, toggle);
		}
		return group;
	}
}
