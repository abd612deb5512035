/*
 * Fills the reward popup's UI from Config.instance data: an item info popup for a given item ID,
 * and the panel for the currently toggled display. UpdateDisplay reads m_nToggleIndex to pick
 * Displays/Display{index} under m_trnfBg and handles indexes 1 and 7. Each of those computes the
 * event day from server time, then either wires the claim button and marks past days, or shows the
 * purchase button and clears the marks. GetTextColor wraps label text in rich-text color tags
 * using the private ColorType enum. Button handlers are cleared before new ones are added, so
 * these methods can be called repeatedly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class PopupRewardControl : MonoBehaviour {

	//일일 이벤트에 대한 팝업 처리
	void CreateInfoPopup(int ID)
	{
		// An ID of 0 means there is nothing to show, so no popup is created.
		if (ID == 0) {
			return;
		}
		RectTransform rect = null;
		Transform trnfTemp = null;
		Item item = null;
		// The instantiated popup is kept in _popupItemInfo, and the close button below hands its
		// removal to DestroyInfoPopup.
		_popupItemInfo = (Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "PopupInfo")) as GameObject).transform;
		trnfTemp = _popupItemInfo.Find ("ImageItemInfo");
		rect = _popupItemInfo.GetComponent<RectTransform>();
		rect.SetParent(m_trnfBg);
		rect.name = "PopupInfo";
		rect.anchoredPosition3D = new Vector3(0, 0, 0);
		// After reparenting, zero offsets make the popup's rect match its anchors inside m_trnfBg,
		// with no rotation and unit scale.
		rect.offsetMax = new Vector2(0,0);
		rect.offsetMin = new Vector2(0,0);
		rect.localEulerAngles = new Vector3(0, 0, 0);
		rect.localScale = new Vector3(1, 1, 1);
		trnfTemp.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
		trnfTemp.Find ("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic ["A03_TXT_213"];
		// Clearing first keeps a single close handler on the button.
		trnfTemp.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfTemp.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(DestroyInfoPopup);
		// The item is looked up by ID in the shared item list, and its fields fill the labels
		// below.
		item = Config.instance.ItemList.Find(match => match.ItemId == ID);
		// Sprites are loaded by name: item 1001 uses item_1001, and a Grade of 3 formatted with D2
		// gives the frame grd_03.
		trnfTemp.Find ("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
		trnfTemp.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
		trnfTemp.Find ("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic ["A03_TXT_213"];
		trnfTemp.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;
		trnfTemp.Find("ItemName").GetComponent<Text>().text = item.Name;
		trnfTemp.Find("Item/ImageEquipment").gameObject.SetActive(true);
		// A level requirement above the selected character's TotalLevel colors both level labels
		// Warning. For example, required 30 against level 25 warns, while 25 against 25 stays
		// Normal.
		if (item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
		{
			trnfTemp.Find("Item/TextLvl").GetComponent<Text>().text = GetTextColor(ColorType.Warning, Config.instance.Dic["A03_TXT_058"]);
			trnfTemp.Find("Item/TextLvl/Text").GetComponent<Text>().text = GetTextColor(ColorType.Warning, string.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel.ToString()));
		}
		else
		{
			trnfTemp.Find("Item/TextLvl").GetComponent<Text>().text = GetTextColor(ColorType.Normal, Config.instance.Dic["A03_TXT_058"]);
			trnfTemp.Find("Item/TextLvl/Text").GetComponent<Text>().text = GetTextColor(ColorType.Normal, string.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel.ToString()));
		}
		trnfTemp.Find("TextDescription").GetComponent<Text>().text = item.Description;
	}

	/// <summary>
	/// Wraps message in a Unity rich-text color tag chosen by type; an unlisted value returns an
	/// empty string, so the message is dropped.
	/// </summary>
	string GetTextColor(ColorType colorType, string message)
	{
		switch (colorType)
		{
			case ColorType.Normal:
				return "<color=#FFFFFFFF>" + message + "</color>";
			case ColorType.Magic:
				return "<color=#74E521FF>" + message + "</color>";
			case ColorType.Rare:
				return "<color=#10D5FFFF>" + message + "</color>";
			case ColorType.Unique:
				return "<color=#FC29FFFF>" + message + "</color>";
			case ColorType.Warning:
				return "<color=#FF0000FF>" + message + "</color>";
			default:
				return string.Empty;
		}
	}

	public void UpdateDisplay()
	{	
		// Only toggle indexes 1 and 7 are handled; any other index finds its display but changes
		// nothing.
		Transform trnfTemp = m_trnfBg.Find("Displays/Display" + m_nToggleIndex);

		switch (m_nToggleIndex)
		{
			//30일
			case 1:
				Transform trnfContent = trnfTemp.Find("ImageItems/Scroll View/Viewport/Content");

				UpdateToggleNoticeMark();

				// Day number of the event, counted from 1 on the start date: a start on the 3rd
				// viewed on the 5th gives (5 - 3) + 1 = 3. Without a start date it stays 1.
				double today = 1;
				if (Config.instance.Day30RewardEvent.StartDate != null)
				{
					today = ((Config.instance.GameConfig.GetCurrentServerTime().Date - Config.instance.Day30RewardEvent.StartDate.Value.Date).TotalDays + 1);
				}

				// The Day field is matched against the whole-number double day count.
				Day30Reward day30RewardTodayItem = Config.instance.Day30RewardEvent.Day30RewardList.Find(match => match.Day == today);

				// Dates are compared by calendar day, so the event counts as running from its
				// start date through its end date inclusive.
				if (Config.instance.Day30RewardEvent.StartDate != null && (Config.instance.Day30RewardEvent.StartDate.Value.Date - Config.instance.GameConfig.GetCurrentServerTime().Date).TotalDays <= 0 
					&& (Config.instance.Day30RewardEvent.EndDate.Value.Date - Config.instance.GameConfig.GetCurrentServerTime().Date).TotalDays >= 0)
				{	
					trnfTemp.Find("ImageReward/ButtonCharge").gameObject.SetActive(false);
					trnfTemp.Find("ImageReward/ButtonGetReward").gameObject.SetActive(true);

					// Listeners are removed first so repeated calls don't stack handlers; the
					// click then plays a sound and claims today's reward.
					trnfTemp.Find ("ImageReward/ButtonGetReward").GetComponent<Button> ().onClick.RemoveAllListeners ();
					trnfTemp.Find ("ImageReward/ButtonGetReward").GetComponent<Button> ().onClick.AddListener (delegate {
						OnPlaySound("BTN");
					});
					trnfTemp.Find ("ImageReward/ButtonGetReward").GetComponent<Button> ().onClick.AddListener (delegate {
						// Passes 4 and the day number captured in this call; Convert rounds the
						// double, which is already whole.
						OnGetRewardItems(4, Convert.ToInt32(today)); 
					});

					// If today's reward is already taken, the overlay image on the claim button is
					// shown.
					m_trnfBg.Find("Displays/Display1/ImageReward/ButtonGetReward/Image").gameObject.SetActive(day30RewardTodayItem.IsRewarded);

					// List index i holds day i + 1 and pairs with child item{i}, so the list must
					// hold at least today entries. Claimed days get a check, and unclaimed days
					// before today get the uncheck mark. Today's own slot, index today - 1, is
					// left unmarked when unclaimed; with today = 3, that is index 2.
					for (int i = 0; i < today; i++)
					{
						Day30Reward day30RewardItem = Config.instance.Day30RewardEvent.Day30RewardList[i];

						if (day30RewardItem.IsRewarded)
						{
							trnfContent.Find("item" + i + "/ImageCheck").gameObject.SetActive(true);
						}
						else if (i < today - 1)
						{
							trnfContent.Find("item" + i + "/ImageUnCheck").gameObject.SetActive(true);
						}
					}
				}
				else
				{
					// Outside the event window the purchase button replaces the claim button, and
					// product Type 2 supplies the purchase ids.
					PurchaseProduct purchaseProduct = Config.instance.PurchaseProductList.Find(type => type.Type == 2);			
					trnfTemp.Find("ImageReward/ImageReward/ButtonCharge").gameObject.SetActive(true);
					trnfTemp.Find("ImageReward/ImageReward/ButtonGetReward").gameObject.SetActive(false);
					
					trnfTemp.Find ("ImageReward/ImageReward/ButtonCharge").GetComponent<Button> ().onClick.RemoveAllListeners ();
					trnfTemp.Find ("ImageReward/ImageReward/ButtonCharge").GetComponent<Button> ().onClick.AddListener (delegate {
						OnPlaySound("BTN");
					});
					// If the product isn't saleable, the button only plays a sound.
					if (purchaseProduct.Saleable)
					{
						trnfTemp.Find ("ImageReward/ImageReward/ButtonCharge").GetComponent<Button> ().onClick.AddListener (delegate {
							_gameUI.SendPurchaseProductBegin(purchaseProduct.ProductId, purchaseProduct.InAppProductId, 1);
						});
					}
					
					// All 30 slots have their marks hidden, so the list must hold 30 entries.
					for (int i = 0; i < 30; i++)
					{	
						Day30Reward day30RewardItem = Config.instance.Day30RewardEvent.Day30RewardList[i];
						trnfContent.Find("item" + i + "/ImageCheck").gameObject.SetActive(false);
						trnfContent.Find("item" + i + "/ImageUnCheck").gameObject.SetActive(false);
					}
				}
				break;
			//30일 다이아몬드
			case 7:
				// Same flow as case 1 for this event, using Display7 paths, reward argument 10,
				// and the lock mark for missed days.
				Transform trnf30DiaContent = trnfTemp.Find("ImageItems/Scroll View/Viewport/Content");
				
				UpdateToggleNoticeMark();

				double today30Dia = 1;
				if (Config.instance.Day30DiaRewardEvent.StartDate != null)
				{
					today30Dia = ((Config.instance.GameConfig.GetCurrentServerTime().Date - Config.instance.Day30DiaRewardEvent.StartDate.Value.Date).TotalDays + 1);
				}
				
				Day30DiaReward day30DiaRewardTodayItem = Config.instance.Day30DiaRewardEvent.Day30DiaRewardList.Find(match => match.Day == today30Dia);
				
				if (Config.instance.Day30DiaRewardEvent.StartDate != null && (Config.instance.Day30DiaRewardEvent.StartDate.Value.Date - Config.instance.GameConfig.GetCurrentServerTime().Date).TotalDays <= 0 
					&& (Config.instance.Day30DiaRewardEvent.EndDate.Value.Date - Config.instance.GameConfig.GetCurrentServerTime().Date).TotalDays >= 0)
				{	
					m_trnfBg.Find("Displays/Display7/ImageReward/ButtonCharge").gameObject.SetActive(false);
					m_trnfBg.Find("Displays/Display7/ImageReward/ButtonGetReward").gameObject.SetActive(true);
					
					m_trnfBg.Find("Displays/Display7/ImageReward/ButtonGetReward").GetComponent<Button>().onClick.RemoveAllListeners();
					m_trnfBg.Find("Displays/Display7/ImageReward/ButtonGetReward").GetComponent<Button>().onClick.AddListener(delegate {
						OnPlaySound("BTN");
					});
					m_trnfBg.Find("Displays/Display7/ImageReward/ButtonGetReward").GetComponent<Button>().onClick.AddListener(delegate {
						OnGetRewardItems(10, Convert.ToInt32(today30Dia)); 
					});
					
					m_trnfBg.Find("Displays/Display7/ImageReward/ButtonGetReward/Image").gameObject.SetActive(day30DiaRewardTodayItem.IsRewarded);
					
					for (int i = 0; i < today30Dia; i++)
					{
						Day30DiaReward day30DiaRewardItem = Config.instance.Day30DiaRewardEvent.Day30DiaRewardList[i];
						
						if (day30DiaRewardItem.IsRewarded)
						{
							trnf30DiaContent.Find("item" + i + "/ImageCheck").gameObject.SetActive(true);
						}
						else if (i < today30Dia - 1)
						{
							trnf30DiaContent.Find("item" + i + "/ImageLock").gameObject.SetActive(true);
						}
					}
				}
				else
				{
					// Product Type 6 backs the purchase button here.
					PurchaseProduct purchaseProduct = Config.instance.PurchaseProductList.Find(type => type.Type == 6);			
					m_trnfBg.Find("Displays/Display7/ImageReward/ButtonCharge").gameObject.SetActive(true);
					m_trnfBg.Find("Displays/Display7/ImageReward/ButtonGetReward").gameObject.SetActive(false);
					
					m_trnfBg.Find("Displays/Display7/ImageReward/ButtonCharge").GetComponent<Button>().onClick.RemoveAllListeners();
					m_trnfBg.Find("Displays/Display7/ImageReward/ButtonCharge").GetComponent<Button>().onClick.AddListener(delegate {
						OnPlaySound("BTN");
					});
					if (purchaseProduct.Saleable)
					{
						m_trnfBg.Find("Displays/Display7/ImageReward/ButtonCharge").GetComponent<Button>().onClick.AddListener(delegate {
							_gameUI.SendPurchaseProductBegin(purchaseProduct.ProductId, purchaseProduct.InAppProductId, 1);
						});
					}
					
					// Clears the check, uncheck and lock marks on all 30 slots.
					for (int i = 0; i < 30; i++)
					{	
						Day30DiaReward day30RewardItem = Config.instance.Day30DiaRewardEvent.Day30DiaRewardList[i];
						trnf30DiaContent.Find("item" + i + "/ImageCheck").gameObject.SetActive(false);
						trnf30DiaContent.Find("item" + i + "/ImageUnCheck").gameObject.SetActive(false);
						trnf30DiaContent.Find("item" + i + "/ImageLock").gameObject.SetActive(false);
					}
				}
				break;
			default:
				break;
		}
		
	}

	/// <summary>
	/// Picks the rich-text color that GetTextColor applies.
	/// </summary>
	private enum ColorType
	{
		Normal = 0,
		Magic = 1,
		Rare = 2,
		Unique = 3,
		Warning = 4,
	}

}
