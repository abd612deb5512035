using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The bag and its items, from the inventory popups and the HUD (the money buff from an instance's screen),
// against the stand-in game server.
[Collection("Town")]
public class InventoryTests
{
	readonly Town m_town;

	public InventoryTests(Town town)
	{
		m_town = town;
	}

	static GameUI GameUI { get { return Object.FindObjectOfType<GameUI>(); } }

	static Character Hero { get { return Config.instance.SelectedPlayCharacter; } }

	static InventorySlot PutInBag(int nSlotNo, int nSlotItemType, CItem item, int nCount)
	{
		Hero.InventoryList.RemoveAll(a => a.SlotNo == nSlotNo);
		InventorySlot slot = new InventorySlot() { SlotNo = nSlotNo, SlotItemType = nSlotItemType, SlotItem = item, Count = nCount };
		Hero.InventoryList.Add(slot);
		return slot;
	}

	// The bag's stack of six, its info's stepper down to one and up to two, and the split button: the server's
	// new slot holds the two. A tap on the first locked slot and its extend button: the bag has one more slot, the
	// server's diamonds kept. The bag's arrange button: the bag takes the server's layout, the two stacks its one of six.
	[Fact]
	public void SplittingExtendingAndArrangingTheBagTakeTheServersLayout()
	{
		InventorySlot slot = PutInBag(23, (int)InventoryItemType.Item, new HeroItem() { ItemId = 1, Owned = true }, 6);
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 24 || a.SlotNo >= Hero.InventorySlotCount);
		int nSent = m_town.Servers.Game.Received.Count, nSlots = Hero.InventorySlotCount, nDia = Hero.Dia;
		Hero.SetDia(10);
		try
		{
			PopupCharacterPopupControl info = m_town.TapBagSlot(23);
			for (int i = 0; i < 5; i++)
				Town.PressInfo(info, "ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus");
			Town.PressInfo(info, "ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus");
			Town.PressInfo(info, "ImageItemInfo/Buttons/ButtonDiv");
			Assert.True(m_town.Sent("DivideInventoryItem", nSent));
			Assert.True(m_town.RunUntil(() => slot.Count == 4 && Hero.InventoryList.Exists(a => a.SlotNo == 24 && a.Count == 2 && a.SlotItemId == 1), 200));

			m_town.TapBagSlot(nSlots).transform.Find("ImageExtendSlot/ButtonExtend").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.Sent("ExtendInventorySlot", nSent));
			Assert.True(m_town.RunUntil(() => Hero.InventorySlotCount == nSlots + 1, 200));
			Assert.Equal(5, Hero.Dia);

			Transform bag = GameObject.Find("PanelPopupCharacter").transform.Find("PopupBackground/Display1");
			// The arrange button does nothing until the bag's first three pages are built (the last slot of page 2 done).
			Assert.True(m_town.RunUntil(() => bag.Find("ImageInventory/List/Grid2/InvenItem059") != null, 100));
			m_town.RunUntil(() => false, 1);
			bag.Find("Inventory/ButtonArrange").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.Sent("ArrangeInventory", nSent));
			Assert.True(m_town.RunUntil(() => Hero.InventoryList.Exists(a => a.SlotNo == 23 && a.Count == 6 && a.SlotItemId == 1), 200));
			Assert.DoesNotContain(Hero.InventoryList, a => a.SlotNo == 24);
			Assert.Equal("6", bag.Find("ImageInventory/List/Grid1/InvenItem023/TextCount").GetComponent<Text>().text);
			Assert.False(bag.Find("ImageInventory/List/Grid1/InvenItem024/TextCount").gameObject.activeSelf);
		}
		finally
		{
			GameUI.OnCloseCharacterPopup();
			Hero.InventorySlotCount = nSlots;
			Hero.SetDia(nDia);
		}
	}

	// The bag's stack of five, its info's stepper down to two and the sell button: the rest stays and the
	// server's gold is taken.
	[Fact]
	public void SellingPartOfAStackKeepsTheRestAndTakesTheGold()
	{
		InventorySlot slot = PutInBag(26, (int)InventoryItemType.Item, new HeroItem() { ItemId = 21001, Owned = true }, 5);
		PopupCharacterPopupControl info = m_town.TapBagSlot(26);
		try
		{
			for (int i = 0; i < 3; i++)
				Town.PressInfo(info, "ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus");
			Town.PressInfo(info, "ImageItemInfo/Buttons/ButtonSell");

			Assert.True(m_town.RunUntil(() => slot.Count == 3, 200));
			Assert.Contains("SellInventoryItem", m_town.Servers.Game.Received);
			Assert.Equal(1300, Hero.OwnGold);
		}
		finally
		{
			GameUI.OnCloseCharacterPopup();
		}
	}

	// The bag's unidentified gear and its info's appraise button put the identified gear in its slot.
	[Fact]
	public void IdentifyingGearRevealsIt()
	{
		InventorySlot slot = PutInBag(27, (int)InventoryItemType.Gear, new HeroGear() { AccountHeroGearId = Guid.Empty.ToString(), GearId = 101, Grade = 1, Identified = false }, 1);
		try
		{
			Town.PressInfo(m_town.TapBagSlot(27), "ImageUndefinedItem/ButtonValuation");

			Assert.True(m_town.RunUntil(() => ((HeroGear)slot.SlotItem).Identified, 200));
			Assert.Contains("IdentifyGear", m_town.Servers.Game.Received);
			Assert.Equal(12, ((HeroGear)slot.SlotItem).Strength);
		}
		finally
		{
			GameUI.OnCloseCharacterPopup();
		}
	}

	// The bag's enchanted gear and its info's disassemble button ask a confirmation; its toggle (ask no more) and
	// confirm button: the gear leaves the bag, yields magic powder, and the game keeps the toggle's choice.
	[Fact]
	public void DisassemblingGearYieldsMagicPowder()
	{
		PutInBag(28, (int)InventoryItemType.Gear, new HeroGear() { AccountHeroGearId = Guid.NewGuid().ToString(), GearId = 101, Grade = 1, EnchantLevel = 1, Identified = true }, 1);
		long lMagicPowder = Hero.MagicPowder;
		try
		{
			PopupCharacterPopupControl info = m_town.TapBagSlot(28);
			Town.PressInfo(info, "ImageEquipmentInfo/Buttons/ButtonDisasmb");
			Transform confirm = info.transform.Find("ImageDisassembleConfirm/ImageBg");
			Assert.True(confirm.gameObject.activeInHierarchy, "the confirmation shows");
			confirm.Find("ImageBackground/Toggle").GetComponent<Toggle>().isOn = true;
			confirm.Find("ButtonConfirm").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => Hero.MagicPowder == lMagicPowder + 30, 200));
			Assert.Contains("DisassembleGear", m_town.Servers.Game.Received);
			Assert.DoesNotContain(Hero.InventoryList, a => a.SlotNo == 28);
			Assert.True(GameUI.DisassembleCheck);
		}
		finally
		{
			GameUI.OnCloseCharacterPopup();
			GameUI.DisassembleCheck = false;
		}
	}

	// The bag's gold pocket, exp ticket and diamond pocket (three cases of the use switch) by their info's use
	// button, one at a time: one of each is spent, the hero takes the server's gold, exp and diamonds.
	[Fact]
	public void UsingPocketsAndTicketsSpendsOneForTheServersGoldExpAndDiamonds()
	{
		int nOwnDia = Hero.OwnDia;
		try
		{
			Use(29, 21001, "UseGoldPocket");
			Assert.Equal(1500, Hero.OwnGold);
			Use(13, 23001, "UseExpTicket");
			Assert.Equal(60, Hero.Experience);
			Use(14, 24001, "UseOwnDiaPocket");
			Assert.Equal(70, Hero.OwnDia);
		}
		finally
		{
			GameUI.OnCloseCharacterPopup();
			Hero.OwnDia = nOwnDia;
			Hero.InventoryList.RemoveAll(a => a.SlotNo == 13 || a.SlotNo == 14);
		}
	}

	// A stack of three of the item in the bag slot, used by its info's use button: the command is sent, one is spent.
	void Use(int nSlotNo, int nItemId, string sCommand)
	{
		InventorySlot slot = PutInBag(nSlotNo, (int)InventoryItemType.Item, new HeroItem() { ItemId = nItemId, Owned = true }, 3);
		Town.PressInfo(m_town.TapBagSlot(nSlotNo), "ImageItemInfo/Buttons/ButtonUse");
		Assert.True(m_town.RunUntil(() => slot.Count == 2, 200));
		Assert.Contains(sCommand, m_town.Servers.Game.Received);
	}

	// The HUD potion button drinks the set manual potion: one less in the bag, the hero's HP from the reply.
	// Held (pressed and dragged, the drag's calls filling the list once), it lists the bag's two potions; a tap on the
	// second sets it (HpPotionSetting) and the button shows it. The game settings popup's potion slider sets the
	// auto-potion rate (PotionAutoRateBattleSetting).
	[Fact]
	public void ThePotionButtonDrinksAPotion()
	{
		PutInBag(25, (int)InventoryItemType.Item, new HeroItem() { ItemId = 1, Owned = true }, 3);
		int nManual = Hero.ManualHpPotionId;
		Hero.ManualHpPotionId = 1;
		int nPotions = Hero.GetInventoryItemCount(1);

		Town.PressHud("PanelMenuRight/ButtonPotion");

		Assert.True(m_town.RunUntil(() => Hero.GetInventoryItemCount(1) == nPotions - 1, 200));
		Assert.Contains("UseHPPotion", m_town.Servers.Game.Received);
		Assert.Equal(450, Hero.Hp);

		// The auto-potion rate: the game settings popup (the hero's overhead auto-battle button) moves its slider.
		float fRate = Hero.HpPotionAutoRate;
		int nSent = m_town.Servers.Game.Received.Count;
		Transform canvas = GameObject.Find("Canvas").transform;
		Toggle auto = canvas.Find("PanelMenuRight/ToggleAuto").GetComponent<Toggle>();
		Transform settings = null;
		try
		{
			PutInBag(26, (int)InventoryItemType.Item, new HeroItem() { ItemId = 2, Owned = true }, 2);
			EventTrigger button = canvas.Find("PanelMenuRight/ButtonPotion").GetComponent<EventTrigger>();
			PointerEventData pointer = new PointerEventData(EventSystem.current);
			button.OnPointerDown(pointer);
			button.OnDrag(pointer);
			button.OnDrag(pointer);
			Transform list = canvas.Find("PanelPotion/Background/ScrollView/Viewport/Content");
			Assert.Equal(new[] { "Potion1", "Potion2" }, Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).name));
			list.Find("Potion2").GetComponent<Button>().OnPointerClick(null);
			button.OnPointerUp(pointer);
			Assert.True(m_town.Sent("HpPotionSetting", nSent));
			Assert.True(m_town.RunUntil(() => Hero.ManualHpPotionId == 2, 100));
			Assert.Equal("item_0002", canvas.Find("PanelMenuRight/ButtonPotion/ImagePotion").GetComponent<Image>().sprite.name);
			Assert.Equal("2", canvas.Find("PanelMenuRight/ButtonPotion/TextCount").GetComponent<Text>().text);
			Assert.False(canvas.Find("PanelPotion").gameObject.activeSelf);

			auto.isOn = true;
			Town.PressHud("PanelHUD/" + InGameController.Inst.PlayerId + "/AutoBattle/HUDButton");
			settings = GameObject.Find("PanelPopupGameSetting").transform;
			settings.Find("PopupBackground/PotionRate/Slider").GetComponent<Slider>().value = fRate == 40 ? 60 : 40;
			Assert.True(m_town.Sent("PotionAutoRateBattleSetting", nSent));
			Assert.Equal(fRate == 40 ? 60 : 40, Hero.HpPotionAutoRate);
			Assert.Equal((fRate == 40 ? 60 : 40) + "%", settings.Find("PopupBackground/PotionRate/TextValue").GetComponent<Text>().text);
		}
		finally
		{
			if (settings != null)
				settings.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
			auto.isOn = false;
			Hero.HpPotionAutoRate = fRate;
			Hero.InventoryList.RemoveAll(a => a.SlotNo == 26);
			Hero.ManualHpPotionId = nManual;
		}
	}

	// The warehouse's gold button, the amount by the dial (2, 0, 0, OK), bound gold by its tap (plain gold, on at
	// first, goes off) and the store button: the server's purse and warehouse amounts are taken; 150 by the get-back button
	// likewise. Its two arrange buttons, once both lists are built: the warehouse's two stacks and the bag take the
	// server's layouts.
	[Fact]
	public void DepositingGoldAndArrangingTakeTheServersWarehouse()
	{
		InventorySlot[] stored = Hero.WarehouseList.ToArray();
		Hero.WarehouseList.Clear();
		Hero.WarehouseList.Add(new InventorySlot() { SlotNo = 3, SlotItemType = (int)InventoryItemType.Item, SlotItem = new HeroItem() { ItemId = 1, Owned = true }, Count = 2 });
		Hero.WarehouseList.Add(new InventorySlot() { SlotNo = 7, SlotItemType = (int)InventoryItemType.Item, SlotItem = new HeroItem() { ItemId = 1, Owned = true }, Count = 3 });
		PutInBag(2, (int)InventoryItemType.Item, new HeroItem() { ItemId = 1, Owned = true }, 6);
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 23);
		int nSent = m_town.Servers.Game.Received.Count;
		Town.PressHud("PanelMenuRightBottom1/Grid/ButtonMenuWarehouse");
		try
		{
			Transform warehouse = GameObject.Find("PanelPopupWarehouse").transform;
			Action<string[]> dial = keys =>
			{
				warehouse.Find("PopupBackground/Warehouse/ButtonGoldManagement").GetComponent<Button>().onClick.Invoke();
				warehouse.Find("PopupGoldManagement/PopupBackground/GoldQuantity/ButtonInputGoldQuantity").GetComponent<Button>().onClick.Invoke();
				foreach (string sKey in keys)
					warehouse.Find("PopupGoldInput/PopupBackground/ImageDialNumberPlate/DialNumberList/Button" + sKey).GetComponent<Button>().onClick.Invoke();
			};
			dial(new[] { "2", "0", "0", "Ok" });
			Transform gold = warehouse.Find("PopupGoldManagement/PopupBackground");
			Toggle plain = gold.Find("ImageGoldManagement/Toggles/ToggleGold").GetComponent<Toggle>();
			Assert.True(plain.isOn);
			gold.Find("ImageGoldManagement/Toggles/ToggleBelongGold").GetComponent<Toggle>().OnPointerClick(null);
			Assert.False(plain.isOn);
			gold.Find("ButtonStorage").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => Hero.WarehouseOwnGold == 200, 200));
			Assert.Contains("WarehouseDepositGold", m_town.Servers.Game.Received);
			Assert.Equal(800, Hero.OwnGold);
			dial(new[] { "1", "5", "0", "Ok" });
			gold.Find("ButtonGetBack").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.Sent("WarehouseWithdrawGold", nSent));
			Assert.True(m_town.RunUntil(() => Hero.WarehouseOwnGold == 50, 200));
			Assert.Equal(950, Hero.OwnGold);

			// The arrange buttons do nothing while the lists' pages are built (a row a frame, each page's last row wired a
			// frame after it appears).
			Transform bg = warehouse.Find("PopupBackground");
			Assert.True(m_town.RunUntil(() => bg.Find("ImageWarehouse/List/Grid1/WarehouseItem047") != null && bg.Find("ImageInventory/List/Grid2/InvenItem059") != null, 100));
			m_town.RunUntil(() => false, 1);
			bg.Find("Warehouse/ButtonArrange").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.Sent("ArrangeWarehouse", nSent));
			Assert.True(m_town.RunUntil(() => Hero.WarehouseList.Count == 1 && Hero.WarehouseList[0].SlotNo == 0 && Hero.WarehouseList[0].Count == 5, 200));
			bg.Find("Inventory/ButtonArrange").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.Sent("ArrangeInventory", nSent));
			Assert.True(m_town.RunUntil(() => Hero.InventoryList.Exists(a => a.SlotNo == 23 && a.Count == 6), 200));
			Assert.DoesNotContain(Hero.InventoryList, a => a.SlotNo == 2);
		}
		finally
		{
			GameUI.CloseWarehousePopup();
			Hero.WarehouseList.Clear();
			Hero.WarehouseList.AddRange(stored);
		}
	}

	// The warehouse's slots, the auto-insert on: a bag stack's tap puts it all in, the server's two warehouse stacks taken. The
	// auto-insert off: a warehouse stack's tap opens its info, the stepper up to three and the take-out button: the
	// stack keeps one, the server's two bag stacks taken. The first locked slot's tap and the extend button: one more
	// slot, the server's diamonds kept.
	[Fact]
	public void TappingTheWarehousesSlotsMovesItemsAndExtendsIt()
	{
		InventorySlot[] stored = Hero.WarehouseList.ToArray();
		Hero.WarehouseList.Clear();
		Hero.WarehouseList.Add(new InventorySlot() { SlotNo = 0, SlotItemType = (int)InventoryItemType.Item, SlotItem = new HeroItem() { ItemId = 1, Owned = true }, Count = 97 });
		PutInBag(1, (int)InventoryItemType.Item, new HeroItem() { ItemId = 1, Owned = true }, 98);
		PutInBag(2, (int)InventoryItemType.Item, new HeroItem() { ItemId = 1, Owned = true }, 6);
		int nSent = m_town.Servers.Game.Received.Count, nSlots = Hero.WarehouseSlotCount, nDia = Hero.Dia;
		Hero.SetDia(10);
		Town.PressHud("PanelMenuRightBottom1/Grid/ButtonMenuWarehouse");
		Transform warehouse = GameObject.Find("PanelPopupWarehouse").transform, bg = warehouse.Find("PopupBackground");
		try
		{
			Assert.True(m_town.RunUntil(() => bg.Find("ImageWarehouse/List/Grid1/WarehouseItem047") != null && bg.Find("ImageInventory/List/Grid2/InvenItem059") != null, 100));
			m_town.RunUntil(() => false, 1);
			Assert.True(bg.Find("Warehouse/ButtonAutoInsert/InsertOn").gameObject.activeSelf);
			bg.Find("ImageInventory/List/Grid0/InvenItem002").GetComponent<Button>().OnPointerClick(null);
			Assert.True(m_town.Sent("WarehouseDepositItem", nSent));
			Assert.True(m_town.RunUntil(() => Hero.WarehouseList.Exists(a => a.SlotNo == 1 && a.Count == 4), 200));
			Assert.Equal(99, Hero.WarehouseList.Find(a => a.SlotNo == 0).Count);
			Assert.DoesNotContain(Hero.InventoryList, a => a.SlotNo == 2);

			bg.Find("Warehouse/ButtonAutoInsert/InsertOn").GetComponent<Button>().onClick.Invoke();
			bg.Find("ImageWarehouse/List/Grid0/WarehouseItem001").GetComponent<Button>().OnPointerClick(null);
			Transform info = warehouse.Find("PopupEquipmentInfo/EquipmentInfo/ImageItemInfo");
			RepeatButton plus = info.Find("SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<RepeatButton>();
			for (int i = 0; i < 2; i++)
			{
				plus.OnPointerDown(null);
				plus.OnPointerUp(null);
			}
			info.Find("Buttons/ButtonOut").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.Sent("WarehouseWithdrawItem", nSent));
			Assert.True(m_town.RunUntil(() => Hero.InventoryList.Exists(a => a.SlotNo == 2 && a.Count == 2), 200));
			Assert.Equal(1, Hero.WarehouseList.Find(a => a.SlotNo == 1).Count);
			Assert.Equal(99, Hero.GetInventorySlot(1).Count);

			bg.Find("ImageWarehouse/List/Grid" + nSlots / 24 + "/WarehouseItem" + nSlots.ToString("000")).GetComponent<Button>().OnPointerClick(null);
			warehouse.Find("PopupExtendSlot/PopupBackground/ButtonExtend").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.Sent("ExtendWarehouseSlot", nSent));
			Assert.True(m_town.RunUntil(() => Hero.WarehouseSlotCount == nSlots + 1, 200));
			Assert.Equal(5, Hero.Dia);
		}
		finally
		{
			bg.Find("Warehouse/ButtonAutoInsert/InsertOff").GetComponent<Button>().onClick.Invoke();
			GameUI.CloseWarehousePopup();
			Hero.WarehouseList.Clear();
			Hero.WarehouseList.AddRange(stored);
			Hero.WarehouseSlotCount = nSlots;
			Hero.SetDia(nDia);
		}
	}

	// In an instance (the Abyss Tower), the screen's buff button opens the money buffs' popup at its first
	// toggle, the gold buff; the diamond buff chosen turns it off, and the popup closed and reopened is at the gold buff
	// alone, which its apply button buys: the gold is paid and the gold buff's attributes are put on the hero, not the
	// diamond buff's.
	[Fact]
	public void BuyingTheGoldBuffPaysAndAddsIt()
	{
		new DungeonTests(m_town).AbyssTower(() =>
		{
			// The buff costs 100 gold: the hero has 1000, whatever the tests before left.
			Hero.OwnGold = 1000;
			Transform dungeon = Object.FindObjectOfType<DungeonUI>().transform;
			Button buff = dungeon.Find("PanelBackground/ButtonBuff").GetComponent<Button>();
			Assert.True(buff.gameObject.activeInHierarchy, "the buff button shows");
			buff.onClick.Invoke();
			Transform popup = dungeon.Find("PopupBPBuff/PopupBackground");
			Assert.True(popup.gameObject.activeInHierarchy, "the buff popup shows");
			Toggle gold = popup.Find("Display/Toggles/Image0/Toggle").GetComponent<Toggle>();
			Toggle dia = popup.Find("Display/Toggles/Image1/Toggle").GetComponent<Toggle>();
			Assert.True(gold.isOn);
			dia.isOn = true;
			Assert.False(gold.isOn);
			popup.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
			buff.onClick.Invoke();
			Assert.True(gold.isOn && !dia.isOn, "reopened at the gold buff alone");
			popup.Find("ButtonApply").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => Hero.GoldBuffList.Count == 2, 200));
			Assert.Contains("MoneyBuffUse", m_town.Servers.Game.Received);
			Assert.Equal(900, Hero.OwnGold);
			Assert.Equal(500, Hero.GoldBuffList.Find(a => a.AttrId == 5).Value);
			Assert.Empty(Hero.DiaBuffList);
			Assert.False(popup.gameObject.activeInHierarchy);
		});
	}

	// The HUD's auto toggle starts auto-battle, whose overhead button on the hero opens the game settings; the
	// potion's looting toggle, switched, is kept once the server accepts it, the other choices as they were; the auto
	// toggle stops auto-battle again.
	[Fact]
	public void LootingPreferencesAreKeptOnceAccepted()
	{
		// The screens that the last test closed go at the end of the frame, as the player sees them go.
		m_town.RunUntil(() => false, 1);
		bool bPotion = Hero.IsLootPotion, bGold = Hero.IsLootGold;
		int nSent = m_town.Servers.Game.Received.Count;
		Transform canvas = GameObject.Find("Canvas").transform;
		Toggle auto = canvas.Find("PanelMenuRight/ToggleAuto").GetComponent<Toggle>();
		auto.isOn = true;
		try
		{
			Assert.True(auto.transform.Find("Background/Image").gameObject.activeSelf, "the auto toggle lights (OnValueChangedAutoPlay)");
			string sOverhead = "PanelHUD/" + InGameController.Inst.PlayerId + "/AutoBattle";
			Assert.True(canvas.Find(sOverhead).gameObject.activeInHierarchy, "the overhead auto-battle button shows");
			Town.PressHud(sOverhead + "/HUDButton");
			Transform settings = GameObject.Find("PanelPopupGameSetting").transform;
			try
			{
				settings.Find("PopupBackground/Looting/Toggle6").GetComponent<Toggle>().isOn = !bPotion;

				Assert.True(m_town.Sent("LootingBattleSetting", nSent));
				Assert.True(m_town.RunUntil(() => Hero.IsLootPotion != bPotion, 200));
				Assert.Equal(bGold, Hero.IsLootGold);
			}
			finally
			{
				settings.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
			}
		}
		finally
		{
			auto.isOn = false;
		}
	}
}
