using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Shops and economy, bought from the town against the stand-in game server.
[Collection("Town")]
public class ShopTests
{
	readonly Town m_town;

	public ShopTests(Town town)
	{
		m_town = town;
	}

	static GameUI UI
	{
		get { return Object.FindObjectOfType<GameUI>(); }
	}

	static Character Hero { get { return Config.instance.SelectedPlayCharacter; } }

	// The toast with the text shows within 100 frames.
	bool ToastShown(string sText)
	{
		return m_town.RunUntil(() => Town.ToastShown(sText), 100);
	}

	bool Sent(string sCommand, int nFrom)
	{
		return m_town.Sent(sCommand, nFrom, 200);
	}

	// The gacha shop by the HUD's selection box button, its first frames run.
	void OpenGacha()
	{
		Town.PressHud("PanelMenuRightTop/Grid/ButtonMenuSelect");
		m_town.RunUntil(() => false, 3);
	}

	// The variety shop opens on its default category's goods; a product picked there and bought with its info
	// popup's button puts the goods in the bag and takes the server's gold.
	[Fact]
	public void BuyingInTheVarietyShopFillsTheBagAndTakesTheGold()
	{
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 95);
		Town.OpenStore(0);
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupVarietyShop") != null, 200));
		Transform popup = GameObject.Find("PanelPopupVarietyShop").transform;
		try
		{
			Transform rows = popup.Find("PopupBackground/Displays/Display1/ImageItems/Scroll View/Viewport/Content");
			Assert.Equal(new[] { "item0", "item1" }, rows.Cast<Transform>().Select(a => a.name));
			rows.Find("item0").GetComponent<Button>().onClick.Invoke();
			popup.Find("PopupEquipmentInfo/EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => Hero.InventoryList.Exists(a => a.SlotNo == 95 && a.Count == 4 && a.SlotItemId == 21001), 200));
			Assert.Contains("BuyProduct", m_town.Servers.Game.Received);
			Assert.Equal(900, Hero.OwnGold);
		}
		finally
		{
			popup.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
	}

	// The variety shop's limited tab offers a product paid with diamonds; with enough diamonds its info popup's
	// buy button buys it, counts the sale and takes the server's diamonds.
	[Fact]
	public void AVarietyLimitedProductPaidWithDiamondsIsBoughtWithThem()
	{
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 96);
		int nDia = Hero.Dia;
		Hero.SetDia(100);
		Town.OpenStore(0);
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupVarietyShop") != null, 200));
		Transform popup = GameObject.Find("PanelPopupVarietyShop").transform;
		try
		{
			LimitedProduct product = Config.instance.StoreList[0].LimitedProductMasterList.Find(a => a.MasterId == 8).LimitedProductList.Find(a => a.ProductId == 80);
			popup.Find("PopupBackground/Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
			popup.Find("PopupBackground/Displays/Display0/ImageItems/Scroll View/Viewport/Content/item80").GetComponent<Button>().onClick.Invoke();
			popup.Find("PopupEquipmentInfo/EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.Invoke();

			Assert.Null(GameObject.Find("PanelPopupGetWay"));
			Assert.True(m_town.RunUntil(() => product.SellCount == 1, 200));
			Assert.Contains("BuyLimitedProduct", m_town.Servers.Game.Received);
			Assert.Equal(40, Hero.Dia);
		}
		finally
		{
			if (GameObject.Find("PanelPopupGetWay") != null)
				GameObject.Find("PanelPopupGetWay").transform.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
			if (popup != null)
				popup.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
			Hero.SetDia(nDia);
		}
	}

	// The luxury shop builds its tabs from the luxury store (StoreList[1]); a product picked on a tab and
	// bought with its info popup's button fills the bag.
	[Fact]
	public void BuyingOnALuxuryShopTabFillsTheBag()
	{
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 95);
		int nDia = Hero.Dia;
		Hero.SetDia(100);
		Transform popup = m_town.OpenLuxuryShop();
		try
		{
			popup.Find("PopupBackground/Toggles/Toggle2").GetComponent<Toggle>().isOn = true;
			popup.Find("PopupBackground/Displays/Display2/ImageItems/Scroll View/Viewport/Content/item0").GetComponent<Button>().onClick.Invoke();
			popup.Find("PopupEquipmentInfo/EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => Hero.InventoryList.Exists(a => a.SlotNo == 95 && a.Count == 4 && a.SlotItemId == 21001), 200));
			Assert.Contains("BuyProduct", m_town.Servers.Game.Received);
		}
		finally
		{
			popup.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
			Hero.SetDia(nDia);
		}
	}

	// The luxury shop's limited tab shows its store's limited goods; buying one counts the sale and fills the bag.
	[Fact]
	public void BuyingLimitedGoodsCountsTheSaleAndFillsTheBag()
	{
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 96);
		int nDia = Hero.Dia;
		Hero.SetDia(100);
		Transform popup = m_town.OpenLuxuryShop();
		try
		{
			LimitedProduct product = Config.instance.StoreList[1].LimitedProductMasterList.Find(a => a.MasterId == 7).LimitedProductList.Find(a => a.ProductId == 70);
			popup.Find("PopupBackground/Toggles/Toggle9").GetComponent<Toggle>().isOn = true;
			popup.Find("PopupBackground/Displays/Display9/ImageItems/Scroll View/Viewport/Content/item70").GetComponent<Button>().onClick.Invoke();
			popup.Find("PopupEquipmentInfo/EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => product.SellCount == 1, 200));
			Assert.True(Hero.InventoryList.Exists(a => a.SlotNo == 96 && a.SlotItemId == 21001));
			Assert.Equal(40, Hero.Dia);
			Assert.Contains("BuyLimitedProduct", m_town.Servers.Game.Received);
		}
		finally
		{
			popup.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
			Hero.SetDia(nDia);
		}
	}

	// The luxury shop's buy-back tab lists the sold items the server keeps; buying one back with its info
	// popup's button returns it to the bag and takes the server's gold.
	[Fact]
	public void BuyingBackASoldItemReturnsItToTheBag()
	{
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 97);
		Transform popup = m_town.OpenLuxuryShop();
		try
		{
			popup.Find("PopupBackground/Toggles/Toggle5").GetComponent<Toggle>().isOn = true;
			Transform rows = popup.Find("PopupBackground/Displays/Display5/ImageItems/Scroll View/Viewport/Content");
			Assert.True(m_town.RunUntil(() => rows.childCount == 2, 100));
			rows.Find("item0").GetComponent<Button>().onClick.Invoke();
			popup.Find("PopupEquipmentInfo/EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => Hero.InventoryList.Exists(a => a.SlotNo == 97 && a.Count == 2 && a.SlotItemId == 21001), 200));
			Assert.Contains("BuybackProductBuy", m_town.Servers.Game.Received);
			Assert.Equal(700, Hero.OwnGold);
		}
		finally
		{
			popup.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
	}

	// On the market a searched listing is bought, the sold own listing's proceeds are collected, the waiting
	// one is cancelled, and an item from the bag is put up for sale, each with the popup's own buttons.
	[Fact]
	public void TradingOnTheMarketBuysCollectsCancelsAndLists()
	{
		// The sell page's bag has its five pages of twenty slots in the prefab.
		Transform pages = Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "Display1").transform.Find("Inventory/Viewport/Content");
		for (int i = pages.childCount + 1; i <= 5; i++)
			pages.Find("Page" + i).gameObject.SetActive(true);
		Hero.InventoryList.RemoveAll(a => a.SlotNo >= 25 && a.SlotNo <= 27);
		Hero.InventoryList.Add(new InventorySlot() { SlotNo = 25, SlotItemType = (int)InventoryItemType.Item, SlotItem = new HeroItem() { ItemId = 1, Owned = false }, Count = 5 });
		long lGold = Hero.Gold;
		Hero.Gold = 970;
		int nSent = m_town.Servers.Game.Received.Count;
		UI.OpenExchangeShopPopup();
		Transform popup = GameObject.Find("PanelPopupExchangeShop").transform;
		try
		{
			// Buying: a searched listing's row, then the item popup's purchase button.
			Transform rows = popup.Find("PopupBackground/Display0/ScrollView/Viewport/Content");
			Assert.True(m_town.RunUntil(() => rows.childCount == 2, 100));
			// A gear listing's row asks for the gear's detail, shown in the gear popup, closed by its own button.
			string sGear = Config.instance.GearList.Find(a => a.GearId == 101).Name + " +3";
			Transform gearInfo = null;
			rows.Find("7b1d2e3f-4a5b-4c6d-8e7f-9a0b1c2d3e4f").GetComponent<Button>().OnPointerClick(null);
			Assert.True(m_town.RunUntil(() => (gearInfo = popup.Find("PopupInfo/ImageEquipmentInfo")) != null && gearInfo.gameObject.activeInHierarchy, 100));
			Assert.Contains(sGear, gearInfo.Find("ItemName").GetComponent<Text>().text);
			gearInfo.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
			rows.Find("3a9e6c1d-4b2f-4e8a-9c7d-5f6e7a8b9c0d").GetComponent<Button>().OnPointerClick(null);
			popup.Find("PopupInfo/ImageItemInfo/ButtonSection/ButtonPurchase").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => Hero.InventoryList.Exists(a => a.SlotNo == 26 && a.SlotItemId == 21001), 100));

			// The sell page: the sold listing shows its receive button, the waiting one opens with a cancel button.
			popup.Find("PopupBackground/Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
			Assert.False(popup.Find("PopupBackground/Toggles/Toggle0").GetComponent<Toggle>().isOn);
			Transform board = popup.Find("PopupBackground/Display1/SellBoard/Viewport/Content");
			// The bag's hundred slots are built over twenty frames; a reply that refreshes the bag waits for them.
			Assert.True(m_town.RunUntil(() => board.Find("6f1c3a52-8d3e-4a51-9a3b-2f0c1d2e3f40/ImageDim/ButtonReceive") != null
				&& popup.Find("PopupBackground/Display1/Inventory/Viewport/Content/Page5/Slot99") != null, 100));
			board.Find("6f1c3a52-8d3e-4a51-9a3b-2f0c1d2e3f40/ImageDim/ButtonReceive").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => Hero.Gold == 1180, 100));
			board.Find("0c7d9e11-2b4a-4c6d-8e9f-102132435465").GetComponent<Button>().OnPointerClick(null);
			Assert.True(m_town.RunUntil(() => popup.Find("PopupProduct/PopupBackground/ButtonSection/ButtonCancel") != null
				&& popup.Find("PopupProduct/PopupBackground/ButtonSection/ButtonCancel").gameObject.activeInHierarchy, 100));
			popup.Find("PopupProduct/PopupBackground/ButtonSection/ButtonCancel").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => Hero.InventoryList.Exists(a => a.SlotNo == 27 && a.SlotItemId == 21001), 100));

			// Listing: the bag slot, the item popup's register button, a price of 5 on the calculator, register.
			// The slot takes its click once the bag shows the item in it.
			Transform slot = null;
			Assert.True(m_town.RunUntil(() => (slot = popup.Find("PopupBackground/Display1/Inventory/Viewport/Content/Page2/Slot25")) != null
				&& slot.Find("ImageItem").GetComponent<Image>().sprite.name == "item_1", 100));
			slot.GetComponent<Button>().OnPointerClick(null);
			popup.Find("PopupInfo/ImageItemInfo/ButtonSection/ButtonRegister").GetComponent<Button>().onClick.Invoke();
			popup.Find("PopupProduct/PopupBackground/PriceSection/ButtonInput").GetComponent<Button>().onClick.Invoke();
			popup.Find("PopupCalculator/PopupBackground/NumberList/Button5").GetComponent<Button>().onClick.Invoke();
			popup.Find("PopupCalculator/PopupBackground/NumberList/ButtonOk").GetComponent<Button>().onClick.Invoke();
			popup.Find("PopupProduct/PopupBackground/ButtonSection/ButtonRegister").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => !Hero.InventoryList.Exists(a => a.SlotNo == 25), 300));

			// The log tab turns the sell tab off and lists the server's trade logs, a row a log named by its product. It asks
			// twice (its first build and its tab's case); the second reply's two logs show once both replies are in.
			popup.Find("PopupBackground/Toggles/Toggle2").GetComponent<Toggle>().isOn = true;
			Assert.False(popup.Find("PopupBackground/Toggles/Toggle1").GetComponent<Toggle>().isOn);
			Transform logs = null;
			Assert.True(m_town.RunUntil(() => (logs = popup.Find("PopupBackground/Display2/ScrollView/Viewport/Content")) != null && logs.childCount == 2, 100));
			Assert.Equal("Miser", logs.Find("1/TextBuyer").GetComponent<Text>().text);
			Assert.Equal("300", logs.Find("1/ImagePriceBg/TextTotal").GetComponent<Text>().text);
			Assert.Equal(sGear, logs.Find("2/TextName").GetComponent<Text>().text);
			string[] sent = { "GearDetailMarketProduct", "BuyMarketProduct", "ReceivedMarketProduct", "CancelMarketProduct", "AddMarketProduct" };
			Assert.Equal(sent, m_town.Servers.Game.Received.Skip(nSent).Where(c => sent.Contains(c)));
		}
		finally
		{
			popup.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
			Hero.InventoryList.RemoveAll(a => a.SlotNo >= 25 && a.SlotNo <= 27);
			Hero.Gold = lGold;
		}
	}

	// The special event popup's package tab asks for the package list, which builds the package products
	// with their items.
	[Fact]
	public void ThePackageListBuildsTheProductsWithTheirItems()
	{
		Config.instance.PackageProductList = null;
		Town.PressHud("PanelMenuRightTop/Grid/ButtonMenuSpecialEvent");
		Transform bg = GameObject.Find("PanelPopupSpecialEvent").transform.Find("PopupBackground");
		try
		{
			Assert.True(m_town.Loaded());
			bg.Find("Toggles/Toggle4").GetComponent<Toggle>().isOn = true;

			Assert.True(m_town.RunUntil(() => Config.instance.PackageProductList != null, 200));
			PackageProduct package = Assert.Single(Config.instance.PackageProductList);
			Assert.Equal(501, package.ProductId);
			Assert.Equal(3, Assert.Single(package.PackageProductItemList).Count);
			Assert.Contains("PackageProductList", m_town.Servers.Game.Received);
		}
		finally
		{
			bg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
	}

	// The luxury shop's charge tab lists the diamond products; one bought and confirmed there that the store
	// leaves unpaid is reported as failed, never completed, and pays nothing.
	[Fact]
	public void AnUnpaidDiamondPurchaseFailsAndPaysNothing()
	{
		int nDia = Hero.Dia;
		Transform popup = m_town.OpenLuxuryShop();
		try
		{
			popup.Find("PopupBackground/Toggles/Toggle8").GetComponent<Toggle>().isOn = true;
			Transform rows = popup.Find("PopupBackground/Displays/Display8/ImageBottomBackground/ImageItems/Scroll View/Viewport/Content");
			Assert.Equal(new[] { "item1", "item7" }, rows.Cast<Transform>().Select(a => a.name));
			rows.Find("item1/Button").GetComponent<Button>().OnPointerClick(null);
			popup.Find("PopupBuyDia/PopupBackground/ImageInnerDetail/ButtonOk").GetComponent<Button>().onClick.Invoke();

			Assert.True(m_town.RunUntil(() => m_town.Servers.Game.Received.Contains("PurchaseProductFail"), 300));
			Assert.Contains("PurchaseProductBegin", m_town.Servers.Game.Received);
			Assert.Contains("StoreKitPurchase", m_town.Servers.Native.Received);
			Assert.DoesNotContain("PurchaseProductComplete", m_town.Servers.Game.Received);
			Assert.Equal(nDia, Hero.Dia);
			Transform modal = ModalPanel.Instance().transform;
			Assert.True(m_town.RunUntil(() => modal.Find("Panel").gameObject.activeSelf && modal.Find("Panel/Question").GetComponent<Text>().text == Config.instance.Dic["A21_TXT_074"], 100));
			ModalPanel.Instance().ClosePanel();
		}
		finally
		{
			popup.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
	}

	// The daily exchange shows its goods with the server's counts; too few diamonds is told in a toast and
	// nothing is sent; an exchange takes the server's diamonds and experience, which levels the hero up (the level,
	// its HUD text and the level-up effect); the magic-powder tab exchanges powder for an item in the bag.
	[Fact]
	public void TheDailyAndMagicPowderExchangesTradeForTheServersGoods()
	{
		int nLevel = Hero.Level, nDia = Hero.Dia, nReceived = m_town.Servers.Game.Received.Count;
		long lnPowder = Hero.MagicPowder;
		Hero.SetDia(10);
		Hero.MagicPowder = 30;
		// The bottom-right menu's exchange button (the top-right one calls the same OpenExchangePopup).
		Town.PressHud("PanelMenuRightBottom1/Grid/ButtonMenuExchange");
		Transform bg = GameObject.Find("PanelPopupDailyExchangeShop").transform.Find("PopupBackground");
		Transform menu = bg.Find("Displays/Display0/ImageBackground/ImageExchangeMenu");
		try
		{
			string sLeft = Config.instance.Dic["A21_TXT_032"];
			Assert.True(m_town.RunUntil(() => menu.Find("item1/ImageInner/TextPossible").GetComponent<Text>().text == string.Format(sLeft, 2), 200));
			Assert.Equal(string.Format(sLeft, 5), menu.Find("item2/ImageInner/TextPossible").GetComponent<Text>().text);

			Button change = bg.Find("Displays/Display0/ImageBackground/ButtonChange").GetComponent<Button>();
			change.onClick.Invoke();
			Assert.True(ToastShown(string.Format(Config.instance.Dic["A21_TXT_037"], Config.instance.Dic["A26_NAME_006"])));
			Assert.DoesNotContain("DailyExchangeProductBuy", m_town.Servers.Game.Received.Skip(nReceived));

			Hero.SetDia(100);
			change.onClick.Invoke();
			Assert.True(Sent("DailyExchangeProductBuy", nReceived));
			Assert.True(m_town.RunUntil(() => Hero.Level == 2, 200));
			Assert.Equal(60, Hero.Dia);
			Assert.Equal(string.Format(sLeft, 1), menu.Find("item1/ImageInner/TextPossible").GetComponent<Text>().text);
			Assert.Equal("2", GameObject.Find("Canvas").transform.Find("PanelCharacterInfo/TextLevel").GetComponent<Text>().text);
			Assert.NotNull(InGameController.Inst.FindPlayer().transform.Find("effect_common:mflyff_levelUP"));

			bg.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
			Transform content = bg.Find("Displays/Display1/DisplayBottom0/Scroll View/Viewport/Content");
			Assert.True(m_town.RunUntil(() => content.Find("item12") != null, 100));
			content.Find("item11/ButtonGetItem").GetComponent<Button>().onClick.Invoke();
			Assert.True(Sent("MagicPowderExchangeProductBuy", nReceived));
			Assert.True(m_town.RunUntil(() => Hero.MagicPowder == 40 && Hero.InventoryList.Exists(a => a.SlotNo == 91 && a.SlotItemId == 1 && a.Count == 5), 200));
		}
		finally
		{
			bg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
			Hero.Level = Hero.MyAccountHero.Level = nLevel;
			Hero.SetDia(nDia);
			Hero.MagicPowder = lnPowder;
			Hero.InventoryList.RemoveAll(a => a.SlotNo == 91);
		}
	}

	// The gacha shop lists its draws; with too few diamonds a single draw opens the get-way popup and sends
	// nothing; a single draw takes the server's diamonds and puts the drawn item in the pick warehouse and on the
	// card; the result box's ten draw puts ten more there.
	[Fact]
	public void GachaSingleAndTenDrawsFillThePickWarehouse()
	{
		int nDia = Hero.Dia, nReceived = m_town.Servers.Game.Received.Count;
		Hero.SetDia(50);
		OpenGacha();
		Transform bg = GameObject.Find("PanelPopupGachaShop").transform;
		Transform rows = bg.Find("PopupBackground/Displays/Display0/Scroll View/Viewport/Content");
		try
		{
			Assert.Equal(new[] { "item1", "item8" }, rows.Cast<Transform>().Select(a => a.name));
			rows.Find("item1/ButtonPick").GetComponent<Button>().onClick.Invoke();
			bg.Find("PopupGachaDetail/Background/Button1").GetComponent<Button>().onClick.Invoke();
			Assert.NotNull(GameObject.Find("PanelPopupGetWay"));
			GameObject.Find("PanelPopupGetWay").transform.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
			Assert.DoesNotContain("PickProduct", m_town.Servers.Game.Received.Skip(nReceived));

			Hero.SetDia(1000);
			// Slots 10 and 11 already hold the stackable item that the draws put there.
			Hero.PickProductList.AddRange(new[] { 10, 11 }.Select(n => new InventorySlot { SlotNo = n, SlotItemType = 2, SlotItem = new HeroItem { ItemId = 21001 }, Count = 1 }));
			rows.Find("item1/ButtonPick").GetComponent<Button>().onClick.Invoke();
			bg.Find("PopupGachaDetail/Background/Button1").GetComponent<Button>().onClick.Invoke();
			Assert.True(Sent("PickProduct", nReceived));
			Assert.True(m_town.RunUntil(() => Hero.Dia == 900 && Hero.PickProductList.Exists(a => a.SlotNo == 10 && a.SlotItemId == 21001), 200));
			Assert.Single(Hero.PickProductList, a => a.SlotNo == 10);
			Transform box = GameObject.Find("Gacha_PopupItemBox").transform;
			Assert.Equal(Config.instance.ItemList.Find(a => a.ItemId == 21001).Name, box.Find("ImageItem/Item/Text2").GetComponent<Text>().text);

			box.Find("Buttons/Button10").GetComponent<Button>().onClick.Invoke();
			Assert.True(Sent("PickTenProduct", nReceived));
			Assert.True(m_town.RunUntil(() => Hero.Dia == 0 && Hero.PickProductList.Count(a => a.SlotNo > 10 && a.SlotNo <= 20) == 10, 200));
		}
		finally
		{
			UI.OnCloseGachaMarketPopup();
			Hero.SetDia(nDia);
			Hero.PickProductList.RemoveAll(a => a.SlotNo >= 10 && a.SlotNo <= 20);
		}
	}

	// A costume draw (the detail page's button for category 6) and the result box's ten draw that land on a
	// warehouse slot already holding that costume stack onto it: one entry for the slot, with the reply's count.
	[Fact]
	public void CostumeDrawsStackOntoTheirWarehouseSlot()
	{
		int nDia = Hero.Dia, nReceived = m_town.Servers.Game.Received.Count;
		Hero.SetDia(1000);
		Hero.PickProductList.Add(new InventorySlot { SlotNo = 21, SlotItemType = 2, SlotItem = new HeroItem { ItemId = 50001 }, Count = 1 });
		OpenGacha();
		try
		{
			UI.SendPickGacha(6, 1);
			Assert.True(Sent("PickCostume", nReceived));
			Assert.True(m_town.RunUntil(() => Hero.Dia == 800, 200));
			Assert.Equal(2, Assert.Single(Hero.PickProductList, a => a.SlotNo == 21).Count);

			GameObject.Find("Gacha_PopupItemBox").transform.Find("Buttons/Button10").GetComponent<Button>().onClick.Invoke();
			Assert.True(Sent("PickTenCostume", nReceived));
			Assert.True(m_town.RunUntil(() => Hero.Dia == 500, 200));
			Assert.Equal(3, Assert.Single(Hero.PickProductList, a => a.SlotNo == 21).Count);
			Assert.Single(Hero.PickProductList, a => a.SlotNo == 22);
		}
		finally
		{
			UI.OnCloseGachaMarketPopup();
			Hero.SetDia(nDia);
			Hero.PickProductList.RemoveAll(a => a.SlotNo == 21 || a.SlotNo == 22);
		}
	}

	// A gacha category with a notice page in the settings shows its notice button, which opens that page in a
	// web view; one without keeps the button hidden.
	[Fact]
	public void AGachaCategoryWithANoticePageShowsItsNoticeButton()
	{
		string sUrl = Config.instance.SystemSettingList["homepage"] + "pick-notice";
		Config.instance.SystemSettingList["pickItemNoticeUrl"] = sUrl;
		OpenGacha();
		Transform rows = GameObject.Find("PanelPopupGachaShop").transform.Find("PopupBackground/Displays/Display0/Scroll View/Viewport/Content");
		try
		{
			Assert.False(rows.Find("item8/ButtonNotice").gameObject.activeSelf);
			Assert.True(rows.Find("item1/ButtonNotice").gameObject.activeSelf);
			rows.Find("item1/ButtonNotice").GetComponent<Button>().onClick.Invoke();
			Assert.Contains(Object.FindObjectsOfType<UniWebView>(), w => w.url == sUrl);
			GameObject.Find("PanelPopupWebview").transform.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupWebview") == null, 10));
		}
		finally
		{
			Config.instance.SystemSettingList["pickItemNoticeUrl"] = "";
			UI.OnCloseGachaMarketPopup();
		}
	}

	// The pick-point exchange tab asks for this period's exchange counts when it opens; a product at its limit
	// is refused on the spot, and buying another adds to its count within the period.
	[Fact]
	public void ThePickPointTabKnowsItsCountsAndRefusesAProductAtItsLimit()
	{
		PickPointExchangeProduct full = Config.instance.PickPointExchangeProductList.Find(a => a.ProductId == 801);
		PickPointExchangeProduct other = Config.instance.PickPointExchangeProductList.Find(a => a.ProductId == 802);
		int nPickPoint = Hero.PickPoint;
		Hero.PickPoint = 100;
		OpenGacha();
		PopupGachaShopControl popup = Object.FindObjectOfType<PopupGachaShopControl>();
		try
		{
			// The bottom tab of the pick-point exchange (its toggle is wired to the popup in the prefab).
			Toggle tab = popup.transform.Find("PopupBackground/Displays/Display2/Toggles/Toggle0").GetComponent<Toggle>();
			tab.isOn = true;
			popup.OnShopDisplay1ToggleValueChange(tab);
			Assert.True(m_town.RunUntil(() => full.ExchangedCount == 1 && other.ExchangedCount == 1, 200));
			Assert.Contains("PickPointExchangeProductBuyCountList", m_town.Servers.Game.Received);
			Transform items = popup.transform.Find("PopupBackground/Displays/Display2/DisplayBottom0/Scroll View/Viewport/Content");
			Assert.True(m_town.RunUntil(() => items.Find("item802") != null, 100));

			items.Find("item801/ButtonGetItem").GetComponent<Button>().onClick.Invoke();
			Assert.DoesNotContain("PickPointExchangeProductBuy", m_town.Servers.Game.Received);
			items.Find("item802/ButtonGetItem").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => other.ExchangedCount == 2, 200));
			Assert.Equal(1, full.ExchangedCount);
			Assert.Equal(90, Hero.PickPoint);
		}
		finally
		{
			Hero.PickPoint = nPickPoint;
			UI.OnCloseGachaMarketPopup();
		}
	}

	// The bottom menu's shop opens the hub with the four stores; the locked gacha keeps it open, the variety
	// store asks for its goods, opens on the answer and closes the hub.
	[Fact]
	public void TheShopHubOpensTheVarietyStoreButNotTheLockedGacha()
	{
		Town.PressHud("PanelMenuBottom/Default/ButtonMenuMarket");
		Transform menu = GameObject.Find("PanelPopupShop").transform.Find("PopupBackground/ImageFrontMenu");
		Assert.Equal("Variety", menu.Find("ButtonNpc0/Text").GetComponent<Text>().text);
		Assert.Equal("Gacha", menu.Find("ButtonNpc3/Text").GetComponent<Text>().text);
		Assert.True(menu.Find("ButtonNpc3/ImageLock").gameObject.activeSelf);

		menu.Find("ButtonNpc3").GetComponent<Button>().onClick.Invoke();
		Assert.NotNull(GameObject.Find("PanelPopupShop"));
		Assert.Null(Object.FindObjectOfType<PopupGachaShopControl>());

		int nSent = m_town.Servers.Game.Received.FindAll(c => c == "LimitedProductMasterInfo").Count;
		menu.Find("ButtonNpc0").GetComponent<Button>().onClick.Invoke();
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupVarietyShop") != null, 200));
		Assert.Null(GameObject.Find("PanelPopupShop"));
		Assert.Equal(nSent + 1, m_town.Servers.Game.Received.FindAll(c => c == "LimitedProductMasterInfo").Count);
		GameObject.Find("PanelPopupVarietyShop").transform.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
	}

	// The settings popup's coupon link opens the coupon popup; an empty code is refused there, a typed one
	// goes to the server and the popup closes.
	[Fact]
	public void ACouponCodeIsSentAndAnEmptyOneIsNot()
	{
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGameSetting/Menu");
		Transform config = GameObject.Find("PanelPopupConfig").transform.Find("PopupBackground");
		config.Find("MenuList/Menu0").GetComponent<Toggle>().isOn = true;
		config.Find("Display0/Links/ButtonCoupon").GetComponent<Button>().onClick.Invoke();
		Transform coupon = GameObject.Find("Canvas2").transform.Find("PanelCoupon");
		Assert.True(coupon.gameObject.activeSelf);
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupConfig") == null, 10));

		coupon.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.Invoke();
		Assert.True(coupon.gameObject.activeSelf);

		coupon.Find("PopupBackground/ImageBg/ImageInput").GetComponent<InputField>().text = "GIFT-2026";
		coupon.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.Invoke();
		Assert.False(coupon.gameObject.activeSelf);
		Assert.True(m_town.RunUntil(() => m_town.Servers.Game.Received.Contains("CouponUse"), 100));
		Assert.Equal(1, m_town.Servers.Game.Received.FindAll(c => c == "CouponUse").Count);
	}

	// On the gacha popup's warehouse tab, with withdrawing on touch, a touched item goes to the bag; arranging
	// packs what is left to the front.
	[Fact]
	public void TheGachaWarehouseHandsOutAnItemAndArrangesTheRest()
	{
		Hero.PickProductList.Add(new InventorySlot() { SlotNo = 0, SlotItemType = 2, SlotItem = new HeroItem() { ItemId = 21001, Owned = true }, Count = 4 });
		Hero.PickProductList.Add(new InventorySlot() { SlotNo = 5, SlotItemType = 2, SlotItem = new HeroItem() { ItemId = 1, Owned = true }, Count = 2 });
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 83);
		PlayerPrefs.SetInt("UserPickWarehouseAuto", 1);
		OpenGacha();
		Transform bg = GameObject.Find("PanelPopupGachaShop").transform.Find("PopupBackground");
		try
		{
			bg.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
			Transform warehouse = bg.Find("Displays/Display1/ImageLeftBg");
			warehouse.Find("ImageWarehouse/List/Grid0/WarehouseItem000").GetComponent<Button>().OnPointerClick(null);
			Assert.True(m_town.RunUntil(() => Hero.GetInventorySlot(83) != null, 200));
			Assert.Contains("PickWarehouseWithdrawItem", m_town.Servers.Game.Received);
			Assert.Equal(4, Hero.GetInventorySlot(83).Count);
			Assert.DoesNotContain(Hero.PickProductList, a => a.SlotNo == 0);

			warehouse.Find("ButtonArrange").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => Hero.PickProductList.Exists(a => a.SlotNo == 0), 200));
			Assert.Contains("ArrangePickWarehouse", m_town.Servers.Game.Received);
			Assert.Equal(1, Assert.Single(Hero.PickProductList).SlotItemId);
		}
		finally
		{
			UI.OnCloseGachaMarketPopup();
			Hero.PickProductList.Clear();
			Hero.InventoryList.RemoveAll(a => a.SlotNo == 83);
		}
	}
}
