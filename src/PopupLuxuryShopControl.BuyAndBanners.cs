/*
 * Runs the buying side of a shop popup: a numeric keypad that sets a purchase quantity, purchase
 * dispatch for limited, regular and buyback products, currency labels, a countdown banner and a
 * free-currency page built from a service list. Keypad state lives in m_sInputNumValue until Ok
 * parses it into m_nItemCnt, which the regular-product purchase then sends. Several methods
 * estimate server time as the stored ServerTime plus the real seconds elapsed since the stored
 * RealtimeSinceStartup. Update drives DisplayShopTimer while m_bIsTimer is set, and the timer
 * clears that flag itself once the limited sale ends. Banner and free-service images load through
 * WWW coroutines and cache their sprites in Config lists.
 */
using UnityEngine.UI.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ClientCommon.PacketData;

public partial class PopupLuxuryShopControl : MonoBehaviour
{
	/// <summary>
	/// Wires the keypad buttons for one item. Each button's listeners are cleared before adding, so
	/// reopening the pad does not stack handlers. Only the digit buttons capture the item, so only
	/// digits are checked against its maximum quantity.
	/// </summary>
	private void DisplayNumberInput(Item item)
	{
		DisplayPopupNumberInput();
		m_trnfNumInput.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfNumInput.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(new UnityAction(CloseNumberInput));
		for (int i = 0; i < 10; i++)
		{
			var buttonTrnf = m_trnfNumInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/Button" + i);
			buttonTrnf.GetComponent<Button>().onClick.RemoveAllListeners();
			buttonTrnf.GetComponent<Button>().onClick.AddListener(delegate { OnInputNumber(buttonTrnf, item); });
		}
		var buttonOk = m_trnfNumInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonOk");
		buttonOk.GetComponent<Button>().onClick.RemoveAllListeners();
		buttonOk.GetComponent<Button>().onClick.AddListener(delegate { OnInputNumber(buttonOk); });
		var buttonDel = m_trnfNumInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonDel");
		buttonDel.GetComponent<Button>().onClick.RemoveAllListeners();
		buttonDel.GetComponent<Button>().onClick.AddListener(delegate { OnInputNumber(buttonDel); });
		// Resets the entry so each opening of the pad starts from zero.
		m_sInputNumValue = "0";
	}

	private void CloseNumberInput()
	{
		m_trnfNumInput.gameObject.SetActive(false);
	}

	// NumberInput
	public void OnInputNumber(Transform button, Item item = null)
	{
		// Derives the key from the button name, so "Button7" gives "7" and "ButtonOk" gives "Ok".
		// The names must keep this pattern for the branches below to match.
		string inputNum = button.name.Replace("Button", string.Empty);
		if (inputNum == "Del")
		{
			// A lone "0" is left alone. For "12" this gives "1", then "" on the next press, which
			// the next check turns back into "0".
			if (m_sInputNumValue.Length > 0 && m_sInputNumValue != "0")
			{
				m_sInputNumValue = m_sInputNumValue.Remove(m_sInputNumValue.Length - 1);
			}
			if (m_sInputNumValue == string.Empty)
			{
				m_sInputNumValue = "0";
			}
		}
		else if (inputNum == "Ok")
		{
			// Ok copies the entry to the stepper label, closes the pad and stores the parsed count
			// used by the regular-product purchase.
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>().text = m_sInputNumValue;
			m_trnfNumInput.gameObject.SetActive(false);
			m_nItemCnt = int.Parse(m_sInputNumValue);
		}
		else
		{
			// Drops the placeholder zero so the first digit replaces it, for example "0" followed
			// by 5 becomes "5" and not "05".
			if (m_sInputNumValue == "0")
			{
				m_sInputNumValue = string.Empty;
			}
			int buttonNum = int.Parse(inputNum);
			m_sInputNumValue += buttonNum.ToString();
			if (item != null)
			{
				// With MaxQuantity 20, pressing 2 then 5 builds "25", which is over the limit, so
				// the entry resets to "0" and a toast is shown.
				if (Convert.ToInt32(m_sInputNumValue) > item.MaxQuantity)
				{
					m_sInputNumValue = "0";
					_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_029"], 0, ToastPosition.Center);//you can't enter more than maximum quantity
				}
			}
		}
		// Runs after every key, Ok included, so the pad label and the price refresh stay in step
		// with the entry.
		m_trnfNumInput.Find("PopupBackground/ImageNumQuantity/Text").GetComponent<Text>().text = m_sInputNumValue;
		OnInitEqmtPrice(false);
	}

