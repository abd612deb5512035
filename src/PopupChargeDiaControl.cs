/*
 * Runs a diamond-purchase popup. On Awake it fills localized labels from Config.instance.Dic,
 * shows the selected character's VIP level and progress, and builds one item for each product in
 * Config.instance.PurchaseProductList whose sale window contains an estimated server time. Each
 * item's button opens a confirmation alert and stores the chosen id in the productId field, which
 * the OK handler reads and CloseBuyItemAlert resets to -1. UpdatePurchaseProductComplete is public
 * and refreshes an item and the VIP display for a given product id.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupChargeDiaControl : MonoBehaviour
{
	/// <summary>
	/// Looked up by object name in Awake and used only to open the VIP popup.
	/// </summary>
	private GameUI _gameUI;
	private Transform m_trnfBg;
	private Transform m_trnfAlert;

	/// <summary>
	/// Set by OnCreateItem to the real time elapsed since the startup value stored in GameConfig.
	/// </summary>
	private System.TimeSpan timespan;
	private System.DateTime curTime;

	/// <summary>
	/// Product selected in the open alert, parsed from the item name, or -1 after the alert is
	/// closed.
	/// </summary>
	private int productId;

	/// <summary>
	/// The two Find calls must run before the init methods, because all three read m_trnfBg or
	/// m_trnfAlert.
	/// </summary>
	void Awake ()
	{
		_gameUI = GameObject.Find ("GameUI").GetComponent<GameUI> ();
		m_trnfBg = transform.Find ("PopupBackground");
		m_trnfAlert = transform.Find ("PopupBuyDia");

		InitString ();
		
		InitDisplay ();
		
		OnCreateItem ();
	}

	void InitString ()
	{
		m_trnfBg.Find ("ImageTitle/Text").GetComponent <Text> ().text = Config.instance.Dic ["A21_NAME_003"];
		m_trnfBg.Find ("ImageTopBackground/ButtonPrivilege/Text").GetComponent <Text> ().text = Config.instance.Dic ["A21_BTN_021"];
		m_trnfBg.Find ("ImageTopBackground/TextCaution").GetComponent <Text> ().text = Config.instance.Dic ["A21_TXT_012"];
		m_trnfBg.Find ("ImageTopBackground/TextCaution/TextLink").GetComponent <Text> ().text = Config.instance.Dic ["A21_TXT_013"];
		m_trnfBg.Find ("ImageBottomBackground/ImageTitle/Text").GetComponent <Text> ().text = Config.instance.Dic ["A21_TXT_014"] + "<color=#FFD52CFF>" + string.Format (Config.instance.Dic ["A21_TXT_015"], 22) + "</color>";

		m_trnfAlert.Find ("PopupBackground/ImageTitle/Text").GetComponent <Text> ().text = Config.instance.Dic ["A21_NAME_004"];
		m_trnfAlert.Find ("PopupBackground/ImageInnerDetail/Text").GetComponent <Text> ().text = Config.instance.Dic ["A21_TXT_019"];
		m_trnfAlert.Find ("PopupBackground/ImageInnerDetail/TextCaution").GetComponent <Text> ().text = Config.instance.Dic ["A21_TXT_020"];
		m_trnfAlert.Find ("PopupBackground/ImageInnerDetail/TextCaution/Text").GetComponent <Text> ().text = Config.instance.Dic ["A21_TXT_021"];
		m_trnfAlert.Find ("PopupBackground/ImageInnerDetail/ButtonOk/Text").GetComponent <Text> ().text = Config.instance.Dic ["A21_BTN_024"];
		m_trnfAlert.Find ("PopupBackground/ImageInnerDetail/ButtonCancel/Text").GetComponent <Text> ().text = Config.instance.Dic ["A21_BTN_025"];
	}

	void InitDisplay ()
	{
		// Below level 10 the texts and gauge use the next level's entry. From level 10 up they use
		// the current level's entry and a fixed explanation text.
		if (Config.instance.SelectedPlayCharacter.VIPLevel < 10) {
			m_trnfBg.Find ("ImageTopBackground/ImageVipLevel/Text").GetComponent <Text> ().text = string.Format (Config.instance.Dic ["A21_TXT_010"], Config.instance.SelectedPlayCharacter.VIPLevel);
			m_trnfBg.Find ("ImageTopBackground/ImageVipExplain/Text").GetComponent <Text> ().text = string.Format (Config.instance.Dic ["A21_TXT_011"],
				Config.instance.VIPLevelList.Find (a => a.VipLevel == Config.instance.SelectedPlayCharacter.VIPLevel + 1).RequiredTotalVipPoint,
				Config.instance.SelectedPlayCharacter.VIPLevel + 1
			);

			m_trnfBg.Find ("ImageTopBackground/ImageGaugeBg/Text").GetComponent <Text> ().text = string.Format (Config.instance.Dic ["A08_TXT_001"], Config.instance.SelectedPlayCharacter.TotalPurchasedDia, Config.instance.VIPLevelList.Find (a => a.VipLevel == Config.instance.SelectedPlayCharacter.VIPLevel + 1).RequiredTotalVipPoint);
			// Both sides are cast to float so the division is not integer division. For example,
			// 150 purchased against 300 required gives 0.5 here, where integer division would give
			// 0.
			m_trnfBg.Find ("ImageTopBackground/ImageGaugeBg").GetComponent <Slider> ().value = (float)Config.instance.SelectedPlayCharacter.TotalPurchasedDia / (float)Config.instance.VIPLevelList.Find (a => a.VipLevel == Config.instance.SelectedPlayCharacter.VIPLevel + 1).RequiredTotalVipPoint;
		} else {
			m_trnfBg.Find ("ImageTopBackground/ImageVipLevel/Text").GetComponent <Text> ().text = string.Format (Config.instance.Dic ["A21_TXT_010"], Config.instance.SelectedPlayCharacter.VIPLevel);
			m_trnfBg.Find ("ImageTopBackground/ImageVipExplain/Text").GetComponent <Text> ().text = Config.instance.Dic ["A23_TXT_059"];
			m_trnfBg.Find ("ImageTopBackground/ImageGaugeBg/Text").GetComponent <Text> ().text = string.Format (Config.instance.Dic ["A08_TXT_001"], Config.instance.SelectedPlayCharacter.TotalPurchasedDia, Config.instance.VIPLevelList.Find (a => a.VipLevel == Config.instance.SelectedPlayCharacter.VIPLevel).RequiredTotalVipPoint);
			m_trnfBg.Find ("ImageTopBackground/ImageGaugeBg").GetComponent <Slider> ().value = (float)Config.instance.SelectedPlayCharacter.TotalPurchasedDia / (float)Config.instance.VIPLevelList.Find (a => a.VipLevel == Config.instance.SelectedPlayCharacter.VIPLevel).RequiredTotalVipPoint;
		}
	}

	void OnCreateItem ()
	{
		// Estimates the current server time by adding the real time elapsed since
		// GameConfig.RealtimeSinceStartup to the stored ServerTime. For example, a value recorded
		// at 100 s and read at 160 s gives ServerTime plus one minute.
		timespan = System.TimeSpan.FromSeconds (Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
		curTime = (Config.instance.GameConfig.ServerTime + timespan);

		Transform trnfParent = m_trnfBg.Find ("ImageBottomBackground/ImageItems/Scroll View/Viewport/Content");

		// With no products nothing is built or bound.
		if (Config.instance.PurchaseProductList.Count == 0) {
			return;
		}

		// Items are created only while the content is empty, so a second call rebinds the existing
		// children instead of duplicating them.
		if (trnfParent.childCount == 0) {
			for (int i = 0; i < Config.instance.PurchaseProductList.Count; i++) {
				// Both bounds are strict: a product shows only when StartTime < curTime < EndTime.
				if (Config.instance.PurchaseProductList [i].EndTime.CompareTo (curTime) > 0) {
					if (Config.instance.PurchaseProductList [i].StartTime.CompareTo (curTime) < 0) {
						// The new item takes its name from the product whose SortNo equals i + 1,
						// not from entry i itself.
						PurchaseProduct neededPurchaseProduct = Config.instance.PurchaseProductList.Find (a => a.SortNo == (i + 1));

						GameObject goItem = Instantiate (Config.instance.LoadBundleAsset <GameObject>("gui_shop", "ItemCharge"));

						RectTransform rectItem = goItem.GetComponent <RectTransform> ();
						rectItem.SetParent (trnfParent);
						// This "item" + ProductId name is the key for every later Find, and
						// DisplayBuyItemAlert parses the id back out of it.
						rectItem.name = ("item" + neededPurchaseProduct.ProductId);
						// Position and scale are reset after SetParent so the item sits at the
						// layout origin at unit scale.
						rectItem.anchoredPosition3D = Vector3.zero;
						rectItem.localScale = new Vector3 (1f, 1f, 1f);
					}
				}
			}
		}

		// Child index i is paired with list entry i, and that entry's ProductId locates the item
		// transform by name.
		for (int i = 0; i < trnfParent.childCount; i++) {
			PurchaseProduct purchaseProduct = Config.instance.PurchaseProductList [i];

			Transform trnfItem = trnfParent.Find ("item" + purchaseProduct.ProductId);

			// Listeners are cleared first so repeated binding does not stack click handlers.
			trnfItem.Find ("Button").GetComponent <Button> ().onClick.RemoveAllListeners ();
			trnfItem.Find ("Button").GetComponent <Button> ().onClick.AddListener (() => DisplayBuyItemAlert (trnfParent.Find ("item" + purchaseProduct.ProductId)));

			trnfItem.Find ("ImageItem/Text").GetComponent <Text> ().text = Config.instance.Dic [purchaseProduct.NameKey];
			trnfItem.Find ("Button/TextPrice").GetComponent <Text> ().text = string.Format (Config.instance.Dic ["A21_TXT_058"], purchaseProduct.PriceString);
			
			// The sprite name uses ProductId + 1 padded to two digits, so ProductId 4 loads
			// "img_commodity_05".
			trnfItem.Find ("ImageItem").GetComponent <Image> ().sprite = Config.instance.LoadBundleAsset <Sprite> ("gui_shop", "img_commodity_" + (purchaseProduct.ProductId + 1).ToString ("00"));
			
			trnfItem.Find ("ImageYellowRibbon/Text").GetComponent <Text> ().text = Config.instance.Dic ["A21_TXT_041"];
			trnfItem.Find ("ImageRedRibbon/Text").GetComponent <Text> ().text = Config.instance.Dic ["A21_TXT_040"];
			trnfItem.Find ("ImageGreenRibbon/Text").GetComponent <Text> ().text = Config.instance.Dic ["A21_TXT_070"];
			// TagType 1, 2 and 3 show the yellow, red and green ribbon. Any other value shows
			// none.
			trnfItem.Find ("ImageYellowRibbon").gameObject.SetActive ((purchaseProduct.TagType == 1));
			trnfItem.Find ("ImageRedRibbon").gameObject.SetActive ((purchaseProduct.TagType == 2));
			trnfItem.Find ("ImageGreenRibbon").gameObject.SetActive ((purchaseProduct.TagType == 3));

			// The first-purchase label needs first purchase available, no previous buys, and a
			// TagType other than 3.
			if (purchaseProduct.InAppProduct.IsAvailableFirstPurchase && purchaseProduct.BuyCount == 0 && purchaseProduct.TagType != 3) {
				trnfItem.Find ("ImageItem/TextFirst").gameObject.SetActive (true);
				trnfItem.Find ("ImageItem/TextFirst").GetComponent <Text> ().text = Config.instance.Dic ["A21_TXT_016"];
			} else {
				trnfItem.Find ("ImageItem/TextFirst").gameObject.SetActive (false);
			}

			trnfItem.Find ("ImageItem/TextBox").gameObject.SetActive (true);
			// AddOwnDia takes precedence over DiscountRate. If neither is positive, the text box
			// is hidden.
			if (purchaseProduct.AddOwnDia > 0) {
				trnfItem.Find ("ImageItem/TextBox/Text").GetComponent <Text> ().text = string.Format (Config.instance.Dic ["A21_TXT_017"], purchaseProduct.AddOwnDia);
			} else if (purchaseProduct.DiscountRate > 0) {
				trnfItem.Find ("ImageItem/TextBox/Text").GetComponent <Text> ().text = string.Format (Config.instance.Dic ["A21_TXT_018"], purchaseProduct.DiscountRate);
			} else {
				trnfItem.Find ("ImageItem/TextBox").gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// The parameter shadows the productId field, and the item is found by the same "item" + id
	/// naming used in OnCreateItem.
	/// </summary>
	public void UpdatePurchaseProductComplete (int productId)
	{
		Transform trnfParent = m_trnfBg.Find ("ImageBottomBackground/ImageItems/Scroll View/Viewport/Content");

		Transform trnfItem = trnfParent.Find ("item" + productId);

		PurchaseProduct purchaseProduct = Config.instance.PurchaseProductList.Find (a => a.ProductId == productId);

		trnfItem.Find ("ImageItem/TextFirst").gameObject.SetActive (false);
		// ImageSubscription is left untouched only for TagType 3.
		if (purchaseProduct.TagType != 3) {
			trnfItem.Find ("ImageSubscription").gameObject.SetActive (false);
		}
		
		// Re-reads the VIP level and purchased total from Config so the gauge reflects the new
		// state.
		InitDisplay ();

		Config.instance.CreatePlacement ("IAP Complete");
	}

	public void OnOpenRefundPolicyWeb ()
	{
		// Opens the refund-policy page in the platform's external browser.
		Application.OpenURL ("http://www.game-studio.example/Kor/");
	}
	
	#region 개별 버튼 이벤트

	public void DisplayPrivilege ()
	{
		// Delegates to GameUI with argument 0.
		_gameUI.OpenVIPPopup (0);
	}
	#endregion
	
	
	#region 공통 버튼 이벤트

	public void DisplayBuyItemAlert (Transform trnfItem)
	{
		// Reverses the naming from OnCreateItem. int.Parse throws if the remaining text is not an
		// integer.
		string strProductId = trnfItem.name.Replace ("item", string.Empty);
		
		productId = int.Parse (strProductId);

		m_trnfAlert.gameObject.SetActive (true);

		// Every open rebinds the alert's handlers, clearing old ones so each click fires once.
		m_trnfAlert.Find ("PopupBackground/ButtonClose").GetComponent <Button> ().onClick.RemoveAllListeners ();
		m_trnfAlert.Find ("PopupBackground/ButtonClose").GetComponent <Button> ().onClick.AddListener (CloseBuyItemAlert);

		m_trnfAlert.Find ("PopupBackground/ImageInnerDetail/TextCaution/Text").GetComponent <Button> ().onClick.RemoveAllListeners ();
		m_trnfAlert.Find ("PopupBackground/ImageInnerDetail/TextCaution/Text").GetComponent <Button> ().onClick.AddListener (OnOpenRefundPolicyWeb);
		
		m_trnfAlert.Find ("PopupBackground/ImageInnerDetail/ButtonOk").GetComponent <Button> ().onClick.RemoveAllListeners ();
		// The lambda reads the productId field when clicked, so it uses whatever id the alert was
		// last opened with.
		m_trnfAlert.Find ("PopupBackground/ImageInnerDetail/ButtonOk").GetComponent <Button> ().onClick.AddListener (() => SendPurchaseProductBegin (productId));
			
		m_trnfAlert.Find ("PopupBackground/ImageInnerDetail/ButtonCancel").GetComponent <Button> ().onClick.RemoveAllListeners ();
		m_trnfAlert.Find ("PopupBackground/ImageInnerDetail/ButtonCancel").GetComponent <Button> ().onClick.AddListener (CloseBuyItemAlert);
	}
	
	public void CloseBuyItemAlert ()
	{
		m_trnfAlert.gameObject.SetActive (false);
		
		// -1 marks that no product is selected.
		productId = -1;
	}
	
	/// <summary>
	/// OK handler: hides the alert but, unlike CloseBuyItemAlert, leaves the productId field as it
	/// is.
	/// </summary>
	private void SendPurchaseProductBegin (int productId)
	{
		m_trnfAlert.gameObject.SetActive (false);
	}
	#endregion
	}
