/*
 * Runs an exchange popup with three tabs: purchase listings, the player's sell listings and a
 * trade log. Awake picks the market money type, caches the background transform and the option
 * text prefab, sets the localized header and tab labels, and wires the tab toggles. Turning a
 * toggle on goes through OnChangeDisplayToggleValue, which restyles the label, records the tab
 * index and calls ChangeDisplay. ChangeDisplay builds each tab's display from a bundle prefab the
 * first time it is shown and only reactivates it after that. Server work is requested through the
 * public events, which a listener must subscribe to before EntryAction runs, because that method
 * invokes SendMarketProductsEvent without a null check.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine.EventSystems;

public partial class PopupExchangeShopControl : MonoBehaviour
{
    /// <summary>
    /// Search, listing, detail, buy, cancel, receive and log requests leave this class only through
    /// these events, so their handlers decide what actually reaches the server.
    /// </summary>
    public event SendSearchMarketProductsDelegate SendSearchMarketProductsEvent;

    public event SendAddMarketProductDelegate SendAddMarketProductEvent;

    public event SendGearDetailMarketProductDelegate SendGearDetailMarketProductEvent;

    public event SendPetDetailMarketProductDelegate SendPetDetailMarketProductEvent;

    public event SendBuyMarketProductDelegate SendBuyMarketProductEvent;

    public event SendMarketProductsDelegate SendMarketProductsEvent;

    public event SendMarketProductDelegate SendMarketProductEvent;

    public event SendCancelMarketProductDelegate SendCancelMarketProductEvent;

    public event SendReceivedMarketProductDelegate SendReceivedMarketProductEvent;

    public event SendMarketProductLogsDelegate SendMarketProductLogsEvent;

	public event SendArrangeInventoryDelegate SendArrangeInventoryEvent;

    public event SendArrangePetInventoryDelegate SendArrangePetInventoryEvent;

    public event PlaySoundDelegate PlaySound;

    public event ToastingDelegate ToastingEvent;

    public event OpenGetWayDelegate OpenGetWayEvent;

	Transform m_trnfBg;
	Text m_textItemName;

	// display====================================================================================================
	GameObject[] m_objDisplay = new GameObject[3];
	/// <summary>
	/// Parallel to m_objDisplay by tab index; a null slot means that tab's display has not been
	/// instantiated yet.
	/// </summary>
	Transform[] m_trnfDisplay = new Transform[3];

	const int k_nDisplayCount = 3;
    /// <summary>
    /// Starts at -1 so the first tab selected never matches the same-tab guard in
    /// OnChangeDisplayToggleValue.
    /// </summary>
    int m_nDisplayIndex = -1;

    /// <summary>
    /// This default only lasts until Awake replaces it with a configured value.
    /// </summary>
    int MoneyType = 3;

	// purchase show===============================================================================================
    int m_nCategoryDepth;
    int m_nSelectedCategoryId;
    int m_nCategoryId1;
    int m_nCategoryId2;
    int m_nCategoryId3;
    int m_nPaymentType;
	
	string m_sPurchaseProductNumber = string.Empty;

	/// <summary>
	/// Page size for purchase listings; m_nMaxPage and m_nPage count pages in these units.
	/// </summary>
	const int k_nRowsPerPage = 10;
    int m_nSearchGrade;
    int m_nMaxPage = 1;
    bool m_bNameAsc = true;
    bool m_bPriceAsc = true;
    bool m_bTierAsc = true;
    bool m_bPerPriceAsc = true;
    bool m_bBlockSend = false;

    int m_nPage = 1;
    string m_sSearchWord = string.Empty;
    Transform m_trnfCategory1;
    Transform m_trnfCategory2;
    Transform m_trnfCategory3;
    InputField m_searchInputField;
    GameObject m_objPurchaseProduct;
    int m_nProductCount;
    Dictionary<string, MarketProduct> m_marketProductDic = new Dictionary<string, MarketProduct>();

	// sell show=================================================================================================
	const int k_nSellingProductMaxCount = 16;
    InventorySlot m_invenSlot;
    PetInventorySlot m_petInvenSlot;
    GameObject m_objSellingProduct;
    GameObject m_objInventorySlot;
    Coroutine m_coroutineSelling;

    string m_sSellingProductNumber = string.Empty;

    int m_nQuantity = 1;
    int m_nSellingProductType;
    int m_nSellingInventoryType;

    bool m_bCreateSellBoard = false;
    bool m_bCreateInventory = false;

    WealthType m_wealthType = WealthType.Dia;

    // exchange report show======================================================================================
    GameObject m_objProductLog;
    #region options
	Transform m_trnfTextOpt;
    #endregion
    bool m_bCreateInfoPopup;
	bool m_bCreateUndefinedPopup;
	long m_nPrice;

    ProductType m_productType;
	bool m_bCreateProductPopup;
	bool m_bCreateGoldSellPopup;
	bool m_bCreateCalculatorPopup;

	int m_nLimit;
	bool m_bCreateAlertPopup;

    bool m_bCreatePetInfo;

    int m_nNowPage;
    ScrollSnap m_scrollSnap;

    private void Awake()
    {
        // When the server setting flag is on, the server-provided money type wins; otherwise the
        // game config value is used.
        MoneyType = Config.instance.MarketMoneyTypeServerSetting ? Config.instance.MarketMoneyType : Config.instance.GameConfig.MarketMoneyType;
		// InitTransform must run first, because InitString and InitToggle both look up children
		// under m_trnfBg.
		InitTransform();
		InitString();
        InitToggle();
	}

	/// <summary>
	/// 팝업 구조 초기화
	/// </summary>
	void InitTransform()
	{
		m_trnfBg = transform.Find("PopupBackground");
		m_trnfTextOpt = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;
	}

	void InitString()
	{
		// header
		m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A24_NAME_001"];

		Transform trnfToggles = m_trnfBg.Find("Toggles");

		trnfToggles.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_001"];
		trnfToggles.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_002"];
		trnfToggles.Find("Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_003"];
	}

    void InitToggle()
    {
        Transform trnfToggles = m_trnfBg.Find("Toggles");

        // Clearing listeners before adding them means a repeated InitToggle call still leaves only
        // one handler per toggle.
        trnfToggles.Find("Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfToggles.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value)
        {
            // On, the tab switches; off, only the label styling changes. Switching toggles
            // therefore calls the off handler of the old tab and the on handler of the new one.
            if (value)
            {
                OnChangeDisplayToggleValue(0);
            }
            else
            {
                OffChangeDisplayToggleValue(0);
            }
        });

        trnfToggles.Find("Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfToggles.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value)
        {
            if (value)
            {
                OnChangeDisplayToggleValue(1);
            }
            else
            {
				OffChangeDisplayToggleValue(1);
			}
        });

        trnfToggles.Find("Toggle2").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfToggles.Find("Toggle2").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value)
        {
            if (value)
            {
                OnChangeDisplayToggleValue(2);
            }
            else
            {
				OffChangeDisplayToggleValue(2);
			}
        });

        InsertSoundEvent(trnfToggles.Find("Toggle0"), 1);
        InsertSoundEvent(trnfToggles.Find("Toggle1"), 1);
        InsertSoundEvent(trnfToggles.Find("Toggle2"), 1);
    }

    #region LoadResource
    /// <summary>
    /// Preloads each display prefab one frame apart. ChangeDisplay also loads a missing prefab on
    /// demand, so tabs work whether or not this coroutine has finished.
    /// </summary>
    IEnumerator LoadResource()
	{
		yield return null;

		for (int i = 0; i < k_nDisplayCount; i++)
		{
			m_objDisplay[i] = Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "Display" + i);
			yield return null;
		}
	}
	#endregion

	public void EntryAction()
    {
		// 진입 시 구매탭으로
		m_trnfBg.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
		SendMarketProductsEvent();
	}

    void OnChangeDisplayToggleValue(int nDisplayIndex)
	{
        // Re-selecting the current tab returns early, so its display is not rebuilt and no request
        // is resent.
        if (m_nDisplayIndex == nDisplayIndex)
        {
            return;
        }

        var toogle = m_trnfBg.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toogle);

		// Must be stored before ChangeDisplay, which indexes both display arrays with
		// m_nDisplayIndex.
		m_nDisplayIndex = nDisplayIndex;

		ChangeDisplay();

		// For example, picking index 1 builds or shows Display1, then requests the player's
		// listings through SendMarketProducts.
		switch (nDisplayIndex)
		{
			// 구매목록
			case 0:
				SetDefaultPurchaseDisplay();
				CancelSearchField();
                break;
			// 판매목록
			case 1:
                SendMarketProducts();
                break;
			// 거래기록
			case 2:
				SendMarketProductLogs();
				break;
		}
	}

	void OffChangeDisplayToggleValue(int nDisplayIndex)
	{
		var toogle = m_trnfBg.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
		ChangeToggleLabel(toogle);
	}

	private void ChangeToggleLabel(Toggle toggle)
	{
		var textLabel = toggle.transform.Find("Label").GetComponent<Text>();
		// The selected tab gets size 33 in the darker color; unselected tabs drop to size 30 in
		// the lighter one.
		if (toggle.isOn)
		{
			textLabel.fontSize = 33;
			textLabel.color = new Color32(109, 60, 30, 255);
		}
		else
		{
			textLabel.fontSize = 30;
			textLabel.color = new Color32(219, 167, 113, 255);
		}
	}

    void ChangeDisplay()
    {
		// Every built display is hidden first, so only the selected tab stays visible.
		for (int i = 0; i < m_trnfDisplay.Length; i++)
		{
			if (m_trnfDisplay[i] != null)
			{
				m_trnfDisplay[i].gameObject.SetActive(false);
			}
		}

		// The first visit to a tab loads the prefab if needed, instantiates it under the
		// background, places it at a fixed anchored position and runs that tab's init. Later
		// visits only reactivate it.
		if (m_trnfDisplay[m_nDisplayIndex] == null)
		{
			if (m_objDisplay[m_nDisplayIndex] == null)
			{
				m_objDisplay[m_nDisplayIndex] = Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "Display" + m_nDisplayIndex);
			}
			m_trnfDisplay[m_nDisplayIndex] = Instantiate(m_objDisplay[m_nDisplayIndex]).transform;
			m_trnfDisplay[m_nDisplayIndex].name = "Display" + m_nDisplayIndex;
			// Position and scale are set explicitly after parenting, so the parent's transform
			// does not leave the instance offset or rescaled.
			m_trnfDisplay[m_nDisplayIndex].SetParent(m_trnfBg);
			m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(138.0f, 436.0f, 0.0f);
			m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().localScale = Vector3.one;

			// The per-tab init runs only here, so it happens once for each display instance.
			switch (m_nDisplayIndex)
			{
				case 0:
					InitPurchase();
					break;
				case 1:
					InitSell();
					break;
				case 2:
					InitExchangeReport();
					break;
			}
		}
		else
		{
			m_trnfDisplay[m_nDisplayIndex].gameObject.SetActive(true);
		}
    }
}
