using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Gear growth in the refinery, opened from the HUD's bottom menu (or from a bag gear's info)
// and driven by its pages' own buttons, toggles and lists.
[Collection("Town")]
public class RefineryTests
{
	readonly Town m_town;
	readonly int m_nReceived;
	readonly int m_nExceptions = EngineHost.Exceptions.Count;

	public RefineryTests(Town town)
	{
		m_town = town;
		lock (town.Servers.Game.Received)
			m_nReceived = town.Servers.Game.Received.Count;
	}

	static GameUI UI { get { return UnityEngine.Object.FindObjectOfType<GameUI>(); } }

	static Character Hero { get { return Config.instance.SelectedPlayCharacter; } }

	// The client's reply code (its controller method) ran through without throwing during this test.
	void Applied(string sResponseMethod)
	{
		Assert.DoesNotContain(EngineHost.Exceptions.GetRange(m_nExceptions, EngineHost.Exceptions.Count - m_nExceptions), e => e.StackTrace.Contains(sResponseMethod));
	}

	// The game server received the command during this test.
	bool Sent(string sCommand)
	{
		return m_town.Sent(sCommand, m_nReceived);
	}

	[Fact]
	public void EnchantingAGearFromTheBagTakesTheServersGold()
	{
		HeroGear gear = new HeroGear() { AccountHeroGearId = Guid.NewGuid().ToString(), GearId = 101, Grade = 1, Owned = true, Identified = true };
		Hero.InventoryList.Add(new InventorySlot() { SlotNo = 43, SlotItemType = (int)InventoryItemType.Gear, SlotItem = gear, Count = 1 });
		MainQuest mainQuest = Hero.MainQuest;
		Hero.MainQuest = Town.MainQuest(1000, true);
		try
		{
			// Past the reinforce page's menu (6), the gear info's enchant button opens the reinforce page with the bag's
			// gear selected; its apply button sends.
			InRefinery(43, "ImageEquipmentInfo/Buttons/ButtonEnch", () =>
			{
				Transform reinforce = UnityEngine.Object.FindObjectOfType<PopupReinforceControl>().transform;
				// The bag's list shows the gear, with the selection mark on it.
				Transform row = reinforce.Find("RightDisplay/Inventory/Mask/Board").GetChild(0);
				Assert.Equal(gear.ItemName, row.Find("Tab/TextName").GetComponent<Text>().text);
				Assert.NotNull(row.Find("Tab/ImageSelect"));
				reinforce.Find("LeftDisplay/Display0/ButtonApply").GetComponent<Button>().onClick.Invoke();
				Assert.True(Sent("EnchantGear"));
				Assert.True(m_town.RunUntil(() => Hero.OwnGold == 613, 100));
				Applied("ResponseEnchantGear");
			});
		}
		finally
		{
			Hero.MainQuest = mainQuest;
			Hero.InventoryList.RemoveAll(a => a.SlotNo == 43);
		}
	}

