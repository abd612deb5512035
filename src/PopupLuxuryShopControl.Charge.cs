/*
 * Builds and refreshes the charge panel of the shop popup: a VIP progress header plus one list
 * entry per sellable purchase product, and a lazily created confirmation popup that starts a
 * purchase. InitChargeDisplay fills the header and calls CreateChargeItem, which clones entries on
 * the first pass and on later passes reuses the existing children, rebinding their buttons and
 * labels. Clicking an entry opens the confirmation popup, which stores the item's product id in
 * productId and its in-app id in m_nInAppProductId; OnBuyItem hands both to _gameUI.
 * UpdatePurchaseProductComplete adjusts the bought entry and redraws the panel, and the remaining
 * helpers toggle the shop header, format tier and attribute text, and read gem values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
using System;

public partial class PopupLuxuryShopControl : MonoBehaviour
{
	#region Shop Class Define

	public delegate void PlaySoundDelegate(string sSnd);

	#endregion
	#region Charge Dia

	/// <summary>
	/// Fills the static labels of the charge panel from the localized dictionary; each key must
	/// exist in Config.instance.Dic or the indexer lookup fails.
	/// </summary>
	void InitChargeString()
	{
		m_trnfChargeDisplay.Find("ImageTopBackground/ButtonPrivilege/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_021"];
		m_trnfChargeDisplay.Find("ImageTopBackground/TextCaution").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_012"];
		m_trnfChargeDisplay.Find("ImageTopBackground/TextCaution/TextLink").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_013"];
		m_trnfChargeDisplay.Find("ImageBottomBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_014"];
	}

	public void InitChargeDisplay()
	{
		// Nothing is built until the charge panel transform exists; OpenChargeDiaDisplay is the
		// path that creates it.
		if(m_trnfChargeDisplay == null)
			return;

		VIPLevel vipLevel;

		if(!Config.instance.SelectedPlayCharacter.IsVIPMaxLevel)
		{
			// Below max level the header shows progress toward the next level, so the entry for
			// VIPLevel + 1 is looked up; it must exist or the following lines dereference null.
			vipLevel = Config.instance.VIPLevelList.Find(a => a.VipLevel == (Config.instance.SelectedPlayCharacter.VIPLevel + 1));
			// Remaining points are the next level's total minus current points, e.g. required 600
			// and current 150 gives 450 toward the next level.
			m_trnfChargeDisplay.Find("ImageTopBackground/ImageVipExplain/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_011"], vipLevel.RequiredTotalVipPoint - Config.instance.SelectedPlayCharacter.VIPPoint, Config.instance.SelectedPlayCharacter.VIPLevel + 1);
			m_trnfChargeDisplay.Find("ImageTopBackground/ImageVipLevel/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_010"], Config.instance.SelectedPlayCharacter.VIPLevel);
			m_trnfChargeDisplay.Find("ImageTopBackground/ImageGaugeBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A08_TXT_001"], Config.instance.SelectedPlayCharacter.VIPPoint, vipLevel.RequiredTotalVipPoint);
			// The float cast keeps the division from truncating: 150 / 600 yields 0.25 rather than
			// 0.
			m_trnfChargeDisplay.Find("ImageTopBackground/ImageGaugeBg").GetComponent<Slider>().value = (float)Config.instance.SelectedPlayCharacter.VIPPoint / vipLevel.RequiredTotalVipPoint;
		}
		else
		{
			vipLevel = Config.instance.VIPLevelList.Find(a => a.VipLevel == (Config.instance.SelectedPlayCharacter.VIPLevel));
			m_trnfChargeDisplay.Find("ImageTopBackground/ImageVipExplain/Text").GetComponent<Text>().text = Config.instance.Dic["A23_TXT_059"];
			m_trnfChargeDisplay.Find("ImageTopBackground/ImageVipLevel/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_010"], Config.instance.SelectedPlayCharacter.VIPLevel);
			// At max level there is no next threshold, so the gauge text is cleared and the slider
			// is pinned full.
			m_trnfChargeDisplay.Find("ImageTopBackground/ImageGaugeBg/Text").GetComponent<Text>().text = string.Empty;
			m_trnfChargeDisplay.Find("ImageTopBackground/ImageGaugeBg").GetComponent<Slider>().value = 1;
		}

		// Listeners are cleared before adding because this method runs again on each refresh, and
		// adding alone would stack duplicate handlers.
		m_trnfChargeDisplay.Find("ImageTopBackground/TextCaution/TextLink").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfChargeDisplay.Find("ImageTopBackground/TextCaution/TextLink").GetComponent<Button>().onClick.AddListener(OnOpenRefundPolicyWeb);

		m_trnfChargeDisplay.Find("ImageTopBackground/ButtonPrivilege").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfChargeDisplay.Find("ImageTopBackground/ButtonPrivilege").GetComponent<Button>().onClick.AddListener(DisplayPrivilege);

		CreateChargeItem();
	}

	void CreateChargeItem()
	{
		Transform trnfContent = m_trnfChargeDisplay.Find("ImageBottomBackground/ImageItems/Scroll View/Viewport/Content");

		// Estimates the current server time by adding the real time elapsed since the stored
		// startup mark to the server time recorded at that mark.
		chargeTimeSpan = TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
		chargeCurTime = Config.instance.GameConfig.ServerTime + chargeTimeSpan;

		List<PurchaseProduct> purchaseProductSort = new List<PurchaseProduct>();
		purchaseProductSort.Clear ();

		// With no products nothing is created or bound, and the existing children keep their
		// previous state.
		if (Config.instance.PurchaseProductList.Count == 0)
			return;

		// An empty content node means the first build, so entries are cloned; afterwards the
		// existing children are reused and only their data is rebound.
		if(trnfContent.childCount == 0)
		{
			for(int i = 0 ; i < Config.instance.PurchaseProductList.Count ; ++i)
			{
				PurchaseProduct purchaseProduct = Config.instance.PurchaseProductList[i];

				// A product is listed only when non-null, of Type 0 or 1, its end time is after
				// curTime, its start time is at or before curTime, and Display is true.
				if(purchaseProduct != null && purchaseProduct.Type <= 1)
				{
					if(purchaseProduct.EndTime.CompareTo(curTime) > 0)
					{
						if(purchaseProduct.StartTime.CompareTo(curTime) <= 0 && purchaseProduct.Display)
						{
							#region region 9

							Transform trnfClone = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "ItemCharge").transform) as Transform;
							RectTransform rtfClone = trnfClone.GetComponent<RectTransform>();
							
							rtfClone.SetParent(trnfContent);
							// The clone's name encodes the product id, e.g. "item1203"; the
							// binding loop below and OpenPopupBuyDia both find or parse items by
							// this name.
							rtfClone.name = "item" + purchaseProduct.ProductId;
							rtfClone.anchoredPosition3D = new Vector3(0, 0, 0);
							rtfClone.localScale = new Vector3(1, 1, 1);

							#endregion

							// On this first pass purchaseProductSort keeps PurchaseProductList
							// order restricted to the products that received a clone.
							purchaseProductSort.Add(purchaseProduct);
						}
					}
				}
			}
		}
		else
		{
			for(int i = 0 ; i < Config.instance.PurchaseProductList.Count ; i++)
			{
				// Rebuilds the order by SortNo 1, 2, 3 and so on up to the list count; List.Find
				// returns null when no product has a given SortNo.
				PurchaseProduct sortProduct = Config.instance.PurchaseProductList.Find(a=>a.SortNo == (i+1));
				purchaseProductSort.Add(sortProduct);
			}
		}

		// Entry i of purchaseProductSort must be a non-null product whose "item" + ProductId child
		// exists, since both are dereferenced without checks.
		for(int i = 0 ; i < trnfContent.childCount ; ++i)
		{
			PurchaseProduct purchaseProduct = purchaseProductSort[i];
			Transform trnfItem = trnfContent.Find("item" + purchaseProduct.ProductId);

			trnfItem.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
			// purchaseProduct is declared inside the loop, so each closure captures its own
			// product rather than the last one.
			trnfItem.Find("Button").GetComponent<Button>().onClick.AddListener(() => 
				{
					// Off iOS a purchase may only start while the character is in Town or Region;
					// anywhere else a toast is shown and the popup stays closed.
					if(Config.instance.PlatformID != EnPlatformID.IOS)
					{
						if(Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Town && 
							Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Region)
						{
							_gameUI.DisplayToastMessage(Config.instance.Dic["A28_TXT_145"], 0, ToastPosition.Center);
							return;
						}
					}

					int nProductId = purchaseProduct.InAppProductId;

					OpenPopupBuyDia(nProductId);
				});
			trnfItem.Find("ImageItem/Text").GetComponent<Text>().text = purchaseProduct.Name;
			trnfItem.Find("Button/TextPrice").GetComponent<Text>().text = purchaseProduct.PriceString;

			trnfItem.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_shop", purchaseProduct.ImgFileName);

			trnfItem.Find("ImageYellowRibbon/Text").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_041"];
			trnfItem.Find("ImageRedRibbon/Text").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_040"];
			trnfItem.Find("ImageGreenRibbon/Text").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_070"];

			// TagType 0 hides every ribbon and 1, 2 and 3 show only the yellow, red or green one;
			// any other value leaves the ribbons as they were.
			if(purchaseProduct.TagType == 0)
			{
				trnfItem.Find("ImageYellowRibbon").gameObject.SetActive(false);	
				trnfItem.Find("ImageRedRibbon").gameObject.SetActive(false);	
				trnfItem.Find("ImageGreenRibbon").gameObject.SetActive(false);	
			}
			else if (purchaseProduct.TagType == 1)
			{
				trnfItem.Find("ImageYellowRibbon").gameObject.SetActive(true);	
				trnfItem.Find("ImageRedRibbon").gameObject.SetActive(false);	
				trnfItem.Find("ImageGreenRibbon").gameObject.SetActive(false);	
			}	
			else if (purchaseProduct.TagType == 2)
			{
				trnfItem.Find("ImageYellowRibbon").gameObject.SetActive(false);	
				trnfItem.Find("ImageRedRibbon").gameObject.SetActive(true);	
				trnfItem.Find("ImageGreenRibbon").gameObject.SetActive(false);	
			}
			else if (purchaseProduct.TagType == 3)
			{
				trnfItem.Find("ImageYellowRibbon").gameObject.SetActive(false);
				trnfItem.Find("ImageRedRibbon").gameObject.SetActive(false);
				trnfItem.Find("ImageGreenRibbon").gameObject.SetActive(true);
			}

			trnfItem.Find("ImageItem/TextBox/Icon").gameObject.SetActive(false);

			// The JP service code hides the first-purchase, box and bonus texts, while other codes
			// hide only the box and show the first-purchase text as decided below.
			if(Config.instance.ServiceCode == EnServiceCode.JP)
			{
				trnfItem.Find("ImageItem/TextFirst").gameObject.SetActive(false);
				trnfItem.Find("ImageItem/TextBox").gameObject.SetActive(false);
				trnfItem.Find("ImageItem/TextBonus").gameObject.SetActive(false);

			}
			else
			{
				// The first-purchase label appears only when the in-app product offers a
				// first-purchase bonus and this product has never been bought.
				if(purchaseProduct.InAppProduct.IsAvailableFirstPurchase == true && purchaseProduct.BuyCount == 0)
				{
					trnfItem.Find("ImageItem/TextFirst").gameObject.SetActive(true);
					trnfItem.Find("ImageItem/TextFirst").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_016"];

				}
				else
				{
					trnfItem.Find("ImageItem/TextFirst").gameObject.SetActive(false);
				}
				trnfItem.Find("ImageItem/TextBox").gameObject.SetActive(false);
			}

			// TextBonus is switched on here for every service code, then turned off below when no
			// bonus line is built.
			trnfItem.Find("ImageItem/TextBonus").gameObject.SetActive(true);
			StringBuilder sbContent = new StringBuilder();
			{
				// Each positive value adds one formatted line, joined by newlines; e.g.
				// DiscountRate 10 and AddOwnDia 50 give two lines, and all zeros give none.
				if(purchaseProduct.DiscountRate > 0)
				{
					sbContent.Append(string.Format(Config.instance.Dic["A21_TXT_018"], purchaseProduct.DiscountRate));
				}

				if(purchaseProduct.AddOwnDia > 0)
				{
					if(sbContent.Length > 0)
						sbContent.Append("\n");

					sbContent.Append(string.Format(Config.instance.Dic["A21_TXT_078"], purchaseProduct.AddOwnDia));
				}

				if(purchaseProduct.AddUnOwnDia > 0)
				{
					if(sbContent.Length > 0)
						sbContent.Append("\n");
					sbContent.Append(string.Format(Config.instance.Dic["A21_TXT_077"], purchaseProduct.AddUnOwnDia));

				}


				if(sbContent.Length > 0)
					trnfItem.Find("ImageItem/TextBonus").GetComponent<Text>().text = sbContent.ToString();
				else
					trnfItem.Find("ImageItem/TextBonus").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Called with a product id after a purchase completes; the matching "item" child and list
	/// entry must exist because neither is null-checked.
	/// </summary>
	public void UpdatePurchaseProductComplete(int productId)
	{
		Transform tf = m_trnfChargeDisplay.Find ("ImageBottomBackground/ImageItems/Scroll View/Viewport/Content");

		Transform TrnfItem = tf.Find("item" + productId);
		
		PurchaseProduct findProduct = Config.instance.PurchaseProductList.Find(a => a.ProductId == productId);

		TrnfItem.Find("ImageItem/TextFirst").gameObject.SetActive(false);

		// The box text is hidden for every tag type except 3, where its active state is left
		// unchanged.
		if(findProduct.TagType != 3)
			TrnfItem.Find("ImageItem/TextBox").gameObject.SetActive(false);
		
		// The redraw reuses the existing children, since the content is no longer empty, and
		// rebinds every entry with fresh product data.
		InitChargeDisplay();

		Config.instance.CreatePlacement ("IAP Complete");
	}

	/// <summary>
	/// Opens a fixed external web address through Application.OpenURL.
	/// </summary>
	public void OpenRefundPolicyWeb()
	{
		Application.OpenURL("http://www.refund-policy.example/Kor/");
	}

	/// <summary>
	/// Same address as OpenRefundPolicyWeb; this variant is the one bound to the charge panel link
	/// and the buy popup caution text.
	/// </summary>
	public void OnOpenRefundPolicyWeb()
	{
		Application.OpenURL("http://www.refund-policy.example/Kor/");
	}

	void OpenChargeDiaDisplay()
	{
		if(m_trnfChargeDisplay == null)
		{
			// InitCharge must leave m_trnfChargeDisplay assigned, because the next line
			// dereferences it unconditionally.
			InitCharge();
		}

		m_trnfChargeDisplay.gameObject.SetActive(true);
		// Showing the charge panel hides the base shop header, and closing it restores the header
		// through the same method.
		ActiveBaseTransform(false);
	}

	void CloseChargeDiaDisplay()
	{
		if(m_trnfChargeDisplay != null)
		{
			m_trnfChargeDisplay.gameObject.SetActive(false);
		}
		ActiveBaseTransform(true);
	}
	
	void ActiveBaseTransform(bool isActive)
	{
		// While Toggle7 is on, the header parts stay hidden whatever the caller asked for.
		if(m_trnfBg.Find ("Toggles/Toggle7").GetComponent<Toggle> ().isOn) 
		{
			isActive = false;
		}

		m_trnfBg.Find("ImageTopBanner").gameObject.SetActive(isActive);
		
		m_trnfBg.Find("ImageOwnDia").gameObject.SetActive(isActive);
		m_trnfBg.Find("ImageDia").gameObject.SetActive(isActive);
		// The buy-back, gold and powder elements are hidden in every case; only
		// ActiveBuyBackBaseTransform turns them on.
		m_trnfBg.Find("ImageDiaBuyBack").gameObject.SetActive(false);
		m_trnfBg.Find("ImageOwnDiaBuyBack").gameObject.SetActive(false);
		m_trnfBg.Find("ImageGoldBuyBack").gameObject.SetActive(false);
		m_trnfBg.Find("ImageOwnGoldBuyBack").gameObject.SetActive(false);
		m_trnfBg.Find("ImageOwnGold").gameObject.SetActive(false);
		m_trnfBg.Find("ImageMagicPowder").gameObject.SetActive(false);
	}

	/// <summary>
	/// Swaps the header to its buy-back layout, the reverse of the visibility ActiveBaseTransform
	/// sets.
	/// </summary>
	void ActiveBuyBackBaseTransform()
	{
		m_trnfBg.Find("ImageOwnDia").gameObject.SetActive(false);
		m_trnfBg.Find("ImageDia").gameObject.SetActive(false);
		m_trnfBg.Find("ImageDiaBuyBack").gameObject.SetActive(true);
		m_trnfBg.Find("ImageOwnDiaBuyBack").gameObject.SetActive(true);
		m_trnfBg.Find("ImageGoldBuyBack").gameObject.SetActive(true);
		m_trnfBg.Find("ImageOwnGoldBuyBack").gameObject.SetActive(true);
		m_trnfBg.Find("ImageMagicPowder").gameObject.SetActive(true);
	}

	public void DisplayPrivilege()
	{
		_gameUI.OpenVIPPopup (0);
	}

	/// <summary>
	/// Instantiates the buy popup under this object; zero offsets make its rect edges match its
	/// anchors, and the scale and position are reset after reparenting.
	/// </summary>
	void CreatePopupBuyDia()
	{
		RectTransform rtfClone = null;

		m_trnfPopupBuyDia = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PopupBuyDia")).GetComponent<RectTransform>();
		rtfClone = m_trnfPopupBuyDia.GetComponent<RectTransform>();
		rtfClone.name = "PopupBuyDia";
		rtfClone.SetParent(transform);
		rtfClone.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		rtfClone.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		rtfClone.GetComponent<RectTransform>().localScale = Vector3.one;
		rtfClone.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
	}
	
	void InitPopupBuyDia()
	{
		m_trnfPopupBuyDia.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A21_NAME_004"];
		m_trnfPopupBuyDia.Find("PopupBackground/ImageInnerDetail/Text").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_019"];
		m_trnfPopupBuyDia.Find("PopupBackground/ImageInnerDetail/TextCaution").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_020"];
		m_trnfPopupBuyDia.Find("PopupBackground/ImageInnerDetail/TextCaution/Text").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_021"];
		m_trnfPopupBuyDia.Find("PopupBackground/ImageInnerDetail/ButtonOk/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_024"];
		m_trnfPopupBuyDia.Find("PopupBackground/ImageInnerDetail/ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_025"];
		
	}

	/// <summary>
	/// The popup is created and labeled once, on first use, then reused and only rebound on later
	/// opens.
	/// </summary>
	void OpenPopupBuyDia(int nInAppProductId)
	{
		if(m_trnfPopupBuyDia == null)
		{
			CreatePopupBuyDia();
			InitPopupBuyDia();
		}

		// The clicked object is the entry's Button, whose parent is named "item" + ProductId;
		// stripping "item" from "item1203" leaves "1203" and productId becomes 1203, or 0 if
		// parsing fails.
		string result = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.name.Replace("item", string.Empty);
		Int32.TryParse(result, out productId);

		m_nInAppProductId = nInAppProductId;

		m_trnfPopupBuyDia.gameObject.SetActive(true);

		// Every handler is cleared and re-added on each open, so one click never fires stacked
		// handlers left from earlier opens.
		m_trnfPopupBuyDia.Find ("PopupBackground/ButtonClose").GetComponent<Button> ().onClick.RemoveAllListeners();
		m_trnfPopupBuyDia.Find ("PopupBackground/ButtonClose").GetComponent<Button> ().onClick.AddListener (ClosePopupBuyDia);

		m_trnfPopupBuyDia.Find("PopupBackground/ImageInnerDetail/TextCaution/Text").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfPopupBuyDia.Find("PopupBackground/ImageInnerDetail/TextCaution/Text").GetComponent<Button>().onClick.AddListener(() => 
			{
					OnOpenRefundPolicyWeb();
			});

		m_trnfPopupBuyDia.Find ("PopupBackground/ImageInnerDetail/ButtonOk").GetComponent<Button> ().onClick.RemoveAllListeners();
		m_trnfPopupBuyDia.Find ("PopupBackground/ImageInnerDetail/ButtonOk").GetComponent<Button> ().onClick.AddListener(() => 
		{
			OnBuyItem();
		});
		m_trnfPopupBuyDia.Find ("PopupBackground/ImageInnerDetail/ButtonCancel").GetComponent<Button> ().onClick.RemoveAllListeners();
		m_trnfPopupBuyDia.Find ("PopupBackground/ImageInnerDetail/ButtonCancel").GetComponent<Button> ().onClick.AddListener (ClosePopupBuyDia);
	}

	void ClosePopupBuyDia()
	{
		m_trnfPopupBuyDia.gameObject.SetActive(false);
		// Resetting to -1 marks that no product is pending once the popup is dismissed without
		// buying.
		productId = -1;
	}

	public void OnBuyItem()
	{
		m_trnfPopupBuyDia.gameObject.SetActive(false);
		
		// Sends the product id parsed from the item name together with the in-app id, plus the
		// literal 1 as the third argument.
		_gameUI.SendPurchaseProductBegin(productId, m_nInAppProductId, 1);
	}

	void SetTierTextColor(Transform trText, HeroGear heroGear)
	{
		if(trText == null)
			return;

		// An unknown gear id and an ultimate gear both produce empty tier text and skip the
		// outline setup.
		Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
		if (gear == null || gear.IsUltimateGear == true)
			{
				trText.GetComponent<Text>().text = string.Empty;
				return;
			}

		Text ImageText = trText.GetComponent<Text>();
		ImageText.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
		ImageText.color = new Color32(255, 255, 255, 255);

		// An Outline is added only when missing, and its settings are applied again afterwards so
		// an existing outline gets the same dark offset look.
		var shadow = trText.GetComponent<Outline>();
		if( shadow == null)
		{
			shadow = trText.gameObject.AddComponent<Outline>();
			shadow.effectColor = new Color32(44,40,37,255);
			shadow.effectDistance =  new Vector2(1,-1);
			shadow.useGraphicAlpha = true;
		}

		shadow.effectColor = new Color32(44,40,37,255);
		shadow.effectDistance =  new Vector2(1,-1);
		shadow.useGraphicAlpha = true;

		trText.gameObject.SetActive(true);
	}
	/// <summary>
	/// Clones the option prefab under the given parent and writes the attribute name and formatted
	/// value into its two texts.
	/// </summary>
	void MakeTextOptRare(Transform trnfParant, int attrid, float nValue, string sColor1 = "FFFFFF",  string sColor2 = "FFFFFF")
	{
		Transform trnf = Instantiate(m_trnfOptPref, trnfParant.position, Quaternion.identity) as Transform;
		RectTransform rtf = trnf.GetComponent<RectTransform>();
		
		rtf.SetParent(trnfParant);
		rtf.anchoredPosition3D = new Vector3(0, 0, 0);
		rtf.offsetMax = new Vector2(0,1);
		rtf.offsetMin = new Vector2(0,1);
		rtf.localScale = new Vector3(1, 1, 1);
		rtf.localEulerAngles = new Vector3(0, 0, 0);
		
		// Zero counts as non-negative; a negative value is shown as its absolute value with the
		// negative format and sColor2, e.g. -5 appears as 5.
		if(nValue >= 0)
		{
			trnf.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor1, Config.instance.GetAttrName(attrid));
			trnf.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], sColor1, Config.instance.FormatAttributeValue(attrid, nValue));
		}
		else
		{
			trnf.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor2, Config.instance.GetAttrName(attrid));
			trnf.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], sColor2, Config.instance.FormatAttributeValue(attrid, Mathf.Abs(nValue)));
		}
	}
	
	/// <summary>
	/// Maps an attribute id to the gem bonus the gear holds for it; any attribute not listed
	/// returns 0.
	/// </summary>
	int GetGemOption(HeroGear heroGear, int attrId)
	{
		
		switch((Attribute) attrId)
		{
		case Attribute.Accuracy:		//명중
			return heroGear.GemAccuracy;
		case Attribute.AddDamage:		//데미지증폭
			return heroGear.GemAddDamage;
		case Attribute.Block:			//방패막기
			return heroGear.GemBlock;
		case Attribute.DamageReduction:	//데미지감소
			return heroGear.GemDamageReduction;
		case Attribute.DamageReflex:	//데미지반사
			return heroGear.GemDamageReflex;
		case Attribute.Dodge:			//회피
			return heroGear.GemDodge;
		case Attribute.HpPerHit:		//타격당체력회복력
			return heroGear.GemHpPerHit; 
		case Attribute.MaxHp:			//최대체력
			return heroGear.GemMaxHp; 
		default:
			return 0;
		}
	}
	#endregion
}