	/// <summary>
	/// m_bIsBuyItem decides between sending the request and opening the acquisition popup. The
	/// payment type comes from limitedProductMaster and not from the argument.
	/// </summary>
	private void OnBuyItem(LimitedProduct limitedProduct)
	{
		if (m_bIsBuyItem == true)
		{
			m_trnfEqmtInfo.gameObject.SetActive(false);
			// Both remaining counts must be nonzero to send. If the sell count is zero, the
			// max-purchase toast wins even when the buy count is also zero.
			if (m_nLimitedSellCnt != 0 && m_nLimitedBuyCnt != 0)
			{
				_gameUI.SendBuyLimitedProduct(m_nStoreId, limitedProduct.MasterId, limitedProduct.ProductId);
			}
			else if (m_nLimitedSellCnt == 0)
			{
				_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_047"], 0, ToastPosition.Center);//You've reached the maximum purchase
			}
			else if (m_nLimitedBuyCnt == 0)
			{
				_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_060"], 0, ToastPosition.Center);//Purchase Unavailable : Each account can only purchase once per day.
			}
		}
		else
		{
			DisplayAcqPath(limitedProductMaster.PaymentMoneyType);
		}

		// Refreshes the currency labels whether or not anything was sent.
		InitPlayerProperty();
	}

	private void OnBuyItem(Product product)
	{
		// check remain time
		timespan = TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
		curTime = Config.instance.GameConfig.ServerTime + timespan;
		// An expired product closes the info panel and returns before the currency refresh.
		if (product.EndTime.CompareTo(curTime) < 0)
		{
			_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_059"], 0, ToastPosition.Center);
			m_trnfEqmtInfo.gameObject.SetActive(false);
			return;
		}

		if (m_bIsBuyItem == true)
		{
			m_trnfEqmtInfo.gameObject.SetActive(false);
			// Sends store id 1 with the quantity last confirmed on the keypad.
			_gameUI.SendBuyProduct(1, product.ProductId, m_nItemCnt);
		}
		else
		{
			DisplayAcqPath(storeCategory.PaymentMoneyType);
		}

		InitPlayerProperty();
	}