	[Fact]
	public void EnchantingARuneOfTheEquippedSwordTakesItsStones()
	{
		// The sword equipped at login (tests/data: AccountHeroPacketInfo) keeps its grade, socket and runes.
		HeroGear sword = Assert.Single(Hero.EquippedHeroGearList, a => a.HeroGear.GearId == 111).HeroGear;
		Assert.Equal(3, sword.Grade);
		Assert.Equal(18002, Assert.Single(sword.HeroGearSocketList).ItemId);
		Assert.Equal(2, sword.HeroGearRuneList.Count);
		Hero.InventoryList.Add(new InventorySlot() { SlotNo = 52, SlotItemType = (int)InventoryItemType.Item, SlotItem = new HeroItem() { ItemId = 15002, Owned = true }, Count = 2 });
		int nGold = Hero.OwnGold;
		Hero.OwnGold = 1000;
		MainQuest mainQuest = Hero.MainQuest;
		Hero.MainQuest = Town.MainQuest(1000, true);
		try
		{
			// Past the rune tab's menu (50), the HUD's refinery opens on the reinforce page; its rune tab by its toggle and
			// the sword by its row in the worn list show the sword's runes; the second socket's toggle picks the life rune
			// and the apply button sends.
			InRefinery(() => Town.PressHud("PanelMenuBottom/Grid/ButtonMenuRefinery/Menu"), () =>
			{
				Transform page = UnityEngine.Object.FindObjectOfType<PopupReinforceControl>().transform;
				page.Find("Toggles/Toggle2").GetComponent<Toggle>().isOn = true;
				Assert.False(page.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn);
				Transform row = page.Find("RightDisplay/Equipped/Mask/Board").GetChild(0);
				Assert.Equal(sword.ItemName, row.Find("Tab/TextName").GetComponent<Text>().text);
				row.Find("Tab").GetComponent<Button>().onClick.Invoke();
				Transform rune = page.Find("LeftDisplay/Display2");
				Assert.Equal(Config.instance.FormatAttributeValue(5, 240), rune.Find("SlotTopCenter/RuneSockets/RuneSockets1/TextValue").GetComponent<Text>().text);
				rune.Find("ImageMidBg/Sockets/Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
				rune.Find("ButtonApply").GetComponent<Button>().onClick.Invoke();
				Assert.True(Sent("GearRuneEnchant"));
				Assert.True(m_town.RunUntil(() => Hero.OwnGold == 700, 100));
				Assert.Equal(12f, sword.HeroGearRuneList.Find(a => a.RuneId == 2).Value);
				Assert.Null(Hero.GetInventorySlot(52));
				Applied("ResponseGearRuneEnchant");
			});
		}
		finally
		{
			sword.HeroGearRuneList.Find(a => a.RuneId == 2).Value = 240;
			Hero.OwnGold = nGold;
			Hero.MainQuest = mainQuest;
			Hero.InventoryList.RemoveAll(a => a.SlotNo == 52);
		}
	}

	[Fact]
	public void MakingAnOrbUsesThePiecesInTheBag()
	{
		HeroGear gear = new HeroGear() { AccountHeroGearId = Guid.NewGuid().ToString(), GearId = 101, Grade = 1, Owned = true, Identified = true };
		Hero.InventoryList.Add(new InventorySlot() { SlotNo = 46, SlotItemType = (int)InventoryItemType.Item, SlotItem = new HeroItem() { ItemId = 17001, Owned = true }, Count = 3 });
		Hero.InventoryList.Add(new InventorySlot() { SlotNo = 47, SlotItemType = (int)InventoryItemType.Item, SlotItem = new HeroItem() { ItemId = 17002, Owned = true }, Count = 1 });
		Hero.InventoryList.Add(new InventorySlot() { SlotNo = 48, SlotItemType = (int)InventoryItemType.Gear, SlotItem = gear, Count = 1 });
		MainQuest mainQuest = Hero.MainQuest;
		Hero.MainQuest = Town.MainQuest(1000, true);
		try
		{
			// Past the making page's menu (19), the HUD's refinery opens on the reinforce page, whose making button opens
			// the making page at its orb tab; it counts the pieces held and its apply button makes an orb.
			InReinforcePage(2, () =>
			{
				Transform making = UnityEngine.Object.FindObjectOfType<PopupMakingControl>().transform;
				making.Find("LeftDisplay/Display3/ButtonApply").GetComponent<Button>().onClick.Invoke();
				Assert.True(Sent("CreateMarble"));
				Assert.True(m_town.RunUntil(() => Hero.InventoryList.Exists(a => a.SlotNo == 49 && a.SlotItemId == 28001), 100));
				Assert.DoesNotContain(Hero.InventoryList, a => a.SlotNo == 46 || a.SlotNo == 47);
				Assert.Equal(900, Hero.OwnGold);
				Applied("ResponseCreateMarble");
				Applied("PopupMakingControl");
			});
		}
		finally
		{
			Hero.MainQuest = mainQuest;
			Hero.InventoryList.RemoveAll(a => a.SlotNo >= 46 && a.SlotNo <= 49);
		}
	}

	[Fact]
	public void NormalEnchantingAnUltimateGearTakesTheServersGold()
	{
		// An ultimate blade (the reply's gear), two shared legend blades of grade 4 and a legend blade of another hero.
		HeroGear blade = Gear(44, 701, 5, 0);
		blade.AccountHeroGearId = "5f0c6a52-7d3e-4b8e-9a41-000000000702";
		HeroGear[] materials = { Gear(45, 602, 4, 0), Gear(46, 602, 4, 0), Gear(47, 601, 4, 0) };
		int nGold = Hero.OwnGold;
		Hero.OwnGold = 1000;
		MainQuest mainQuest = Hero.MainQuest;
		Hero.MainQuest = Town.MainQuest(1000, true);
		try
		{
			// Past the reinforce page's menu (6), the HUD's refinery opens on it, at its enchant tab.
			InRefinery(() => Town.PressHud("PanelMenuBottom/Grid/ButtonMenuRefinery/Menu"), () =>
			{
				PopupReinforceControl page = UnityEngine.Object.FindObjectOfType<PopupReinforceControl>();
				Transform enchant = page.transform.Find("LeftDisplay/Display0");
				string[] asSent = null;
				page.SendUltimateGearNormalEnchantEvent += (sTarget, sMaterial, nItemId, bUseOwn) => asSent = new[] { sTarget, sMaterial };
				// The bag's list by its toggle, the blade by its row's tab; without a material the apply only says so.
				page.transform.Find("RightDisplay/Toggles0/Toggle1").GetComponent<Toggle>().isOn = true;
				Assert.False(page.transform.Find("RightDisplay/Toggles0/Toggle0").GetComponent<Toggle>().isOn);
				page.transform.Find("RightDisplay/Inventory/Mask/Board").GetChild(0).Find("Tab").GetComponent<Button>().onClick.Invoke();
				enchant.Find("ButtonApply").GetComponent<Button>().onClick.Invoke();
				m_town.RunUntil(() => false, 5);
				Assert.False(Sent("UltimateGearNormalEnchant"));

				// The material slot opens the material popup with the shared legend blades; the second one's toggle and
				// the popup's apply choose it, and the apply sends.
				enchant.Find("ImageMidBg/Resource/ResourcesSlot/MaterialSlots/SlotGearMaterial").GetComponent<Button>().onClick.Invoke();
				Transform popup = page.transform.Find("PopupSelectAdjuvant(Clone)/PopupBackground");
				Transform rows = popup.Find("Scroll View/Viewport/Content");
				Assert.Equal(2, rows.childCount);
				rows.GetChild(1).Find("Toggle").GetComponent<Toggle>().isOn = true;
				popup.Find("ButtonApply").GetComponent<Button>().onClick.Invoke();
				enchant.Find("ButtonApply").GetComponent<Button>().onClick.Invoke();
				Assert.True(Sent("UltimateGearNormalEnchant"));
				Assert.Equal(new[] { blade.AccountHeroGearId, materials[1].AccountHeroGearId }, asSent);
				Assert.True(m_town.RunUntil(() => Hero.OwnGold == 533, 100));
				Assert.Null(Hero.GetInventorySlot(46));
				Assert.Equal(40, blade.DefaultStrength);
				Applied("ResponseUltimateGearNormalEnchant");
			});
		}
		finally
		{
			Hero.OwnGold = nGold;
			Hero.MainQuest = mainQuest;
			Hero.InventoryList.RemoveAll(a => a.SlotNo >= 44 && a.SlotNo <= 47);
		}
	}

	// Opens the bag by the HUD's bag button, taps the gear's slot and, in the gear info it shows, the button sButton (under
	// EquipmentInfo), which opens the refinery; runs the body, and closes the popup with its close button.
	void InRefinery(int nSlotNo, string sButton, Action body)
	{
		InRefinery(() =>
		{
			m_town.TapBagSlot(nSlotNo).transform.Find("EquipmentInfo/" + sButton).GetComponent<Button>().OnPointerClick(null);
		}, body);
	}

	// Opens the refinery by the HUD's button on its reinforce page and presses the page's Toggles/Button<nButton> (1 inherit,
	// 2 making), which opens that page; runs the body, and closes the popup with its close button.
	void InReinforcePage(int nButton, Action body)
	{
		InRefinery(() =>
		{
			Town.PressHud("PanelMenuBottom/Grid/ButtonMenuRefinery/Menu");
			UnityEngine.Object.FindObjectOfType<PopupReinforceControl>().transform.Find("Toggles/Button" + nButton).GetComponent<Button>().onClick.Invoke();
		}, body);
	}

	// Opens the refinery as open does, runs the body, and closes the popup with its close button.
	void InRefinery(Action open, Action body)
	{
		try
		{
			open();
			m_town.RunUntil(() => false, 3);
			body();
		}
		finally
		{
			GameObject.Find("PanelPopupRefinery").transform.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
			m_town.RunUntil(() => GameObject.Find("PanelPopupRefinery") == null, 10);
		}
	}

	[Fact]
	public void EnchantingAGearAttributeRaisesItsLevel()
	{
		HeroGear gear = new HeroGear() { AccountHeroGearId = Guid.NewGuid().ToString(), GearId = 101, Grade = 1, Owned = true, Identified = true };
		Hero.InventoryList.Add(new InventorySlot() { SlotNo = 42, SlotItemType = (int)InventoryItemType.Gear, SlotItem = gear, Count = 1 });
		MainQuest mainQuest = Hero.MainQuest;
		Hero.MainQuest = Town.MainQuest(1000, true);
		try
		{
			// Past the reinforce page's menu (6, main quest 999 in tests/data), the gear info's attribute option button (shown
			// below grade 1's top attribute level, 4 in tests/data) opens the reinforce page's attribute tab with the gear
			// selected; its apply button sends.
			InRefinery(42, "ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionAttr/Button", () =>
			{
				UnityEngine.Object.FindObjectOfType<PopupReinforceControl>().transform.Find("LeftDisplay/Display1/ButtonApply").GetComponent<Button>().onClick.Invoke();
				Assert.True(Sent("GearAttributeEnchant"));
				Assert.True(m_town.RunUntil(() => gear.AttrEnchantLevel == 4, 100));
				Assert.Equal(559, Hero.OwnGold);
				Applied("ResponseGearAttributeEnchant");
			});
		}
		finally
		{
			Hero.MainQuest = mainQuest;
			Hero.InventoryList.RemoveAll(a => a.SlotNo == 42);
		}
	}

	[Fact]
	public void ComposingGearAppliesTheServersResult()
	{
		// Four training swords of one grade (enchant 3, 2, 1, 0: the list's order) and a training blade.
		HeroGear[] swords = { Gear(44, 101, 1, 3), Gear(45, 101, 1, 2), Gear(46, 101, 1, 1), Gear(47, 101, 1, 0) };
		Gear(48, 102, 1, 0);
		long lnPowder = Hero.MagicPowder;
		Hero.MagicPowder = 100;
		try
		{
			// Below the reinforce page's menu (6), the HUD's refinery opens on the compose page.
			InRefinery(() => Town.PressHud("PanelMenuBottom/Grid/ButtonMenuRefinery/Menu"), () =>
			{
				PopupEnchantControl page = UnityEngine.Object.FindObjectOfType<PopupEnchantControl>();
				Transform compose = page.transform.Find("LeftDisplay/Display0");
				Transform rows = page.transform.Find("RightDisplay/Inventory/Mask/Board");
				string[] asSent = null;
				page.SendComposeGearEvent += (sMain, sSub1, sSub2, bUseOwn, nItemId) => asSent = new[] { sMain, sSub1, sSub2 };
				// The main sword by its row's tab fills both material slots with the lowest swords; the second slot's
				// delete and the list's second row choose the other material by hand; the apply sends.
				rows.GetChild(0).Find("Tab").GetComponent<Button>().onClick.Invoke();
				compose.Find("SlotBotRight/ButtonDelete").GetComponent<Button>().onClick.Invoke();
				rows.GetChild(1).Find("Tab").GetComponent<Button>().onClick.Invoke();
				compose.Find("ButtonApply").GetComponent<Button>().onClick.Invoke();
				Assert.True(Sent("ComposeGear"));
				Assert.Equal(new[] { swords[0].AccountHeroGearId, swords[3].AccountHeroGearId, swords[1].AccountHeroGearId }, asSent);
				Assert.True(m_town.RunUntil(() => Hero.MagicPowder == 77, 100));
				Assert.Equal(201, swords[0].GearId);
				Assert.False(swords[0].Owned);
				Assert.Null(Hero.GetInventorySlot(45));
				Assert.Null(Hero.GetInventorySlot(47));
				Applied("ResponseComposeGear");
			});
		}
		finally
		{
			Hero.MagicPowder = lnPowder;
			Hero.InventoryList.RemoveAll(a => a.SlotNo >= 44 && a.SlotNo <= 48);
		}
	}

	[Fact]
	public void AFailedEnchantInheritanceStillTakesTheGold()
	{
		// Swords of enchant 3, 1 and 0 (the list's order) and blades of enchant 2, another hero's.
		HeroGear[] gears = { Gear(44, 101, 1, 3), Gear(45, 101, 1, 1), Gear(46, 101, 1, 0), Gear(47, 102, 1, 2) };
		int nGold = Hero.OwnGold;
		Hero.OwnGold = 1000;
		MainQuest mainQuest = Hero.MainQuest;
		Hero.MainQuest = Town.MainQuest(1000, true);
		try
		{
			// Past the inherit page's menu (18), the HUD's refinery opens on the reinforce page, whose inherit button
			// opens the inherit page.
			InReinforcePage(1, () =>
			{
				// The sword of enchant 3 gives to the unenchanted one; the blades may give but not take.
				Inherit(new[] { true, true, false, true }, 0, new[] { false, true, true, false }, 2, gears);
				Assert.True(Sent("InheritGearEnchantLevel"));
				Assert.True(m_town.RunUntil(() => Hero.OwnGold == 571, 100));
				Assert.Equal(3, gears[0].EnchantLevel);
				Assert.Equal(0, gears[2].EnchantLevel);
				Applied("ResponseInheritGearEnchantLevel");
			});
		}
		finally
		{
			Hero.OwnGold = nGold;
			Hero.MainQuest = mainQuest;
			Hero.InventoryList.RemoveAll(a => a.SlotNo >= 44 && a.SlotNo <= 47);
		}
	}

	// An identified gear in the bag's slot nSlotNo.
	HeroGear Gear(int nSlotNo, int nGearId, int nGrade, int nLevel)
	{
		HeroGear gear = new HeroGear() { AccountHeroGearId = Guid.NewGuid().ToString(), GearId = nGearId, Grade = nGrade, EnchantLevel = nLevel, AwakeningLevel = nLevel, Owned = true, Identified = true };
		Hero.InventoryList.Add(new InventorySlot() { SlotNo = nSlotNo, SlotItemType = (int)InventoryItemType.Gear, SlotItem = gear, Count = 1 });
		return gear;
	}

	// On the open inherit page: the bag's list by its toggle shows the rows abSources; the source by its row's tab
	// (nSource) leaves the rows abGoals; the goal by its row's tab (nGoal), and the apply sends them.
	void Inherit(bool[] abSources, int nSource, bool[] abGoals, int nGoal, HeroGear[] gears)
	{
		PopupInheritControl page = UnityEngine.Object.FindObjectOfType<PopupInheritControl>();
		string[] asSent = null;
		page.SendInheritGearEnchantLevelEvent += (sSource, sGoal, bUseOwn, bUseDia) => asSent = new[] { sSource, sGoal };
		Transform rows = page.transform.Find("RightDisplay/Inventory/Mask/Board");
		Func<bool[]> shown = () => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(0, abSources.Length), i => rows.GetChild(i).gameObject.activeSelf));
		page.transform.Find("RightDisplay/Toggles0/Toggle1").GetComponent<Toggle>().isOn = true;
		Assert.False(page.transform.Find("RightDisplay/Toggles0/Toggle0").GetComponent<Toggle>().isOn);
		Assert.Equal(abSources, shown());
		rows.GetChild(nSource).Find("Tab").GetComponent<Button>().onClick.Invoke();
		Assert.Equal(abGoals, shown());
		rows.GetChild(nGoal).Find("Tab").GetComponent<Button>().onClick.Invoke();
		page.transform.Find("LeftDisplay/Display0/ButtonApply").GetComponent<Button>().onClick.Invoke();
		Assert.Equal(new[] { gears[nSource].AccountHeroGearId, gears[nGoal].AccountHeroGearId }, asSent);
	}

	// As an advanced hero past the ultimate menus' main quest, opens the ultimate refinery, presses the front menu's
	// workshop button, runs the body, and closes the popup with its close button.
	void InUltimateRefinery(int nWorkshop, Action<Transform> body)
	{
		int nCharacterId = Hero.CharacterId;
		MainQuest mainQuest = Hero.MainQuest;
		Hero.CharacterId = 11;
		Hero.MainQuest = Town.MainQuest(1000, true);
		try
		{
			Town.PressHud("PanelMenuBottom/Grid/ButtonMenuUltimateRefinery/Menu");
			Transform popup = GameObject.Find("PanelPopupUltimateRefinery").transform;
			Assert.False(popup.Find("PopupBackground/ImageFrontMenu/ButtonNpc" + nWorkshop + "/ImageLock").gameObject.activeSelf);
			popup.Find("PopupBackground/ImageFrontMenu/ButtonNpc" + nWorkshop).GetComponent<Button>().onClick.Invoke();
			m_town.RunUntil(() => false, 3);
			body(popup.Find("PopupBackground"));
		}
		finally
		{
			GameObject.Find("PanelPopupUltimateRefinery").transform.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
			m_town.RunUntil(() => GameObject.Find("PanelPopupUltimateRefinery") == null, 10);
			Hero.CharacterId = nCharacterId;
			Hero.MainQuest = mainQuest;
		}
	}

	[Fact]
	public void TheUltimateInheritanceFromTheFrontMenuTakesTheGold()
	{
		// Ultimate blades of awakening 3 and 1 (the list's order) and a sword of enchant 2.
		HeroGear[] gears = { Gear(44, 701, 5, 3), Gear(45, 701, 5, 1), Gear(46, 101, 1, 2) };
		int nGold = Hero.OwnGold;
		Hero.OwnGold = 1000;
		try
		{
			// The front menu's inherit workshop: an ultimate blade gives its awakening only to another ultimate one.
			InUltimateRefinery(2, bg =>
			{
				Inherit(new[] { true, true, true }, 0, new[] { false, true, false }, 1, gears);
				Assert.True(Sent("InheritGearEnchantLevel"));
				Assert.True(m_town.RunUntil(() => Hero.OwnGold == 571, 100));
				Assert.Equal(3, gears[0].AwakeningLevel);
				Applied("ResponseInheritGearEnchantLevel");
			});
		}
		finally
		{
			Hero.OwnGold = nGold;
			Hero.InventoryList.RemoveAll(a => a.SlotNo >= 44 && a.SlotNo <= 46);
		}
	}

	[Fact]
	public void TheGemWorkshopExtractsAGemAndMakesTheChosenOne()
	{
		InventorySlot gem = new InventorySlot() { SlotNo = 48, SlotItemType = (int)InventoryItemType.Item, SlotItem = new HeroItem() { ItemId = 31001, Owned = true }, Count = 1 };
		Hero.InventoryList.Add(gem);
		Hero.InventoryList.Add(new InventorySlot() { SlotNo = 49, SlotItemType = (int)InventoryItemType.Item, SlotItem = new HeroItem() { ItemId = 32001, Owned = true }, Count = 3 });
		int nGold = Hero.OwnGold;
		try
		{
			InUltimateRefinery(3, bg =>
			{
				Transform making = bg.GetComponentInChildren<PopupUltimateMakingControl>().transform;
				// The extract tab: the first piece's toggle queues the bag's gems that give it; the extract button sends.
				making.Find("Display0/ImageCenterBackground/ToggleList/Toggle0").GetComponent<Toggle>().isOn = true;
				making.Find("Display0/ImageCenterBackground/ButtonExtraction").GetComponent<Button>().onClick.Invoke();
				Assert.True(Sent("UltimateGemExtract"));
				Assert.True(m_town.RunUntil(() => !Hero.InventoryList.Contains(gem), 100));
				Applied("UpdateGemExtract");

				// The create tab by its own toggle, the making list's second row, then the first (the gem made); apply sends.
				making.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
				Assert.False(making.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn);
				Transform rows = making.Find("RightDisplay/MakingList/Slots");
				Assert.Equal("Dodge gem", rows.GetChild(1).Find("Tab/TextName").GetComponent<Text>().text);
				rows.GetChild(1).Find("Tab").GetComponent<Toggle>().isOn = true;
				rows.GetChild(0).Find("Tab").GetComponent<Toggle>().isOn = true;
				Assert.False(rows.GetChild(1).Find("Tab").GetComponent<Toggle>().isOn);
				Assert.Equal("100", making.Find("LeftDisplay/Display1/ImageBotLeftBg/TextValue").GetComponent<Text>().text);
				making.Find("LeftDisplay/Display1/ButtonApply").GetComponent<Button>().onClick.Invoke();
				Assert.True(Sent("UltimateGemCreate"));
				Assert.True(m_town.RunUntil(() => Hero.InventoryList.Exists(a => a.SlotNo == 50 && a.SlotItemId == 31001), 100));
				Assert.Null(Hero.GetInventorySlot(49));
				Applied("ResponseGemCreate");
			});
		}
		finally
		{
			Hero.OwnGold = nGold;
			Hero.InventoryList.RemoveAll(a => a.SlotNo >= 48 && a.SlotNo <= 50);
		}
	}

	[Fact]
	public void ComposingThreeLegendGearsMakesTheUltimateOne()
	{
		int nCharacterId = Hero.CharacterId;
		long lnPowder = Hero.MagicPowder;
		Hero.MagicPowder = 100;
		HeroGear[] blades = new HeroGear[3];
		for (int i = 0; i < 3; i++)
		{
			blades[i] = new HeroGear() { AccountHeroGearId = Guid.NewGuid().ToString(), GearId = 601, Grade = 4, Owned = false, Identified = true };
			Hero.InventoryList.Add(new InventorySlot() { SlotNo = 45 + i, SlotItemType = (int)InventoryItemType.Gear, SlotItem = blades[i], Count = 1 });
		}
		try
		{
			// The bottom menu's ultimate refinery is for advanced heroes only; it opens on the compose workshop.
			Town.PressHud("PanelMenuBottom/Grid/ButtonMenuUltimateRefinery/Menu");
			Assert.Null(GameObject.Find("PanelPopupUltimateRefinery"));
			Hero.CharacterId = 11;
			Town.PressHud("PanelMenuBottom/Grid/ButtonMenuUltimateRefinery/Menu");
			Transform compose = UnityEngine.Object.FindObjectOfType<PopupUltimateEnchantControl>().transform;
			Transform rows = compose.Find("RightDisplay/Inventory/Mask/Board");

			// Applying with nothing chosen only says so.
			compose.Find("LeftDisplay/Display0/ButtonApply").GetComponent<Button>().onClick.Invoke();
			Assert.Null(GameObject.Find("PanelPopupUltimateRefinery/PopupAlert"));

			// The main blade by its row's tab, then each material blade by its tab and the alert's apply; then the
			// compose and its confirmation.
			Button alertApply = null;
			rows.GetChild(0).Find("Tab").GetComponent<Button>().onClick.Invoke();
			for (int i = 1; i < 3; i++)
			{
				rows.GetChild(i).Find("Tab").GetComponent<Button>().onClick.Invoke();
				alertApply = GameObject.Find("PanelPopupUltimateRefinery").transform.Find("PopupAlert/PopupBackground/ButtonApply").GetComponent<Button>();
				alertApply.onClick.Invoke();
			}
			compose.Find("LeftDisplay/Display0/ButtonApply").GetComponent<Button>().onClick.Invoke();
			alertApply.onClick.Invoke();
			Assert.True(Sent("UltimateGearCompose"));
			Assert.True(m_town.RunUntil(() => Hero.MagicPowder == 70, 100));
			Applied("ResponseUltimateComposeGear");
			HeroGear ultimate = Assert.Single(blades, a => a.GearId == 701);
			Assert.Equal(5, ultimate.Grade);
			Assert.Null(Hero.GetInventorySlot(46));
		}
		finally
		{
			if (GameObject.Find("PanelPopupUltimateRefinery") != null)
				UI.OnCloseUltimateRefineryPopup();
			Hero.CharacterId = nCharacterId;
			Hero.MagicPowder = lnPowder;
			Hero.InventoryList.RemoveAll(a => a.SlotNo >= 45 && a.SlotNo <= 47);
		}
	}

	[Fact]
	public void AnUltimateEnchantIsSavedAndTheChosenGemEnchantsTheBlade()
	{
		int nCharacterId = Hero.CharacterId;
		HeroGear blade = new HeroGear() { AccountHeroGearId = "5f0c6a52-7d3e-4b8e-9a41-000000000701", GearId = 701, Grade = 5, Owned = false, Identified = true };
		Hero.InventoryList.Add(new InventorySlot() { SlotNo = 48, SlotItemType = (int)InventoryItemType.Gear, SlotItem = blade, Count = 1 });
		Hero.InventoryList.Add(new InventorySlot() { SlotNo = 49, SlotItemType = (int)InventoryItemType.Item, SlotItem = new HeroItem() { ItemId = 25001, Owned = true }, Count = 2 });
		Hero.InventoryList.Add(new InventorySlot() { SlotNo = 50, SlotItemType = (int)InventoryItemType.Item, SlotItem = new HeroItem() { ItemId = 31002, Owned = true }, Count = 2 });
		int nOwnGold = Hero.OwnGold, nDia = Hero.Dia;
		long nGold = Hero.Gold;
		Hero.OwnGold = 1000;
		Hero.CharacterId = 11;
		try
		{
			// The ultimate refinery's second workshop, its enchant tab, the bag's list and the blade's row.
			Town.PressHud("PanelMenuBottom/Grid/ButtonMenuUltimateRefinery/Menu");
			GameObject.Find("PanelPopupUltimateRefinery").transform.Find("PopupBackground/ImageFrontMenu/ButtonNpc1").GetComponent<Button>().onClick.Invoke();
			Transform reinforce = UnityEngine.Object.FindObjectOfType<PopupUltimateReinforceControl>().transform;
			reinforce.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
			reinforce.Find("RightDisplay/Toggles1/Toggle1").GetComponent<Toggle>().isOn = true;
			reinforce.Find("RightDisplay/Inventory/Mask/Board").GetChild(0).Find("Tab").GetComponent<Button>().onClick.Invoke();
			Transform enchant = reinforce.Find("LeftDisplay/Display1");

			// Saving before any try only says so.
			enchant.Find("ButtonSave").GetComponent<Button>().onClick.Invoke();
			m_town.RunUntil(() => false, 5);
			Assert.False(Sent("UltimateGearEnchantResultSave"));

			// Diamonds chosen after gold turn gold off, and a try then asks the recipe's 5 diamonds alone: with 4 it opens
			// the get-way popup for diamonds, whose first way charges them.
			Toggle gold = enchant.Find("Bottom/ImageBotLeftBg").GetComponent<Toggle>();
			gold.isOn = true;
			enchant.Find("Bottom/ImageBotRightBg").GetComponent<Toggle>().isOn = true;
			Assert.False(gold.isOn);
			Hero.Dia = 4;
			enchant.Find("ButtonTry").GetComponent<Button>().onClick.Invoke();
			Transform getWay = GameObject.Find("PanelPopupGetWay").transform;
			Assert.Equal(Config.instance.Dic["A26_BTN_002"], getWay.Find("PopupBackground/ScrollRect/Viewport/Content").GetChild(0).Find("Text").GetComponent<Text>().text);
			getWay.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();

			// A try paid in gold, chosen again with one tap (the alert's apply accepts the bound gold and scroll), then
			// its result saved.
			gold.isOn = true;
			enchant.Find("ButtonTry").GetComponent<Button>().onClick.Invoke();
			GameObject.Find("PanelPopupUltimateRefinery").transform.Find("PopupAlert/PopupBackground/ButtonApply").GetComponent<Button>().onClick.Invoke();
			Assert.True(Sent("UltimateGearEnchant"));
			Assert.True(m_town.RunUntil(() => Hero.OwnGold == 900, 100));
			Assert.Equal(1, Hero.GetInventorySlot(49).Count);
			enchant.Find("ButtonSave").GetComponent<Button>().onClick.Invoke();
			Assert.True(Sent("UltimateGearEnchantResultSave"));
			Assert.True(m_town.RunUntil(() => blade.GetUltimateOption(11) == 12, 100));
			Assert.Equal(9, blade.GetUltimateOption(12));
			Applied("ResponseUltimateGearEnchantResultSave");

			// The gem tab by its own toggle, the blade again from the bag's list; the second gem's toggle shows its
			// recipe's gold and enchants with that gem (the alert's apply accepts the bound gem and gold); the reply's
			// gem option, gold and gem slot are the client's. Then back to the enchant tab by its toggle.
			reinforce.Find("Toggles/Toggle2").GetComponent<Toggle>().isOn = true;
			reinforce.Find("RightDisplay/Toggles2/Toggle1").GetComponent<Toggle>().isOn = true;
			reinforce.Find("RightDisplay/Inventory/Mask/Board").GetChild(0).Find("Tab").GetComponent<Button>().onClick.Invoke();
			Transform gem = reinforce.Find("LeftDisplay/Display2");
			int nGemId = 0;
			reinforce.GetComponent<PopupUltimateReinforceControl>().SendUltimateGearGemEnchantEvent += (sGearId, nGem, bOwned) => nGemId = nGem;
			gem.Find("ImageMidBg/Gems/Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
			Assert.Equal("150", gem.Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text);
			GameObject.Find("PanelPopupUltimateRefinery").transform.Find("PopupAlert/PopupBackground/ButtonApply").GetComponent<Button>().onClick.Invoke();
			Assert.True(Sent("UltimateGearGemEnchant") && nGemId == 31002);
			Assert.True(m_town.RunUntil(() => blade.GetGemOption(12) == 5, 100));
			Assert.Equal(750, Hero.OwnGold);
			Assert.Equal(1, Hero.GetInventorySlot(50).Count);
			Applied("UpdateUltimateGearGemEnchant");
			reinforce.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
			Assert.True(enchant.gameObject.activeSelf && !gem.gameObject.activeSelf);
		}
		finally
		{
			if (GameObject.Find("PanelPopupUltimateRefinery") != null)
				UI.OnCloseUltimateRefineryPopup();
			Hero.CharacterId = nCharacterId;
			Hero.OwnGold = nOwnGold;
			Hero.Gold = nGold;
			Hero.Dia = nDia;
			Hero.InventoryList.RemoveAll(a => a.SlotNo >= 48 && a.SlotNo <= 50);
		}
	}
}
