/*
 * Runs a guild shop popup with a row of side buttons and one toggle. Each side button destroys
 * this popup and asks the parent PopupGuildControl to open another guild page. EntryAction must
 * run first. It caches the parent control and turns the toggle on, which builds the shop display,
 * fills its header and requests the product list. When the list arrives, UpdateGuildProductList
 * copies buy counts into the product list, refreshes the point and currency labels and restarts a
 * coroutine that lays out one card per product. A purchase is checked locally, remembered in
 * m_boughtProduct and sent, and UpdateGuildProductBuy later applies the returned count to that
 * product's card.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ClientCommon;


public class PopupGuildShopControl : MonoBehaviour
{
	#region VARIABLE

	private PopupGuildControl m_guildControl;

	/// <summary>
	/// Number of toggle-driven displays. The display arrays and the toggle loop are sized by it,
	/// and toggles are looked up by the names "Toggle0" onward.
	/// </summary>
	const int k_nDisplayCount = 1;
	private Transform m_trnfShopContent;
	private GameObject m_objGuildProduct;

	/// <summary>
	/// Display prefab per index, filled ahead of time by LoadResource or on demand in
	/// ChangeDisplay.
	/// </summary>
	private GameObject[] m_objDisplay = new GameObject[k_nDisplayCount];
	/// <summary>
	/// Instantiated display per index. It stays null until that display is first shown, and after
	/// that it is only hidden and shown again.
	/// </summary>
	private Transform[] m_trnfDisplay = new Transform[k_nDisplayCount];
	/// <summary>
	/// Stays -1 until a toggle is first turned on, and ChangeDisplay indexes the arrays with it.
	/// </summary>
	private int m_nDisplayIndex = -1;

	/// <summary>
	/// Handle of the running card layout coroutine, kept so a newer product list can stop a layout
	/// still in progress.
	/// </summary>
	private Coroutine m_updatingProduct = null;
	private List<GuildProduct> m_guildProductList = new List<GuildProduct>();
	/// <summary>
	/// Product whose buy request was sent last; UpdateGuildProductBuy writes the returned count
	/// into it.
	/// </summary>
	private GuildProduct m_boughtProduct;

	#endregion


	#region FUNCTION

	#region Init

	/// <summary>
	/// LoadResource waits one fixed update before its first prefab lookup, so the Init calls below
	/// run before any prefab is fetched.
	/// </summary>
	private void Awake()
	{
		StartCoroutine( LoadResource() );

		InitTransform();
		InitString();
		InitToggle();
	}

	private void InitTransform()
	{
	}

	/// <summary>
	/// Sets each button label from Config's dictionary and wires its click. Every handler destroys
	/// this popup before calling OpenGuild, so the new page replaces the shop. RemoveAllListeners
	/// keeps repeated setup from stacking handlers.
	/// </summary>
	private void InitString()
	{
		Transform trnfToggles = transform.Find("Toggles");

		// Button
		{
			// 길드
			trnfToggles.Find("Button0/Label").GetComponent<Text>().text 		= Config.instance.Dic["A27_BTN_010"];
			trnfToggles.Find("Button0").GetComponent<Button>().onClick.RemoveAllListeners();
			trnfToggles.Find("Button0").GetComponent<Button>().onClick.AddListener(()=>
			{
				Destroy(this.gameObject);
				m_guildControl.OpenGuild(10, 0);
			});

			// 단원 관리
			trnfToggles.Find("Button1/Label").GetComponent<Text>().text 		= Config.instance.Dic["A27_BTN_012"];
			trnfToggles.Find("Button1").GetComponent<Button>().onClick.RemoveAllListeners();
			trnfToggles.Find("Button1").GetComponent<Button>().onClick.AddListener(()=>
			{
				Destroy(this.gameObject);
				m_guildControl.OpenGuild(10, 1);
			});

			// 가입 요청
			trnfToggles.Find("Button2/Label").GetComponent<Text>().text 		= Config.instance.Dic["A27_BTN_011"];
			trnfToggles.Find("Button2").GetComponent<Button>().onClick.RemoveAllListeners();
			trnfToggles.Find("Button2").GetComponent<Button>().onClick.AddListener(()=>
			{
				Destroy(this.gameObject);
				m_guildControl.OpenGuild(10, 2);
			});

			// 길드 로그
			trnfToggles.Find("Button3/Label").GetComponent<Text>().text 		= Config.instance.Dic["A27_BTN_013"];
			trnfToggles.Find("Button3").GetComponent<Button>().onClick.RemoveAllListeners();
			trnfToggles.Find("Button3").GetComponent<Button>().onClick.AddListener(()=>
			{
				Destroy(this.gameObject);
				m_guildControl.OpenGuild(10, 3);
			});

			// 길드 목표
			trnfToggles.Find("Button4/Label").GetComponent<Text>().text 		= Config.instance.Dic["A27_BTN_050"];
			trnfToggles.Find("Button4").GetComponent<Button>().onClick.RemoveAllListeners();
			trnfToggles.Find("Button4").GetComponent<Button>().onClick.AddListener(()=>
			{
				Destroy(this.gameObject);
				m_guildControl.OpenGuild(20, 0);
			});

			// 길드 업적
			trnfToggles.Find("Button5/Label").GetComponent<Text>().text 		= Config.instance.Dic["A27_BTN_051"];
			trnfToggles.Find("Button5").GetComponent<Button>().onClick.RemoveAllListeners();
			trnfToggles.Find("Button5").GetComponent<Button>().onClick.AddListener(()=>
			{
				Destroy(this.gameObject);
				m_guildControl.OpenGuild(20, 1);
			});

			// 길드 상점
			trnfToggles.Find("Button6/Label").GetComponent<Text>().text 		= Config.instance.Dic["A27_BTN_057"];
			trnfToggles.Find("Button6").GetComponent<Button>().onClick.RemoveAllListeners();
			trnfToggles.Find("Button6").GetComponent<Button>().onClick.AddListener(()=>
			{
				Destroy(this.gameObject);
				m_guildControl.OpenGuild(30, 0);
			});
		}

		trnfToggles.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_055"];
	}

	private void InitToggle()
	{
		Transform trnfToggles = transform.Find("Toggles");

		for(int i = 0; i < k_nDisplayCount; i++)
		{
			// Copies the loop variable so each lambda captures its own index rather than the final
			// value of i.
			int nIndex = i;
			// Turning a toggle on switches the display and requests data, while turning it off
			// only restyles its label.
			trnfToggles.Find("Toggle" + nIndex).GetComponent<Toggle>().onValueChanged.AddListener((value) =>
			{
				if(true == value)
					OnChangeLeftToggleValue(nIndex);
				else
					OffChangeLeftToggleValue(nIndex);
			});
		}
	}


	#endregion


	#region Resource

	/// <summary>
	/// Fetches one display prefab per fixed update. ChangeDisplay loads any entry that is still
	/// empty when it needs it.
	/// </summary>
	IEnumerator LoadResource()
	{
		for(int i = 0; i < k_nDisplayCount; i++)
		{
			yield return new WaitForFixedUpdate();

			m_objDisplay[i] = GetDisplayObject(i);
		}
		yield return new WaitForFixedUpdate();
	}

	#endregion


	/// <summary>
	/// m_guildControl must be assigned before isOn is set, because the resulting onValueChanged
	/// handler calls into it.
	/// </summary>
	public void EntryAction()
	{
		m_guildControl = GetComponentInParent<PopupGuildControl>();
		transform.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
	}

	/// <summary>
	/// Shows the display before sending the request, so InitGuildShop has already cached the card
	/// container that the list reply will fill.
	/// </summary>
	private void OnChangeLeftToggleValue(int nDisplayIndex)
	{
		// 토글 라벨 트위닝
		Toggle tgLabel = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
		ChangeToggleLabel(tgLabel);

		m_nDisplayIndex = nDisplayIndex;
		ChangeDisplay();
			
		switch(nDisplayIndex)
		{
		case 0: // Request Guild Product
			m_guildControl.SendGuildProductList();
			break;
		}
	}

	private void OffChangeLeftToggleValue(int nDisplayIndex)
	{
		// 토글 라벨 트위닝
		Toggle tgLabel = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
		ChangeToggleLabel(tgLabel);
	}

	/// <summary>
	/// Selected labels get size 33 with the outline enabled, and unselected labels get size 30 with
	/// it disabled. resizeTextMaxSize is set along with fontSize so best-fit text cannot grow past
	/// the chosen size.
	/// </summary>
	private void ChangeToggleLabel(Toggle toggle)
	{
		Text text = toggle.transform.Find("Label").GetComponent<Text>();

		if(true == toggle.isOn)
		{
			text.fontSize = 33;
			text.resizeTextMaxSize = 33;
			text.color = new Color32(109, 60, 30, 255);
			text.GetComponent<Outline>().enabled = true;
		}
		else
		{
			text.fontSize = 30;
			text.resizeTextMaxSize = 30;
			text.color = new Color32(219, 167, 113, 255);
			text.GetComponent<Outline>().enabled = false;
		}
	}

	/// <summary>
	/// Hides every instantiated display, then shows the chosen one. On its first visit the display
	/// is instantiated under this transform at zero position and unit scale, and its one-time setup
	/// runs. Choosing index 0 a second time skips Instantiate and InitGuildShop and only calls
	/// SetActive(true).
	/// </summary>
	private void ChangeDisplay()
	{
		for(int i = 0; i < m_trnfDisplay.Length; i++)
		{
			if(null != m_trnfDisplay[i])
				m_trnfDisplay[i].gameObject.SetActive(false);
		}

		if(null == m_trnfDisplay[m_nDisplayIndex])
		{
			if(null == m_objDisplay[m_nDisplayIndex])
			{
				m_objDisplay[m_nDisplayIndex] = GetDisplayObject(m_nDisplayIndex);
			}

			m_trnfDisplay[m_nDisplayIndex] = Instantiate(m_objDisplay[m_nDisplayIndex]).transform;
			m_trnfDisplay[m_nDisplayIndex].SetParent(transform);
			m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().localScale = Vector3.one;

			switch(m_nDisplayIndex)
			{
			case 0: InitGuildShop(); break;
			}
		}
		else
		{
			m_trnfDisplay[m_nDisplayIndex].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Any index other than 0 yields null.
	/// </summary>
	private GameObject GetDisplayObject(int nDisplayIndex)
	{
		switch(nDisplayIndex)
		{
		case 0: return m_guildControl.GetGuildObject("DisplayGuildShop");
		}

		return null;
	}

	/// <summary>
	/// Runs once per instantiated shop display. It caches the card container and the card prefab,
	/// takes the product list from Config, and fills the header with the guild level and name.
	/// </summary>
	private void InitGuildShop()
	{
		Transform trnfGuildInfo = m_trnfDisplay[0];

		m_trnfShopContent = trnfGuildInfo.Find("Section1/Viewport/Content");

		m_objGuildProduct = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "GuildProduct");
		m_guildProductList = Config.instance.GuildProductList;

		trnfGuildInfo.Find("Section0/ImageGuildNameBg/Text").GetComponent<Text>().text 		= string.Format(Config.instance.Dic["A27_TXT_159"], Config.instance.SelectedPlayCharacter.Guild.Level, Config.instance.SelectedPlayCharacter.Guild.Name);
		trnfGuildInfo.Find("Section0/ImageInfoBg/TextPoint").GetComponent<Text>().text 		= Config.instance.Dic["A27_TXT_160"];
	}

	private void UpdateGuildShopDisplay()
	{
		// The format "#,###,##0" groups digits and still prints "0" for zero; for example, 1234567
		// becomes "1,234,567" under a comma-grouping culture.
		m_trnfDisplay[0].Find("Section0/ImageInfoBg/TextPoint/TextValue").GetComponent<Text>().text 	= Config.instance.SelectedPlayCharacter.Guild.GuildPoint.ToString("#,###,##0");
		m_trnfDisplay[0].Find("ImageGoldBg/TextValue").GetComponent<Text>().text 						= Config.instance.SelectedPlayCharacter.Guild.Gold.ToString("#,###,##0");
		m_trnfDisplay[0].Find("ImageWaterBg/TextValue").GetComponent<Text>().text 						= Config.instance.SelectedPlayCharacter.Guild.Water.ToString("#,###,##0");
	}

	/// <summary>
	/// Names each card by product id so UpdateGuildProduct can find it with Transform.Find. The
	/// prefab is reloaded here if it is not already cached.
	/// </summary>
	private RectTransform CreateGuildProduct(int nProductId)
	{
		if(null == m_objGuildProduct)
			m_objGuildProduct = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "GuildProduct");

		RectTransform product = Instantiate(m_objGuildProduct).GetComponent<RectTransform>();
		product.transform.SetParent(m_trnfShopContent);
		product.name = nProductId.ToString();
		product.anchoredPosition3D = Vector3.zero;
		product.rotation = Quaternion.Euler(Vector3.zero);
		product.transform.localScale = Vector3.one;

		return product;
	}

	/// <summary>
	/// Fills one card from a product. The frame sprite name is "grd_" plus the item grade padded to
	/// two digits, so grade 3 gives "grd_03". The click listener is reset first so a reused card
	/// buys only its current product.
	/// </summary>
	private void AssembleGuildProduct(Transform trnfCard, GuildProduct guildProduct)
	{
		// 아이템 이미지 
		trnfCard.Find("ImageItemBg1/ImageItem").GetComponent<Image>().sprite 		= Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + guildProduct.ItemId);

		// 아이템 배경 이미지
		trnfCard.Find("ImageItemBg1/ImageFrame").GetComponent<Image>().sprite 		= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_"+Config.instance.ItemList.Find(a=>a.ItemId==guildProduct.ItemId).Grade.ToString("D2"));

		// 비용
		trnfCard.Find("ImageItemBg0/Text").GetComponent<Text>().text 				= string.Format(Config.instance.Dic["A27_TXT_161"], guildProduct.GuildPoint);

		// 요구 길드 레벨
		trnfCard.Find("ImageItemBg1/Text").GetComponent<Text>().text				= string.Format(Config.instance.Dic["A27_TXT_162"], guildProduct.RequiredGuildLevel);

		// 아이템 수량
		trnfCard.Find("ImageItemBg1/TextCount").GetComponent<Text>().text			= guildProduct.Count.ToString();

		// 구입 갯수
		trnfCard.Find("ImageCountBg/TextCount").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A27_TXT_163"], guildProduct.BuyCount, guildProduct.DailyChangeLimit);

		// Btn 교환
		trnfCard.Find("ButtonExchange/Text").GetComponent<Text>().text				= Config.instance.Dic["A27_BTN_056"];
		trnfCard.Find("ButtonExchange").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfCard.Find("ButtonExchange").GetComponent<Button>().onClick.AddListener(()=>
		{
			BuyGuildProduct(guildProduct);
		});
	}

	/// <summary>
	/// Reuses existing child cards by position, renaming, refilling and reactivating each one. It
	/// creates new cards when the list is longer than the children, one card per frame. Extra
	/// children are hidden rather than destroyed: with 5 children and 3 products, children 0 to 2
	/// are refilled and children 3 and 4 are deactivated.
	/// </summary>
	private IEnumerator CreateGuildProductList()
	{
		for(int i = 0; i < m_guildProductList.Count; i++)
		{
			RectTransform trnfCard;
			if(i >= m_trnfShopContent.childCount)
			{
				trnfCard = CreateGuildProduct(m_guildProductList[i].ProductId);
				AssembleGuildProduct(trnfCard, m_guildProductList[i]);
			}
			else
			{
				trnfCard = m_trnfShopContent.GetChild(i).GetComponent<RectTransform>();
				trnfCard.name = m_guildProductList[i].ProductId.ToString();
				AssembleGuildProduct(trnfCard, m_guildProductList[i]);
				trnfCard.gameObject.SetActive(true);
			}
			yield return new WaitForEndOfFrame();
		}

		if(m_guildProductList.Count < m_trnfShopContent.childCount)
		{
			for(int i = m_guildProductList.Count; i < m_trnfShopContent.childCount; i++)
			{
				m_trnfShopContent.GetChild(i).gameObject.SetActive(false);
				yield return new WaitForEndOfFrame();
			}
		}

		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Checks guild points, then guild level, then today's buy count, showing a toast and stopping
	/// at the first failure. Only a product that passes all three checks is remembered and sent;
	/// for example, BuyCount 2 against DailyChangeLimit 2 is refused.
	/// </summary>
	private void BuyGuildProduct(GuildProduct guildProduct)
	{
		// 구입할 수가 없음 
		if(Config.instance.SelectedPlayCharacter.Guild.GuildPoint < guildProduct.GuildPoint)
		{
			m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_164"]);
			return;
		}

		// 레벨이 되지 않네 
		if(Config.instance.SelectedPlayCharacter.Guild.Level < guildProduct.RequiredGuildLevel)
		{
			m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_166"]);
			return;
		}

		// 수량이 체이네 
		if(guildProduct.BuyCount >= guildProduct.DailyChangeLimit)
		{
			m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_165"]);
			return;
		}

		m_boughtProduct = guildProduct;

		// 구입 제시
		m_guildControl.SendGuildProductBuy(guildProduct.ProductId);
	}

	/// <summary>
	/// Redraws only the card whose name matches the product id.
	/// </summary>
	private void UpdateGuildProduct(int nProductId)
	{
		Transform trnfCard = m_trnfShopContent.Find(nProductId.ToString());

		AssembleGuildProduct(trnfCard, m_guildProductList.Find(gp=>gp.ProductId==nProductId));
	}

    /// <summary>
    /// Writes each received count into the matching product, refreshes the totals and restarts the
    /// card layout. Any layout still running is stopped so two coroutines never fill the same
    /// cards.
    /// </summary>
    public void UpdateGuildProductList(ClientCommon.PacketData.PDAccountHeroGuildProductCount[] guildProductCounts)
    {
        for (int i = 0; i < guildProductCounts.Length; i++)
            m_guildProductList.Find(gp => gp.ProductId == guildProductCounts[i].productId).BuyCount = guildProductCounts[i].count;

        UpdateGuildShopDisplay();

        if (null != m_updatingProduct)
            StopCoroutine(m_updatingProduct);
        
        m_updatingProduct = StartCoroutine(CreateGuildProductList());
    }

	/// <summary>
	/// Relies on m_boughtProduct, which BuyGuildProduct set before sending, to know which product's
	/// BuyCount and card to update.
	/// </summary>
	public void UpdateGuildProductBuy(int dailyBuyProductCount)
	{
		m_boughtProduct.BuyCount = dailyBuyProductCount;
		UpdateGuildShopDisplay();
		UpdateGuildProduct(m_boughtProduct.ProductId);
	}

	#endregion
}