	/// <summary>
	/// Checks run in a fixed order: inventory space, then Dia, then magic powder or gold. Each hard
	/// shortage ends the method. A shortage that the second balance can cover only sets a flag,
	/// which later routes the purchase through a confirmation.
	/// </summary>
	private void OnBuyItem(PDBuybackProduct buyBackProduct)
	{
		bool isShortageDia = false;
		bool isShortageOwnGold = false;

		m_trnfEqmtInfo.gameObject.SetActive(false);

		// A full inventory stops the purchase before any currency is checked. The info panel was
		// already hidden above.
		if (Config.instance.SelectedPlayCharacter.InventoryList.Count >= Config.instance.SelectedPlayCharacter.InventorySlotCount)
		{
			_gameUI.DisplayToastMessage(Config.instance.Dic["A24_TXT_028"], 0, ToastPosition.Center);
			return;
		}

		if (Config.instance.SelectedPlayCharacter.OwnDia < Config.instance.GameConfig.BuybackRequiredDia)
		{
			// For example, with 50 required, OwnDia 30 and Dia 25, the combined 55 covers the
			// cost, so the purchase goes on with the Dia flag set.
			if (Config.instance.SelectedPlayCharacter.OwnDia + Config.instance.SelectedPlayCharacter.Dia >= Config.instance.GameConfig.BuybackRequiredDia)
			{
				isShortageDia = true;
			}
			else
			{
				// Outside Town and Region only a toast is shown. In those two locations the
				// acquisition popup opens.
				if (InGameController.Inst.Location != PlayerLocation.Town && InGameController.Inst.Location != PlayerLocation.Region)
				{
					_gameUI.DisplayToastMessage(Config.instance.Dic["A28_TXT_143"], 0, ToastPosition.Center);
					return;
				}
				else
				{
					_gameUI.OpenGetWayPopup(ShortageItem.OwnDia, _gameUI.OnCloseLuxuryMarketPopup);//It is not enough Dia
					return;
				}
			}
		}

		// Type 1 is priced in magic powder, which has no second balance to fall back on. Every
		// other type is priced in gold, where Gold can cover a lack of OwnGold.
		if (buyBackProduct.type == 1)
		{
			if (Config.instance.SelectedPlayCharacter.MagicPowder < buyBackProduct.magicPowder)
			{
				if (InGameController.Inst.Location != PlayerLocation.Town && InGameController.Inst.Location != PlayerLocation.Region)
				{
					_gameUI.DisplayToastMessage(Config.instance.Dic["A28_TXT_143"], 0, ToastPosition.Center);
					return;
				}
				else
				{
					_gameUI.OpenGetWayPopup(ShortageItem.MagicPowder, _gameUI.OnCloseLuxuryMarketPopup); //It is not enough Magic Powder
					return;
				}
			}
		}
		else
		{
			if (Config.instance.SelectedPlayCharacter.OwnGold < buyBackProduct.ownGold)
			{
				if (Config.instance.SelectedPlayCharacter.OwnGold + Config.instance.SelectedPlayCharacter.Gold >= buyBackProduct.ownGold)
				{
					isShortageOwnGold = true;
				}
				else
				{
					if (InGameController.Inst.Location != PlayerLocation.Town && InGameController.Inst.Location != PlayerLocation.Region)
					{
						_gameUI.DisplayToastMessage(Config.instance.Dic["A28_TXT_143"], 0, ToastPosition.Center);
						return;
					}
					else
					{
						_gameUI.OpenGetWayPopup(ShortageItem.OwnGold, _gameUI.OnCloseLuxuryMarketPopup); //It is not enough Gold
						return;
					}
				}
			}
		}

		// Stored before any confirmation so the confirm callback knows which product to send.
		tmpProductId = buyBackProduct.productId;

		// The flag pair picks between a direct send and one of three confirmation texts. Each
		// confirmation calls the same sender on accept.
		if (!isShortageDia && !isShortageOwnGold)
		{
			_gameUI.SendBuyBackProductBuy(buyBackProduct.productId);
		}
		else if (isShortageDia && !isShortageOwnGold)
		{
			_gameUI.Confirm(Config.instance.Dic["A42_TXT_007"], Config.instance.Dic["A18_BTN_014"], Config.instance.Dic["A18_BTN_015"],
					new UnityAction(SendBuyBackProductBuyWithDiaOrGold), null);
		}
		else if (!isShortageDia && isShortageOwnGold)
		{
			_gameUI.Confirm(Config.instance.Dic["A42_TXT_006"], Config.instance.Dic["A18_BTN_014"], Config.instance.Dic["A18_BTN_015"],
					new UnityAction(SendBuyBackProductBuyWithDiaOrGold), null);
		}
		else if (isShortageDia && isShortageOwnGold)
		{
			_gameUI.Confirm(Config.instance.Dic["A42_TXT_008"], Config.instance.Dic["A18_BTN_014"], Config.instance.Dic["A18_BTN_015"],
					new UnityAction(SendBuyBackProductBuyWithDiaOrGold), null);
		}
	}

	/// <summary>
	/// Confirm callback for buyback. Sends the stored id and then clears it to Guid.Empty.
	/// </summary>
	private void SendBuyBackProductBuyWithDiaOrGold()
	{
		_gameUI.SendBuyBackProductBuy(tmpProductId);
		tmpProductId = Guid.Empty;
	}

