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
		Quests();
		Honor();
		NewServerEvent();
		Hud();
		NpcHud();
		DungeonBuff();
		Constellation();
		CharacterBag();
		Deal();
		MenuTabs();
		Chat();
		Shops();
		RefineryPages();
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
		// The apply popup (Display3): a dot a page of four applications (SetPartyApplicationList walks them by index), as many
		// pages as the game config's received applications fill; a page change turns on "Toggle<page>" alone.
		EngineHost.RegisterAsset<GameObject>("gui_party:Display3", go => Tabs(go, "ImageBg/Pages", (Config.instance.GameConfig.PartyRequestReceiveMaxCount + 3) / 4));
		// The nearby parties (Display1) and nearby users (Display2): a dot a page of five cards, as many pages as the game
		// config's nearby parties and users fill (SetPartyInstanceList, SetSurroundingUserList).
		EngineHost.RegisterAsset<GameObject>("gui_party:Display1", go => Tabs(go, "ImageBg/Pages", (Config.instance.GameConfig.SurroundingPartyMaxCount + 4) / 5));
		EngineHost.RegisterAsset<GameObject>("gui_party:Display2", go => Tabs(go, "ImageBg/Pages", (Config.instance.GameConfig.SurroundingUserMaxCount + 4) / 5));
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

		// The gem workshop's extract display: its bag's page dots, one a page of the five that m_arrInventoryPage holds; a
		// page change turns on "Pages/Toggle<page>" alone.
		EngineHost.RegisterAsset<GameObject>("gui_refinery:UltimateMakingDisplay0", go => Tabs(go, "Pages", 5));
	}


	// The pet popup: its tabs (pet / bead) and the bead sockets.
	static void Pets()
	{
		// The two tabs, pet (Toggle0/Display0) and bead (Toggle1/Display1): PopupPetControl's k_nDisplayCount.
		EngineHost.RegisterAsset<GameObject>("gui_pet:PanelPopupPet", go => Tabs(go, "PopupBackground/Toggles", 2));
		// The pet bag's pages of twenty slots (CreatePetInventory puts slot i on page i / 20), enough for the game
		// config's bag, and their dots (a page change turns on "Toggles/Toggle<page>" alone).
		EngineHost.RegisterAsset<GameObject>("gui_pet:Display0", go =>
		{
			int nPages = (Config.instance.GameConfig.PetInventorySlotCount + 19) / 20;
			Rows(go, "PetInventory/Inventory/Viewport/Content", "Page", nPages);
			Tabs(go, "PetInventory/Inventory/Toggles", nPages);
		});
		// The bead sockets (UpdateBeadDisplay: child i is socket i + 1), as many as the game config's sockets, and the bead
		// bag's page dots, a page of k_nBeadInvenPageSlotCount (20) of the game config's bead slots.
		EngineHost.RegisterAsset<GameObject>("gui_pet:Display1", go =>
		{
			Rows(go, "LeftDisplay/BeadEquip", "Socket", Config.instance.GameConfig.BeadSocketCount);
			Tabs(go, "BeadInventory/Inventory/Toggles", (Config.instance.GameConfig.BeadInventorySlotCount + 19) / 20);
		});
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
	// (ImageRcmdStat/ButtonApply, OnChangeState), and the bag's item info: its stepper's minus and plus buttons (StepperMinus,
	// StepperPlus with the stepper's Text), the item's use, sell and split buttons (OnUseHeroItem, OnSellHeroItem,
	// OnSplitHeroItem: ButtonDiv, shown for a stack of two or more), the gear's put-on, take-off and
	// disassemble buttons (ButtonWear, ButtonOff, ButtonDisasmb: OnPutOnGear, OnTakeOffGear, OnDisassembleGear), and its
	// enchant button (ImageEquipmentInfo/Buttons/ButtonEnch, A03_BTN_037) and attribute option's button (TextOptionAttr/Button),
	// which the code labels and shows by the gear: OnGoRefinery with the reinforce page's enchant tab (11, GameUI.OnGoRefinery's
	// enchant of the bound weapon) and its attribute tab (12, what the refinery's own gear infos give the same button);
	// the slot extension's extend and cancel buttons (ImageExtendSlot/ButtonExtend, ButtonCancel: OnExtendSlots,
	// CloseExtendSlot), the disassemble confirmation's toggle (ImageBackground/Toggle, A03_TXT_043: OnChangeValueConfirm
	// with itself, which DisassembleGearAfterConfirm reads) and the tradition result's close button (ImageResult/ButtonClose,
	// A03_BTN_099: CloseTraditionResult).
	static void CharacterPopup()
	{
		EngineHost.RegisterAsset<GameObject>("gui_popupcharacter:PanelPopupCharacterPopup", go =>
		{
			PopupCharacterPopupControl popup = go.GetComponent<PopupCharacterPopupControl>();
			EngineHost.Wire(go.transform.Find("ImageInit/ButtonInit").GetComponent<Button>().onClick, popup, "OnInitiateStat", null);
			EngineHost.Wire(go.transform.Find("ImageRcmdStat/ButtonApply").GetComponent<Button>().onClick, popup, "OnChangeState", null);
			Transform info = go.transform.Find("EquipmentInfo");
			Transform stepper = info.Find("ImageItemInfo/SellDiv/TextCount/Stepper");
			EngineHost.Wire(stepper.Find("ButtonMinus").GetComponent<Button>().onClick, popup, "StepperMinus", stepper.Find("Text").GetComponent<Text>());
			EngineHost.Wire(stepper.Find("ButtonPlus").GetComponent<Button>().onClick, popup, "StepperPlus", stepper.Find("Text").GetComponent<Text>());
			EngineHost.Wire(info.Find("ImageItemInfo/Buttons/ButtonUse").GetComponent<Button>().onClick, popup, "OnUseHeroItem", null);
			EngineHost.Wire(info.Find("ImageItemInfo/Buttons/ButtonSell").GetComponent<Button>().onClick, popup, "OnSellHeroItem", null);
			EngineHost.Wire(info.Find("ImageItemInfo/Buttons/ButtonDiv").GetComponent<Button>().onClick, popup, "OnSplitHeroItem", null);
			EngineHost.Wire(info.Find("ImageEquipmentInfo/Buttons/ButtonWear").GetComponent<Button>().onClick, popup, "OnPutOnGear", null);
			EngineHost.Wire(info.Find("ImageEquipmentInfo/Buttons/ButtonOff").GetComponent<Button>().onClick, popup, "OnTakeOffGear", null);
			EngineHost.Wire(info.Find("ImageEquipmentInfo/Buttons/ButtonDisasmb").GetComponent<Button>().onClick, popup, "OnDisassembleGear", null);
			EngineHost.Wire(info.Find("ImageEquipmentInfo/Buttons/ButtonEnch").GetComponent<Button>().onClick, popup, "OnGoRefinery", 11);
			EngineHost.Wire(info.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionAttr/Button").GetComponent<Button>().onClick, popup, "OnGoRefinery", 12);
			EngineHost.Wire(go.transform.Find("ImageExtendSlot/ButtonExtend").GetComponent<Button>().onClick, popup, "OnExtendSlots", null);
			EngineHost.Wire(go.transform.Find("ImageExtendSlot/ButtonCancel").GetComponent<Button>().onClick, popup, "CloseExtendSlot", null);
			Toggle confirm = go.transform.Find("ImageDisassembleConfirm/ImageBg/ImageBackground/Toggle").GetComponent<Toggle>();
			EngineHost.Wire(confirm.onValueChanged, popup, "OnChangeValueConfirm", confirm);
			EngineHost.Wire(go.transform.Find("ImageResult/ButtonClose").GetComponent<Button>().onClick, popup, "CloseTraditionResult", null);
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
	// OnValueChangedToggleMap with itself; the world list's region buttons ButtonRegion0.., one a continent of the data
	// (InitString labels button i with continent i, InitButtons has child i show it).
	static void Map()
	{
		EngineHost.RegisterAsset<GameObject>("gui_map:PanelPopupMap", go =>
		{
			PopupMapControl popup = go.GetComponent<PopupMapControl>();
			Rows(go, "PopupBackground/Display0/Scroll View/Viewport/Content", "ButtonRegion", Config.instance.ContinentList.Count);
			Tabs(go, "PopupBackground/Toggles", 2, "Toggle", popup, "OnValueChangedTab");
			Tabs(go, "PopupBackground/Display1/ImageToggles/Toggles", 3, "ToggleMap", popup, "OnValueChangedToggleMap");
		});
	}


	// The warehouse ("gui_warehouse:PanelPopupWarehouse"): its gold button (Warehouse/ButtonGoldManagement,
	// DisplayGoldManagement) and its two arrange buttons (Warehouse/ButtonArrange, OnArrangeWarehouse; Inventory/ButtonArrange,
	// OnArrangeInventory), which InitString labels and nothing wires, and its two bags' page dots. The auto-insert button's two
	// faces (Warehouse/ButtonAutoInsert/InsertOn, InsertOff), labelled alike and one shown at a time (AutoInsertOn/Off): the
	// shown face switches to the other.
	static void Warehouse()
	{
		EngineHost.RegisterAsset<GameObject>("gui_warehouse:PanelPopupWarehouse", go =>
		{
			PopupWarehouseControl popup = go.GetComponent<PopupWarehouseControl>();
			// The two bags' page dots: five pages each (m_arrInventoryPage, m_arrWarehousePage).
			Tabs(go, "PopupBackground/Inventory/Pages", 5);
			Tabs(go, "PopupBackground/Warehouse/Pages", 5);
			EngineHost.Wire(go.transform.Find("PopupBackground/Warehouse/ButtonGoldManagement").GetComponent<Button>().onClick, popup, "DisplayGoldManagement", null);
			EngineHost.Wire(go.transform.Find("PopupBackground/Warehouse/ButtonArrange").GetComponent<Button>().onClick, popup, "OnArrangeWarehouse", null);
			EngineHost.Wire(go.transform.Find("PopupBackground/Inventory/ButtonArrange").GetComponent<Button>().onClick, popup, "OnArrangeInventory", null);
			EngineHost.Wire(go.transform.Find("PopupBackground/Warehouse/ButtonAutoInsert/InsertOn").GetComponent<Button>().onClick, popup, "AutoInsertOff", null);
			EngineHost.Wire(go.transform.Find("PopupBackground/Warehouse/ButtonAutoInsert/InsertOff").GetComponent<Button>().onClick, popup, "AutoInsertOn", null);
		});
		// Its gold popup ("gui_warehouse:PopupGoldManagement"): plain and bound gold (ToggleGold, ToggleBelongGold), which
		// OnStoreGold and OnPullGold read as one choice, plain gold first: one group, plain gold on.
		EngineHost.RegisterAsset<GameObject>("gui_warehouse:PopupGoldManagement", go =>
			Tabs(go, "PopupBackground/ImageGoldManagement/Toggles", new[] { "ToggleGold", "ToggleBelongGold" }).transform.Find("ToggleGold").GetComponent<Toggle>().isOn = true);
	}


	// The quest popup ("gui_quests:PanelPopupQuest"): its daily and suppression tabs (Toggles/Toggle1, Toggle2, pages 1
	// and 2 of PopupQuestControl) are one group.
	static void Quests()
	{
		EngineHost.RegisterAsset<GameObject>("gui_quests:PanelPopupQuest", go => Tabs(go, "PopupBackground/Toggles", new[] { "Toggle1", "Toggle2" }));
	}


	// The honor popup ("gui_honor:PanelPopupHonor"): its caution's toggle (CautionPopup/ImageBackground/Toggle, which
	// OpenCautionPopup shows and labels A03_TXT_043) calls OnChangeValueConfirm with itself; SendFameTrophyEnchant reads it.
	// Its trophies (Section4/Toggle, TrophyImg1-6 that OpenHonorTrophyDisplay wires) are one group: the enchant takes the
	// one that is on.
	static void Honor()
	{
		EngineHost.RegisterAsset<GameObject>("gui_honor:PanelPopupHonor", go =>
		{
			Tabs(go, "PopupBackground/Section4/Toggle", Enumerable.Range(1, 6).Select(i => "TrophyImg" + i).ToArray());
			Toggle toggle = go.transform.Find("CautionPopup/ImageBackground/Toggle").GetComponent<Toggle>();
			EngineHost.Wire(toggle.onValueChanged, go.GetComponent<PopupHonorControl>(), "OnChangeValueConfirm", toggle);
		});
	}


	// The new-server event popup ("gui_newserver:PanelPopupNewServerEvent"): its reward slots under Display2/RewardPanel,
	// which the code walks by index (child i is day i + 1; the ribbons label them in cycles of seven, InitString's i % 7):
	// seven, one a day of the event's week.
	static void NewServerEvent()
	{
		EngineHost.RegisterAsset<GameObject>("gui_newserver:PanelPopupNewServerEvent", go => Rows(go, "PopupBackground/Display2/RewardPanel", "Slot", 7));
	}


	// An instance's money buff popup ("gui_indungeon:PopupBPBuff"): its gold and diamond choices (Image0/Toggle, Image1/Toggle)
	// are one group: OpenBuffPopup turns the gold one on, and SendUseBuff buys the diamond buff while its toggle is on.
	static void DungeonBuff()
	{
		EngineHost.RegisterAsset<GameObject>("gui_indungeon:PopupBPBuff", go => Tabs(go, "PopupBackground/Display/Toggles", new[] { "Image0/Toggle", "Image1/Toggle" }));
	}


	// The constellation's steps ("gui_popupcharacter:Steps"): Step1 .. Step<n>, n the most steps that a constellation of the
	// data has (InitStepToggle finds "Step" + step for each of the shown one's steps), one group: a step that is not
	// active turns the shown step back on, which must turn it off.
	static void Constellation()
	{
		EngineHost.RegisterAsset<GameObject>("gui_popupcharacter:Steps", go =>
		{
			int nSteps = Config.instance.ConstellationList.Select(a => a.ConstellationStepList.Count).DefaultIfEmpty().Max();
			Tabs(go, "", Enumerable.Range(1, nSteps).Select(i => "Step" + i).ToArray());
		});
	}


	// The character popup's bag display ("gui_popupcharacter:Display1"): its page dots, one a page of the five that
	// m_arrPage holds; a page change turns on "Pages/Toggle<page>" alone.
	static void CharacterBag()
	{
		EngineHost.RegisterAsset<GameObject>("gui_popupcharacter:Display1", go => Tabs(go, "Pages", 5));
	}


	// The deal's bag ("gui_deal:PopupDealInventory"): its page dots, one a page of the five that m_arrInventoryPage holds;
	// a page change turns on "ImageRight/Pages/Toggle<page>" alone.
	static void Deal()
	{
		EngineHost.RegisterAsset<GameObject>("gui_deal:PopupDealInventory", go => Tabs(go, "ImageRight/Pages", 5));
	}


	// The hero's overhead HUD ("gui_game:HUD"): its auto-battle button (AutoBattle/HUDButton) calls HUDControl's
	// OpenGameSettingPopup, which the code names and hides on other heroes (GameUI.CreateHUD) and wires nowhere.
	static void Hud()
	{
		EngineHost.RegisterAsset<GameObject>("gui_game:HUD", go =>
			EngineHost.Wire(go.transform.Find("AutoBattle/HUDButton").GetComponent<Button>().onClick, go.GetComponent<HUDControl>(), "OpenGameSettingPopup", null));
	}

	// An NPC's name plate ("gui_game:NPCHUD", NPCControl's plate): its tap goes to its NPCHUDControl.OpenNpcPopup (the NPC's
	// dialogue).
	static void NpcHud()
	{
		EngineHost.RegisterAsset<GameObject>("gui_game:NPCHUD", go =>
			EngineHost.Wire(go.GetComponent<Button>().onClick, go.GetComponent<NPCHUDControl>(), "OpenNpcPopup", null));
	}


	// The popups' menu tabs, each set one group; the code wires them (InitToggle/InitButton) and reads the one on.
	static void MenuTabs()
	{
		// Achievement: current, total, trophy (InitString's Toggle0-2).
		EngineHost.RegisterAsset<GameObject>("gui_achievement:PanelPopupAchieve", go => Tabs(go, "PopupBackground/Toggles", 3));
		// Assignment: today, past (InitString's Toggle0-1); loaded from Resources (gui_assignment/...) while its bundle is missing.
		EngineHost.RegisterAsset<GameObject>("gui_assignment", go => { if (go.name == "PanelPopupAssignment") Tabs(go, "PopupBackground/Toggles", 2); });
		// Collection: its five tabs (m_trnfDisplay's five, InitString's Toggle0-4).
		EngineHost.RegisterAsset<GameObject>("gui_collection:PanelPopupCollection", go => Tabs(go, "PopupBackground/Toggles", 5));
		// Ranking: battle power, level, gold, honor, abyss tower (InitString's Toggle0-4).
		EngineHost.RegisterAsset<GameObject>("gui_ranking:PanelPopupRanking", go => Tabs(go, "PopupBackground/Toggles", 5));
		// Training: k_nDisplayCount's eight tabs.
		EngineHost.RegisterAsset<GameObject>("gui_training:PanelPopupTraining", go => Tabs(go, "PopupBackground/Toggles", 8));
		// Dungeon popup: InitButton's Toggle0-3.
		EngineHost.RegisterAsset<GameObject>("gui_popupdungeon:PanelPopupDungeon", go => Tabs(go, "PopupBackground/Toggles", 4));
		// The dungeon popup's story popup: its difficulties Toggle1-3 (InitString_PopupStory), which the code turns all off
		// before it turns one on.
		EngineHost.RegisterAsset<GameObject>("gui_popupdungeon:PopupStory", go => Tabs(go, "Display0/Toggles", new[] { "Toggle1", "Toggle2", "Toggle3" }).allowSwitchOff = true);
		// Config: its menu Menu0-3 (InitButton's four).
		EngineHost.RegisterAsset<GameObject>("gui_system:PanelPopupConfig", go => Tabs(go, "PopupBackground/MenuList", 4, "Menu"));
		// The achievement's trophies (Display4, InitTrophButton's TrophyImage1-6).
		EngineHost.RegisterAsset<GameObject>("gui_achievement:Display4", go => Tabs(go, "Toggle", Enumerable.Range(1, 6).Select(i => "TrophyImage" + i).ToArray()));
		// The displays that popups make from their own prefabs: the character's stats (Display0, InitStringDisplay's
		// Toggle0-2), the config's graphic quality (Display1, Toggle0-3: quality levels 0-3), the rewards' top tabs
		// (Display0, InitDisplay0's Toggle0-3).
		EngineHost.RegisterAsset<GameObject>("gui_popupcharacter:Display0", go => Tabs(go, "Toggles", 3));
		EngineHost.RegisterAsset<GameObject>("gui_system:Display1", go => Tabs(go, "ImageGraphic/Toggles", 4));
		EngineHost.RegisterAsset<GameObject>("gui_reward:Display0", go => Tabs(go, "ToggleTop", 4));
	}


	// The chat (InitToggle): its channel tabs (Toggle0-7, no Toggle5), and the friend (Toggle0-2) and item (Toggle0-1)
	// lists' tabs, whose group the code turns all off as the list closes; the page dots of those two lists, which
	// CheckPageCount shows by index and a page change turns on by name ("CircleGroup/Toggle<page>") alone: five friends a
	// page of the game config's friends, twenty items a page (CreateInventory(20)) of the game config's largest bag.
	static void Chat()
	{
		EngineHost.RegisterAsset<GameObject>("gui_chat:PanelPopupChat", go =>
		{
			Tabs(go, "PopupBackground/Toggles", new[] { "Toggle0", "Toggle1", "Toggle2", "Toggle3", "Toggle4", "Toggle6", "Toggle7" });
			Tabs(go, "DisplayFriend/Toggles", 3);
			Tabs(go, "DisplayInventory/Toggles", 2);
			Tabs(go, "DisplayFriend/CircleGroup", (Config.instance.GameConfig.MaxFriendCount + 4) / 5);
			Tabs(go, "DisplayInventory/CircleGroup", (Config.instance.GameConfig.InventorySlotMaxCount + 19) / 20);
		});
	}


	// The exchange shop: buy, sell, log (k_nDisplayCount). The variety, luxury, gacha and daily exchange shops join the
	// tabs they make to their Toggles' group themselves.
	static void Shops()
	{
		EngineHost.RegisterAsset<GameObject>("gui_exchangeshop:PanelPopupExchangeShop", go => Tabs(go, "PopupBackground/Toggles", 3));
		// The daily exchange's magic powder display: its top tabs (OnCreateDisplay's loop of four).
		EngineHost.RegisterAsset<GameObject>("gui_shop:DailyExchange_Display1", go => Tabs(go, "ImageTopToggles", 4));
	}


	// The refinery's pages: their tabs (InitToggle's), and each display's bag tabs RightDisplay/Toggles<display>,
	// equipped and bag (Toggle0-1), which ActivateInventory turns all off before it turns one on.
	static void RefineryPages()
	{
		// Reinforce: k_nDisplayCount's three tabs and three bag tab pairs.
		EngineHost.RegisterAsset<GameObject>("gui_refinery:ReinforcementRefinery", go => { Tabs(go, "Toggles", 3); BagTabs(go, 0, 1, 2); });
		// Enchant: k_nDisplayCount's two tabs; display 0's bag tab is Toggles0's Toggle1 alone.
		EngineHost.RegisterAsset<GameObject>("gui_refinery:EnchantRefinery", go => { Tabs(go, "Toggles", 2); BagTabs(go, 1); });
		// Inherit and the ultimate refinery's inherit (both PopupInheritControl): one tab (its displays switch by buttons),
		// k_nDisplayCount's three bag tab pairs.
		EngineHost.RegisterAsset<GameObject>("gui_refinery:InheritRefinery", go => BagTabs(go, 0, 1, 2));
		EngineHost.RegisterAsset<GameObject>("gui_refinery:UltimateInheritRefinery", go => BagTabs(go, 0, 1, 2));
		// Making: k_nDisplayCount's four tabs; displays 1 and 2 have a pair, 0 and 3 one bag tab each.
		EngineHost.RegisterAsset<GameObject>("gui_refinery:MakingRefinery", go => { Tabs(go, "Toggles", 4); BagTabs(go, 1, 2); });
		// Ultimate enchant: InitToggle's two tabs; its one display (k_nDisplayCount) has one bag tab.
		EngineHost.RegisterAsset<GameObject>("gui_refinery:UltimateEnchantRefinery", go => Tabs(go, "Toggles", 2));
		// The element choice (OpenElementPopup's Toggle0-4), which ApplyElementPopup turns all off.
		EngineHost.RegisterAsset<GameObject>("gui_refinery:PopupSelectElement", go => Tabs(go, "PopupBackground/ImageBoard/Toggles", 5).allowSwitchOff = true);
	}

	static void BagTabs(GameObject page, params int[] anDisplays)
	{
		foreach (int i in anDisplays)
			Tabs(page, "RightDisplay/Toggles" + i, 2).allowSwitchOff = true;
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
