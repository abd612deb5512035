/*
 * Fills four tabs of a reward popup from the shared Config.instance data: a 30-day reward event,
 * daily activity points with tiered rewards, hero-level rewards and a 7-day consecutive-login
 * reward. Each InitDisplay method finds child transforms under m_trnfBg by fixed path and sets
 * their texts, sprites and active states. Before adding handlers, each method clears a button's
 * listeners, then adds a click sound and an OnGetRewardItems call tagged with a category number
 * from 4 to 7. Row clones are loaded from the "gui_reward" bundle only when a container still has
 * its starting child count, so later calls reuse the rows by name. InitDisplay2 compares its
 * reward tiers against m_nTotalActivePoint, a field it resets and that UpdateTotalActivePoint also
 * rebuilds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

public partial class PopupRewardControl : MonoBehaviour
{
	/// <summary>
	/// Builds the 30-day event tab: clears an expired event, sets banner and price texts, fills
	/// today's two reward slots and all 30 day slots, then shows either the claim button or the
	/// purchase button.
	/// </summary>
	public void InitDisplay1()
	{
		// Returns at once when the layout has no Display1, so none of the lookups below run.
		if(m_trnfBg.Find("Displays/Display1") == null)
			return;
		Transform trnfStaContent = m_trnfBg.Find ("Displays/Display1/ImageItems/Scroll View/Viewport/Content");
		// Only used while the 30 clones are created; later code finds the items again through
		// trnfStaContent by name.
		Transform[] clone = new Transform[30];
		// 기간외인데 초기화가 안된경우 초기화
		if(Config.instance.Day30RewardEvent.StartDate != null )
		{
			// A negative day count means the end date is before today's server date, so both dates
			// are cleared and the event is reset, and the code below treats the event as not
			// started. EndDate is expected to hold a value whenever StartDate does.
			if((Config.instance.Day30RewardEvent.EndDate.Value.Date - Config.instance.GameConfig.GetCurrentServerTime().Date).TotalDays < 0)
			{
				Config.instance.Day30RewardEvent.StartDate = null;
				Config.instance.Day30RewardEvent.EndDate = null;
				Config.instance.Day30RewardEvent.Reset();
			}
		}

		UpdateToggleNoticeMark(); // [알림기능] 토글 업데이트
		// 타이틀 텍스트
		m_trnfBg.Find ("Displays/Display1/ImageTopBanner/TextBannerTitle0").GetComponent<Text> ().text = Config.instance.Dic["A20_TXT_021"];
		m_trnfBg.Find ("Displays/Display1/ImageTopBanner/TextBannerTitle1").GetComponent<Text> ().text = Config.instance.Dic["A20_TXT_022"];
		// *일 째
		m_trnfBg.Find ("Displays/Display1/ImageTopBanner/TextDay").GetComponent<Text> ().text = Config.instance.Dic["A20_TXT_023"] + ' ' +
			string.Format(Config.instance.Dic["A20_TXT_024"], Config.instance.Day30RewardEvent.StartDate == null ? "0" : ((Config.instance.GameConfig.GetCurrentServerTime().Date - Config.instance.Day30RewardEvent.StartDate.Value.Date).TotalDays+1).ToString());
		// 오늘의 보상 타이틀 텍스트
		m_trnfBg.Find ("Displays/Display1/ImageReward/ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic["A20_TXT_025"];
		// The price shown is that of the first product with Type 2, the same product the charge
		// button buys below.
		m_trnfBg.Find ("Displays/Display1/ImageReward/ButtonCharge/Text").GetComponent<Text> ().text = Config.instance.PurchaseProductList.Find (match => match.Type == 2).PriceString; // 차징버튼 안에 텍스트
		// 보상받기 텍스트 
		m_trnfBg.Find ("Displays/Display1/ImageReward/ButtonGetReward/Text").GetComponent<Text> ().text = Config.instance.Dic["A20_BTN_020"];


		// 오늘의 일 수
		double day;
		// The day number is 1-based and counted in whole dates: a start date three days before
		// today gives 3 + 1 = 4. Without a start date it is 1.
		if(Config.instance.Day30RewardEvent.StartDate != null) // 보상기간 일 수
			day = (Config.instance.GameConfig.GetCurrentServerTime().Date - Config.instance.Day30RewardEvent.StartDate.Value.Date).TotalDays+1;
		else
			day = 1;
		// Stays null when no entry's Day equals the day number, and the today panel then keeps
		// whatever it showed before.
		Day30Reward todayReward = Config.instance.Day30RewardEvent.Day30RewardList.Find (match => match.Day == day);

		// Exactly two children is taken to be the untouched layout; 30 clones named item0 to
		// item29 are then added, and on later calls the count differs, so the existing clones are
		// reused.
		if(trnfStaContent.childCount == 2)
		{
			for(int i = 0; i < 30; i++)
			{
				clone[i] = UnityEngine.Object.Instantiate(Config.instance.LoadBundleAsset<GameObject> ("gui_reward", "itemDay30Plus").transform);
				RectTransform cloneRT = clone[i].GetComponent<RectTransform>();
				clone[i].name = "item" + i;
				clone[i].SetParent(trnfStaContent);
				// SetParent keeps the world transform by default, so local position and scale are
				// reset afterwards to place the clone cleanly in the list layout.
				cloneRT.anchoredPosition3D = Vector3.zero;
				cloneRT.localScale = new Vector3(1f, 1f, 1f);
			}
		}

		// 오늘의 보상
		if(todayReward != null)
		{
			// 여신의 선물 아이템
			m_trnfBg.Find("Displays/Display1/ImageReward/ImageItems/item0/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_items", "item_" + todayReward.ItemId);
			// The frame sprite comes from the item's grade padded to two digits, so grade 3 loads
			// "grd_03"; the item must be present in ItemList.
			m_trnfBg.Find("Displays/Display1/ImageReward/ImageItems/item0/ImageFrame").GetComponent<Image>().sprite =
				Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_" + Config.instance.ItemList.Find (a => a.ItemId == todayReward.ItemId).Grade.ToString("D2"));
			m_trnfBg.Find("Displays/Display1/ImageReward/ImageItems/item0/TextCount").GetComponent<Text>().text = todayReward.ItemCount.ToString();

			// 오늘의 고정 아이템
			m_trnfBg.Find("Displays/Display1/ImageReward/ImageItems/item1/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_items", "item_" + todayReward.FixedItemId);
			m_trnfBg.Find("Displays/Display1/ImageReward/ImageItems/item1/ImageFrame").GetComponent<Image>().sprite =
				Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_" + Config.instance.ItemList.Find (a => a.ItemId == todayReward.FixedItemId).Grade.ToString("D2"));
			m_trnfBg.Find("Displays/Display1/ImageReward/ImageItems/item1/TextCount").GetComponent<Text>().text = todayReward.FixedItemCount.ToString();

			// infopopup
			m_trnfBg.Find("Displays/Display1/ImageReward/ImageItems/item0").GetComponent<Button>().onClick.RemoveAllListeners();
			// Listeners are cleared first so repeated calls do not stack up several info popups
			// per click.
			m_trnfBg.Find("Displays/Display1/ImageReward/ImageItems/item0").GetComponent<Button>().onClick.AddListener((() => {
				CreateInfoPopup(todayReward.ItemId);
			}));
			m_trnfBg.Find("Displays/Display1/ImageReward/ImageItems/item1").GetComponent<Button>().onClick.RemoveAllListeners();
			m_trnfBg.Find("Displays/Display1/ImageReward/ImageItems/item1").GetComponent<Button>().onClick.AddListener((() => {
				CreateInfoPopup(todayReward.FixedItemId);
			}));
		}
		// Reads exactly 30 entries, so Day30RewardList needs at least 30; index i is shown as day
		// i + 1.
		for(int i = 0; i < 30; i++)
		{
			Day30Reward reward = Config.instance.Day30RewardEvent.Day30RewardList [i];
			// 1~30 일자
			trnfStaContent.Find("item" + i + "/ImageDayIndicate/Text").GetComponent<Text>().text = 
				string.Format(Config.instance.Dic["A20_TXT_067"], i + 1);
			// 일별 보상정보
			trnfStaContent.Find("item" + i + "/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_items", "item_"+ reward.ItemId);
			trnfStaContent.Find("item" + i + "/ImageFrame").GetComponent<Image>().sprite
				= Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_" + Config.instance.ItemList.Find (a => a.ItemId == reward.ItemId).Grade.ToString("D2"));
			trnfStaContent.Find("item" + i + "/TextCount").GetComponent<Text>().text = reward.ItemCount.ToString();
			trnfStaContent.Find("item" + i).GetComponent<Button>().onClick.RemoveAllListeners();
			// reward is declared inside the loop, so each button's closure keeps its own entry.
			trnfStaContent.Find("item" + i).GetComponent<Button>().onClick.AddListener((() => {
				CreateInfoPopup(reward.ItemId);
			}));
			// Day labels show only on even indices, that is on days 1, 3, 5 and so on.
			trnfStaContent.Find("item" + i + "/ImageDayIndicate").gameObject.SetActive(i%2==0);
			// Highlights the slot for today: day 4 lights item3. When day is above 30 no slot
			// lights up.
			trnfStaContent.Find("item" + i + "/ImageActiveFrame").gameObject.SetActive(i == day-1);

		}
		// The event is in period when start date ≤ today ≤ end date, compared as dates. An expired
		// event already lost its StartDate at the top, so it falls into the else branch.
		bool isEventPeriod = Config.instance.Day30RewardEvent.StartDate != null
			&& (Config.instance.Day30RewardEvent.StartDate.Value.Date - Config.instance.GameConfig.GetCurrentServerTime().Date).TotalDays <= 0
			&& (Config.instance.Day30RewardEvent.EndDate.Value.Date - Config.instance.GameConfig.GetCurrentServerTime().Date).TotalDays >= 0;
		if(isEventPeriod)
		{
			m_trnfBg.Find ("Displays/Display1/ImageReward/ButtonCharge").gameObject.SetActive (false);
			m_trnfBg.Find ("Displays/Display1/ImageReward/ButtonGetReward").gameObject.SetActive (true);
			m_trnfBg.Find ("Displays/Display1/ImageReward/ButtonGetReward").GetComponent<Button>().onClick.RemoveAllListeners();
			// Two listeners run in order on click: the sound first, then the reward request.
			m_trnfBg.Find ("Displays/Display1/ImageReward/ButtonGetReward").GetComponent<Button>().onClick.AddListener((() => {
				OnPlaySound("BTN");
			}));
			m_trnfBg.Find ("Displays/Display1/ImageReward/ButtonGetReward").GetComponent<Button>().onClick.AddListener((() => {
				// Category 4 with today's day number; day is a whole number because it comes from
				// a difference of dates.
				OnGetRewardItems(4, Convert.ToInt32(day)); 
			}));
			// Shows the claimed mark on today's panel; this needs todayReward to be non-null
			// during the event.
			m_trnfBg.Find ("Displays/Display1/ImageReward/ButtonGetReward/Image").gameObject.SetActive (todayReward.IsRewarded);

			// Marks every day up to today: a claimed day gets a check and an unclaimed earlier day
			// gets an uncheck, while today left unclaimed gets neither. With day 4, items 0 to 2
			// get one of the two marks and item3 is checked only once it is claimed.
			for(int i = 0; i < day; i++)
			{
				Day30Reward reward = Config.instance.Day30RewardEvent.Day30RewardList[i];
				if(reward.IsRewarded == true)
				{

					trnfStaContent.Find("item" + i + "/ImageCheck").gameObject.SetActive(true);
				}
				else
				{
					if(i < day - 1)
					{
						trnfStaContent.Find("item" + i + "/ImageUnCheck").gameObject.SetActive(true);
					}
				}
			}
		}
		else
		{
			// Outside the period the charge button replaces the claim button, and the purchase
			// listener is added only when the product is saleable; otherwise the button only plays
			// the sound.
			PurchaseProduct product = Config.instance.PurchaseProductList.Find (type => type.Type == 2);
			m_trnfBg.Find ("Displays/Display1/ImageReward/ButtonCharge").gameObject.SetActive (true);
			m_trnfBg.Find ("Displays/Display1/ImageReward/ButtonGetReward").gameObject.SetActive (false);
			m_trnfBg.Find ("Displays/Display1/ImageReward/ButtonCharge").GetComponent<Button>().onClick.RemoveAllListeners();
			m_trnfBg.Find ("Displays/Display1/ImageReward/ButtonCharge").GetComponent<Button>().onClick.AddListener((() => {
				OnPlaySound("BTN");
			}));
			if(product.Saleable) {
				m_trnfBg.Find ("Displays/Display1/ImageReward/ButtonCharge").GetComponent<Button>().onClick.AddListener((() => {
					// The Type 2 product is looked up again when clicked, and one unit is
					// requested.
					_gameUI.SendPurchaseProductBegin(Config.instance.PurchaseProductList.Find (id => id.Type == 2).ProductId, Config.instance.PurchaseProductList.Find (id => id.Type == 2).InAppProductId, 1);
				}));
			}
			// Clears every check and uncheck mark so marks from an earlier period do not stay
			// visible.
			for(int i = 0; i < 30; i++)
			{
				Day30Reward reward = Config.instance.Day30RewardEvent.Day30RewardList[i];
				trnfStaContent.Find("item" + i + "/ImageCheck").gameObject.SetActive(false);
				trnfStaContent.Find("item" + i + "/ImageUnCheck").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Rebuilds m_nTotalActivePoint from zero: each entry whose progress from
	/// CheckActivitiesAttrValue reaches its target count adds its ActivePoint, plus the VIP bonus
	/// when the VIP level is above 0. For example, ActivePoint 10 with a bonus of 2 adds 12.
	/// </summary>
	private void UpdateTotalActivePoint()
	{
		// 획득 활동력 초기화
		m_nTotalActivePoint = 0;

		// 일일 활동의 데이터를 가져와서 연산
		for(int i = 0; i < Config.instance.DailyActiveEntryList.Count; i++)
		{		
			// 플레이 종료횟수, 플레이 시간 체크
			int checkNum = CheckActivitiesAttrValue (Config.instance.DailyActiveEntryList[i]);
			int objValue = Config.instance.DailyActiveEntryList [i].ObjectValue;
			int objCount = Config.instance.DailyActiveEntryList [i].ObjectCount;
			// For ObjectType 1 the target is ObjectValue / 60 with integer division, so 150 gives
			// a target of 2 and 59 gives 0, which any progress meets.
			if(Config.instance.DailyActiveEntryList[i].ObjectType == 1)
				objCount = Config.instance.DailyActiveEntryList[i].ObjectValue/60;

			// 획득한 활동력 합산
			if(objCount <= checkNum) // 최대 회수 값과 현재 체크 값을 비교
			{
				// The VIP bonus is added once for each completed entry, not once for the whole
				// total.
				int vipPoint = 0;
				if(Config.instance.SelectedPlayCharacter.VIPLevel > 0)
					vipPoint = Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalActivePoint;

				m_nTotalActivePoint += Config.instance.DailyActiveEntryList [i].ActivePoint + vipPoint;
			}
		}
	}
	/// <summary>
	/// Builds the activity tab: the left list shows one row per daily activity entry, and the right
	/// list shows the reward tiers, each unlocked once the total points reach its ActivePoint.
	/// </summary>
	private void InitDisplay2()
	{
		// 2. 일일활동 인앱뷰의 데이터
		Transform trnfContent1 = m_trnfBg.Find("Displays/Display2/ImageRight/ImageAttr/Scroll View/Viewport/Content");
		// 1. 활동 진행도 인앱뷰의 데이터
		Transform trnfContent = m_trnfBg.Find("Displays/Display2/ImageLeft/ImageAttr/Scroll View/Viewport/Content");

		// 총 자기 자신의 클론 데이터 
		m_nTotalActivePoint = 0;

		// Rows are cloned only while the left list is empty, one per DailyActiveEntryList entry
		// and named ActivitiesAttr plus the index, so later calls find them by those names.
		if(trnfContent.childCount == 0)
		{
			// 일일활동만큼의 클론을 생성합니다.
			for(int i= 0; i < Config.instance.DailyActiveEntryList.Count; i++)
			{
				Transform clone = UnityEngine.Object.Instantiate(Config.instance.LoadBundleAsset<GameObject> ("gui_reward", "ActivitiesAttr").transform);
				RectTransform cloneRT = clone.GetComponent<RectTransform>();
				clone.name = "ActivitiesAttr" + i;
				clone.SetParent(trnfContent);
				cloneRT.anchoredPosition3D = Vector3.zero;
				cloneRT.localScale = new Vector3(1f, 1f, 1f);
			}
		}

		// Each activity row is filled before the reward tiers below read m_nTotalActivePoint.
		for(int i= 0; i < Config.instance.DailyActiveEntryList.Count; i++)
		{
			Transform child = trnfContent.Find ("ActivitiesAttr" + i);
			OnSetActivitiesAttr (child, i);
		}

		// 일일 보상 인앱 뷰 데이터 세팅 
		for(int i = 0; i < trnfContent1.childCount; i++)
		{
			// Reward rows are existing children, not clones; child ActivitiesReward i pairs with
			// DailyActiveRewardList[i], so the list needs at least as many entries as there are
			// children.
			trnfContent1.Find ("ActivitiesReward" + i + "/TextNeedPoint").GetComponent<Text> ().text = string.Format(Config.instance.Dic["A20_TXT_031"], Config.instance.DailyActiveRewardList[i].ActivePoint);
			trnfContent1.Find ("ActivitiesReward" + i + "/ButtonGetReward/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_021"];
			trnfContent1.Find ("ActivitiesReward" + i + "/ImageComplete/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_030"];

			// 소지골드
			trnfContent1.Find ("ActivitiesReward" + i + "/ImageGold/Text").GetComponent<Text> ().text = Config.instance.DailyActiveRewardList[i].OwnGold.ToString("#,##0");
			// 마력의 분말
			trnfContent1.Find ("ActivitiesReward" + i + "/ImageMagicPowder/Text").GetComponent<Text> ().text = Config.instance.DailyActiveRewardList [i].MagicPowder.ToString("#,##0");
			// VIP포인트
			trnfContent1.Find ("ActivitiesReward" + i + "/ImageVIPPoint/Text").GetComponent<Text> ().text = Config.instance.DailyActiveRewardList [i].VIPPoint.ToString("#,##0");


			// 일일 보상 아이템 
			for(int j = 0; j < Config.instance.DailyActiveRewardList[i].DailyActiveRewardItemList.Count; j++)
			{
				// Slot item j is shown for each reward item, and its count only when above 0;
				// slots past the item list are left as they were.
				trnfContent1.Find("ActivitiesReward" + i + "/item" + j + "/ImageBelong").gameObject.SetActive(true);
				trnfContent1.Find("ActivitiesReward" + i + "/item" + j + "/ImageEquipment").gameObject.SetActive(true);
				trnfContent1.Find("ActivitiesReward" + i + "/item" + j + "/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_items", "item_" + Config.instance.DailyActiveRewardList[i].DailyActiveRewardItemList[j].ItemId);
				if(Config.instance.DailyActiveRewardList[i].DailyActiveRewardItemList[j].Count > 0) // 갯수가 0보다 크면 출력
				{
					trnfContent1.Find("ActivitiesReward" + i + "/item" + j + "/TextCount").gameObject.SetActive(true);
					trnfContent1.Find("ActivitiesReward" + i + "/item" + j + "/TextCount").GetComponent<Text>().text = Config.instance.DailyActiveRewardList[i].DailyActiveRewardItemList[j].Count.ToString();
				}
			}

			// 총 획득 포인트가 보상 받기 조건 포인트 이상이라면
			if(m_nTotalActivePoint >= Config.instance.DailyActiveRewardList[i].ActivePoint) 
			{
				// Threshold reached: the needed-points text is hidden whether or not the tier was
				// claimed.
				trnfContent1.Find("ActivitiesReward" + i + "/TextNeedPoint").gameObject.SetActive(false);

				if(Config.instance.DailyActiveRewardList[i].ReceivedRewardNo == 0) // 보상을 받지 않았다면
				{
					// A copy of i is kept because the lambda would otherwise capture the shared
					// loop variable and every button would read its final value.
					int rewardItemNum = i;
					trnfContent1.Find("ActivitiesReward" + i + "/ButtonGetReward").gameObject.SetActive(true);
					trnfContent1.Find("ActivitiesReward" + i + "/ButtonGetReward").GetComponent<Button>().onClick.RemoveAllListeners();
					trnfContent1.Find("ActivitiesReward" + i + "/ButtonGetReward").GetComponent<Button>().onClick.AddListener((() => {
						OnPlaySound("BTN");
					}));
					trnfContent1.Find("ActivitiesReward" + i + "/ButtonGetReward").GetComponent<Button>().onClick.AddListener((() => {
						// Category 5 with the tier's RewardNo.
						OnGetRewardItems(5, Config.instance.DailyActiveRewardList[rewardItemNum].RewardNo);
					}));

					// 활동력탭 확인마크 띄워줌.
					m_trnfBg.Find("Toggles/Toggle2/ContentsNoticeMark").gameObject.SetActive(true);
				}
				// 보상을 받았으면 완료 이미지 띄워줌.
				else
				{
					// Already claimed: the claim button gives way to the completed image.
					trnfContent1.Find("ActivitiesReward" + i + "/ButtonGetReward").gameObject.SetActive(false);
					trnfContent1.Find("ActivitiesReward" + i + "/ImageComplete").gameObject.SetActive(true);
				}
			}
			else
			{
				// Below the threshold, only the needed-points text is visible.
				trnfContent1.Find("ActivitiesReward" + i + "/TextNeedPoint").gameObject.SetActive(true);
				trnfContent1.Find("ActivitiesReward" + i + "/ButtonGetReward").gameObject.SetActive(false);
				trnfContent1.Find("ActivitiesReward" + i + "/ImageComplete").gameObject.SetActive(false);
			}
		}

		// 일일 활동의 총 점수
		m_trnfBg.Find("Displays/Display2/ImageRight/ImageTitle/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A20_TXT_029"], m_nTotalActivePoint);
		// Updates the tab marks after the rows are set, including the Toggle2 mark turned on above
		// for an unclaimed reached tier.
		UpdateToggleNoticeMark();
	}

	/// <summary>
	/// Fills the hero-level tab: row List i follows HeroLevelRewardList[i], so the list needs at
	/// least as many entries as there are rows.
	/// </summary>
	private void InitDisplay3()
	{
		Transform trnfContent = m_trnfBg.Find("Displays/Display3/ImageBackground/ImageItems/Scroll View/Viewport/Content");

		for(int i = 0; i < trnfContent.childCount; i++)
		{
			// 캐릭터 레벨이 보상항목보다 높을경우
			if(m_character.TotalLevel >= Config.instance.HeroLevelRewardList[i].HeroLevel)
			{
				// Level reached and unclaimed: the button is unlocked and wired to claim this
				// entry.
				if(Config.instance.HeroLevelRewardList[i].ReceivedRewardNo == 0)
				{
					trnfContent.Find("List" + i + "/ButtonGetItem/ImageNeededLv").gameObject.SetActive(false);
					trnfContent.Find("List" + i + "/ImageComplete").gameObject.SetActive(false);
					trnfContent.Find("List" + i + "/ButtonGetItem").gameObject.SetActive(true);
					trnfContent.Find("List" + i + "/ButtonGetItem/Image").gameObject.SetActive(false);
					trnfContent.Find("List" + i + "/ButtonGetItem").GetComponent<Button>().interactable = true;
					// RewardNo is copied before the closures so each button claims its own entry.
					int rewardNum = Config.instance.HeroLevelRewardList[i].RewardNo;
					trnfContent.Find("List" + i + "/ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
					trnfContent.Find("List" + i + "/ButtonGetItem").GetComponent<Button>().onClick.AddListener((() => {
						OnPlaySound("BTN");
					}));
					trnfContent.Find("List" + i + "/ButtonGetItem").GetComponent<Button>().onClick.AddListener((() => {
						OnGetRewardItems(6, rewardNum);
					}));
				}
				else
				{
					// Level reached and claimed: the completed image replaces the button.
					trnfContent.Find("List" + i + "/ImageComplete").gameObject.SetActive(true);
					trnfContent.Find("List" + i + "/ButtonGetItem").gameObject.SetActive(false);
				}
			}
			else
			{
				// Level not reached: the lock image is shown and the button made non-clickable;
				// the completed image and the listeners are left as they were.
				trnfContent.Find("List" + i + "/ButtonGetItem/Image").gameObject.SetActive(true);
				trnfContent.Find("List" + i + "/ButtonGetItem").GetComponent<Button>().interactable = false;
			}
		}
		
		UpdateToggleNoticeMark(); // [알림기능] 토글 업데이트
	}

	/// <summary>
	/// Builds the consecutive-login tab with seven day items, Item0 to Item6.
	/// </summary>
	private void InitDisplay4()
	{
		// The login count is capped at 7 for reward lookups, so 10 becomes 7 and 3 stays 3.
		int nConLogin = 0;
		if(m_character.ConLoginCount > 7)
			nConLogin = 7;
		else
			nConLogin = m_character.ConLoginCount;

		// 계정 로그인 유지 일수와 받아온 데이터의 일수 비교. 같으면 true
		if(Config.instance.ContinuationLoginRewardItemList.FindAll(a => a.LoginCount == nConLogin && a.ReceivedRewardNo > 0).Count == 0 )
		{
			// Text 043 is used when no entry for the capped day has been received, and text 044
			// when one has; both show the uncapped count.
			m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageBackground/TextDescript").GetComponent<Text>().text =
				string.Format(Config.instance.Dic["A20_TXT_043"], m_character.ConLoginCount);
		}
		else
		{
			m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageBackground/TextDescript").GetComponent<Text>().text =
				string.Format(Config.instance.Dic["A20_TXT_044"], m_character.ConLoginCount);
		}

		// The same received check locks the claim button and shows its image once today's entry is
		// claimed.
		if(Config.instance.ContinuationLoginRewardItemList.FindAll(a => a.LoginCount == nConLogin && a.ReceivedRewardNo > 0).Count > 0 )
		{
			m_trnfBg.Find ("Displays/Display4/ImageDisplay/ButtonGetReward/Image").gameObject.SetActive(true);
			m_trnfBg.Find ("Displays/Display4/ImageDisplay/ButtonGetReward").GetComponent<Button>().interactable = false;
		}
		else
		{
			m_trnfBg.Find ("Displays/Display4/ImageDisplay/ButtonGetReward/Image").gameObject.SetActive(false);
			m_trnfBg.Find ("Displays/Display4/ImageDisplay/ButtonGetReward").GetComponent<Button>().interactable = true;
		}
		// The listeners are wired in both cases; a locked button just cannot be clicked.
		m_trnfBg.Find("Displays/Display4/ImageDisplay/ButtonGetReward").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBg.Find("Displays/Display4/ImageDisplay/ButtonGetReward").GetComponent<Button>().onClick.AddListener((() => {
			OnPlaySound("BTN");
		}));
		m_trnfBg.Find("Displays/Display4/ImageDisplay/ButtonGetReward").GetComponent<Button>().onClick.AddListener((() => {
			OnGetRewardItems(7, -1); // 로그인 유지에서는 넘버링이 없음 그렇기 때문에 -1로
		}));

		// Each day up to the capped count shows the completed image and effect if LoginCount i + 1
		// was received, and the "possible" text if not; the day text is hidden in both cases.
		for(int i = 0; i < nConLogin; i++)
		{
			if(Config.instance.ContinuationLoginRewardItemList.FindAll(a => a.LoginCount == i + 1 && a.ReceivedRewardNo > 0).Count > 0 )
			{
				m_trnfBg.Find ("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/TextDay").gameObject.SetActive(false);
				m_trnfBg.Find ("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/TextPossible").gameObject.SetActive(false);
				m_trnfBg.Find ("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageComplete").gameObject.SetActive(true);
				m_trnfBg.Find ("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageMask/fx_r\u200Beward").gameObject.SetActive(true);
			}
			else
			{
				m_trnfBg.Find ("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/TextDay").gameObject.SetActive(false);
				m_trnfBg.Find ("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/TextPossible").gameObject.SetActive(true);
				m_trnfBg.Find ("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageComplete").gameObject.SetActive(false);
				m_trnfBg.Find ("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageMask/fx_r\u200Beward").gameObject.SetActive(false);
			}
		}

		// Days past the capped count get the not-interactable overlay; this method only turns it
		// on.
		for(int i = nConLogin; i < 7; i++)
		{
			m_trnfBg.Find ("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageNotInteractable").gameObject.SetActive (true);
		}

		// Refreshes the tab notice marks after this tab's states are set.
		UpdateToggleNoticeMark(); // [알림기능]
	}
}