	/// <summary>
	/// Writes the balances to both the shop labels and the buyback labels. The "#,##0" format turns
	/// 1234567 into "1,234,567".
	/// </summary>
	public void InitPlayerProperty()
	{
		m_trnfBg.Find("ImageDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Dia.ToString("#,##0");
		m_trnfBg.Find("ImageOwnDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.OwnDia.ToString("#,##0");
		m_trnfBg.Find("ImageOwnGold/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.OwnGold.ToString("#,##0");
		m_trnfBg.Find("ImageMagicPowder/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.MagicPowder.ToString("#,##0");

		//buyback
		m_trnfBg.Find("ImageDiaBuyBack/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Dia.ToString("#,##0");
		m_trnfBg.Find("ImageOwnDiaBuyBack/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.OwnDia.ToString("#,##0");
		m_trnfBg.Find("ImageGoldBuyBack/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Gold.ToString("#,##0");
		m_trnfBg.Find("ImageOwnGoldBuyBack/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.OwnGold.ToString("#,##0");
	}

	/// <summary>
	/// Records an abandon event, then maps payment types 1 to 4 to the matching acquisition popup.
	/// Any other type records the event and shows nothing.
	/// </summary>
	private void DisplayAcqPath(int nType)
	{
		Config.instance.SendTrackEvent("Abandon Shop", null);

		if (nType == 1)
		{
			_gameUI.OpenGetWayPopup(ShortageItem.Dia, _gameUI.CloseLuxuryMarketPopup);//It is not enough Dia
		}
		else if (nType == 2)
		{
			_gameUI.OpenGetWayPopup(ShortageItem.OwnDia, _gameUI.CloseLuxuryMarketPopup);//It is not enough Own Dia
		}
		else if (nType == 3)
		{
			_gameUI.OpenGetWayPopup(ShortageItem.Gold, _gameUI.CloseLuxuryMarketPopup);//It is not enough Gold
		}
		else if (nType == 4)
		{
			_gameUI.OpenGetWayPopup(ShortageItem.OwnGold, _gameUI.CloseLuxuryMarketPopup);//It is not enough Own Gold
		}
	}

	/// <summary>
	/// Called every frame from Update while the timer runs. It shows the remaining limited-sale
	/// time, or, once that time has passed, tears the limited display down.
	/// </summary>
	private void DisplayShopTimer()
	{
		var trnfDispalys = m_trnfBg.Find("Displays");

		timespan = TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
		curTime = Config.instance.GameConfig.ServerTime + timespan;
		// Remaining time of the limited sale, measured against the estimated server time.
		TimeSpan timespan1 = limitedProductMaster.EndTime.Subtract(curTime);

		if (limitedProductMaster.EndTime.CompareTo(curTime) > 0)
		{
			if (trnfDispalys.Find("Display9") != null)
				trnfDispalys.Find("Display9/ImageItems/Scroll View/Viewport/Text").gameObject.SetActive(false);

			if (m_trnfBg.Find("ImageTopBanner/TextTitle").gameObject.activeSelf == true)
			{
				if (timespan1.Days > 0)
				{
					// For 1 day, 3 hours and 20 minutes left, the format arguments are "1", "3"
					// and "20".
					m_trnfBg.Find("ImageTopBanner/TextTitle/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_090"], timespan1.Days.ToString("#0"), timespan1.Hours.ToString("#0"), timespan1.Minutes.ToString("#0"));
				}
				else
				{
					m_trnfBg.Find("ImageTopBanner/TextTitle/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_090"], timespan1.Days.ToString("#0"), timespan1.Hours.ToString("#0"), timespan1.Minutes.ToString("#0"));
				}
			}
		}
		else
		{
			// This path looks up the title through the component's own transform and not through
			// m_trnfBg. It also clears m_bIsTimer, so Update stops calling this method after the
			// first expired frame.
			transform.Find("ImageTopBanner/TextTitle").gameObject.SetActive(false);
			m_trnfEqmtInfo.gameObject.SetActive(false);
			m_bIsTimer = false;
			OnDisplayBanner();
			InitShopDisplay(-1);
		}
	}

	/// <summary>
	/// Shows the limited product's banner when one is set. Otherwise it shows a default bundle
	/// sprite and hides the countdown title. The banner is then activated and its ImageViewCore is
	/// given a fixed 1551 by 243 size.
	/// </summary>
	private void OnDisplayBanner()
	{
		Store store = Config.instance.StoreList[1];
		timespan = TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
		curTime = Config.instance.GameConfig.ServerTime + timespan;

		if (limitedProductMaster != null)
		{
			Image imgBanner = m_trnfBg.Find("ImageTopBanner").GetComponent<Image>();
			if (imgBanner != null)
			{
				Config.instance.SetImage(imgBanner, limitedProductMaster.BannerImage);
			}
		}
		else
		{
			m_trnfBg.Find("ImageTopBanner").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_shop", "banner_img_0003");
			m_trnfBg.Find("ImageTopBanner/TextTitle").gameObject.SetActive(false);
		}
		m_trnfBg.Find("ImageTopBanner").gameObject.SetActive(true);
		m_trnfBg.Find("ImageTopBanner/ImageViewCore").GetComponent<RectTransform>().sizeDelta = new Vector2(1551f, 243f);
	}

	/// <summary>
	/// Replaces every EventTrigger entry on the transform with a single PointerClick entry. Type 1
	/// plays the button sound and type 2 the toggle sound. Any other type still replaces the
	/// triggers, but with an entry that plays nothing.
	/// </summary>
	private void InsertSoundEvent(Transform trnf, int nType)
	{
		var entry = new EventTrigger.Entry();
		entry.callback.RemoveAllListeners();
		entry.eventID = EventTriggerType.PointerClick;
		switch (nType)
		{
			case 1:
				entry.callback.AddListener(PlayButtonSound);
				break;
			case 2:
				entry.callback.AddListener(PlayToggleSound);
				break;
		}
		trnf.GetComponent<EventTrigger>().triggers.Clear();
		trnf.GetComponent<EventTrigger>().triggers.Add(entry);
	}

	private void PlayButtonSound(BaseEventData data)
	{
		PlaySound("BTN");
	}

	private void PlayToggleSound(BaseEventData data)
	{
		PlaySound("CHK");
	}

	/// <summary>
	/// Public entry point so UI events can play a named sound.
	/// </summary>
	public void OnPlaySound(string sSnd)
	{
		PlaySound(sSnd);
	}

	/// <summary>
	/// Downloads a banner image. On failure the url string itself is used as a sprite name in the
	/// "gui_shop" bundle. The created sprite uses a bottom-left pivot and 100 pixels per unit.
	/// </summary>
	IEnumerator LoadingBannerImage(string url, int storeId)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			m_trnfBg.Find("ImageTopBanner").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_shop", url);
		}
		else
		{
			Debug.Log("NOT ERROR : " + url);
			Sprite texture = new Sprite();
			texture = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0), 100);
			m_trnfBg.Find("ImageTopBanner").GetComponent<Image>().sprite = texture;
		}
	}

	/// <summary>
	/// Downloads a purchase-event banner into Display7. A failed download is only logged and leaves
	/// the image as it was.
	/// </summary>
	IEnumerator LoadingPurchaseEventBannerImage(StoreBanners storeBanners)
	{
		WWW www = new WWW(storeBanners.ImageUrl);
		yield return www;
		if (www.error != null)
		{
			Debug.Log("www.error ::: " + www.error);
		}
		else
		{
			Debug.Log("NOT ERROR : " + storeBanners.ImageUrl);
			Sprite texture = new Sprite();
			texture = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0), 100);
			m_trnfBg.Find("Displays/Display7/Image").GetComponent<Image>().sprite = texture;

			// The cache is keyed by BannerId and only added when absent, so loading the same
			// banner again does not throw on a duplicate key.
			if (!Config.instance.PurchaseEventBannerImageList.ContainsKey(storeBanners.BannerId))
			{
				Config.instance.PurchaseEventBannerImageList.Add(storeBanners.BannerId, texture);
			}
		}
	}

