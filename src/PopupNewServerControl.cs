/*
 * Runs a tabbed popup that lists five timed server events, their reward rows and their claim
 * buttons. Awake first finds the UI roots and the event count, then caches the display prefab,
 * then builds the display toggles. The first display toggle that turns on runs ChangeDisplay,
 * which builds the event list once and shows event 0. Claim clicks and each event switch raise the
 * public events, and the owner answers through the Receive methods. Two fields are shared by all
 * of this: _currentEventIndex picks the event that UpdateButton and the Receive methods touch, and
 * _selectedEntryID, when not -1, holds a pending claim that blocks further clicks and toggle
 * switches.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;

/// <summary>
/// Must sit on an object with a child named PopupBackground, because every lookup starts from that
/// child, and under it there must be a Toggles container holding a ToggleGroup.
/// </summary>
public class PopupNewServerControl : MonoBehaviour {
	/// <summary>
	/// The entry and ranking events pass the row index plus one, so row 0 sends 1. The cashback
	/// claim instead passes the entry's own EntryId unchanged.
	/// </summary>
	public delegate void SendRewardReceiveDelegate(int entryID);
	public delegate void SendEventInfoDelegate();

	/// <summary>
	/// Raised from an Agree click once the pending-claim guard has passed. The owner is expected to
	/// answer through the matching Receive...RewardReceive method, which clears the pending claim.
	/// </summary>
	public event SendRewardReceiveDelegate SendLevelUpMasterEventEntryRewardReceiveEvent;
	public event SendRewardReceiveDelegate SendBossSlayerEventRewardReceiveEvent;
	public event SendRewardReceiveDelegate SendChargeMasterEventRewardReceiveEvent;
	public event SendRewardReceiveDelegate SendConsumeMasterEventRewardReceiveEvent;
	public event SendRewardReceiveDelegate SendSuperCashbackEventRewardReceiveEvent;

	/// <summary>
	/// Raised whenever an event is shown, when a claim result arrives, and from SetToggleMark for
	/// the current event. The owner is expected to answer through the matching Receive...Info
	/// method.
	/// </summary>
	public event SendEventInfoDelegate SendLevelUpMasterEventInfoEvent;
	public event SendEventInfoDelegate SendBossSlayerEventInfoEvent;
	public event SendEventInfoDelegate SendChargeMasterEventInfoEvent;
	public event SendEventInfoDelegate SendConsumeMasterEventInfoEvent;
	public event SendEventInfoDelegate SendSuperCashbackEventInfoEvent;

    /// <summary>
    /// One prefab per display slot, loaded by LoadResources.
    /// </summary>
    private GameObject[]    _displayAssets;
	/// <summary>
	/// The last toggle whose change took effect. OnToggleValueChanged turns it back on while a
	/// claim is pending.
	/// </summary>
	private Toggle			_beforeSelectedToggle;
	private Transform		_popupBackground;
    private Transform       _toggles;
    /// <summary>
    /// The instantiated display per slot. It stays null until ChangeDisplay first shows that slot,
    /// then it is reused.
    /// </summary>
    private Transform[]     _displayObjects;
	/// <summary>
	/// Per display slot, records whether InitEvent and ChangePage have already run, so the event
	/// list is built only once.
	/// </summary>
	private bool[]			_isInit;
    /// <summary>
    /// Starts at -1 so that the first display toggle, index 0, is not rejected as unchanged by
    /// OnToggleValueChanged.
    /// </summary>
    private int             _currentDisplayIndex;
	/// <summary>
	/// Left at its default of 0, so the first build shows event 0. It is also part of every Find
	/// path under RewardList, such as Event2 for index 2.
	/// </summary>
	private int				_currentEventIndex;
	private int				_totalEventCount;
	private int				_totalPageCount;
	/// <summary>
	/// Is -1 when no claim is pending. Otherwise it holds the zero-based row whose claim was sent,
	/// until a Receive...RewardReceive resets it.
	/// </summary>
	private int				_selectedEntryID;

    /// <summary>
    /// The number of display tabs. Toggle, asset and display arrays and loops are all sized by it.
    /// </summary>
    private readonly int    _displayCount = 1;
	/// <summary>
	/// Event toggles per ScrollSnap page. Both the page count and the filler padding in InitEvent
	/// divide by it.
	/// </summary>
	private readonly int	_eventPerPage = 4;

    /// <summary>
    /// Tells OnToggleValueChanged whether a toggle switches the display tab or the shown event.
    /// </summary>
    private enum ToggleKinds
    {
        Display,
		Event
    }

    /// <summary>
    /// The order matters. InitVariables sets _popupBackground and the counts, LoadResources sizes
    /// _displayObjects, and InitDisplay then needs both to find toggles and wire their listeners.
    /// </summary>
    private void Awake()
    {
        InitVariables();
        LoadResources();
        InitDisplay();
    }

    /// <summary>
    /// Hides every built display and creates the current one on first use, under PopupBackground
    /// with zero position and unit scale. On its first showing it also builds the event list and
    /// shows _currentEventIndex. The display is switched on only at the end, after any setup has
    /// run.
    /// </summary>
    private void ChangeDisplay()
    {
        // The cached prefab is used unless the switch below loads one for this index.
        GameObject displayAsset = _displayAssets[_currentDisplayIndex];
        RectTransform displayRect;
        string displayName = string.Empty;

        for (int i = 0; i < _displayCount; i++)
        {
            if (_displayObjects[i] != null)
            {
                _displayObjects[i].gameObject.SetActive(false);
            }
        }

        if (_displayObjects[_currentDisplayIndex] == null)
        {
            switch (_currentDisplayIndex)
            {
                case 0:
                    displayName = "NewServer_Display";
                    displayAsset = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", displayName);
                    break;
            }

            // Runs only on first use. After that the same instance is reactivated, so its event
            // content and toggles persist across tab switches.
            _displayObjects[_currentDisplayIndex] = Instantiate(displayAsset).transform;
            _displayObjects[_currentDisplayIndex].SetParent(_popupBackground);
            _displayObjects[_currentDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            // Instantiate names the copy with a "(Clone)" suffix. Renaming it to NewServer_Display
            // is what lets every "NewServer_Display/..." path in this class resolve.
            _displayObjects[_currentDisplayIndex].name = displayName;

            displayRect = _displayObjects[_currentDisplayIndex].GetComponent<RectTransform>();
            displayRect.anchoredPosition3D = Vector3.zero;
            // SetParent keeps the world transform by default, so scale and position are reset to
            // fit the new parent.
            displayRect.localScale = Vector3.one;
        }

        // InitEvent finds paths under the display, so it can only run after the instantiation
        // above.
        if (!_isInit[_currentDisplayIndex])
        {
            switch (_currentDisplayIndex)
            {
                case 0:
                    InitEvent();
                    // Shows event 0's banner and content and turns its toggle on.
                    ChangePage();
                    break;
            }

            _isInit[_currentDisplayIndex] = true;
        }

		_displayObjects[_currentDisplayIndex].gameObject.SetActive(true);
    }

	/// <summary>
	/// Shows the banner and content for _currentEventIndex, building the content and its reward
	/// rows on the first visit. For example, index 2 shows Banner2 and Event2. Index 4 uses a
	/// different, unscrolled layout, so the mask, scroll content and scrollbar are switched off for
	/// it. Finally it raises that event's info request so the rows get fresh server data.
	/// </summary>
	private void ChangeEvent()
	{
		Transform eventBanners = _popupBackground.Find("NewServer_Display/RewardList/Banners");
		Transform currentBanner = null;
		Transform eventContents = _popupBackground.Find("NewServer_Display/RewardList/Contents/ScrollPanel");

		string eventName = _currentEventIndex.ToString();

		currentBanner = eventBanners.Find("Banner" + eventName);
		// Everything is hidden first so that exactly one banner and one content object stay
		// visible.
		for (int i = 0; i < eventBanners.childCount; i++)
		{
			eventBanners.GetChild(i).gameObject.SetActive(false);
		}

		for (int i = 0; i < eventContents.childCount; i++)
		{
			eventContents.GetChild(i).gameObject.SetActive(false);
		}

		// Content is created only once per event. Later state changes reach it through
		// UpdateButton and the Receive...Info methods, not through CreateRewardList.
		if (eventContents.Find("Event" + eventName) == null)
		{
			// Index 4 takes the NewServer_Event1 layout and every other index takes
			// NewServer_Event0.
			Transform newEvent = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_newserver", _currentEventIndex == 4 ? "NewServer_Event1" : "NewServer_Event0")).transform;
			newEvent.SetParent(eventContents);
			newEvent.name = "Event" + eventName;
			newEvent.localScale = Vector3.one;
			newEvent.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

			CreateRewardList(currentBanner, newEvent);
		}

		currentBanner.gameObject.SetActive(true);
		eventContents.Find("Event" + eventName).gameObject.SetActive(true);
		eventContents.GetComponent<Mask>().enabled = _currentEventIndex != 4;
		// For scrolled events the ScrollRect drives the new Event object. For index 4 the content
		// reference is cleared, so nothing scrolls.
		eventContents.GetComponent<ScrollRect>().content = _currentEventIndex != 4 ? eventContents.Find("Event" + eventName).GetComponent<RectTransform>() : null;
		_popupBackground.Find("NewServer_Display/RewardList/Contents/Scrollbar").gameObject.SetActive(_currentEventIndex != 4);
		// Runs on every switch, including the first build, so the info request repeats each time
		// an event is shown.
		switch(_currentEventIndex) {
		case 0:
			SendLevelUpMasterEventInfoEvent();
			break;
		case 1:
			SendBossSlayerEventInfoEvent();
			break;
		case 2:
			SendChargeMasterEventInfoEvent();
			break;
		case 3:
			SendConsumeMasterEventInfoEvent();
			break;
		case 4:
			SendSuperCashbackEventInfoEvent();
			break;
		}
	}

	/// <summary>
	/// Calls ChangeEvent first, then turns the event's toggle on. The toggle's listener then sees
	/// an unchanged index and returns, so the event is not built twice.
	/// </summary>
	private void ChangePage()
	{
		Transform eventContents = _popupBackground.Find("NewServer_Display/EventList/Contents");
		Toggle currentEvent = eventContents.Find("Toggle" + _currentEventIndex).GetComponent<Toggle>();

		ChangeEvent();
	    currentEvent.isOn = true;
	}

    /// <summary>
    /// Gives each display toggle's label one of two fixed colors depending on isOn. The outline is
    /// enabled only on the selected label.
    /// </summary>
    private void ChangeToggleLabel()
    {
        Transform toggle;
        Outline outline;
        Text label;
        Toggle component;

        for (int i = 0; i < _displayCount; i++)
        {
            toggle = _toggles.Find("Toggle" + i);
            outline = toggle.Find("Label").GetComponent<Outline>();
            label = toggle.Find("Label").GetComponent<Text>();
            component = toggle.GetComponent<Toggle>();
            if (component.isOn)
            {
                label.color = new Color32(109, 60, 30, 255);
                outline.enabled = true;
            }
            else
            {
                label.color = new Color32(219, 167, 113, 255);
                outline.enabled = false;
            }
        }
    }

	/// <summary>
	/// Fills a freshly built event content for _currentEventIndex and sets its banner texts. In the
	/// ranked lists, row i is matched to the item whose EntryId or Ranking is i + 1 and named
	/// Content{i}, so rows follow id order rather than list order. For example, ranks 1 to 3 become
	/// Content0 to Content2.
	/// </summary>
	private void CreateRewardList(Transform banner, Transform newEvent)
	{
		switch(_currentEventIndex) {
		case 0:
			List<LevelUpMasterEventEntry> levelUpMasterEventEntryList = Config.instance.LevelUpMasterEvent.LevelUpMasterEventEntryList;

			for(int i = 0; i < levelUpMasterEventEntryList.Count; i++) {
				// Find is used rather than an index, so list order does not matter. The ids are
				// expected to run 1..Count without gaps.
				CreateContentLevelUpMaster(levelUpMasterEventEntryList.Find(match => match.EntryId == i + 1), newEvent, i);
			}

			SetBannerText(banner, Config.instance.LevelUpMasterEvent.StartTime, Config.instance.LevelUpMasterEvent.EndTime, Config.instance.LevelUpMasterEvent.RewardStartTime, Config.instance.LevelUpMasterEvent.RewardEndTime, Config.instance.Dic["A34_TXT_001"]);
			break;
		case 1:
			List<BossSlayerEventRanking> bossSlayerEventRankingList = Config.instance.BossSlayerEvent.BossSlayerEventRankingList;

			for(int i = 0; i < bossSlayerEventRankingList.Count; i++) {
				CreateContentBossSlayer(bossSlayerEventRankingList.Find(match => match.Ranking == i + 1), newEvent, i);
			}

			SetBannerText(banner, Config.instance.BossSlayerEvent.StartTime, Config.instance.BossSlayerEvent.EndTime, Config.instance.BossSlayerEvent.RewardStartTime, Config.instance.BossSlayerEvent.RewardEndTime, Config.instance.Dic["A34_TXT_005"]);
			break;
		case 2:
			List<ChargeMasterEventRanking> chargeMasterEventRankingList = Config.instance.ChargeMasterEvent.ChargeMasterEventRankingList;

			for(int i = 0; i < chargeMasterEventRankingList.Count; i++) {
				CreateContentChargeMaster(chargeMasterEventRankingList.Find(match => match.Ranking == i + 1), newEvent, i);
			}

			SetBannerText(banner, Config.instance.ChargeMasterEvent.StartTime, Config.instance.ChargeMasterEvent.EndTime, Config.instance.ChargeMasterEvent.RewardStartTime, Config.instance.ChargeMasterEvent.RewardEndTime, Config.instance.Dic["A34_TXT_009"]);
			break;
		case 3:
			List<ConsumeMasterEventRanking> consumeMasterEventRankingList = Config.instance.ConsumeMasterEvent.ConsumeMasterEventRankingList;

			for(int i = 0; i < consumeMasterEventRankingList.Count; i++) {
				CreateContentConsumeMaster(consumeMasterEventRankingList.Find(match => match.Ranking == i + 1), newEvent, i);
			}

			SetBannerText(banner, Config.instance.ConsumeMasterEvent.StartTime, Config.instance.ConsumeMasterEvent.EndTime, Config.instance.ConsumeMasterEvent.RewardStartTime, Config.instance.ConsumeMasterEvent.RewardEndTime, Config.instance.Dic["A34_TXT_013"]);
			break;
		case 4:
			// Cashback has no per-row claim. It takes the whole event object and builds one row
			// per ranking.
			CreateContentSuperCashback(Config.instance.SuperCashbackEvent, newEvent);
			SetBannerText(banner, Config.instance.ConsumeMasterEvent.StartTime, Config.instance.ConsumeMasterEvent.EndTime, Config.instance.ConsumeMasterEvent.RewardStartTime, Config.instance.ConsumeMasterEvent.RewardEndTime, Config.instance.Dic["A34_TXT_017"]);
			break;
		}
	}

	/// <summary>
	/// Builds one level-up row from NewServer_Item0. It shows up to four reward icons and hides the
	/// unused slots, so rewards beyond the fourth are not shown. Then it picks the button state:
	/// Get if already rewarded; Agree if LimitCount is above 0 and the character's TotalLevel has
	/// reached RequiredHeroLevel; otherwise Dim plus the requirement text.
	/// </summary>
	void CreateContentLevelUpMaster(LevelUpMasterEventEntry currentContent, Transform newEvent, int contentEntryID)
	{
		List<LevelUpMasterEventEntryReward> rewardList = currentContent.LevelUpMasterEventEntryRewardList;

		Transform content = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "NewServer_Item0")).transform;
        content.SetParent(newEvent);
        content.name = "Content" + contentEntryID.ToString();
        content.localScale = Vector3.one;
        content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

        for(int i = 0; i < 4; i++) {
        	Transform itemTransform = content.Find("Items/Item" + i);
        	if(i < rewardList.Count)
        	{
        		itemTransform.Find("Icon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + rewardList[i].ItemId);
        		// The "#" format writes nothing for zero, so a count of 0 shows empty text. 12
        		// shows as 12.
        		itemTransform.Find("Icon/Text").GetComponent<Text>().text = rewardList[i].Count.ToString("#");
        	}
        	else
        	{
        		itemTransform.gameObject.SetActive(false);
        	}
        }

        Transform button = content.Find("Button");
        // Every button child, including Text, is switched off so that only one of Get, Agree and
        // Dim ends up visible. Text is switched back on below.
        for (int i = 0; i < button.childCount; i++)
        {
            button.GetChild(i).gameObject.SetActive(false);
        }

		if(currentContent.IsRewarded)
		{
			button.Find("Get").gameObject.SetActive(true);
		}
		else if(0 < currentContent.LimitCount && currentContent.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
		{
			Button.ButtonClickedEvent onClick = button.Find("Agree").GetComponent<Button>().onClick;
			button.Find("Agree").gameObject.SetActive(true);
			// RemoveAllListeners clears only listeners added at runtime. This keeps the row to a
			// single click handler when UpdateButton rewires it.
			onClick.RemoveAllListeners();
			onClick.AddListener(() => {
				// Only one claim may be in flight. Clicks on any row are ignored until a
				// Receive...RewardReceive sets the id back to -1.
				if (this._selectedEntryID != -1)
			    {
			        return;
			    }

			    // Stored zero-based. The Receive method adds one when it looks the entry up again.
			    this._selectedEntryID = contentEntryID;
				this.SendLevelUpMasterEventEntryRewardReceiveEvent(contentEntryID + 1);
			});
		}
		else 
		{
			button.Find("Dim").gameObject.SetActive(true);
			button.Find("Text/Require").gameObject.SetActive(true);
		}

        button.Find("Text").gameObject.SetActive(true);
        button.Find("Text/Rank").gameObject.SetActive(true);
        button.Find("Agree/Text").GetComponent<Text>().text = Config.instance.Dic["A34_BTN_002"];
        button.Find("Dim/Text").GetComponent<Text>().text = Config.instance.Dic["A34_BTN_002"];
        button.Find("Get/Text").GetComponent<Text>().text = Config.instance.Dic["A34_TXT_012"];
        // The remaining limit uses group separators, so 1500 becomes 1,500 under a culture that
        // groups with commas. ReceiveLevelUpMasterEventInfo later replaces this text with the live
        // remaining count.
        button.Find("Text/Rank").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_002"], currentContent.LimitCount.ToString("#,##0"));
        button.Find("Text/Require/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_003"], currentContent.RequiredHeroLevel);
	}

	/// <summary>
	/// Builds one boss-slayer ranking row the same way as the level-up row. Agree is shown only
	/// when the player's own ranking equals this row's Ranking, the kill count is strictly above
	/// MinKillCount, and the server time lies inside the reward window. Both ends of the window
	/// count as inside, because of &lt;= 0 and &gt;= 0.
	/// </summary>
	void CreateContentBossSlayer(BossSlayerEventRanking currentContent, Transform newEvent, int contentEntryID)
	{
		List<BossSlayerEventRankingReward> rewardList = currentContent.BossSlayerEventRankingRewardList;

		Transform content = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "NewServer_Item0")).transform;
        content.SetParent(newEvent);
        content.name = "Content" + contentEntryID.ToString();
        content.localScale = Vector3.one;
        content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

        for(int i = 0; i < 4; i++) {
        	Transform itemTransform = content.Find("Items/Item" + i);
        	if(i < rewardList.Count)
        	{
        		itemTransform.Find("Icon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + rewardList[i].ItemId);
        		itemTransform.Find("Icon/Text").GetComponent<Text>().text = rewardList[i].Count.ToString("#");
        	}
        	else
        	{
        		itemTransform.gameObject.SetActive(false);
        	}
        }

        Transform button = content.Find("Button");
        for (int i = 0; i < button.childCount; i++)
        {
            button.GetChild(i).gameObject.SetActive(false);
        }

		// A kill count equal to MinKillCount fails the strict > test. For example, with a minimum
		// of 50, exactly 50 kills leaves the row dimmed.
		if(currentContent.IsRewarded)
		{
			button.Find("Get").gameObject.SetActive(true);
		}
		else if(Config.instance.BossSlayerEvent.MyRanking == currentContent.Ranking &&
				Config.instance.SelectedPlayCharacter.BossMonsterKillCount > currentContent.MinKillCount &&
				Config.instance.BossSlayerEvent.RewardStartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 &&
				Config.instance.BossSlayerEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) >= 0)
		{
			Button.ButtonClickedEvent onClick = button.Find("Agree").GetComponent<Button>().onClick;
			button.Find("Agree").gameObject.SetActive(true);
			onClick.RemoveAllListeners();
			onClick.AddListener(() => {
				if (this._selectedEntryID != -1)
			    {
			        return;
			    }

			    this._selectedEntryID = contentEntryID;
				this.SendBossSlayerEventRewardReceiveEvent(contentEntryID + 1);
			});
		}
		else 
		{
			button.Find("Dim").gameObject.SetActive(true);
			button.Find("Text/Require").gameObject.SetActive(true);
		}

        button.Find("Text").gameObject.SetActive(true);
        button.Find("Text/Rank").gameObject.SetActive(true);
        button.Find("Agree/Text").GetComponent<Text>().text = Config.instance.Dic["A34_BTN_002"];
        button.Find("Dim/Text").GetComponent<Text>().text = Config.instance.Dic["A34_BTN_002"];
        button.Find("Get/Text").GetComponent<Text>().text = Config.instance.Dic["A34_TXT_012"];
        // The rank text is written here and replaced in ReceiveBossSlayerEventInfo with the final
        // rank and the player's name.
        button.Find("Text/Rank").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_006"], currentContent.Ranking.ToString("#,##0"));
        button.Find("Text/Require/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_007"], currentContent.MinKillCount);
	}

	/// <summary>
	/// Builds one charge-master ranking row. It follows the boss-slayer rules, except that
	/// TotalPurchasedDia must be strictly above MinChargeUnOwnDia.
	/// </summary>
	void CreateContentChargeMaster(ChargeMasterEventRanking currentContent, Transform newEvent, int contentEntryID)
	{
		List<ChargeMasterEventRankingReward> rewardList = currentContent.ChargeMasterEventRankingRewardList;

		Transform content = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "NewServer_Item0")).transform;
        content.SetParent(newEvent);
        content.name = "Content" + contentEntryID.ToString();
        content.localScale = Vector3.one;
        content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

        for(int i = 0; i < 4; i++) {
        	Transform itemTransform = content.Find("Items/Item" + i);
        	if(i < rewardList.Count)
        	{
        		itemTransform.Find("Icon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + rewardList[i].ItemId);
        		itemTransform.Find("Icon/Text").GetComponent<Text>().text = rewardList[i].Count.ToString("#");
        	}
        	else
        	{
        		itemTransform.gameObject.SetActive(false);
        	}
        }

        Transform button = content.Find("Button");
        for (int i = 0; i < button.childCount; i++)
        {
            button.GetChild(i).gameObject.SetActive(false);
        }

		// The reward window is checked against the server time, not the device clock, with both
		// ends inclusive.
		if(currentContent.IsRewarded)
		{
			button.Find("Get").gameObject.SetActive(true);
		}
		else if(Config.instance.ChargeMasterEvent.MyRanking == currentContent.Ranking &&
				Config.instance.SelectedPlayCharacter.TotalPurchasedDia > currentContent.MinChargeUnOwnDia &&
				Config.instance.ChargeMasterEvent.RewardStartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 &&
				Config.instance.ChargeMasterEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) >= 0)
		{
			Button.ButtonClickedEvent onClick = button.Find("Agree").GetComponent<Button>().onClick;
			button.Find("Agree").gameObject.SetActive(true);
			onClick.RemoveAllListeners();
			onClick.AddListener(() => {
				if (this._selectedEntryID != -1)
			    {
			        return;
			    }

			    this._selectedEntryID = contentEntryID;
				this.SendChargeMasterEventRewardReceiveEvent(contentEntryID + 1);
			});
		}
		else 
		{
			button.Find("Dim").gameObject.SetActive(true);
			button.Find("Text/Require").gameObject.SetActive(true);
		}

        button.Find("Text").gameObject.SetActive(true);
        button.Find("Text/Rank").gameObject.SetActive(true);
        button.Find("Agree/Text").GetComponent<Text>().text = Config.instance.Dic["A34_BTN_002"];
        button.Find("Dim/Text").GetComponent<Text>().text = Config.instance.Dic["A34_BTN_002"];
        button.Find("Get/Text").GetComponent<Text>().text = Config.instance.Dic["A34_TXT_012"];
        button.Find("Text/Rank").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_010"], currentContent.Ranking.ToString("#,##0"));
        button.Find("Text/Require/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_011"], currentContent.MinChargeUnOwnDia);
	}

	/// <summary>
	/// Builds one consume-master ranking row. It follows the boss-slayer rules, except that
	/// TotalConsumedDia must be strictly above MinComsumeUnOwnDia.
	/// </summary>
	void CreateContentConsumeMaster(ConsumeMasterEventRanking currentContent, Transform newEvent, int contentEntryID)
	{
		List<ConsumeMasterEventRankingReward> rewardList = currentContent.ConsumeMasterEventRankingRewardList;

		Transform content = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "NewServer_Item0")).transform;
        content.SetParent(newEvent);
        content.name = "Content" + contentEntryID.ToString();
        content.localScale = Vector3.one;
        content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

        for(int i = 0; i < 4; i++) {
        	Transform itemTransform = content.Find("Items/Item" + i);
        	if(i < rewardList.Count)
        	{
        		itemTransform.Find("Icon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + rewardList[i].ItemId);
        		itemTransform.Find("Icon/Text").GetComponent<Text>().text = rewardList[i].Count.ToString("#");
        	}
        	else
        	{
        		itemTransform.gameObject.SetActive(false);
        	}
        }

        Transform button = content.Find("Button");
        for (int i = 0; i < button.childCount; i++)
        {
            button.GetChild(i).gameObject.SetActive(false);
        }

		// A rewarded entry always shows Get, whatever the ranking and time conditions.
		if(currentContent.IsRewarded)
		{
			button.Find("Get").gameObject.SetActive(true);
		}
		else if(Config.instance.ConsumeMasterEvent.MyRanking == currentContent.Ranking &&
				Config.instance.SelectedPlayCharacter.TotalConsumedDia > currentContent.MinComsumeUnOwnDia &&
				Config.instance.ConsumeMasterEvent.RewardStartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 &&
				Config.instance.ConsumeMasterEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) >= 0)
		{
			Button.ButtonClickedEvent onClick = button.Find("Agree").GetComponent<Button>().onClick;
			button.Find("Agree").gameObject.SetActive(true);
			onClick.RemoveAllListeners();
			onClick.AddListener(() => {
				if (this._selectedEntryID != -1)
			    {
			        return;
			    }

			    this._selectedEntryID = contentEntryID;
				this.SendConsumeMasterEventRewardReceiveEvent(contentEntryID + 1);
			});
		}
		else 
		{
			button.Find("Dim").gameObject.SetActive(true);
			button.Find("Text/Require").gameObject.SetActive(true);
		}

        button.Find("Text").gameObject.SetActive(true);
        button.Find("Text/Rank").gameObject.SetActive(true);
        button.Find("Agree/Text").GetComponent<Text>().text = Config.instance.Dic["A34_BTN_002"];
        button.Find("Dim/Text").GetComponent<Text>().text = Config.instance.Dic["A34_BTN_002"];
        button.Find("Get/Text").GetComponent<Text>().text = Config.instance.Dic["A34_TXT_012"];
        button.Find("Text/Rank").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_014"], currentContent.Ranking.ToString("#,##0"));
        button.Find("Text/Require/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_015"], currentContent.MinComsumeUnOwnDia);
	}

	/// <summary>
	/// Creates one blank NewServer_Item1 row per cashback ranking under Background/Rank.
	/// ReceiveSuperCashbackEventInfo fills them once ranking data arrives. The claim button starts
	/// disabled with a bonus of "0" until a final ranking is received.
	/// </summary>
	void CreateContentSuperCashback(SuperCashbackEvent currentContent, Transform newEvent)
	{
		List<SuperCashbackEventRanking> rewardList = currentContent.SuperCashbackEventRankingList;

		for(int i = 0; i < rewardList.Count; i++) {
			Transform content = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "NewServer_Item1")).transform;
	        // Rows are parented under the event's own Background/Rank.
	        // ReceiveSuperCashbackEventInfo looks them up there as Content{rank - 1}.
	        content.SetParent(newEvent.Find("Background/Rank"));
	        content.name = "Content" + i.ToString();
	        content.localScale = Vector3.one;
	        content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

	        content.Find("Background/Rank").GetComponent<Text>().text = string.Empty;
	        content.Find("Background/Rate").GetComponent<Text>().text = string.Empty;
	        content.Find("Background/Name").GetComponent<Text>().text = string.Empty;
	    }

	    // Stays disabled until ReceiveSuperCashbackEventInfo sets interactable from the entry's
	    // state.
	    newEvent.Find("Background/Bottom/Button").GetComponent<Button>().interactable = false;
		newEvent.Find("Background/Bottom/Diamond/Count/Text").GetComponent<Text>().text = "0";
		newEvent.Find("Background/Bottom/Diamond/Text").GetComponent<Text>().text = Config.instance.Dic["A34_TXT_022"];

		newEvent.Find("Background/Tab/Rank").GetComponent<Text>().text = Config.instance.Dic["A34_TXT_018"];
		newEvent.Find("Background/Tab/Rate").GetComponent<Text>().text = Config.instance.Dic["A34_TXT_019"];
		newEvent.Find("Background/Tab/Name").GetComponent<Text>().text = Config.instance.Dic["A34_TXT_020"];
	}

    /// <summary>
	/// 토글 리스너 설정
	/// </summary>
	private void CreateToggleListener(ToggleKinds kinds, string path)
	{
		// The lambda captures both this toggle and its kind, so one handler serves display and
		// event toggles alike. The listeners are cleared first, so wiring the same path again does
		// not stack handlers.
		Toggle toggle = _popupBackground.Find(path).GetComponent<Toggle>();
		toggle.onValueChanged.RemoveAllListeners();
		toggle.onValueChanged.AddListener(delegate (bool isOn)
		{
			OnToggleValueChanged(toggle, kinds, isOn);
		});
	}

    /// <summary>
    /// Instantiates _displayCount display toggles, named Toggle0 upward, under Toggles in one
    /// ToggleGroup. It labels them and wires their listeners. Toggle 0 is hidden only when all five
    /// events are out of range for now.
    /// </summary>
    private void InitDisplay()
    {
        GameObject toggleObject = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "Toggle0");
        Transform togglesLocal = _popupBackground.Find("Toggles");

        for (int i = 0; i < _displayCount; i++)
        {
            Transform transform = Instantiate(toggleObject).transform;
            // Assigning parent keeps the world transform, which is the same as SetParent with its
            // default argument.
            transform.parent = _popupBackground.Find("Toggles");
            transform.name = "Toggle" + i;
            // Joining the container's group means turning one display toggle on turns the others
            // off.
            transform.GetComponent<Toggle>().group = transform.GetComponentInParent<ToggleGroup>();
        }

        for (int i = 0; i < _displayCount; i++)
        {
            switch (i)
            {
                case 0:
                    _popupBackground.Find("Toggles/Toggle" + i + "/Label").GetComponent<Text>().text = Config.instance.Dic["A34_BTN_001"];
                    // The nested ifs act as one AND. Toggle 0 is hidden only if each timed event
                    // is before its StartTime or past its RewardEndTime and no cashback entry
                    // falls on today's server date. For example, if boss slayer's window covers
                    // now, the second test fails and the toggle stays visible.
                    if (Config.instance.LevelUpMasterEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0 ||
                    	Config.instance.LevelUpMasterEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) < 0)
						if (Config.instance.BossSlayerEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0 ||
                    		Config.instance.BossSlayerEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) < 0)
							if (Config.instance.ChargeMasterEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0 ||
		                    	Config.instance.ChargeMasterEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) < 0)
					            if (Config.instance.ConsumeMasterEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0 ||
			                    	Config.instance.ConsumeMasterEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) < 0)
									if (Config.instance.SuperCashbackEvent.SuperCashbackEventEntryList.Find(match => match.EventDate.Date == Config.instance.GameConfig.GetCurrentServerTime().Date) == null)
                    					_popupBackground.Find("Toggles/Toggle" + i).gameObject.SetActive(false);
                    break;
            }

            // The listener is attached even to a hidden toggle, so SetToggle can still select it.
            CreateToggleListener(ToggleKinds.Display, "Toggles/Toggle" + i);
        }
    }

	/// <summary>
	/// Builds the page circles and the event toggles. The toggle count is padded up to a whole
	/// number of pages. For example, 5 events with 4 per page gives ceil(5/4) = 2 pages and 8
	/// slots, the last three of them empty fillers.
	/// </summary>
	private void InitEvent()
	{
		// The float conversion keeps the division from truncating. In integers, 5 / 4 would give 1
		// page and only 4 slots instead of 8.
		int eventCount = _eventPerPage * Mathf.CeilToInt(System.Convert.ToSingle(_totalEventCount) / _eventPerPage);

		// One page circle per page, all in the Circles container's ToggleGroup. OnPageChanged
		// selects among them.
		for(int i = 0; i < _totalPageCount; i++)
		{
			Transform circleToggle = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "NewServer_Circle")).transform;
	        circleToggle.SetParent(_popupBackground.Find("NewServer_Display/EventList/Circles"));
	        circleToggle.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			circleToggle.GetComponent<Toggle>().group = circleToggle.parent.GetComponent<ToggleGroup>();
	        circleToggle.name = "Circle" + i;
	        circleToggle.localScale = Vector3.one;
		}

		for(int i = 0; i < eventCount; i++)
		{
			if(i < _totalEventCount)
			{
				Transform eventToggle = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "NewServer_Toggle")).transform;
		        eventToggle.SetParent(_popupBackground.Find("NewServer_Display/EventList/Contents"));
		        // The name must be set before the next lines, because both CreateToggleListener
		        // and SetToggleMark find this toggle by its "Toggle{i}" path.
		        eventToggle.name = "Toggle" + i;
		        eventToggle.localScale = Vector3.one;
		        eventToggle.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
				eventToggle.GetComponent<Toggle>().group = eventToggle.parent.GetComponent<ToggleGroup>();
				CreateToggleListener(ToggleKinds.Event, "NewServer_Display/EventList/Contents/Toggle" + i);

				// Besides setting the mark, this raises the info request when i equals
				// _currentEventIndex. During the first build that index is 0, so toggle 0 requests
				// level-up info here.
				SetToggleMark(i);

				switch(i)
				{
				case 0:
					eventToggle.Find("Title").GetComponent<Text>().text = Config.instance.LevelUpMasterEvent.Name;
					eventToggle.Find("Content").GetComponent<Text>().text = Config.instance.LevelUpMasterEvent.Description;
					// An out-of-window event keeps its slot but is deactivated.
					if (Config.instance.LevelUpMasterEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0 ||
                    	Config.instance.LevelUpMasterEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) < 0)
							eventToggle.gameObject.SetActive(false);
					break;
				case 1:
					eventToggle.Find("Title").GetComponent<Text>().text = Config.instance.BossSlayerEvent.Name;
					eventToggle.Find("Content").GetComponent<Text>().text = Config.instance.BossSlayerEvent.Description;
					if (Config.instance.BossSlayerEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0 ||
                    	Config.instance.BossSlayerEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) < 0)
							eventToggle.gameObject.SetActive(false);
					break;
				case 2:
					eventToggle.Find("Title").GetComponent<Text>().text = Config.instance.ChargeMasterEvent.Name;
					eventToggle.Find("Content").GetComponent<Text>().text = Config.instance.ChargeMasterEvent.Description;
					if (Config.instance.ChargeMasterEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0 ||
                    	Config.instance.ChargeMasterEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) < 0)
							eventToggle.gameObject.SetActive(false);
					break;
				case 3:
					eventToggle.Find("Title").GetComponent<Text>().text = Config.instance.ConsumeMasterEvent.Name;
					eventToggle.Find("Content").GetComponent<Text>().text = Config.instance.ConsumeMasterEvent.Description;
					if (Config.instance.ConsumeMasterEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0 ||
                    	Config.instance.ConsumeMasterEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) < 0)
							eventToggle.gameObject.SetActive(false);
					break;
				case 4:
					eventToggle.Find("Title").GetComponent<Text>().text = Config.instance.SuperCashbackEvent.Name;
					eventToggle.Find("Content").GetComponent<Text>().text = Config.instance.SuperCashbackEvent.Description;
					// The cashback toggle shows only on a server day that has an entry whose
					// EventDate date equals today's date. The time of day is ignored.
					if(Config.instance.SuperCashbackEvent.SuperCashbackEventEntryList.Find(match => match.EventDate.Date == Config.instance.GameConfig.GetCurrentServerTime().Date) == null)
						eventToggle.gameObject.SetActive(false);
					break;
				}
			}
			else
			{
				// An empty filler that pads the last page up to _eventPerPage children for the
				// ScrollSnap layout. It has no toggle or listener.
				GameObject obj = new GameObject();
				obj.transform.SetParent(_popupBackground.Find("NewServer_Display/EventList/Contents"));
			}
		}

        // InitEvent runs once per display, so this subscription is added only once.
        _popupBackground.Find("NewServer_Display/EventList").GetComponent<ScrollSnap>().onPageChange += OnPageChanged;
	}

    /// <summary>
    /// SetTotalEventCount must run before the page count is derived from it. For example, 5 events
    /// gives ceil(5 / 4.0) = 2 pages.
    /// </summary>
    private void InitVariables()
    {
		SetTotalEventCount();
        // Set to -1 rather than 0 so the first selection of display toggle 0 passes the
        // unchanged-index check.
        _currentDisplayIndex = -1;
        _isInit = new bool[_displayCount];
        _popupBackground = transform.Find("PopupBackground");
		// -1 means no claim is pending, so claim clicks and toggle changes are accepted.
		_selectedEntryID = -1;
        _toggles = _popupBackground.Find("Toggles");
		// With 5 events and 4 per page this gives 2, which matches the number of circles InitEvent
		// creates.
		_totalPageCount = Mathf.CeilToInt((float)_totalEventCount / (float)_eventPerPage);
    }

    /// <summary>
    /// Sizes the asset and instance arrays by _displayCount and caches each display prefab by slot
    /// index. ChangeDisplay later reads the cache.
    /// </summary>
    private void LoadResources()
    {
        _displayAssets = new GameObject[_displayCount];
        _displayObjects = new Transform[_displayCount];

        for (int i = 0; i < _displayCount; i++)
        {
            switch (i)
            {
            case 0:
                    _displayAssets[i] = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "NewServer_Display");
                    break;
            }
        }
    }

	/// <summary>
	/// Turns on the circle at child index page / 4, using integer division, so values 4 to 7 select
	/// circle 1. It then resizes the ScrollSnap container to the current width of Contents.
	/// </summary>
	void OnPageChanged(int page)
	{
		_popupBackground.Find("NewServer_Display/EventList/Circles").GetChild(page / 4).GetComponent<Toggle>().isOn = true;
		_popupBackground.Find("NewServer_Display/EventList").GetComponent<ScrollSnap>().SetListContainerSize(_popupBackground.Find("NewServer_Display/EventList/Contents").GetComponent<RectTransform>().sizeDelta.x);
	}

    /// <summary>
    /// Handles both display and event toggles. The index comes from the name after its
    /// six-character "Toggle" prefix, so "Toggle3" gives 3. isOn is never consulted, so the
    /// unchanged-index early returns decide whether anything is rebuilt.
    /// </summary>
    private void OnToggleValueChanged(Toggle toggle, ToggleKinds kinds, bool isOn)
    {
    	// While a claim is pending, any toggle change is undone by turning the last accepted
    	// toggle back on, so the event cannot switch under the reply.
    	if(_selectedEntryID != -1) {
			_beforeSelectedToggle.isOn = true;
			return;
		}

		int index;
        if (int.TryParse(toggle.name.Substring(6), out index))
        {
        	switch(kinds) {
                case ToggleKinds.Display:
                    // Returning here also skips the _beforeSelectedToggle update, so the
                    // remembered toggle only changes when the selection really moves.
                    if (_currentDisplayIndex == index)
                    {
                        return;
                    }

                    _currentDisplayIndex = index;
                    // The labels are recolored before the display is rebuilt, reading the isOn
                    // state the ToggleGroup has just set.
                    ChangeToggleLabel();
                    ChangeDisplay();
		            break;
				case ToggleKinds.Event:
					if (_currentEventIndex == index)
					{
						return;
					}

					_currentEventIndex = index;
					ChangeEvent();
					break;
			}

			// Remembered only after a successful switch. This is the toggle that a later change
			// made during a pending claim reverts to.
			_beforeSelectedToggle = toggle;
        }
        else
        {
            // Reached when the text after "Toggle" is not an integer, for example on a toggle that
            // was renamed.
            Debug.LogError("PopupNewServerControl : OnToggleValueChanged");
        }
    }

	/// <summary>
	/// Writes the banner title and the event and reward periods. Each start string ends in " ~", so
	/// start and end read as a range on two labels.
	/// </summary>
	void SetBannerText(Transform banner, DateTime startTime, DateTime endTime, DateTime rewardStartTime, DateTime rewardEndTime, string title) {
		banner.Find("Text").GetComponent<Text>().text = title;
		banner.Find("EventPeriod/Title").GetComponent<Text>().text = Config.instance.Dic["A34_TXT_026"];
		banner.Find("EventPeriod/Period/StartPeriod").GetComponent<Text>().text = startTime.ToString("yyyy-MM-dd HH:mm:ss ~");
		banner.Find("EventPeriod/Period/EndPeriod").GetComponent<Text>().text = endTime.ToString("yyyy-MM-dd HH:mm:ss");

		banner.Find("RewardPeriod/Title").GetComponent<Text>().text = Config.instance.Dic["A34_TXT_027"];
		banner.Find("RewardPeriod/Period/StartPeriod").GetComponent<Text>().text = rewardStartTime.ToString("yyyy-MM-dd HH:mm:ss ~");
		banner.Find("RewardPeriod/Period/EndPeriod").GetComponent<Text>().text = rewardEndTime.ToString("yyyy-MM-dd HH:mm:ss");
	}

	/// <summary>
	/// The popup has five events, one toggle each (index 0 to 4, Banner0 to Banner4). An event outside
	/// its window keeps its toggle, hidden by InitEvent.
	/// </summary>
	void SetTotalEventCount() {
		_totalEventCount = 5;
	}

	/// <summary>
	/// Rebuilds the button of row entryID in the current event after a claim result or a ranking
	/// update. Get shows when isRewarded is true, Agree when entryID equals myRanking, and Dim with
	/// the requirement otherwise. The Receive...RewardReceive methods pass _selectedEntryID twice,
	/// so a false result puts Agree back on that row. Case 4 only disables and rewires the cashback
	/// button, and its caller then sets interactable.
	/// </summary>
	void UpdateButton(bool isRewarded, int entryID, int myRanking) {
		Transform button = null;
		string eventName = _currentEventIndex.ToString();

		switch (_currentEventIndex)
		{
		case 0:
			// Row entryID is matched to the item with id entryID + 1, the same pairing
			// CreateRewardList used to name Content{entryID}.
			LevelUpMasterEventEntry levelup = Config.instance.LevelUpMasterEvent.LevelUpMasterEventEntryList.Find(match => match.EntryId == entryID + 1);
			button = _popupBackground.Find("NewServer_Display/RewardList/Contents/ScrollPanel/Event" + eventName + "/Content" + entryID + "/Button");

			// The same reset as at creation, so only one of Get, Agree and Dim stays visible.
			for (int i = 0; i < button.childCount; i++) {
				button.GetChild(i).gameObject.SetActive(false);
			}

			if(isRewarded)
			{
				button.Find("Get").gameObject.SetActive(true);
			}
			else if(entryID == myRanking)
			{
				Button.ButtonClickedEvent onClick = button.Find("Agree").GetComponent<Button>().onClick;
				button.Find("Agree").gameObject.SetActive(true);
				// Runtime listeners are replaced, so repeated updates keep a single click handler.
				onClick.RemoveAllListeners();
				onClick.AddListener(() => {
					if (this._selectedEntryID != -1)
				    {
				        return;
				    }

				    // entryID is captured by the lambda. A later click claims this row's index
				    // plus one.
				    this._selectedEntryID = entryID;
					this.SendLevelUpMasterEventEntryRewardReceiveEvent(entryID + 1);
				});
			}
			else 
			{
				button.Find("Dim").gameObject.SetActive(true);
				button.Find("Text/Require").gameObject.SetActive(true);
			}

	        button.Find("Text").gameObject.SetActive(true);
	        button.Find("Text/Rank").gameObject.SetActive(true);
	        button.Find("Text/Rank").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_002"], levelup.LimitCount.ToString("#,##0"));
	        button.Find("Text/Require/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_003"], levelup.RequiredHeroLevel);
	        break;
		case 1:
			BossSlayerEventRanking bossslayer = Config.instance.BossSlayerEvent.BossSlayerEventRankingList.Find(match => match.Ranking == entryID + 1);
			button = _popupBackground.Find("NewServer_Display/RewardList/Contents/ScrollPanel/Event" + eventName + "/Content" + entryID + "/Button");

			for (int i = 0; i < button.childCount; i++) {
				button.GetChild(i).gameObject.SetActive(false);
			}

			if(isRewarded)
			{
				button.Find("Get").gameObject.SetActive(true);
			}
			else if(entryID == myRanking)
			{
				Button.ButtonClickedEvent onClick = button.Find("Agree").GetComponent<Button>().onClick;
				button.Find("Agree").gameObject.SetActive(true);
				onClick.RemoveAllListeners();
				onClick.AddListener(() => {
					if (this._selectedEntryID != -1)
				    {
				        return;
				    }

				    this._selectedEntryID = entryID;
					this.SendBossSlayerEventRewardReceiveEvent(entryID + 1);
				});
			}
			else 
			{
				button.Find("Dim").gameObject.SetActive(true);
				button.Find("Text/Require").gameObject.SetActive(true);
			}

	        button.Find("Text").gameObject.SetActive(true);
	        button.Find("Text/Rank").gameObject.SetActive(true);
	        button.Find("Text/Rank").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_006"], bossslayer.Ranking.ToString("#,##0"));
	        button.Find("Text/Require/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_007"], bossslayer.MinKillCount);
	        break;
		case 2:
			ChargeMasterEventRanking chargemaster = Config.instance.ChargeMasterEvent.ChargeMasterEventRankingList.Find(match => match.Ranking == entryID + 1);
			button = _popupBackground.Find("NewServer_Display/RewardList/Contents/ScrollPanel/Event" + eventName + "/Content" + entryID + "/Button");

			for (int i = 0; i < button.childCount; i++) {
				button.GetChild(i).gameObject.SetActive(false);
			}

			if(isRewarded)
			{
				button.Find("Get").gameObject.SetActive(true);
			}
			else if(entryID == myRanking)
			{
				Button.ButtonClickedEvent onClick = button.Find("Agree").GetComponent<Button>().onClick;
				button.Find("Agree").gameObject.SetActive(true);
				onClick.RemoveAllListeners();
				onClick.AddListener(() => {
					if (this._selectedEntryID != -1)
				    {
				        return;
				    }

				    this._selectedEntryID = entryID;
					this.SendChargeMasterEventRewardReceiveEvent(entryID + 1);
				});
			}
			else 
			{
				button.Find("Dim").gameObject.SetActive(true);
				button.Find("Text/Require").gameObject.SetActive(true);
			}

	        button.Find("Text").gameObject.SetActive(true);
	        button.Find("Text/Rank").gameObject.SetActive(true);
	        button.Find("Text/Rank").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_010"], chargemaster.Ranking.ToString("#,##0"));
	        button.Find("Text/Require/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_011"], chargemaster.MinChargeUnOwnDia);
	        break;
		case 3:
			ConsumeMasterEventRanking consumemaster = Config.instance.ConsumeMasterEvent.ConsumeMasterEventRankingList.Find(match => match.Ranking == entryID + 1);
			button = _popupBackground.Find("NewServer_Display/RewardList/Contents/ScrollPanel/Event" + eventName + "/Content" + entryID + "/Button");

			for (int i = 0; i < button.childCount; i++) {
				button.GetChild(i).gameObject.SetActive(false);
			}

			if(isRewarded)
			{
				button.Find("Get").gameObject.SetActive(true);
			}
			else if(entryID == myRanking)
			{
				Button.ButtonClickedEvent onClick = button.Find("Agree").GetComponent<Button>().onClick;
				button.Find("Agree").gameObject.SetActive(true);
				onClick.RemoveAllListeners();
				onClick.AddListener(() => {
					if (this._selectedEntryID != -1)
				    {
				        return;
				    }

				    this._selectedEntryID = entryID;
					this.SendConsumeMasterEventRewardReceiveEvent(entryID + 1);
				});
			}
			else 
			{
				button.Find("Dim").gameObject.SetActive(true);
				button.Find("Text/Require").gameObject.SetActive(true);
			}

	        button.Find("Text").gameObject.SetActive(true);
	        button.Find("Text/Rank").gameObject.SetActive(true);
	        button.Find("Text/Rank").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_014"], consumemaster.Ranking.ToString("#,##0"));
	        button.Find("Text/Require/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_015"], consumemaster.MinComsumeUnOwnDia);
	        break;
		case 4:
			// Looks up the entry whose EventDate, moved back one day, has the same DayOfYear as
			// the server's current time. For example, EventDate day 101 matches current day 100.
			// The year is not compared.
			SuperCashbackEventEntry supercashback = Config.instance.SuperCashbackEvent.SuperCashbackEventEntryList.Find(match => match.EventDate.AddDays(-1).DayOfYear == Config.instance.GameConfig.GetCurrentServerTime().DayOfYear);
			Transform button2 = _popupBackground.Find("NewServer_Display/RewardList/Contents/ScrollPanel/Event" + eventName + "/Background/Bottom/Button");

			// Left disabled here. ReceiveSuperCashbackEventInfo enables it from IsRewarded and
			// MyRanking right after this call.
			button2.GetComponent<Button>().interactable = false;
			button2.GetComponent<Button>().onClick.RemoveAllListeners();
			button2.GetComponent<Button>().onClick.AddListener(() => {
				// Sends entryID unchanged, which is the EntryId the caller passed, not a row index
				// plus one.
				this.SendSuperCashbackEventRewardReceiveEvent(entryID);
			});
			break;
		}
	}

	/// <summary>
	/// Handles the level-up claim reply. If Config reports a full inventory, it resets that flag to
	/// None, clears the pending claim and leaves the button as it was, so Agree stays clickable.
	/// Otherwise it stores IsRewarded, requests fresh info, redraws the row and only then clears
	/// _selectedEntryID, because UpdateButton reads it.
	/// </summary>
	public void ReceiveLevelUpMasterEventEntryRewardReceive(bool isRewarded)
	{
		if(Config.instance.LastestReturnValue == ReturnValue.Error_InventoryIsFull) {
			Config.instance.LastestReturnValue = ReturnValue.None;
			_selectedEntryID = -1;
			return;
		}
		// The pending row index plus one gives the EntryId, so row 2 updates entry 3.
		LevelUpMasterEventEntry entry = Config.instance.LevelUpMasterEvent.LevelUpMasterEventEntryList.Find(match => match.EntryId == (_selectedEntryID + 1));
		entry.IsRewarded = isRewarded;
		SendLevelUpMasterEventInfoEvent();
		UpdateButton(isRewarded, _selectedEntryID, _selectedEntryID);
		_selectedEntryID = -1;
	}

	/// <summary>
	/// Handles the boss-slayer claim reply with the same full-inventory and ordering rules as the
	/// level-up reply, matching on Ranking instead of EntryId.
	/// </summary>
	public void ReceiveBossSlayerEventRewardReceive(bool isRewarded)
	{
		if(Config.instance.LastestReturnValue == ReturnValue.Error_InventoryIsFull) {
			Config.instance.LastestReturnValue = ReturnValue.None;
			_selectedEntryID = -1;
			return;
		}
		BossSlayerEventRanking entry = Config.instance.BossSlayerEvent.BossSlayerEventRankingList.Find(match => match.Ranking == (_selectedEntryID + 1));
		entry.IsRewarded = isRewarded;
		SendBossSlayerEventInfoEvent();
		UpdateButton(isRewarded, _selectedEntryID, _selectedEntryID);
		_selectedEntryID = -1;
	}

	/// <summary>
	/// Handles the charge-master claim reply with the same full-inventory and ordering rules,
	/// matching on Ranking.
	/// </summary>
	public void ReceiveChargeMasterEventRewardReceive(bool isRewarded)
	{
		if(Config.instance.LastestReturnValue == ReturnValue.Error_InventoryIsFull) {
			Config.instance.LastestReturnValue = ReturnValue.None;
			_selectedEntryID = -1;
			return;
		}
		ChargeMasterEventRanking entry = Config.instance.ChargeMasterEvent.ChargeMasterEventRankingList.Find(match => match.Ranking == (_selectedEntryID + 1));
		entry.IsRewarded = isRewarded;
		SendChargeMasterEventInfoEvent();
		UpdateButton(isRewarded, _selectedEntryID, _selectedEntryID);
		_selectedEntryID = -1;
	}

	/// <summary>
	/// Handles the consume-master claim reply with the same full-inventory and ordering rules,
	/// matching on Ranking.
	/// </summary>
	public void ReceiveConsumeMasterEventRewardReceive(bool isRewarded)
	{
		if(Config.instance.LastestReturnValue == ReturnValue.Error_InventoryIsFull) {
			Config.instance.LastestReturnValue = ReturnValue.None;
			_selectedEntryID = -1;
			return;
		}
		ConsumeMasterEventRanking entry = Config.instance.ConsumeMasterEvent.ConsumeMasterEventRankingList.Find(match => match.Ranking == (_selectedEntryID + 1));
		entry.IsRewarded = isRewarded;
		SendConsumeMasterEventInfoEvent();
		UpdateButton(isRewarded, _selectedEntryID, _selectedEntryID);
		_selectedEntryID = -1;
	}

	/// <summary>
	/// Handles the cashback claim reply. The entry is found by the shifted day-of-year rule in
	/// UpdateButton, not by _selectedEntryID.
	/// </summary>
	public void ReceiveSuperCashbackEventRewardReceive(bool isRewarded)
	{
		if(Config.instance.LastestReturnValue == ReturnValue.Error_InventoryIsFull) {
			Config.instance.LastestReturnValue = ReturnValue.None;
			_selectedEntryID = -1;
			return;
		}
		// The same lookup as in UpdateButton and SetToggleMark. The entry must match in all three
		// places for the mark, the button and the stored flag to agree.
		SuperCashbackEventEntry entry = Config.instance.SuperCashbackEvent.SuperCashbackEventEntryList.Find(match => match.EventDate.AddDays(-1).DayOfYear == Config.instance.GameConfig.GetCurrentServerTime().DayOfYear);
		entry.IsRewarded = isRewarded;
		SendSuperCashbackEventInfoEvent();
		// In the current event, UpdateButton only rewires and disables the cashback button here.
		// The info request raised just above re-enables it through ReceiveSuperCashbackEventInfo.
		UpdateButton(isRewarded, _selectedEntryID, _selectedEntryID);
		_selectedEntryID = -1;
	}

	/// <summary>
	/// Writes the remaining claim count for each level-up entry as LimitCount minus the logged
	/// claims. For example, 100 - 37 = 63 is shown in Content{entryId - 1}. The rows are looked up
	/// under the event at _currentEventIndex, and entries without a built row are skipped.
	/// </summary>
	public void ReceiveLevelUpMasterEventInfo(ClientCommon.CommandBody.LevelUpMasterEventInfoResponseBody body) {
		Transform eventContents = _popupBackground.Find("NewServer_Display/RewardList/Contents/ScrollPanel");
		string eventName = _currentEventIndex.ToString();

		for(int i = 0; i < body.rewardLogCounts.Length; i++) {
			Transform content = eventContents.Find("Event" + eventName + "/Content" + (body.rewardLogCounts[i].entryId - 1));
			int currentCount = Config.instance.LevelUpMasterEvent.LevelUpMasterEventEntryList.Find(match => match.EntryId == body.rewardLogCounts[i].entryId).LimitCount - body.rewardLogCounts[i].rewardLogCount;

			if (content == null)
				continue;

			content.Find("Button/Text/Rank").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_002"], currentCount.ToString("#,##0"));
		}
	}

	/// <summary>
	/// Acts only on a final ranking. For each ranking row that exists, it refreshes the button when
	/// the player has an unclaimed rank inside the reward window, then rewrites the rank text as
	/// the formatted rank followed by the ranked name.
	/// </summary>
	public void ReceiveBossSlayerEventInfo(ClientCommon.CommandBody.BossSlayerEventInfoResponseBody body) {
		if(!body.isFinal)
			return;

		Transform eventContents = _popupBackground.Find("NewServer_Display/RewardList/Contents/ScrollPanel");
		string eventName = _currentEventIndex.ToString();
		// The player's own row, or null when MyRanking matches no configured rank. A null result
		// skips the button refresh.
		BossSlayerEventRanking myRank = Config.instance.BossSlayerEvent.BossSlayerEventRankingList.Find(match => match.Ranking == Config.instance.BossSlayerEvent.MyRanking);
		// Compared against IsRewarded, which the condition below already requires to be false, so
		// UpdateButton always receives false here.
		bool successful = true;

		for(int i = 0; i < body.rankings.Length; i++) {
			Transform content = eventContents.Find("Event" + eventName + "/Content" + (body.rankings[i].ranking - 1));

			if (content == null)
				continue;

			// UpdateButton gets loop index i and the zero-based own rank, so row i shows Agree
			// only when i equals own rank minus one. For example, own rank 3 gives row 2.
			if ((myRank != null) && (!myRank.IsRewarded) && (Config.instance.BossSlayerEvent.RewardStartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0) && (Config.instance.BossSlayerEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) >= 0))
				UpdateButton(myRank.IsRewarded == successful, i, myRank.Ranking - 1);

			content.Find("Button/Text/Rank").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_006"], body.rankings[i].ranking) + body.rankings[i].name;
		}
	}

	/// <summary>
	/// Acts only on a final ranking. It uses the same button refresh and rank text steps as the
	/// boss-slayer info, with the charge-master window and text key.
	/// </summary>
	public void ReceiveChargeMasterEventInfo(ClientCommon.CommandBody.ChargeMasterEventInfoResponseBody body) {
		if(!body.isFinal)
			return;

		Transform eventContents = _popupBackground.Find("NewServer_Display/RewardList/Contents/ScrollPanel");
		string eventName = _currentEventIndex.ToString();
		ChargeMasterEventRanking myRank = Config.instance.ChargeMasterEvent.ChargeMasterEventRankingList.Find(match => match.Ranking == Config.instance.ChargeMasterEvent.MyRanking);
		bool successful = true;

		for(int i = 0; i < body.rankings.Length; i++) {
			Transform content = eventContents.Find("Event" + eventName + "/Content" + (body.rankings[i].ranking - 1));

			if (content == null)
				continue;

			// The same conditions as for boss slayer, checked against the charge-master reward
			// window.
			if ((myRank != null) && (!myRank.IsRewarded) && (Config.instance.ChargeMasterEvent.RewardStartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0) && (Config.instance.ChargeMasterEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) >= 0))
				UpdateButton(myRank.IsRewarded == successful, i, myRank.Ranking - 1);

			content.Find("Button/Text/Rank").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_010"], body.rankings[i].ranking) + body.rankings[i].name;
		}
	}
	/// <summary>
	/// Acts only on a final ranking. It uses the same button refresh and rank text steps as the
	/// boss-slayer info, with the consume-master window and text key.
	/// </summary>
	public void ReceiveConsumeMasterEventInfo(ClientCommon.CommandBody.ConsumeMasterEventInfoResponseBody body) {
		if(!body.isFinal)
			return;

		Transform eventContents = _popupBackground.Find("NewServer_Display/RewardList/Contents/ScrollPanel");
		string eventName = _currentEventIndex.ToString();
		ConsumeMasterEventRanking myRank = Config.instance.ConsumeMasterEvent.ConsumeMasterEventRankingList.Find(match => match.Ranking == Config.instance.ConsumeMasterEvent.MyRanking);
		bool successful = true;

		for(int i = 0; i < body.rankings.Length; i++) {
			Transform content = eventContents.Find("Event" + eventName + "/Content" + (body.rankings[i].ranking - 1));

			if (content == null)
				continue;

			if ((myRank != null) && (!myRank.IsRewarded) && (Config.instance.ConsumeMasterEvent.RewardStartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0) && (Config.instance.ConsumeMasterEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) >= 0))
				UpdateButton(myRank.IsRewarded == successful, i, myRank.Ranking - 1);

			// Unlike the other two ranking lists, a space character separates the formatted rank
			// from the name.
			content.Find("Button/Text/Rank").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_014"], body.rankings[i].ranking) + ' ' + body.rankings[i].name;
		}
	}

	/// <summary>
	/// Fills the cashback ranking rows and, once the last ranking is final, shows that entry's
	/// bonus and opens its claim. A lastEntryId of 0 means there is nothing to show yet, and an
	/// entryId of 0 skips the row fill but still allows the bonus step.
	/// </summary>
	public void ReceiveSuperCashbackEventInfo(ClientCommon.CommandBody.SuperCashbackEventInfoResponseBody body) {
		if(body.lastEntryId == 0)
			return;

		// The entry is found by the id the server sent, not by the day rule used elsewhere.
		SuperCashbackEventEntry currentEntry = Config.instance.SuperCashbackEvent.SuperCashbackEventEntryList.Find(match => match.EntryId == body.lastEntryId);
		Transform eventContents = _popupBackground.Find("NewServer_Display/RewardList/Contents/ScrollPanel");
		string eventName = _currentEventIndex.ToString();

		if(body.entryId != 0)
		{
			for(int i = 0; i < body.rankings.Length; i++) {
				Transform content = eventContents.Find("Event" + eventName + "/Background/Rank/Content" + (body.rankings[i].ranking - 1));
				// The rate comes from the configured ranking list, matched by rank number, and the
				// row is Content{rank - 1}. For example, rank 1 fills Content0.
				float cashbackRate = Config.instance.SuperCashbackEvent.SuperCashbackEventRankingList.Find(match => match.Ranking == body.rankings[i].ranking).CashbackRate;

				if (content == null)
					continue;

				content.Find("Background/Rank").GetComponent<Text>().text = body.rankings[i].ranking.ToString();
				content.Find("Background/Rate").GetComponent<Text>().text = string.Format(Config.instance.Dic["A34_TXT_021"], cashbackRate);
				content.Find("Background/Name").GetComponent<Text>().text = body.rankings[i].name;
			}
		}

		// Until the last ranking is final, the bonus stays "0" and the claim button stays
		// disabled.
		if(!body.isLastRankingFinal)
			return;

		// The bonus uses group separators, so 2500 shows as 2,500 under a culture that groups with
		// commas.
		eventContents.Find("Event" + eventName + "/Background/Bottom/Diamond/Count/Text").GetComponent<Text>().text = currentEntry.CashbackBonusUnOwnDia.ToString("#,##0");
		// The claim is wired for this entry and offered while it is not yet rewarded and the player
		// has a positive ranking, as for the other events.
		UpdateButton(currentEntry.IsRewarded, currentEntry.EntryId, currentEntry.MyRanking);
		eventContents.Find("Event" + eventName + "/Background/Bottom/Button").GetComponent<Button>().interactable = (!currentEntry.IsRewarded && (currentEntry.MyRanking > 0));
	}

	/// <summary>
	/// Includes inactive children, so the index counts hidden display toggles too. Setting isOn
	/// runs OnToggleValueChanged, which opens that display on the first call.
	/// </summary>
	public void SetToggle(int toggleIndex) {
		_popupBackground.Find("Toggles").GetComponentsInChildren<Toggle>(true)[toggleIndex].isOn = true;
	}

	/// <summary>
	/// Hides the event toggle's mark, then shows it only when the player has a positive ranking
	/// whose entry is not yet rewarded. Event 0 never shows a mark. For the toggle of the current
	/// event, it also raises that event's info request.
	/// </summary>
	public void SetToggleMark(int toggleIndex) {
		Transform mark = _popupBackground.Find("NewServer_Display/EventList/Contents/Toggle" + toggleIndex + "/Mark");
		mark.gameObject.SetActive(false);

		switch(toggleIndex) {
		case 0:
			if(_currentEventIndex == toggleIndex) {
				SendLevelUpMasterEventInfoEvent();
			}
			break;
		case 1:
			if(_currentEventIndex == toggleIndex) {
				SendBossSlayerEventInfoEvent();
			}

			if((Config.instance.BossSlayerEvent.MyRanking > 0))
			{
				// MyRanking > 0 is checked first, so a player without a rank leaves the mark
				// hidden.
				mark.gameObject.SetActive(!Config.instance.BossSlayerEvent.BossSlayerEventRankingList.Find(match => match.Ranking == Config.instance.BossSlayerEvent.MyRanking).IsRewarded);
			}
			break;
		case 2:
			if(_currentEventIndex == toggleIndex) {
				SendChargeMasterEventInfoEvent();
			}

			if((Config.instance.ChargeMasterEvent.MyRanking > 0))
			{
				mark.gameObject.SetActive(!Config.instance.ChargeMasterEvent.ChargeMasterEventRankingList.Find(match => match.Ranking == Config.instance.ChargeMasterEvent.MyRanking).IsRewarded);
			}
			break;
		case 3:
			if(_currentEventIndex == toggleIndex) {
				SendConsumeMasterEventInfoEvent();
			}

			if((Config.instance.ConsumeMasterEvent.MyRanking > 0))
			{
				mark.gameObject.SetActive(!Config.instance.ConsumeMasterEvent.ConsumeMasterEventRankingList.Find(match => match.Ranking == Config.instance.ConsumeMasterEvent.MyRanking).IsRewarded);
			}
			break;
		case 4:
			// The entry dated one day after today by day of year, or null when none matches. A
			// null entry leaves the mark hidden.
			SuperCashbackEventEntry currentEntry = Config.instance.SuperCashbackEvent.SuperCashbackEventEntryList.Find(match => match.EventDate.AddDays(-1).DayOfYear == Config.instance.GameConfig.GetCurrentServerTime().DayOfYear);
			if(_currentEventIndex == toggleIndex) {
				SendSuperCashbackEventInfoEvent();
			}

			if(currentEntry != null && currentEntry.MyRanking > 0)
			{
				mark.gameObject.SetActive(!currentEntry.IsRewarded);
			}
			break;
		}
	}
}
