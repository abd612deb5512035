/*
 * Opens and closes the luxury, daily-exchange and gacha shop popups, and relays shop and pick
 * requests and their results between those popups and `_controller`. Each popup is built from a
 * prefab in the "gui_shop" bundle and stretched over the canvas. The popup's controller field
 * serves as the "is open" flag, and `m_nPopup` holds a code for the active popup. Send methods
 * forward to `_controller`, and some of them first store `m_nShop`. The matching Update callbacks
 * later read `m_nShop` to choose which open popup to refresh, or they show a localized toast for a
 * known error code. `SendPickGacha` checks Dia and storage limits before any pick request goes
 * out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ClientCommon;
using ClientCommon.CommandBody;
using LitJson;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Xml.XPath;

public partial class GameUI : MonoBehaviour
{
    public void OpenLuxuryMarketPopup()
    {
        // A live controller means the popup already exists, so a second call does nothing instead
        // of building a duplicate.
        if(m_popLuxuryShopCtrl != null)
        {
            return;
        }

        Debug.Log("OpenLuxuryMarketPopup");

        // The loading indicator is raised here. On the shop-1 path,
        // `UpdateLimitedProductMasterInfo` lowers it again with `SetLoading(false, true)`.
        SetLoading(true, true);
        // The main camera stays off while the popup is shown, and `CloseLuxuryMarketPopup` turns
        // it back on.
        ToggleMainCamera(false);

        // The prefab is loaded from the "gui_shop" asset bundle and instantiated; then its
        // `RectTransform` is parented to the canvas and reset.
        GameObject goPopupLuxuryShop = GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PanelPopupLuxuryShop")) as GameObject;
        RectTransform rectTrnfPopupLuxuryShop = goPopupLuxuryShop.transform.GetComponent<RectTransform>();
        rectTrnfPopupLuxuryShop.name = "PanelPopupLuxuryShop";
        rectTrnfPopupLuxuryShop.SetParent(m_trnfCanvas);
        // Zero offsets make the rect's edges sit on its anchors, and unit scale and zero rotation
        // undo any transform left in the prefab.
        rectTrnfPopupLuxuryShop.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rectTrnfPopupLuxuryShop.offsetMax = new Vector2(0, 0);
        rectTrnfPopupLuxuryShop.offsetMin = new Vector2(0, 0);
        rectTrnfPopupLuxuryShop.localScale = new Vector3(1, 1, 1);
        rectTrnfPopupLuxuryShop.localEulerAngles = new Vector3(0, 0, 0);
        SetBackground(rectTrnfPopupLuxuryShop);

        m_popLuxuryShopCtrl = rectTrnfPopupLuxuryShop.GetComponent<PopupLuxuryShopControl>();

        // Clearing the listeners first drops anything wired in the prefab, so a click runs exactly
        // the button sound and then the close handler, in that order.
        Button btnClosePopupLuxuryShop = rectTrnfPopupLuxuryShop.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        btnClosePopupLuxuryShop.onClick.RemoveAllListeners();
        btnClosePopupLuxuryShop.onClick.AddListener(PlayButtonSound);
        btnClosePopupLuxuryShop.onClick.AddListener(OnCloseLuxuryMarketPopup);
        // This subscription must be removed in `CloseLuxuryMarketPopup` before the object is
        // destroyed.
        m_popLuxuryShopCtrl.PlaySound += PlaySound;

        // The close handlers reset `m_nPopup` to 0.
        m_nPopup = 700;

        // The product list is requested as soon as the popup exists, so the reply has a popup to
        // fill.
        _controller.SendPurchaseProductList();
    }

    /// <summary>
    /// Resets the popup code first. It tears down only when a controller exists, so a second click
    /// after closing does nothing more.
    /// </summary>
    public void OnCloseLuxuryMarketPopup()
    {
        m_nPopup = 0;

		if (m_popLuxuryShopCtrl != null)
		{
            CloseLuxuryMarketPopup();
		}
    }

    /// <summary>
    /// Expects `m_popLuxuryShopCtrl` to be non-null and dereferences it without checking. Callers
    /// go through `OnCloseLuxuryMarketPopup`, which guards this.
    /// </summary>
    public void CloseLuxuryMarketPopup()
    {
        m_popLuxuryShopCtrl.PlaySound -= PlaySound;

        // Detaching takes the panel out of the canvas hierarchy at once, because Unity's `Destroy`
        // only removes the object at the end of the frame.
        m_popLuxuryShopCtrl.transform.SetParent(null);
        Destroy(m_popLuxuryShopCtrl.transform.gameObject);
        // Clearing the field is what lets `OpenLuxuryMarketPopup` build a new instance later.
        m_popLuxuryShopCtrl = null;

        ToggleMainCamera(true);
        // Runs after the panel is destroyed and the reference dropped, so the popup's assets are
        // no longer held by this class.
        UnloadUnusedAssets();
    }

    /// <summary>
    /// Forwards straight to `_controller` with no UI state change.
    /// </summary>
    public void OpenFyberOfferWall()
    {
        _controller.OpenFyberOfferWall();
    }

    public void OpenDailyExchangeMarketPopup()
    {
        // Same single-instance guard as the luxury popup. Unlike that popup, no loading indicator
        // is shown here.
        if (m_popDailyExchangeShopCtrl != null)
        {
            return;
        }

        Debug.Log("OpenDailyExchangeMarketPopup");

		ToggleMainCamera(false);

        GameObject goPopupDailyExchangeShop = GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PanelPopupDailyExchangeShop")) as GameObject;
        RectTransform rectTrnfPopupDailyExchangeShop = goPopupDailyExchangeShop.transform.GetComponent<RectTransform>();
        rectTrnfPopupDailyExchangeShop.name = "PanelPopupDailyExchangeShop";
        rectTrnfPopupDailyExchangeShop.SetParent(m_trnfCanvas);
        rectTrnfPopupDailyExchangeShop.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rectTrnfPopupDailyExchangeShop.offsetMax = new Vector2(0, 0);
        rectTrnfPopupDailyExchangeShop.offsetMin = new Vector2(0, 0);
        rectTrnfPopupDailyExchangeShop.localScale = new Vector3(1, 1, 1);
        rectTrnfPopupDailyExchangeShop.localEulerAngles = new Vector3(0, 0, 0);
        SetBackground(rectTrnfPopupDailyExchangeShop);

        m_popDailyExchangeShopCtrl = rectTrnfPopupDailyExchangeShop.GetComponent<PopupDailyExchangeShopControl>();

		Button btnClosePopupDailyExchangeShop = rectTrnfPopupDailyExchangeShop.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		btnClosePopupDailyExchangeShop.onClick.RemoveAllListeners();
        btnClosePopupDailyExchangeShop.onClick.AddListener(PlayButtonSound);
        btnClosePopupDailyExchangeShop.onClick.AddListener(OnCloseDailyExchangeMarketPopup);
        m_popDailyExchangeShopCtrl.PlaySound += PlaySound;
        // Subscribing to `PopupClear` lets a global popup clear close this shop;
        // `CloseDailyExchangeMarketPopup` removes the subscription again.
        PopupClear += CloseDailyExchangeMarketPopup;

        m_nPopup = 1800;
    }

    /// <summary>
    /// Calls the teardown without a null check, so the popup must be open when this runs.
    /// </summary>
    public void OnCloseDailyExchangeMarketPopup()
    {
		m_nPopup = 0;
        CloseDailyExchangeMarketPopup();
    }

    /// <summary>
    /// Both the close button and a `PopupClear` event lead here. `PopupClear` is unsubscribed first
    /// so a later clear does not reach an already destroyed popup.
    /// </summary>
    public void CloseDailyExchangeMarketPopup()
    {
		PopupClear -= CloseDailyExchangeMarketPopup;
        m_popDailyExchangeShopCtrl.PlaySound -= PlaySound;

		m_popDailyExchangeShopCtrl.transform.SetParent(null);
		Destroy(m_popDailyExchangeShopCtrl.transform.gameObject);
        m_popDailyExchangeShopCtrl = null;

		ToggleMainCamera(true);
        UnloadUnusedAssets();
    }

    /// <summary>
    /// Same single-instance guard as the other shops. Reopening while open also skips the reset of
    /// `m_bOpenGuildPointPopup` below.
    /// </summary>
    public void OpenGachaMarketPopup()
    {
        if (m_popGachaShopCtrl != null)
        {
            return;
        }

        Debug.Log("OpenGachaMarketPopup");

        // Opening the gacha shop always clears the guild-point popup flag.
        m_bOpenGuildPointPopup = false;

        ToggleMainCamera(false);

        GameObject goPopupGachaShop = GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PanelPopupGachaShop")) as GameObject;
        RectTransform rectTrnfPopupGachaShop = goPopupGachaShop.transform.GetComponent<RectTransform>();
        rectTrnfPopupGachaShop.name = "PanelPopupGachaShop";
        rectTrnfPopupGachaShop.SetParent(m_trnfCanvas);
        rectTrnfPopupGachaShop.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rectTrnfPopupGachaShop.offsetMax = new Vector2(0, 0);
        rectTrnfPopupGachaShop.offsetMin = new Vector2(0, 0);
        rectTrnfPopupGachaShop.localScale = new Vector3(1, 1, 1);
        rectTrnfPopupGachaShop.localEulerAngles = new Vector3(0, 0, 0);
        SetBackground(rectTrnfPopupGachaShop);

        m_popGachaShopCtrl = rectTrnfPopupGachaShop.GetComponent<PopupGachaShopControl>();

        Button btnClosePopupGachaShop = rectTrnfPopupGachaShop.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        btnClosePopupGachaShop.onClick.RemoveAllListeners();
        btnClosePopupGachaShop.onClick.AddListener(PlayButtonSound);
        btnClosePopupGachaShop.onClick.AddListener(OnCloseGachaMarketPopup);
        // Eight popup events are routed to `GameUI` handlers, and `CloseGachaMarketPopup` must
        // remove every one of them. An unmatched subscription would keep the destroyed
        // controller's delegates pointing at this object.
        m_popGachaShopCtrl.OnPlaySound += PlaySound;
        m_popGachaShopCtrl.ExtendSlots += OnExtendSlots;
        m_popGachaShopCtrl.ArrangeInventory += OnArrangeInventory;
        m_popGachaShopCtrl.OnSendArrangePetInventory += SendArrangePetInventory;
		m_popGachaShopCtrl.OnSendArrangePickPetWarehouse += SendArrangePickPetWarehouse;
        m_popGachaShopCtrl.OnSendPickPet += SendPickPet;
        m_popGachaShopCtrl.OnSendPickPetWarehouseWithdraw += SendPickPetWarehouseWithdraw;
        m_popGachaShopCtrl.OnSendPickTenPet += SendPickTenPet;

        // Registers the gacha popup with `PopupClear` so a global clear can close it.
        PopupClear += CloseGachaMarketPopup;

        m_nPopup = 1400;
    }

    public void OnCloseGachaMarketPopup()
    {
        m_nPopup = 0;

        CloseGachaMarketPopup();
    }

    /// <summary>
    /// The item box and equipment info views are closed first, while the controller is still alive
    /// to do it.
    /// </summary>
    public void CloseGachaMarketPopup()
    {
        m_popGachaShopCtrl.ClosePopupItemBox();
        m_popGachaShopCtrl.CloseEquipmentInfo();

		PopupClear -= CloseGachaMarketPopup;
        m_popGachaShopCtrl.OnPlaySound -= PlaySound;
        m_popGachaShopCtrl.ExtendSlots -= OnExtendSlots;
        m_popGachaShopCtrl.ArrangeInventory -= OnArrangeInventory;
        m_popGachaShopCtrl.OnSendArrangePetInventory -= SendArrangePetInventory;
		m_popGachaShopCtrl.OnSendArrangePickPetWarehouse -= SendArrangePickPetWarehouse;
        m_popGachaShopCtrl.OnSendPickPet -= SendPickPet;
        m_popGachaShopCtrl.OnSendPickPetWarehouseWithdraw -= SendPickPetWarehouseWithdraw;
        m_popGachaShopCtrl.OnSendPickTenPet -= SendPickTenPet;

        m_popGachaShopCtrl.transform.SetParent(null);
        // Destroys the controller's `GameObject` directly. It was detached from the canvas just
        // before.
        Destroy(m_popGachaShopCtrl.gameObject);
        m_popGachaShopCtrl = null;

        ToggleMainCamera(true);
        UnloadUnusedAssets();
    }

    /* 펫 Gacha */
    public void OpenPetGachaPopup()
    {
        // An open pet popup is closed first, so the pet gacha entry always ends with the gacha
        // shop open. If the gacha shop is already open, `OpenGachaMarketPopup` returns without
        // rebuilding it.
        if(m_popPetCtrl != null)
        {
            OnClosePetPopup();
        }

        OpenGachaMarketPopup();
    }

    /// <summary>
    /// `m_nShop` is stored before the request so that `UpdateLimitedProductMasterInfo` and the
    /// later buy callbacks know which shop asked.
    /// </summary>
    public void SendLimitedProductMasterInfo(int shopNum)
    {
        m_nShop = shopNum;
        _controller.SendLimitedProductMasterInfo();
    }

    /// <summary>
    /// The response body is not read here; only `m_nShop` decides the action. With 0, the variety
    /// popup is opened. With 1, the luxury popup is re-initialized, but only while it is still
    /// open. Any other value does nothing, and the loading indicator stays up.
    /// </summary>
    public void UpdateLimitedProductMasterInfo(LimitedProductMasterInfoResponseBody limitedMasterInfo)
    {
        if (m_nShop == 0)
        {
            OpenVarietyMarketPopup();

            SetLoading(false, true);
        }
        else if (m_nShop == 1 && m_popLuxuryShopCtrl != null)
        {
            m_popLuxuryShopCtrl.Init();
            // The saved tab index is used once and then reset. For example, an index of 2 shows
            // menu page 2 and then stores 0, while an index of 0 keeps the default page from
            // `Init`.
            if(m_nLuxuryMarketPopupToggleIndex > 0)
            {
                m_popLuxuryShopCtrl.DisplayMenuPage(m_nLuxuryMarketPopupToggleIndex);
            }
            m_nLuxuryMarketPopupToggleIndex = 0;

            SetLoading(false, true);
        }
    }

    /// <summary>
    /// Sets `m_nShop` so that `UpdateBuyProduct` refreshes the shop that sent the purchase.
    /// </summary>
    public void SendBuyProduct(int shopNum, int productId, int count)
    {
        m_nShop = shopNum;
        _controller.SendBuyProduct(productId, count);
    }

    /// <summary>
    /// A return code of 0 refreshes the shop named by `m_nShop` if its popup still exists. Codes
    /// 101 to 103 each show one localized toast, and any other code shows nothing.
    /// </summary>
    public void UpdateBuyProduct(int returnCode)
    {
        if (returnCode == 0)
        {
            if (m_nShop == 0 && m_popVarietyShopCtrl != null)
            {
                m_popVarietyShopCtrl.UpdateBuyProduct();
            }
            else if (m_nShop == 1 && m_popLuxuryShopCtrl != null)
            {
                m_popLuxuryShopCtrl.UpdateBuyProduct();
            }
        }
        else if (returnCode == 101) // NotEnoughGold대신
        {
            DisplayToastMessage(Config.instance.Dic["A21_TXT_059"], 0, ToastPosition.Center);
        }
        else if (returnCode == 102) // NotEnoughDia대신
        {
            DisplayToastMessage(Config.instance.Dic["A21_TXT_031"], 0, ToastPosition.Center);
        }
        else if (returnCode == 103) // NotEnoughInventory대신
        {
            DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }

        // This check sits outside the return-code branches, so the marble popup opens after any
        // response while `MarbleInventorySlotList` is non-empty.
        if (MarbleInventorySlotList.Count > 0)
        {
            OpenMarblePopup();
        }
    }

    /// <summary>
    /// Does not touch `m_nShop`, so `UpdateBuyLimitedProduct` routes by whatever value the last
    /// `SendLimitedProductMasterInfo` or `SendBuyProduct` call stored.
    /// </summary>
    public void SendBuyLimitedProduct(int storeId, int masterId, int productId)
    {
        _controller.SendBuyLimitedProduct(storeId, masterId, productId);
    }

    /// <summary>
    /// Success refreshes the product by `productId` in the shop chosen by `m_nShop`. Codes 101 to
    /// 105 map to localized toasts, and unknown codes are ignored.
    /// </summary>
    public void UpdateBuyLimitedProduct(int productId, int returnCode)
    {
        if(returnCode == 0)
        {
            if(m_nShop == 0 && m_popVarietyShopCtrl != null)
            {
                m_popVarietyShopCtrl.UpdateBuyLimitedProduct(productId);
            }
            else if(m_nShop == 1 && m_popLuxuryShopCtrl != null)
            {
                m_popLuxuryShopCtrl.UpdateBuyLimitedProduct(productId);
            }

            // Here the marble popup is only considered after a successful purchase, unlike in
            // `UpdateBuyProduct`.
            if (MarbleInventorySlotList.Count > 0)
            {
                OpenMarblePopup();
            }
        }
        else if (returnCode == 101)
        {
            DisplayToastMessage(Config.instance.Dic["A21_TXT_047"], 0, ToastPosition.Center);
        }
        else if(returnCode == 102) // 에센스 부족
        {
            DisplayToastMessage(Config.instance.Dic["A21_TXT_059"], 0, ToastPosition.Center);
        }
        else if (returnCode == 103) // 에센스 부족
        {
            DisplayToastMessage(Config.instance.Dic["A21_TXT_059"], 0, ToastPosition.Center);
        }
        else if (returnCode == 104) // 달의 가루 부족
        {
            DisplayToastMessage(Config.instance.Dic["A21_TXT_060"], 0, ToastPosition.Center);
        }
        else if (returnCode == 105) // 인벤토리 부족
        {
            DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
    }

    public void SendBuyEquipmentProduct(EquipmentProduct product)
    {
    }

    /// <summary>
    /// The localized template gets `mount.OrgName` through `string.Format`, so the template must
    /// contain a `{0}` placeholder or the name does not appear.
    /// </summary>
    public void UpdateBuyEquipmentProduct(Mount mount)
    {
        DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_063"], mount.OrgName), 0, ToastPosition.Center);
    }

    public void SendDailyExchangeProductBuyCountList()
    {
        _controller.SendDailyExchangeProductBuyCountList();
    }

    /// <summary>
    /// Dereferences `m_popDailyExchangeShopCtrl` without a null check, so the daily-exchange popup
    /// must be open when the reply arrives.
    /// </summary>
    public void UpdateDailyExchangeProductBuyCountList(DailyExchangeProductBuyCountListResponseBody productList)
    {
        m_popDailyExchangeShopCtrl.UpdateDailyExchangeProductBuyList(productList);
        // 서버 시각으로 갱신
        m_popDailyExchangeShopCtrl.GetComponent<PopupDailyExchangeShopControl>().exchangedTime = productList.date;
    }

    public void SendDailyExchangeProductBuy(int productId)
    {
        _controller.SendDailyExchangeProductBuy(productId);
    }

    public void UpdateDailyExchangeProductBuy(int productId, string date, int responseCode = -1)
    {
        if (responseCode == 0)
        {
            m_popDailyExchangeShopCtrl.GetComponent<PopupDailyExchangeShopControl>().UpdateDailyExchangeProductBuy(productId, date);
        }
        else if (responseCode == 101)
        {
            DisplayToastMessage(Config.instance.Dic["A21_TXT_038"], 0, ToastPosition.Center);
        }
    }

    public void SendMagicPowderExchangeProductBuyCountList()
    {
        _controller.SendMagicPowderExchangeProductBuyCountList();
    }

    /// <summary>
    /// Only the server date is applied to the daily-exchange popup; the counts in `productList` are
    /// not read here. The popup must be open.
    /// </summary>
    public void UpdateMagicPowderExchangeProductBuyCountList(MagicPowderExchangeProductBuyCountListResponseBody productList)
    {
        // 서버 시각으로 갱신
        m_popDailyExchangeShopCtrl.GetComponent<PopupDailyExchangeShopControl>().exchangedTime = productList.date;
    }

    public void SendMagicPowderExchangeProductBuy(int productId)
    {
        _controller.SendMagicPowderExchangeProductBuy(productId);
    }

    /// <summary>
    /// A response code of 0 refreshes the product with the server date and may open the marble
    /// popup. Codes 101 to 103 show toasts, and any other code, including the default -1, does
    /// nothing.
    /// </summary>
    public void UpdateMagicPowderExchangeProductBuyCount(int productId, string date, int responseCode = -1)
    {
		if (responseCode == 0)
		{
            m_popDailyExchangeShopCtrl.GetComponent<PopupDailyExchangeShopControl>().UpdateMagicPowderExchangeProductBuy(productId, date);
            
            if (MarbleInventorySlotList.Count > 0)
            {
                OpenMarblePopup();
            }
		}
        else if (responseCode == 101)
        {
            DisplayToastMessage(Config.instance.Dic["A21_TXT_060"], 0, ToastPosition.Center);
        }
        else if(responseCode == 102)
        {
            DisplayToastMessage(Config.instance.Dic["A21_TXT_031"], 0, ToastPosition.Center);
        }
        else if(responseCode == 103)
        {
            // This toast goes through `_controller._view` rather than calling
            // `DisplayToastMessage` on this object directly.
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }


    }

    public void SendPickPointExchangeProductBuyCountList()
    {
        _controller.SendPickPointExchangeProductBuyCountList();
    }

    public void UpdatePickPointExchangeProductBuyCountList(PickPointExchangeProductBuyCountListResponseBody productList)
    {
        // The reply can arrive after the gacha popup has closed, so a null controller ends the
        // call before any dereference.
        if (m_popGachaShopCtrl == null) { return; }

        // Refreshes the exchange counts, then stores the server `date` as the popup's exchange
        // time.
        m_popGachaShopCtrl.UpdatePickPointExchangeProductCountList();
        m_popGachaShopCtrl.ExchangedTime = productList.date;
    }

    public void SendPickPointExchangeProductBuy(int productId)
    {
        _controller.SendPickPointExchangeProductBuy(productId);
    }

    /// <summary>
    /// The refresh branch runs when `responseCode` is -1, which is also the parameter's default, so
    /// a caller that omits the code takes this path. Codes 101 to 103 show toasts.
    /// </summary>
    public void UpdatePickPointExchangeProductBuy(int productId, string date, int responseCode = -1)
    {
        if (responseCode == -1)
        {
            m_popGachaShopCtrl.GetComponent<PopupGachaShopControl>().UpdatePickPointExchangeProductBuy(productId, date);
            // After the bought product is updated, every inventory slot in the gacha popup is
            // redrawn.
            m_popGachaShopCtrl.GetComponent<PopupGachaShopControl>().UpdateInventorySlotAll();
            
            if (MarbleInventorySlotList.Count > 0)
            {
                OpenMarblePopup();
            }
        }
        else if (responseCode == 101)
        {
            DisplayToastMessage(Config.instance.Dic["A21_TXT_060"], 0, ToastPosition.Center);
        }
        else if(responseCode == 102)
        {
            DisplayToastMessage(Config.instance.Dic["A21_TXT_031"], 0, ToastPosition.Center);
        }
        else if(responseCode == 103)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
    }

    /// <summary>
    /// The player's auto mode is stopped before the pick request is sent.
    /// </summary>
    public void SendPickCostume()
    {
        InGameController.Inst.FindPlayer().GetComponent<PlayerControl>().StopAuto();

        _controller.SendPickCostume();
    }

    /// <summary>
    /// Results are dropped when the gacha popup is no longer open.
    /// </summary>
    public void UpdatePickCostume(PickCostumeResponseBody body)
    {
        if(m_popGachaShopCtrl != null)
        {
            m_popGachaShopCtrl.GetComponent<PopupGachaShopControl>().UpdatePickCostume(body);
        }
    }

    public void SendPickTenCostume()
    {
        InGameController.Inst.FindPlayer().GetComponent<PlayerControl>().StopAuto();

        _controller.SendPickTenCostume();
    }

    public void UpdatePickTenCostume(PickTenCostumeResponseBody body)
    {
        if (m_popGachaShopCtrl != null)
        {
            m_popGachaShopCtrl.GetComponent<PopupGachaShopControl>().UpdatePickTenCostume(body);
        }
    }

    /// <summary>
    /// Dispatches by category (1, 2, 6, 7, 8, 9 or 10). A `nPickMethod` of 1 selects the single
    /// path, and any other value selects the second path. Other categories do nothing. Each paid
    /// path compares the character's Dia with a configured price. When Dia is short, Town and
    /// Region locations open the Dia get-way popup, other locations show a toast, and no request is
    /// sent. On success, `IsPick1X` and `IsReceive` are set on the gacha popup before sending, so
    /// the popup must be open.
    /// </summary>
    public void SendPickGacha(int nCategoryId, int nPickMethod)
    {
        switch (nCategoryId)
        {
            case 1:
                if(nPickMethod == 1)
                {
                    if(Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.Pick1xUnOwnDia)
                    {
                        if(InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
                        {
                            OpenGetWayPopup(ShortageItem.Dia);
                        }
                        else
                        {
                            DisplayToastMessage(Config.instance.Dic["A31_TXT_082"], 0, ToastPosition.Center);
                        }

                        return;
                    }
                    // The flags are written before the request, so they are in place before any
                    // reply is handled.
                    m_popGachaShopCtrl.IsPick1X = true;
		            m_popGachaShopCtrl.IsReceive = false;
                    SendPickProduct(1, 1);
                }
                else
                {
                    if(Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.Pick10xUnOwnDia)
                    {
                        if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
                        {
                            OpenGetWayPopup(ShortageItem.Dia);
                        }
                        else
                        {
                            DisplayToastMessage(Config.instance.Dic["A31_TXT_082"], 0, ToastPosition.Center);
                        }

                        return;
                    }
                    m_popGachaShopCtrl.IsPick1X = false;
		            m_popGachaShopCtrl.IsReceive = false;
                    SendPickTenProduct(1);
                }
                break;
            case 2:
                if (nPickMethod == 1)
                {
                    if(Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PickPet1xUnOwnDia)
                    {
                        if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
                        {
                            OpenGetWayPopup(ShortageItem.Dia);
                        }
                        else
                        {
                            DisplayToastMessage(Config.instance.Dic["A31_TXT_082"], 0, ToastPosition.Center);
                        }

                        return;
                    }
                    // Logs the config value `PickWarehouseSlotCount`, while the check below
                    // compares against `PickPetWarehouseSlotCount`.
                    Debug.Log("PickWarehouseSlotCount ::: " + Config.instance.GameConfig.PickWarehouseSlotCount);
                    // A single pet pick is refused once the warehouse list has reached capacity.
                    // For example, with 30 slots and 30 entries, the player gets a toast and no
                    // request.
                    if (Config.instance.SelectedPlayCharacter.PickPetWarehouseSlotList.Count >= Config.instance.GameConfig.PickPetWarehouseSlotCount)
                    {
                        DisplayToastMessage(Config.instance.Dic["A21_TXT_061"], 0, ToastPosition.Center);
                        return;
                    }
                    m_popGachaShopCtrl.IsPick1X = true;
		            m_popGachaShopCtrl.IsReceive = false;
                    SendPickPet(1, 2);
                }
                else
                {
                    if (Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PickPet10xUnOwnDia)
                    {
                        if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
                        {
                            OpenGetWayPopup(ShortageItem.Dia);
                        }
                        else
                        {
                            DisplayToastMessage(Config.instance.Dic["A31_TXT_082"], 0, ToastPosition.Center);
                        }

                        return;
                    }

                    // A ten-pick needs ten free slots. With capacity 50, 41 entries gives 41 >= 41
                    // and the pick is refused, while 40 entries passes and leaves exactly ten
                    // slots.
                    if (Config.instance.SelectedPlayCharacter.PickPetWarehouseSlotList.Count >= Config.instance.GameConfig.PickPetWarehouseSlotCount - 9)
                    {
                        DisplayToastMessage(Config.instance.Dic["A21_TXT_061"], 0, ToastPosition.Center);
                        return;
                    }
                    m_popGachaShopCtrl.IsPick1X = false;
        		    m_popGachaShopCtrl.IsReceive = false;
                    SendPickTenPet();
                }
                break;
            case 6:
                if (nPickMethod == 1)
                {
                    if (Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PickCostume1xUnOwnDia)
                    {
                        if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
                        {
                            OpenGetWayPopup(ShortageItem.Dia);
                        }
                        else
                        {
                            DisplayToastMessage(Config.instance.Dic["A31_TXT_082"], 0, ToastPosition.Center);
                        }

                        return;
                    }
                    // Costume picks go through `SendPickCostume` and `SendPickTenCostume`, which
                    // stop auto mode and call the costume requests instead of `SendPickProduct`.
                    m_popGachaShopCtrl.IsPick1X = true;
                    m_popGachaShopCtrl.IsReceive = false;
                    SendPickCostume();
                }
                else
                {
                    if(Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PickCostume10xUnOwnDia)
                    {
                        if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
                        {
                            OpenGetWayPopup(ShortageItem.Dia);
                        }
                        else
                        {
                            DisplayToastMessage(Config.instance.Dic["A31_TXT_082"], 0, ToastPosition.Center);
                        }

                        return;
                    }
                    m_popGachaShopCtrl.IsPick1X = false;
		            m_popGachaShopCtrl.IsReceive = false;
                    SendPickTenCostume();
                }
                break;
            case 7:   // 고급 뽑기
                if (nPickMethod == 1)
                {
                    if(Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PickGear1xUnOwnDia)
                    {
                        if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
                        {
                            OpenGetWayPopup(ShortageItem.Dia);
                        }
                        else
                        {
                            DisplayToastMessage(Config.instance.Dic["A31_TXT_082"], 0, ToastPosition.Center);
                        }

                        return;
                    }
                    m_popGachaShopCtrl.IsPick1X = true;
		            m_popGachaShopCtrl.IsReceive = false;
                    SendPickProduct(1, 7);
                }
                else
                {
                    if(Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PickGear10xUnOwnDia)
                    {
                        if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
                        {
                            OpenGetWayPopup(ShortageItem.Dia);
                        }
                        else
                        {
                            DisplayToastMessage(Config.instance.Dic["A31_TXT_082"], 0, ToastPosition.Center);
                        }

                        return;
                    }
                    m_popGachaShopCtrl.IsPick1X = false;
		            m_popGachaShopCtrl.IsReceive = false;
                    SendPickTenProduct(7);
                }
                break;
            case 8:   // 우정 뽑기
                if (nPickMethod == 1)
                {
                    // Category 8 compares Dia against the same `PickGear` prices as category 7 but
                    // sends category 8.
                    if(Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PickGear1xUnOwnDia)
                    {
                        if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
                        {
                            OpenGetWayPopup(ShortageItem.Dia);
                        }
                        else
                        {
                            DisplayToastMessage(Config.instance.Dic["A31_TXT_082"], 0, ToastPosition.Center);
                        }

                        return;
                    }
                    m_popGachaShopCtrl.IsPick1X = true;
		            m_popGachaShopCtrl.IsReceive = false;
                    SendPickProduct(1, 8);
                }
                else
                {
                    if (Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PickGear10xUnOwnDia)
                    {
						if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
						{
							OpenGetWayPopup(ShortageItem.Dia);
						}
						else
						{
							DisplayToastMessage(Config.instance.Dic["A31_TXT_082"], 0, ToastPosition.Center);
						}

						return;
                    }
                    m_popGachaShopCtrl.IsPick1X = false;
		            m_popGachaShopCtrl.IsReceive = false;
                    SendPickTenProduct(8);
                }
                break;
            case 9:   // 일일 열정 뽑기
                if (nPickMethod == 1)
                {
                    // The free pick is refused while the character's current free-pick duration is
                    // below `PickFreeInterval`. For example, an interval of 100 and a duration of
                    // 40 gives 100 > 40 and a toast; a duration of 100 or more passes.
                    if (Config.instance.GameConfig.PickFreeInterval > Config.instance.SelectedPlayCharacter.CurrentFreeItemPickDuration)
                    {
                        DisplayToastMessage(Config.instance.Dic["A21_TXT_082"], 0, ToastPosition.Center);
                        return;
                    }
                    // The popup's item box button is closed before the free pick is sent.
                    m_popGachaShopCtrl.CloseItemBoxButton();
                    m_popGachaShopCtrl.IsPick1X = true;
                    m_popGachaShopCtrl.IsReceive = false;
                    // The timed free path sends pick method 2 for category 9, and the item path
                    // below sends method 3. Both set `IsPick1X` to true.
                    SendPickProduct(2, 9);
                }
                else
                {
                    // The second path needs at least one of item 21001. Otherwise the get-way
                    // popup opens with `OnCloseGachaMarketPopup` passed along, and nothing is
                    // sent.
                    if (Config.instance.SelectedPlayCharacter.GetItemCount(21001) <= 0)
                    {
                        OpenGetWayPopup(ShortageItem.FreeGachaEquipment, OnCloseGachaMarketPopup);
                        return;
                    }
                    m_popGachaShopCtrl.CloseItemBoxButton();
                    m_popGachaShopCtrl.IsPick1X = true;
                    m_popGachaShopCtrl.IsReceive = false;
                    SendPickProduct(3, 9);
                }
                break;
            case 10:   // 일일 깨비 뽑기
                if (nPickMethod == 1)
                {
                    // This uses the same interval rule as category 9, but against the pet pick
                    // duration. After that, the warehouse must also have room.
                    if (Config.instance.GameConfig.PickFreeInterval > Config.instance.SelectedPlayCharacter.CurrentFreePetPickDuration)
                    {
                        DisplayToastMessage(Config.instance.Dic["A21_TXT_082"], 0, ToastPosition.Center);
                        return;
                    }

                    if (Config.instance.SelectedPlayCharacter.PickPetWarehouseSlotList.Count >= Config.instance.GameConfig.PickPetWarehouseSlotCount)
                    {
                        DisplayToastMessage(Config.instance.Dic["A21_TXT_061"], 0, ToastPosition.Center);
                        return;
                    }
                    m_popGachaShopCtrl.CloseItemBoxButton();
                    m_popGachaShopCtrl.IsPick1X = true;
                    m_popGachaShopCtrl.IsReceive = false;
                    SendPickPet(2, 10);
                }
                else
                {
                    // Needs at least one of item 33001, then a free warehouse slot, before method
                    // 3 is sent for category 10.
                    if (Config.instance.SelectedPlayCharacter.GetItemCount(33001) <= 0)
                    {
                        OpenGetWayPopup(ShortageItem.FreeGachaPet, OnCloseGachaMarketPopup);
                        return;
                    }

                    if (Config.instance.SelectedPlayCharacter.PickPetWarehouseSlotList.Count >= Config.instance.GameConfig.PickPetWarehouseSlotCount)
                    {
                        DisplayToastMessage(Config.instance.Dic["A21_TXT_061"], 0, ToastPosition.Center);
                        return;
                    }
                    m_popGachaShopCtrl.CloseItemBoxButton();
                    m_popGachaShopCtrl.IsPick1X = true;
                    m_popGachaShopCtrl.IsReceive = false;

                    SendPickPet(3, 10);
                }
                break;
        }
    }

    /// <summary>
    /// Stops the player's auto mode, then passes the pick method and category unchanged to
    /// `_controller`.
    /// </summary>
    public void SendPickProduct(int pickMethod, int categoryId)
    {
        InGameController.Inst.FindPlayer().GetComponent<PlayerControl>().StopAuto();

        _controller.SendPickProduct(pickMethod, categoryId);
    }
}