	void Update()
	{
		if (m_bIsTimer == true)
		{
			if (limitedProductMaster != null)
			{
				DisplayShopTimer();
			}
		}
	}

	/// <summary>
	/// Switches pages by turning on the matching toggle, which relies on the toggle's own change
	/// handlers.
	/// </summary>
	public void DisplayMenuPage(int num)
	{
        //TapjoyVirtualCurrency 활성화 유무에따라서
        if (num == 4)
        {
          // Page 4 opens only when the "tapjoyVirtualCurrencyYn" setting exists and equals "y" in
          // any letter case. Otherwise the call does nothing.
          if(!Config.instance.SystemSettingList.ContainsKey("tapjoyVirtualCurrencyYn") || Config.instance.SystemSettingList["tapjoyVirtualCurrencyYn"].ToLower().CompareTo("y") != 0)
			{
				return;
			}
		}
		m_trnfBg.Find("Toggles/Toggle" + num).GetComponent<Toggle>().isOn = true;
	}

	/// <summary>
	/// Creates the paid-charge page under Displays and names it "Display8", the path InitCharge
	/// looks up. The position is zeroed and the scale reset so the prefab sits at its parent's
	/// origin.
	/// </summary>
	private void CreateChargeDiaDisplay()
	{
		Transform m_trnfParent = m_trnfBg.Find("Displays");
		Transform trnfDisplay = Instantiate<Transform>(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "DisplayChargeDia").transform);
		RectTransform rectTransDisplay = trnfDisplay.GetComponent<RectTransform>();
		rectTransDisplay.SetParent(m_trnfParent);
		rectTransDisplay.name = "Display8";
		rectTransDisplay.anchoredPosition3D = Vector3.zero;
		rectTransDisplay.localScale = new Vector3(1, 1, 1);
		Config.instance.SendTrackEvent("IAP_Open", null);
	}

	/// <summary>
	/// Builds the free-currency page, grouping services six per grid page. For 14 services this
	/// creates Grid0 (0 to 5), Grid1 (6 to 11) and Grid2 (12 and 13). An empty list creates no
	/// grids.
	/// </summary>
	private void CreateFreeDiaDisplay(int nDisplayNum)
	{
		Transform m_trnfParent = m_trnfBg.Find("Displays");
		Transform trnfDisplay = Instantiate<Transform>(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "DisplayFreeDia").transform);

		Transform trnfSdkGrid = null;
		RectTransform rectTransDisplay = trnfDisplay.GetComponent<RectTransform>();
		rectTransDisplay.SetParent(m_trnfParent);
		rectTransDisplay.name = "Display" + nDisplayNum;
		rectTransDisplay.anchoredPosition3D = Vector3.zero;
		rectTransDisplay.localScale = new Vector3(1, 1, 1);

		m_scrollSnapFree = trnfDisplay.Find("ToolList/Scroll View").GetComponent<ScrollSnap>();
		// The scroll arrows appear only when there is more than one page, that is, more than six
		// services.
		if(Config.instance.FreeChargeList.Count > 6){
			trnfDisplay.Find("ToolList/LeftArrow").gameObject.SetActive(true);
			trnfDisplay.Find("ToolList/RightArrow").gameObject.SetActive(true);
			
		}else{
			trnfDisplay.Find("ToolList/LeftArrow").gameObject.SetActive(false);
			trnfDisplay.Find("ToolList/RightArrow").gameObject.SetActive(false);
		}

		for (int i = 0; i < Config.instance.FreeChargeList.Count; i++)
		{
			if (i % 6 == 0)
			{
				int quotient = i / 6;
				GameObject sdkGrid = Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_shop","FreeChargeGrid"));
				RectTransform rectTransSdkGrid = sdkGrid.GetComponent<RectTransform>();
				trnfSdkGrid = sdkGrid.transform;
				rectTransSdkGrid.name = "Grid" + quotient; 
				rectTransSdkGrid.SetParent(trnfDisplay.Find("ToolList/Scroll View/List"));
				rectTransSdkGrid.anchoredPosition3D = new Vector3(0, 0, 0);
				rectTransSdkGrid.localScale = new Vector3(1, 1, 1);
				rectTransSdkGrid.localEulerAngles = new Vector3(0, 0, 0);
			}
			// Only the first service is requested on, so it loads its background and button when
			// the page opens.
			InstantiateSdkMenu(trnfDisplay, Config.instance.FreeChargeList[i], trnfSdkGrid, i == 0 ? true:false);
		}

		trnfDisplay.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A33_TXT_009"];//Free Dia!
	}

	/// <summary>
	/// Adds one toggle per free-charge service. The toggle group is taken from the grid's parent,
	/// so toggles on every page share one group and only one can be selected.
	/// </summary>
	private void InstantiateSdkMenu(Transform tDisplay, FreeCharge freeCharge, Transform parentObj, bool isOn)
	{
		GameObject sdkToggle = Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_shop","SdkTool"));
		RectTransform trnfSdk = sdkToggle.GetComponent<RectTransform>();
		trnfSdk.SetParent(parentObj);
		trnfSdk.name = "Sdk" + freeCharge.ServiceId;
		trnfSdk.anchoredPosition3D = new Vector3(0, 0, 0);
		trnfSdk.localScale = new Vector3(1, 1, 1);
		trnfSdk.localEulerAngles = new Vector3(0, 0, 0);

		trnfSdk.Find("Text").GetComponent<Text>().text = Config.instance.Dic[freeCharge.NameKey];

		trnfSdk.GetComponent<Toggle>().group = parentObj.parent.GetComponent<ToggleGroup>();
		// Check mark, outline and text color follow the toggle state. The service content is
		// rebuilt only when turning on a different service from m_nSelServiceId, so re-selecting
		// the current one does no work.
		trnfSdk.GetComponent<Toggle>().onValueChanged.AddListener((value) => {
			trnfSdk.Find("CheckMark").GetComponent<Image>().enabled = value;
			trnfSdk.Find("Text").GetComponent<Outline>().enabled = value;
			if(value == true){
				_selectedSdk = trnfSdk.GetComponent<Toggle>();
				trnfSdk.Find("Text").GetComponent<Text>().color = new Color32 (190, 60, 30, 255);//check 
			}else{
				trnfSdk.Find("Text").GetComponent<Text>().color = new Color32 (219, 167, 113, 255);
			}
				if (value == true && freeCharge.ServiceId != m_nSelServiceId)
				{
					m_nSelServiceId = freeCharge.ServiceId;
					InstantiateFreeChargeSdk(tDisplay, freeCharge);
				}
			});
		// Set after the listener is attached so that, if this changes the toggle state, the
		// listener runs and loads the service.
		trnfSdk.GetComponent<Toggle>().isOn = isOn;
	}

	/// <summary>
	/// Fills the shared page for one service. The background comes from the per-service cache or is
	/// downloaded. The action button is rewired and the description texts are set for service 1 or
	/// 2.
	/// </summary>
	private void InstantiateFreeChargeSdk(Transform tDisplay, FreeCharge freeCharge)
	{
		Image background = tDisplay.GetComponent<Image>();
		if (!Config.instance.FreeChargeBackgroundList.ContainsKey(freeCharge.ServiceId))
		{
			StartCoroutine(FreeChargeBackgroundCoroutine(background, freeCharge));
		}else if (Config.instance.FreeChargeBackgroundList.ContainsKey(freeCharge.ServiceId))
		{
			tDisplay.GetComponent<Image>().sprite = Config.instance.FreeChargeBackgroundList[freeCharge.ServiceId];
		}

		// Old listeners are removed so the button acts only for the service selected last.
		tDisplay.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
		tDisplay.Find("Button").GetComponent<Button>().onClick.AddListener(delegate {
			// Checked in order: the player must be in Town. Service 1 then needs a successful
			// Tapjoy user id and a placement that shows. Service 2 opens the Fyber offer wall.
			if (InGameController.Inst.Location != PlayerLocation.Town)
			{
				_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_087"], 0, ToastPosition.Center);//free dia can be charged in the town.
			}
			else if (freeCharge.ServiceId == 1 && !Config.instance.TapjoySetUserIdSuccess)
			{
				_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_088"], 0, ToastPosition.Center);//The area for tapjoy($say$) cannot be accessed. Try again later.
			}
			else if (freeCharge.ServiceId == 1 && !Config.instance.ShowTapjoyPlacement(Config.instance.PlacementFreeCharge))
			{
				_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_089"], 0, ToastPosition.Center);//Currently not in effect.
			}
			else if (freeCharge.ServiceId == 2)
			{
				_gameUI.OpenFyberOfferWall();
			}
		});

		if (freeCharge.ServiceId == 1)
		{
			tDisplay.Find("TextDescription").GetComponent<Text>().text = Config.instance.Dic["A33_TXT_006"];//You can get Dia by performing simple Tasks
			tDisplay.Find("TextDescription2").GetComponent<Text>().text = Config.instance.Dic["A33_TXT_007"];
		}else if (freeCharge.ServiceId == 2)
		{
			tDisplay.Find("TextDescription").GetComponent<Text>().text = Config.instance.Dic["A33_TXT_012"];
			tDisplay.Find("TextDescription2").GetComponent<Text>().text = Config.instance.Dic["A33_TXT_013"];
		}
	}

	/// <summary>
	/// Downloads a service background and caches it by ServiceId. On error it only logs, so a later
	/// selection will try the download again.
	/// </summary>
	public IEnumerator FreeChargeBackgroundCoroutine(Image background, FreeCharge freeCharge)
	{
		WWW www = new WWW(freeCharge.ImageUrl);
		yield return www;
		if (www.error != null)
		{
			Debug.Log("www.error ::: " + www.error);
		}
		else
		{
			Sprite texture = new Sprite();
			texture = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0), 100);
			background.sprite = texture;
			Config.instance.FreeChargeBackgroundList.Add(freeCharge.ServiceId, texture);
		}
	}

	/// <summary>
	/// Looks up the page that CreateChargeDiaDisplay named "Display8", which therefore has to exist
	/// first because Find returns null otherwise. The strings are then set and the display is
	/// filled.
	/// </summary>
	private void InitCharge()
	{
		m_trnfChargeDisplay = m_trnfBg.Find("Displays/Display8");

		InitChargeString();
		InitChargeDisplay();
	}
}
