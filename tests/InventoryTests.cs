using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 51-59: the bag and its items, from the inventory popups and the HUD, against the stand-in game server.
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

	// A popup's event reaches GameUI's handler for it (the popups' prefabs, which raise them, are not loaded).
	static void Raise(string sHandler, params object[] args)
	{
		typeof(GameUI).GetMethod(sHandler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(GameUI, args);
	}

	static InventorySlot PutInBag(int nSlotNo, int nSlotItemType, CItem item, int nCount)
	{
		Hero.InventoryList.RemoveAll(a => a.SlotNo == nSlotNo);
		InventorySlot slot = new InventorySlot() { SlotNo = nSlotNo, SlotItemType = nSlotItemType, SlotItem = item, Count = nCount };
		Hero.InventoryList.Add(slot);
		return slot;
	}

	// Job 51: the HUD's bag button opens the bag tab; its arrange button sends ArrangeInventory and the bag takes the
	// server's layout: the two potion stacks become the server's one stack of seven in slot 23, and the slots show it.
	[Fact]
	public void ArrangingTheBagTakesTheServersLayout()
	{
		PutInBag(2, (int)InventoryItemType.Item, new HeroItem() { ItemId = 1, Owned = true }, 3);
		PutInBag(21, (int)InventoryItemType.Item, new HeroItem() { ItemId = 1, Owned = true }, 4);
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 23);
		int nSent = m_town.Servers.Game.Received.Count;
		Town.PressHud("PanelMenuBottom/Default/ButtonMenuInventory");
		Transform bag = GameObject.Find("PanelPopupCharacter").transform.Find("PopupBackground/Display1");
		try
		{
			// The bag builds its three pages of slots over frames (OnArrangeInventory does nothing while pages 1 and 2 are built).
			m_town.RunUntil(() => false, 20);
			bag.Find("Inventory/ButtonArrange").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.Sent("ArrangeInventory", nSent));
			Assert.True(m_town.RunUntil(() => Hero.InventoryList.Exists(a => a.SlotNo == 23 && a.Count == 7 && a.SlotItemId == 1), 200));
			Assert.DoesNotContain(Hero.InventoryList, a => a.SlotNo == 2 || a.SlotNo == 21);
			Assert.Equal("7", bag.Find("ImageInventory/List/Grid1/InvenItem023/TextCount").GetComponent<Text>().text);
			Assert.False(bag.Find("ImageInventory/List/Grid0/InvenItem002/TextCount").gameObject.activeSelf);
			Assert.False(bag.Find("ImageInventory/List/Grid1/InvenItem021/TextCount").gameObject.activeSelf);
		}
		finally
		{
			bag.parent.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
	}

	// Job 52: selling part of a stack leaves the rest and takes the server's gold.
	[Fact]
	public void SellingPartOfAStackKeepsTheRestAndTakesTheGold()
	{
		InventorySlot slot = PutInBag(26, (int)InventoryItemType.Item, new HeroItem() { ItemId = 21001, Owned = true }, 5);
		Town.PressHud("PanelMenuBottom/Default/ButtonMenuInventory");
		try
		{
			Raise("OnSellHeroItem", 26, 2);

			Assert.True(m_town.RunUntil(() => slot.Count == 3, 200));
			Assert.Contains("SellInventoryItem", m_town.Servers.Game.Received);
			Assert.Equal(1300, Hero.OwnGold);
		}
		finally
		{
			GameUI.OnCloseCharacterPopup();
		}
	}

	// Job 53: appraising unidentified gear puts the identified gear in its slot.
	[Fact]
	public void IdentifyingGearRevealsIt()
	{
		InventorySlot slot = PutInBag(27, (int)InventoryItemType.Gear, new HeroGear() { AccountHeroGearId = Guid.Empty.ToString(), GearId = 101, Grade = 1, Identified = false }, 1);

		GameUI.OnIdentifyGear(27);

		Assert.True(m_town.RunUntil(() => ((HeroGear)slot.SlotItem).Identified, 200));
		Assert.Contains("IdentifyGear", m_town.Servers.Game.Received);
		Assert.Equal(12, ((HeroGear)slot.SlotItem).Strength);
	}

	// Job 54: disassembled gear leaves the bag and yields magic powder.
	[Fact]
	public void DisassemblingGearYieldsMagicPowder()
	{
		string sGearId = Guid.NewGuid().ToString();
		PutInBag(28, (int)InventoryItemType.Gear, new HeroGear() { AccountHeroGearId = sGearId, GearId = 101, Grade = 1, Identified = true }, 1);
		long lMagicPowder = Hero.MagicPowder;

		Raise("OnDisassembleGear", sGearId, false);

		Assert.True(m_town.RunUntil(() => Hero.MagicPowder == lMagicPowder + 30, 200));
		Assert.Contains("DisassembleGear", m_town.Servers.Game.Received);
		Assert.DoesNotContain(Hero.InventoryList, a => a.SlotNo == 28);
	}

	// Job 55: using gold pockets from the bag spends them and takes the server's gold.
	[Fact]
	public void UsingGoldPocketsSpendsThemForGold()
	{
		InventorySlot slot = PutInBag(29, (int)InventoryItemType.Item, new HeroItem() { ItemId = 21001, Owned = true }, 3);

		Raise("OnUseHeroItem", 29, 2);

		Assert.True(m_town.RunUntil(() => slot.Count == 1, 200));
		Assert.Contains("UseGoldPocket", m_town.Servers.Game.Received);
		Assert.Equal(1500, Hero.OwnGold);
	}

	// Job 56: the HUD potion button drinks the set manual potion: one less in the bag, the hero's HP from the reply.
	[Fact]
	public void ThePotionButtonDrinksAPotion()
	{
		PutInBag(25, (int)InventoryItemType.Item, new HeroItem() { ItemId = 1, Owned = true }, 3);
		Hero.ManualHpPotionId = 1;
		int nPotions = Hero.GetInventoryItemCount(1);

		Town.PressHud("PanelMenuRight/ButtonPotion");

		Assert.True(m_town.RunUntil(() => Hero.GetInventoryItemCount(1) == nPotions - 1, 200));
		Assert.Contains("UseHPPotion", m_town.Servers.Game.Received);
		Assert.Equal(450, Hero.Hp);
	}

	// Job 57: gold goes into the warehouse: the server's purse and warehouse amounts are taken.
	[Fact]
	public void DepositingGoldMovesItToTheWarehouse()
	{
		Town.PressHud("PanelMenuRightBottom1/Grid/ButtonMenuWarehouse");
		try
		{
			GameUI.SendWarehouseDepositGold(200, true);

			Assert.True(m_town.RunUntil(() => Hero.WarehouseOwnGold == 200, 200));
			Assert.Contains("WarehouseDepositGold", m_town.Servers.Game.Received);
			Assert.Equal(800, Hero.OwnGold);
		}
		finally
		{
			GameUI.CloseWarehousePopup();
		}
	}

	// Job 58: the gold buff is paid and put on the hero.
	[Fact]
	public void BuyingTheGoldBuffPaysAndAddsIt()
	{
		int nOwnGold = Hero.OwnGold;

		GameUI.SendMoneyBuffUse(1);

		Assert.True(m_town.RunUntil(() => Hero.GoldBuffList.Count == 1, 200));
		Assert.Contains("MoneyBuffUse", m_town.Servers.Game.Received);
		Assert.Equal(nOwnGold - 100, Hero.OwnGold);
	}

	// Job 59: looting preferences are kept once the server accepts them.
	[Fact]
	public void LootingPreferencesAreKeptOnceAccepted()
	{
		List<bool> loot = new List<bool> { false, true, true, true, true, true, false, true, true, false };

		GameUI.OnLootingBattleSetting(loot);

		Assert.True(m_town.RunUntil(() => Hero.IsLootGearGrade2 && Hero.IsLootGold, 200));
		Assert.Contains("LootingBattleSetting", m_town.Servers.Game.Received);
		Assert.False(Hero.IsLootPotion);
	}
}
