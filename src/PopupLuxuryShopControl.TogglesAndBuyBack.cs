/*
 * Switches the luxury shop popup between its category displays, fills the buy-back list from a
 * server reply, and cycles the purchase-event banners. A left-toggle change picks a display from
 * the last digit of the toggle's name. Index 8 opens the charge display. Index 5 only sends a
 * buy-back list request; the reply arrives in the public UpdateBuyBackProductList, which shows
 * Display5 and fills its pooled rows. Other indices create or reuse a display and refresh its item
 * list. Displays are created once under "Displays" as "Display"+n and found again by that path.
 * m_nPrevToggleIndex, m_nBuyBackProductPage, buyBackDateTime and nSelectedBannerIdx carry state
 * between these calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using UnityEngine.Events;

public partial class PopupLuxuryShopControl : MonoBehaviour
{
	#region public 메서드
	#region 공통 UI
	/** 상점 왼쪽 토글 목록 토글 상태 변경 메서드 */
	public void OnShopLeftToggleValueChange(Toggle toggle)
	{
		int nSelIdx = 0;

		Text txtLabel = toggle.transform.Find("Label").GetComponent<Text>();

		// Only the last character of the toggle name is parsed, so indices must be single digits:
		// "Toggle5" gives 5. int.Parse throws if the name ends in a non-digit.
		nSelIdx = int.Parse(toggle.name.Substring(toggle.name.Length - 1));
		// For indices 8 and 9 no category is looked up, so storeCategory keeps whatever value it
		// had. For other indices, Find returns null when no category has that id.
		if(nSelIdx != 8 && nSelIdx != 9)
		{
			storeCategory = Config.instance.StoreList[(int)PurchaseType.LuxuryGoods].StoreCategoryList.Find(a => a.CategoryId == nSelIdx);
		}
		
		// A toggle group calls this for the toggle turning on and for the one turning off. The off
		// branch records m_nPrevToggleIndex, which a failed buy-back request later uses to go
		// back.
		if (toggle.isOn)
		{
			//폰트 및 위치 조정
			txtLabel.fontSize = 32;
			txtLabel.resizeTextMaxSize = 32;
			txtLabel.color = new Color32(109, 60, 30, 255);

			//we moved up on display by 73 so that ticket timer is proper.
			if(!(nSelIdx == 5))
			{
				// Display 5 gets the 170-high banner, matching the height OnCreateShopDisplay and
				// UpdateBuyBackProductList give the buy-back layout. All others get 243.
				m_trnfBg.Find("ImageTopBanner").GetComponent<RectTransform>().sizeDelta = new Vector2(1551, 243);
			}
			else
			{
				m_trnfBg.Find("ImageTopBanner").GetComponent<RectTransform>().sizeDelta = new Vector2(1551, 170);
			}

			//어둠의 결정 토글 클릭(특수한 디스플레이 처리)
			if (nSelIdx == 8)
			{
				m_trnfBg.Find("ImagePageBg").gameObject.SetActive(false);

				//현재 생성되어 있는 지 체크
				if(m_trnfBg.Find("Displays/Display" + nSelIdx) != null)
					m_trnfBg.Find("Displays/Display" + nSelIdx).gameObject.SetActive(true);
				else
					CreateChargeDiaDisplay();

				// Runs whether the charge display was just created or only re-activated.
				OpenChargeDiaDisplay();
			}
			else if(nSelIdx == 5)
			{
				// Buy-back always restarts at page 1. Nothing is shown yet; the display appears
				// only when the server reply reaches UpdateBuyBackProductList.
				m_nBuyBackProductPage = 1;
				_gameUI.SendBuyBackProductList(m_nBuyBackProductPage, buyBackDateTime);
			}
			else
			{
				m_trnfBg.Find("ImagePageBg").gameObject.SetActive(false);

				// An existing display is reused as is. Only when the path lookup fails is a
				// display created in the else branch.
				if(m_trnfBg.Find("Displays/Display" + nSelIdx) != null)
				{
					m_trnfBg.Find("Displays/Display" + nSelIdx).gameObject.SetActive(true);

					if(nSelIdx == 7)
					{
						m_trnfBg.Find("ImageTopBanner").gameObject.SetActive(false);
					}
					else
					{
						m_trnfBg.Find("ImageTopBanner").gameObject.SetActive(true);

						Image mbth = m_trnfBg.Find("ImageTopBanner").GetComponent<Image>();

						// Without a limitedProductMaster, the banner falls back to a fixed default
						// image name.
						if (mbth != null && limitedProductMaster != null)
							Config.instance.SetImage(mbth, limitedProductMaster.BannerImage);
						else
							Config.instance.SetImage(mbth, "banner_img_0003");
					}
				}
				else
				{
					// Category 4 uses the free display instead of the normal shop display when
					// that system setting equals "y", compared case-insensitively.
					if(storeCategory != null && storeCategory.CategoryId == 4 && 
						Config.instance.SystemSettingList.ContainsKey("tapjoyVirtualCurrencyYn") &&
						Config.instance.SystemSettingList["tapjoyVirtualCurrencyYn"].ToLower().CompareTo("y") == 0)
					{
						//탭 조이
						CreateFreeDiaDisplay(nSelIdx);
					}
					else
					{	
						// Index 9 fails this test, so this branch creates no display for it.
						if (nSelIdx<8)
						{
							OnCreateShopDisplay(nSelIdx);
							if(nSelIdx == 7)
							{
								m_trnfBg.Find("ImageTopBanner").gameObject.SetActive(false);
							}
							else
							{
								m_trnfBg.Find("ImageTopBanner").gameObject.SetActive(true);

								Image mbth = m_trnfBg.Find("ImageTopBanner").GetComponent<Image>();
								if (mbth != null && limitedProductMaster != null)
									Config.instance.SetImage(mbth, limitedProductMaster.BannerImage);
								else
									Config.instance.SetImage(mbth, "banner_img_0003");
							}
						}
					}
				}

				// Repeats the condition from the creation branch. On that free path the charge
				// display and base transform are hidden. Every other index refreshes the item list
				// and closes the charge display instead.
				if(nSelIdx == 4 && storeCategory != null && storeCategory.CategoryId == 4 &&
					Config.instance.SystemSettingList.ContainsKey("tapjoyVirtualCurrencyYn") &&
					Config.instance.SystemSettingList["tapjoyVirtualCurrencyYn"].ToLower().CompareTo("y") == 0)
				{
					if(m_trnfChargeDisplay != null)
						m_trnfChargeDisplay.gameObject.SetActive(false);

					ActiveBaseTransform(false);
				}
				else
				{
					//상품정보 리스트 업데이트
					OnCreateShopItemList(nSelIdx);

					//충전 Display Close
					CloseChargeDiaDisplay();
				}
			}

			InsertSoundEvent(toggle.GetComponent<Transform>(), 1);

            // Counts limited products across all masters. The timer runs only if that count is
            // above zero and some master has StartTime < curTime < EndTime, strictly on both ends.
            // A master whose EndTime equals curTime counts as inactive.
            int cnt = 0;
			for (int i = 0; i < Config.instance.StoreList[(int)PurchaseType.LuxuryGoods].LimitedProductMasterList.Count; i++)
			{
				cnt += Config.instance.StoreList[(int)PurchaseType.LuxuryGoods].LimitedProductMasterList[i].LimitedProductList.Count;
			}

			if(cnt <= 0 || Config.instance.StoreList[(int)PurchaseType.LuxuryGoods].LimitedProductMasterList.Find(a => a.StartTime.CompareTo(curTime) < 0 && a.EndTime.CompareTo(curTime) > 0) == null)
			{
				m_trnfBg.Find("Displays/Display9/ImageItems/Scroll View/Viewport/Text").gameObject.SetActive(true);
				m_trnfBg.Find("ImageTopBanner/TextTitle").gameObject.SetActive(false);
				m_bIsTimer = false;
			}
			else
			{
				m_trnfBg.Find("Displays/Display9/ImageItems/Scroll View/Viewport/Text").gameObject.SetActive(false);
				m_trnfBg.Find("ImageTopBanner/TextTitle").gameObject.SetActive(true);
				m_bIsTimer = true;
			}

			// The view core is resized for every index except 4 and 7.
			if (!(nSelIdx == 4))
			{
				if(!(nSelIdx == 7))
				{
					m_trnfBg.Find("ImageTopBanner/ImageViewCore").GetComponent<RectTransform>().sizeDelta = new Vector2(1551, 243);
				}
			}
		}
		else
		{
			//폰트, 위치 원복
			txtLabel.fontSize = 30;
			txtLabel.resizeTextMaxSize = 30;
			txtLabel.color = new Color32(219, 167, 113, 255);

			// Saved so UpdateBuyBackProductList can turn this toggle back on if the buy-back
			// request fails.
			m_nPrevToggleIndex = nSelIdx;

			//display 숨기기
			if(m_trnfBg.Find("Displays/Display" + nSelIdx) != null)
				m_trnfBg.Find("Displays/Display" + nSelIdx).gameObject.SetActive(false);
		}
	}
	#endregion

	/** 환매 목록 업데이트 */
	public void UpdateBuyBackProductList(BuybackProductListResponseBody response, int nReturnCode)
	{
		// On a nonzero return code, the previous toggle is turned back on. Through the toggle
		// group this switches Toggle5 off and returns to the earlier display.
		if(nReturnCode != 0)
		{
			m_trnfBg.Find("Toggles/Toggle" + m_nPrevToggleIndex).GetComponent<Toggle>().isOn = true;
			return;
		}

		// If the user has already left toggle 5 when the reply arrives, the reply is ignored.
		if(m_trnfBg.Find("Toggles/Toggle5").GetComponent<Toggle>().isOn)
		{
			m_nBuyBackProductTotalCount = response.totalCount;
			// Ceiling division on page count: a total of 25 with 10 rows per page gives 24/10+1 =
			// 3. A total of 0 gives -1/10 = 0, since integer division truncates toward zero, so
			// 0+1 = 1 page.
			int nMaxPage = ((m_nBuyBackProductTotalCount - 1) / Config.instance.GameConfig.BuybackListRowsPerPage) + 1;
			// Keeps at least one page if the total were negative enough to push the division below
			// zero.
			if (nMaxPage < 1)
			{
				nMaxPage = 1;
			}

			m_trnfBg.Find("ImagePageBg/TextPage").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_005"], response.page, nMaxPage);
			m_trnfBg.Find("ImagePageBg").gameObject.SetActive(true);

			//현재 생성되어 있는 지 체크
			if(m_trnfBg.Find("Displays/Display5") != null)
			{
				m_trnfBg.Find("Displays/Display5").gameObject.SetActive(true);
			}
			else
			{
				OnCreateShopDisplay(5);
			}

			Image mbth = m_trnfBg.Find("ImageTopBanner").GetComponent<Image>();
			if (mbth != null)
				Config.instance.SetImage(mbth, "banner_img_repurchase");

			CloseChargeDiaDisplay();

			ActiveBuyBackBaseTransform();

			m_trnfBg.Find("Displays/Display9/ImageItems/Scroll View/Viewport/Text").gameObject.SetActive(true);
			m_trnfBg.Find("ImageTopBanner/TextTitle").gameObject.SetActive(false);
			m_bIsTimer = false;

			// On the current server date, a fixed label is shown and Next is hidden, since there
			// is no later day. Any other date is shown as yyyy-MM-dd with Next available.
			DateTime dt = buyBackDateTime.Date;
			if(dt.CompareTo(Config.instance.GameConfig.GetCurrentServerTime().Date) == 0)
			{
				m_trnfBg.Find("Displays/Display5/ImageItems/ImageDate/DateText").GetComponent<Text>().text = Config.instance.Dic["A42_TXT_003"];
				m_trnfBg.Find("Displays/Display5/ImageItems/ImageDate/Next").gameObject.SetActive(false);
			}
			else
			{
				m_trnfBg.Find("Displays/Display5/ImageItems/ImageDate/DateText").GetComponent<Text>().text = buyBackDateTime.ToString("yyyy-MM-dd");
				m_trnfBg.Find("Displays/Display5/ImageItems/ImageDate/Next").gameObject.SetActive(true);
			}

			// Prev is hidden once the shown date reaches the date of buyBackLimitedDateTime, the
			// earliest day that can be browsed.
			if(buyBackDateTime.Date.CompareTo(buyBackLimitedDateTime.Date) == 0)
			{
				m_trnfBg.Find("Displays/Display5/ImageItems/ImageDate/Prev").gameObject.SetActive(false);
			}
			else
			{
				m_trnfBg.Find("Displays/Display5/ImageItems/ImageDate/Prev").gameObject.SetActive(true);
			}

			// The overload with one argument fills the rows after the frame, date bar and banner
			// are set up.
			UpdateBuyBackProductList(response);

			m_trnfBg.Find("ImageTopBanner/ImageViewCore").GetComponent<RectTransform>().sizeDelta = new Vector2(1551, 170);
		}
	}

	/** 환매 상품 목록 갱신 */
	private void UpdateBuyBackProductList(BuybackProductListResponseBody response)
	{
		Transform trfDisplay = m_trnfBg.Find("Displays/Display5");
		Transform content = trfDisplay.Find("ImageItems/Scroll View/Viewport/Content");

		//스크롤을 맨 위로.
		content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		trfDisplay.Find("ImageItems/Scroll View/Scrollbar Vertical").GetComponent<Scrollbar>().value = 1.0f;

		//기존에 있던 것 감추기
		for (int i = 0; i < content.childCount; i++)
		{
			content.GetChild(i).Find("ImageItemLock").gameObject.SetActive(false);
			content.GetChild(i).gameObject.SetActive(false);
		}

		// The "no item" text appears only for an empty product array.
		trfDisplay.Find("ImageItems/TextNoItem").gameObject.SetActive(response.buybackProducts.Length <= 0);
		
		//재화 정보 셋팅
		for(int i = 0; i < response.buybackProducts.Length; ++i)
		{
			Transform inst;
			if (i < content.childCount)
			{
				inst = content.GetChild(i);
				inst.gameObject.SetActive(true);
			}
			else
			{
				inst = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "ItemBuyBack")).transform;

				RectTransform instRect = inst.GetComponent<RectTransform>();
				instRect.SetParent(content);
				// A new row's index equals the child count at creation time, so "item"+i matches
				// its child position.
				instRect.name = "item" + i;
				instRect.anchoredPosition3D = Vector3.zero;
				instRect.localScale = new Vector3(1, 1, 1);
			}

			// A fresh local is captured on each pass, so each row's click shows its own product
			// rather than the last one in the loop.
			PDBuybackProduct buyBackProduct = response.buybackProducts[i];

			// Pooled rows still carry listeners from an earlier page. Clearing them first stops
			// one click from firing several product displays.
			inst.GetComponent<Button>().onClick.RemoveAllListeners();
			inst.GetComponent<Button>().onClick.AddListener(delegate ()
			{
				DisplayShopItemInfo(buyBackProduct);
			});
			inst.GetComponent<Button>().onClick.AddListener(delegate ()
			{
				OnPlaySound("BTN");
			});

			// Format "###,###,##0" prints 12345 as "12,345" and zero as "0".
			inst.Find("ImageNeedDia/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.GameConfig.BuybackRequiredDia.ToString("###,###,##0");
						
			//type = 0:Item 1:아직없지만 다른 게임의 아이템이 필요할 때 사용(ex: HeroGear)		
			if(response.buybackProducts[i].type == 1)
			{
				// Type 1 rows are built from account hero gear. They show a lock icon when the
				// selected character cannot wear the gear, and price in magic powder.
				HeroGear heroGear = new HeroGear(response.buybackProducts[i].accountHeroGear);

				inst.Find("TextName").GetComponent<UnityEngine.UI.Text>().text = heroGear.Gear.Name;
				inst.Find("ImageEquipment").GetComponent<UnityEngine.UI.Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId.ToString());
				inst.Find("ImageItemLock").gameObject.SetActive(!Config.instance.SelectedPlayCharacter.IsWearable(heroGear) ? true : false);
				// "D2" pads the grade to two digits: 3 becomes "03" in the sprite name.
				inst.Find("ImageFrame").GetComponent<UnityEngine.UI.Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2"));
				SetTierTextColor(inst.Find("TextCount"), heroGear);
				if (heroGear.EnchantAwakeningLevel > 0)
				{
					inst.Find("TextEnchant").GetComponent<UnityEngine.UI.Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
				}
				else
				{
					inst.Find("TextEnchant").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
				}
				inst.Find("ImageBelong").gameObject.SetActive(heroGear.Owned);
				inst.Find("ImageNeedWealth/Text").GetComponent<UnityEngine.UI.Text>().text = response.buybackProducts[i].magicPowder.ToString("###,###,##0");
				inst.Find("ImageNeedWealth/ImageWealth").GetComponent<UnityEngine.UI.Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_shop", "ico_magicpowder");
				inst.Find("ImageNeedWealth/ImageWealth").GetComponent<UnityEngine.UI.Image>().SetNativeSize();
			}
			else
			{
				// Other rows look the item up by id in Config.instance.ItemList, so the id has to
				// be present there. These rows price in gold.
				Item item = Config.instance.ItemList.Find(id => id.ItemId == response.buybackProducts[i].itemId);

				inst.Find("TextName").GetComponent<UnityEngine.UI.Text>().text = item.Name;
				inst.Find("ImageEquipment").GetComponent<UnityEngine.UI.Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId.ToString());
				inst.Find("ImageFrame").GetComponent<UnityEngine.UI.Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
				inst.Find("TextCount").GetComponent<UnityEngine.UI.Text>().text = response.buybackProducts[i].itemCount.ToString();
				inst.Find("TextEnchant").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
				inst.Find("ImageBelong").gameObject.SetActive(response.buybackProducts[i].itemOwned);
				inst.Find("ImageNeedWealth/Text").GetComponent<UnityEngine.UI.Text>().text = response.buybackProducts[i].ownGold.ToString("###,###,##0");
				inst.Find("ImageNeedWealth/ImageWealth").GetComponent<UnityEngine.UI.Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_shop", "ico_owngold");
				inst.Find("ImageNeedWealth/ImageWealth").GetComponent<UnityEngine.UI.Image>().SetNativeSize();
			}
		}
	}

	/** 환매 상품 구입 */
	public void UpdateBuyBackProductBuy()
	{
		// Refreshes player properties and shows a toast with m_sItemName and m_nItemCnt. It then
		// re-requests the same page and date, and the new reply redraws the list through
		// UpdateBuyBackProductList.
		InitPlayerProperty();
		
		_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_030"], m_sItemName, m_nItemCnt), 0, ToastPosition.Center);

		_gameUI.SendBuyBackProductList(m_nBuyBackProductPage, buyBackDateTime);
	}
	#endregion
	#region private 메서드
	#region 상점 디스플레이
	/** 상품 Display 생성 */
	private void OnCreateShopDisplay(int nDisplayNum)
	{
		// The prefab depends on the number: 5 loads the buy-back layout, 7 the event-banner
		// layout, and any other number the generic product display.
		Transform trfDisplays = m_trnfBg.Find("Displays");
		Transform trfDisplay;
		if(nDisplayNum == 5)
		{
			trfDisplay = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "LuxuryShopProductDisplayBuyBack")).transform;
		}
		else if(nDisplayNum == 7)
		{
			trfDisplay = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PurchaseEventBanner")).transform;
		}
		else
		{
			trfDisplay = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "LuxuryShopProductDisplay")).transform;
		}

		RectTransform rtDisplay = trfDisplay.GetComponent<RectTransform>();
		rtDisplay.SetParent(trfDisplays);
		// The "Display"+n name is what later Find calls rely on to reuse this object instead of
		// creating another.
		rtDisplay.name = "Display" + nDisplayNum;
		rtDisplay.anchoredPosition3D = Vector3.zero;
		rtDisplay.localScale = new Vector3(1, 1, 1);

		if (nDisplayNum == 7)
		{
			m_trnfBg.Find("ImageTopBanner").gameObject.SetActive(false);
		}
		else
		{
			m_trnfBg.Find("ImageTopBanner").gameObject.SetActive(true);
		}

		if (nDisplayNum == 5)
		{
			// The buy-back layout adds the date bar, moves and shrinks the item area, and sets a
			// two-column grid. Next starts hidden because the list opens on the current day.
			trfDisplay.Find("ImageItems/ImageDate").gameObject.SetActive(true);
			trfDisplay.Find("ImageItems").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, -101, 0);
			trfDisplay.Find("ImageItems").GetComponent<RectTransform>().sizeDelta = new Vector2(1551, 580);
			m_trnfBg.Find("ImageTopBanner").GetComponent<RectTransform>().sizeDelta = new Vector2(1551, 170);
			trfDisplay.Find("ImageItems/TextNoItem").GetComponent<Text>().text = Config.instance.Dic["A42_TXT_002"];
			
			// 사이즈 조정
			trfDisplay.Find("ImageItems/Scroll View/Viewport/Content").GetComponent<GridLayoutGroup>().cellSize = new Vector2(740, 163);

			trfDisplay.Find("ImageItems/Scroll View/Viewport/Content").GetComponent<GridLayoutGroup>().constraintCount = 2;

			trfDisplay.Find("ImageItems/ImageDate/DateText").GetComponent<Text>().text = Config.instance.Dic["A42_TXT_003"];
			trfDisplay.Find("ImageItems/ImageDate/Prev/Text").GetComponent<Text>().text = Config.instance.Dic["A42_TXT_004"];
			trfDisplay.Find("ImageItems/ImageDate/Next/Text").GetComponent<Text>().text = Config.instance.Dic["A42_TXT_005"];

			trfDisplay.Find("ImageItems/ImageDate/Prev").GetComponent<Button>().onClick.RemoveAllListeners();
			trfDisplay.Find("ImageItems/ImageDate/Prev").GetComponent<Button>().onClick.AddListener(delegate()
			{
				OnClickPrevDateButton();
			});
			trfDisplay.Find("ImageItems/ImageDate/Next").GetComponent<Button>().onClick.RemoveAllListeners();
			trfDisplay.Find("ImageItems/ImageDate/Next").GetComponent<Button>().onClick.AddListener(delegate()
				{
					OnClickNextDateButton();
				});

			trfDisplay.Find("ImageItems/ImageDate/Next").gameObject.SetActive(false);
		}

		if(nDisplayNum == 7)
		{
			for (int i = 0; i < Config.instance.StoreBannersList.Count; i++)
			{
				// At most ten toggles (0–9) are made. OnValueChangedPurchaseEvent reads only the
				// last character of the name, so "toggle10" would parse as 0.
				if (i > 9) break;
				GameObject toggleObj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PurchaseEventToggle"));
				RectTransform rtToggle = toggleObj.GetComponent<RectTransform>();
				Toggle toggle = toggleObj.GetComponent<Toggle>();

				rtToggle.SetParent(trfDisplay.Find("Toggles"));
				rtToggle.name = "toggle" + i.ToString();
				rtToggle.anchoredPosition3D = new Vector3(0, 0, 0);
				rtToggle.localScale = new Vector3(1, 1, 1);
				rtToggle.localEulerAngles = new Vector3(0, 0, 0);

				rtToggle.Find("Label").GetComponent<Text>().text = (i + 1).ToString();
				toggle.group = rtToggle.parent.GetComponent<ToggleGroup>();
				toggle.onValueChanged.RemoveAllListeners();
				toggle.onValueChanged.AddListener(delegate (bool isOn)
				{
					OnValueChangedPurchaseEvent(toggle);
				});
			}

			// Turning on the first toggle fires OnValueChangedPurchaseEvent for index 0, which
			// loads the first banner.
			if(trfDisplay.Find("Toggles").GetChild(0).GetComponent<Toggle>() != null)
				trfDisplay.Find("Toggles").GetChild(0).GetComponent<Toggle>().isOn = true;

			Button btn = trfDisplay.Find("ButtonPrev").GetComponent<Button>();
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(DisplayPackagePrev);
			btn = trfDisplay.Find("ButtonNext").GetComponent<Button>();
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(DisplayPackageNext);

		}
	}

	/** 패키지 이벤트 토글 변경 */
	private void OnValueChangedPurchaseEvent(Toggle toggle)
	{
		int nNum = int.Parse(toggle.name.Substring(toggle.name.Length - 1));
		Text txtLabel = toggle.transform.Find("Label").GetComponent<Text>();

		// Banner index and toggle index are the same, since toggles were created in
		// StoreBannersList order.
		string bannerId = Config.instance.StoreBannersList[nNum].BannerId;
		
		if(toggle.isOn)
		{
			nSelectedBannerIdx = nNum;
			// A cached sprite is used when present. Otherwise a coroutine loads the banner image.
			if(!Config.instance.PurchaseEventBannerImageList.ContainsKey(bannerId))
			{
				DisplayPurchaseEvent(Config.instance.StoreBannersList[nNum]);
			}
			else
			{
				m_trnfBg.Find("Displays/Display7/Image").GetComponent<Image>().sprite = Config.instance.PurchaseEventBannerImageList[bannerId];
			}

			txtLabel.color = new Color32(109, 60, 30, 255);
		}
		else
		{
			txtLabel.color = new Color32(219, 167, 113, 255);
		}
	}

	private void DisplayPurchaseEvent(StoreBanners storeBanners)
	{
		StartCoroutine(LoadingPurchaseEventBannerImage(storeBanners));
	}

	private void DisplayPackageNext()
	{
		// With a single banner there is nothing to cycle to.
		if(Config.instance.StoreBannersList.Count == 1)
		{
			return;
		}
		// Wraps to 0 past the last toggle, capped at index 9. With 4 banners, index 3 → 4 → 0.
		nSelectedBannerIdx++;
		if(nSelectedBannerIdx > 9 || nSelectedBannerIdx >= Config.instance.StoreBannersList.Count)
		{
			nSelectedBannerIdx = 0;
		}
		SetPackageToggle(nSelectedBannerIdx);
	}

	private void DisplayPackagePrev()
	{ 
		if (Config.instance.StoreBannersList.Count == 1)
		{
			return;
		}
		// Wraps to the last toggle, Math.Min(9, count-1): 15 banners give 9, 4 banners give 3.
		nSelectedBannerIdx--;
		if(nSelectedBannerIdx < 0)
		{
			nSelectedBannerIdx = Math.Min(9, Config.instance.StoreBannersList.Count - 1);
		}
		SetPackageToggle(nSelectedBannerIdx);
	}

	private void SetPackageToggle(int nIdx)
	{
		Transform trfToggles = m_trnfBg.Find("Displays/Display7/Toggles");
		// Turning the toggle on makes the group fire OnValueChangedPurchaseEvent, which stores
		// nSelectedBannerIdx again and swaps the banner image.
		Toggle tgle = trfToggles.Find("toggle" + nIdx.ToString()).GetComponent<Toggle>();
		tgle.isOn = true;
	}

	#endregion
	#endregion
}
