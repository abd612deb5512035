using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 120-132: shops and economy, bought from the town against the stand-in game server.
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

	// Job 121: buying in the variety shop puts the goods in the bag and takes the server's gold.
	[Fact]
	public void BuyingInTheVarietyShopFillsTheBagAndTakesTheGold()
	{
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 95);

		UI.SendBuyProduct(0, 1, 4);

		Assert.True(m_town.RunUntil(() => Hero.InventoryList.Exists(a => a.SlotNo == 95 && a.Count == 4 && a.SlotItemId == 21001), 200));
		Assert.Contains("BuyProduct", m_town.Servers.Game.Received);
		Assert.Equal(900, Hero.OwnGold);
	}

	// Job 122: the luxury shop's limited goods load into their store, and buying one counts the sale and fills the bag.
	[Fact]
	public void BuyingLimitedGoodsCountsTheSaleAndFillsTheBag()
	{
		Store store = Config.instance.StoreList.Find(a => a.StoreId == 902);
		if (store == null)
			Config.instance.StoreList.Add(store = new Store(902, "", "A21_TXT_059", 0));
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 96);

		UI.SendLimitedProductMasterInfo(1);

		Assert.True(m_town.RunUntil(() => store.LimitedProductMasterList.Exists(a => a.MasterId == 7), 200));
		LimitedProduct product = store.LimitedProductMasterList.Find(a => a.MasterId == 7).LimitedProductList.Find(a => a.ProductId == 70);

		UI.SendBuyLimitedProduct(902, 7, 70);

		Assert.True(m_town.RunUntil(() => product.SellCount == 1, 200));
		Assert.True(Hero.InventoryList.Exists(a => a.SlotNo == 96 && a.SlotItemId == 21001));
		Assert.Equal(40, Hero.Dia);
		Assert.Contains("LimitedProductMasterInfo", m_town.Servers.Game.Received);
		Assert.Contains("BuyLimitedProduct", m_town.Servers.Game.Received);
	}

	// Job 124: buying back a sold item returns it to the bag and takes the server's gold.
	[Fact]
	public void BuyingBackASoldItemReturnsItToTheBag()
	{
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 97);

		UI.SendBuyBackProductBuy(System.Guid.NewGuid());

		Assert.True(m_town.RunUntil(() => Hero.InventoryList.Exists(a => a.SlotNo == 97 && a.Count == 2 && a.SlotItemId == 21001), 200));
		Assert.Contains("BuybackProductBuy", m_town.Servers.Game.Received);
		Assert.Equal(700, Hero.OwnGold);
	}

	// Job 131: the package tab's list request builds the package products with their items.
	[Fact]
	public void ThePackageListBuildsTheProductsWithTheirItems()
	{
		Config.instance.PackageProductList = null;

		UI.SendPackageProductList();

		Assert.True(m_town.RunUntil(() => Config.instance.PackageProductList != null, 200));
		PackageProduct package = Assert.Single(Config.instance.PackageProductList);
		Assert.Equal(501, package.ProductId);
		Assert.Equal(3, Assert.Single(package.PackageProductItemList).Count);
		Assert.Contains("PackageProductList", m_town.Servers.Game.Received);
	}

	// Job 123: a diamond purchase the store leaves unpaid is reported as failed, never completed, and pays nothing.
	[Fact]
	public void AnUnpaidDiamondPurchaseFailsAndPaysNothing()
	{
		if (!Config.instance.InAppProductList.Exists(a => a.InAppProductId == 7001))
			Config.instance.InAppProductList.Add(new InAppProduct(7001, "dia_test_7001", "", 100, false, 0, 0));
		int nDia = Hero.Dia;

		UI.SendPurchaseProductBegin(7001, 7001, 1);

		Assert.True(m_town.RunUntil(() => m_town.Servers.Game.Received.Contains("PurchaseProductFail"), 300));
		Assert.Contains("PurchaseProductBegin", m_town.Servers.Game.Received);
		Assert.Contains("StoreKitPurchase", m_town.Servers.Native.Received);
		Assert.DoesNotContain("PurchaseProductComplete", m_town.Servers.Game.Received);
		Assert.Equal(nDia, Hero.Dia);
		Transform modal = ModalPanel.Instance().transform;
		Assert.True(m_town.RunUntil(() => modal.Find("Panel").gameObject.activeSelf && modal.Find("Panel/Question").GetComponent<Text>().text == Config.instance.Dic["A21_TXT_074"], 100));
		ModalPanel.Instance().ClosePanel();
	}

	// Job 120: the bottom menu's shop opens the hub with the four stores; the locked gacha keeps it open, the variety
	// store asks for its goods, opens on the answer and closes the hub.
	[Fact]
	public void TheShopHubOpensTheVarietyStoreButNotTheLockedGacha()
	{
		UI.OpenMarketPopup();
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

	// Job 132: the settings popup's coupon link opens the coupon popup; an empty code is refused there, a typed one
	// goes to the server and the popup closes.
	[Fact]
	public void ACouponCodeIsSentAndAnEmptyOneIsNot()
	{
		UI.OpenConfigPopup();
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

	// Job 128: on the gacha popup's warehouse tab, with withdrawing on touch, a touched item goes to the bag; arranging
	// packs what is left to the front.
	[Fact]
	public void TheGachaWarehouseHandsOutAnItemAndArrangesTheRest()
	{
		Hero.PickProductList.Add(new InventorySlot() { SlotNo = 0, SlotItemType = 2, SlotItem = new HeroItem() { ItemId = 21001, Owned = true }, Count = 4 });
		Hero.PickProductList.Add(new InventorySlot() { SlotNo = 5, SlotItemType = 2, SlotItem = new HeroItem() { ItemId = 1, Owned = true }, Count = 2 });
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 83);
		PlayerPrefs.SetInt("UserPickWarehouseAuto", 1);
		UI.OpenGachaMarketPopup();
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
