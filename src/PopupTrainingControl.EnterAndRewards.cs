/*
 * Fills the training popup's field boss panel from a server response and keeps its spawn state
 * current. It builds the item-info and enter popups once and reuses them, and grants normal, 2x or
 * 4x training rewards after VIP and currency checks. It also gates entry to the real training and
 * mine content and builds the specific-training grid and its cards. Shared state ties the steps
 * together: `UpdateItemPopup` needs the popup made by `OpenItemPopup`, and each reward method
 * rewrites `m_nTrainingExp` and `m_nTrainingStarEssense` before it invokes its event.
 * `InstantiateCard` stores the time text it creates in `m_txtAnkouTombTime`.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;
using ClientCommon;
using ClientCommon.CommandBody;
using System.Text;

public partial class PopupTrainingControl : MonoBehaviour
{
	#region Field Boss

	/// <summary>
	/// Does nothing unless the sixth display slot and all four field boss panels are set. It then
	/// fills the right-top info for `body.continentId`, builds the model and reward list, rebinds
	/// the buttons, and refreshes every boss continent's notice mark.
	/// </summary>
	public void UpdateContinetnBossInfo(ContinentBossInfoResponseBody body)
	{
		if (m_trnfDisplay[6] == null || _panelFieldBoss == null || _panelFieldBossRightTop == null || _panelFieldBossLeftTop == null || _panelFieldBossBottom == null)
		{
			return;
		}

		// Everything below reads from this config entry, so `body.continentId` has to match an
		// entry in `ContinentList`.
		var selectContinent = Config.instance.ContinentList.Find(match => match.ContinentId == body.continentId);

		//	Fill Right Top
		//	Monstername
		var name = Config.instance.MonsterList.Find(match => match.MonsterId == selectContinent.BossMonsterId).Name;
		// Collects the spawn schedule text that the loop below writes into `Time/TimeList`.
		var sb = new StringBuilder();
		_panelFieldBossRightTop.Find("NameTag/Text").GetComponent<Text>().text = name;
		//	Status
		_panelFieldBossRightTop.Find("Status").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_167"];
		// Status text follows `body.spawned`, the value in this response, rather than any cached
		// config flag.
		_panelFieldBossRightTop.Find("Status/Value").GetComponent<Text>().text = body.spawned ? Config.instance.Dic["A10_TXT_168"] : Config.instance.Dic["A10_TXT_169"];
		//	Power
		_panelFieldBossRightTop.Find("BattlePower").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_170"];
		_panelFieldBossRightTop.Find("BattlePower/Value").GetComponent<Text>().text = selectContinent.RecommendPower.ToString("#,##0");
		//	Spawn Time
		_panelFieldBossRightTop.Find("Time/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_171"];
		_panelFieldBossRightTop.Find("MoveButton/Text").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_044"];
		for(var i = 0; i < selectContinent.ContinentBossMonsterSpawnScheduleList.Count; i++)
		{
			// Only the hour and minute parts of the span are shown. For example, 45000 seconds
			// gives "12" and "30", and 90000 seconds gives a one-day span whose `Hours` is 1.
			var timeSpan = TimeSpan.FromSeconds(selectContinent.ContinentBossMonsterSpawnScheduleList[i].SpawnTime);
			// Puts a spaced separator before every entry except the first, so three schedules read
			// as A, separator, B, separator, C.
			if (i != 0)
			{
				sb.Append(" ");
				sb.Append(Config.instance.Dic["A10_TXT_173"]);
				sb.Append(" ");
			}
			sb.Append(string.Format(Config.instance.Dic["A10_TXT_172"], timeSpan.Hours.ToString("00"), timeSpan.Minutes.ToString("00")));
		}
		_panelFieldBossRightTop.Find("Time/TimeList").GetComponent<Text>().text = sb.ToString();

		//	Fill Left Top
		CreateMonsterModel(body.continentId);

		//	Fill Right Bottom
		CreateRewardList(body.continentId);

		//	Button Setting
		_panelFieldBossRightTop.Find("MoveButton").GetComponent<Button>().onClick.RemoveAllListeners();
		// Listeners are cleared before new ones are added, so calling this method again does not
		// stack extra handlers on the same buttons.
		_panelFieldBossRightTop.Find("Reward/LeftButton").GetComponent<Button>().onClick.RemoveAllListeners();
		_panelFieldBossRightTop.Find("Reward/RightButton").GetComponent<Button>().onClick.RemoveAllListeners();
		// The lambda captures this response's spawn state. `ChangeFieldBossStatus` replaces the
		// listener when that state changes.
		_panelFieldBossRightTop.Find("MoveButton").GetComponent<Button>().onClick.AddListener(() => { TeleportToFieldBoss(body.spawned, body.continentId); });
		// `_currentFieldBossRewardPage` is read when the button is clicked, not when it is bound,
		// so each click steps from the page shown at that moment. No range check is done here.
		_panelFieldBossRightTop.Find("Reward/LeftButton").GetComponent<Button>().onClick.AddListener(() => { ChangeRewardListPage(_currentFieldBossRewardPage - 1); });
		_panelFieldBossRightTop.Find("Reward/RightButton").GetComponent<Button>().onClick.AddListener(() => { ChangeRewardListPage(_currentFieldBossRewardPage + 1); });

		//	Fill Left Bottom
		foreach (var continent in Config.instance.ContinentList.FindAll(a => a.BossMonsterId != 0))
		{
			// The notice mark uses the `IsSpawned` flag kept on the config entry, not
			// `body.spawned`, so marks for other continents reflect config state.
			var isSpawned = Config.instance.ContinentList.Find(match => match.ContinentId == continent.ContinentId).IsSpawned;
			_panelFieldBossBottom.Find("BossList/" + continent.ContinentId + "/ContentsNoticeMark").gameObject.SetActive(isSpawned);
		}
	}

	/// <summary>
	/// Pushes a spawn change for one continent: it toggles that continent's notice mark, rebinds
	/// the move button and rewrites the status text. The button and status are rewritten with this
	/// `continentId` whichever continent the panel last showed.
	/// </summary>
	public void ChangeFieldBossStatus(bool isSpawned, int continentId)
	{
		if (_panelFieldBossRightTop == null)
		{
			return;
		}

		_panelFieldBossBottom.Find("BossList/" + continentId + "/ContentsNoticeMark").gameObject.SetActive(isSpawned);
		_panelFieldBossRightTop.Find("MoveButton").GetComponent<Button>().onClick.RemoveAllListeners();
		_panelFieldBossRightTop.Find("MoveButton").GetComponent<Button>().onClick.AddListener(() => { TeleportToFieldBoss(isSpawned, continentId); });
		_panelFieldBossRightTop.Find("Status/Value").GetComponent<Text>().text = isSpawned ? Config.instance.Dic["A10_TXT_168"] : Config.instance.Dic["A10_TXT_169"];
	}

	#endregion

    #region 폰트 색을 바꾸는 함수

    /// <summary>
    /// Wraps `sContents` in a Unity rich-text color tag chosen by type 1, 4, 6 or 8. Any other type
    /// returns an empty string and drops the contents.
    /// </summary>
    string SettingFontColor(int nColorType, string sContents)
	{
		string result = string.Empty;

		switch (nColorType)
        {
            case 1: //NORMAL
                result = "<color=#FFFFFFFF>" + sContents + "</color>";
                break;
            case 4: //NAMECARD
                result = "<color=#DBA771FF>" + sContents + "</color>";
                break;
            case 6: //BLESS
                result = "<color=#74E521FF>" + sContents + "</color>";
                break;
            case 8: //부족
                result = "<color=#FF0000FF>" + sContents + "</color>";
                break;
        }

        return result;
	}

	#endregion

	#region EventTrigger 추가

	/// <summary>
	/// Builds a single `PointerClick` entry that plays the button sound for type 1 or the toggle
	/// sound for type 2. Any other type gives an entry with no listener.
	/// </summary>
	private void InsertSoundEvent(Transform trnf, int nType)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.callback.RemoveAllListeners();
		entry.eventID = EventTriggerType.PointerClick;

		switch(nType)
		{
			case 1:		//버튼(Button)
				entry.callback.AddListener(new UnityAction<BaseEventData>(PlayButtonSound));
				break;
			case 2:		//체크박스(Toggle)
				entry.callback.AddListener(new UnityAction<BaseEventData>(PlayToggleSound));
				break;
		}

		// Clearing first makes this entry replace any earlier triggers, so repeated calls leave
		// one sound per click. `trnf` must carry an `EventTrigger` component.
		trnf.GetComponent<EventTrigger>().triggers.Clear();
		trnf.GetComponent<EventTrigger>().triggers.Add(entry);
	}
	void PlayButtonSound(BaseEventData data)
	{
		if(PlaySound != null)
		{
			PlaySound.Invoke("BTN");
		}
	}
	void PlayToggleSound(BaseEventData data)
	{
		// Invoked without a null check, so `PlaySound` has to be assigned before any toggle built
		// with type 2 is clicked.
		PlaySound.Invoke("CHK");
	}

	#endregion

	#region ScrollSnap 변경 시 토글 값변경(기존 on되어 있던 토글 취소 + 변경후 on되어 있던 토글에 체크)

	/// <summary>
	/// Acts only when the page actually changes. For example, page 2 turns on the toggle named
	/// `Toggle2`, and storing `m_nNowPage` afterwards makes repeated calls for the same page do
	/// nothing.
	/// </summary>
	public void OnSettingScrollSnap(int nPage)
	{
		if(m_nNowPage != nPage)
		{
			m_trnfSpecificTraining.Find("ImageBg/Scroll View/Toggles/Toggle" + nPage).GetComponent<Toggle>().isOn = true;
			m_nNowPage = nPage;
		}
	}

	#endregion

	#region 버튼별 함수 정의 : ItemInfo

	/// <summary>
	/// Creates the popup from the bundle on first use and parents it under `m_trnfPopup`, stretched
	/// to zero offsets. Later calls only bring it to the front and reactivate it.
	/// </summary>
	private void OpenItemPopup()
	{
		if(m_trnfPopup_ItemInfo == null)
		{
			m_trnfPopup_ItemInfo = Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_training", "PopupInfo")).transform;
			var rt = m_trnfPopup_ItemInfo.GetComponent<RectTransform>();
			rt.name = "PopupInfo";
			rt.SetParent(m_trnfPopup);
			rt.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rt.offsetMin = new Vector2(0, 0);
			rt.offsetMax = new Vector2(0, 0);
			rt.localScale = new Vector3(1f, 1f, 1f);
			rt.localEulerAngles = new Vector3(0f, 0f, 0f);

			m_trnfPopup_ItemInfo.Find("ImageItemInfo/Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];

			// The close listener is added only when the popup is created, so reopening does not
			// add duplicate handlers.
			m_trnfPopup_ItemInfo.Find("ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(CloseItemPopup);

			InitGearPopupString();
		}
		else
		{
			m_trnfPopup_ItemInfo.SetAsLastSibling();
			m_trnfPopup_ItemInfo.gameObject.SetActive(true);
		}
	}
	private void UpdateItemPopup(Item item)
	{
		// Requires `OpenItemPopup` to have run, since `m_trnfPopup_ItemInfo` is created there.
		Transform trnfPopup = m_trnfPopup_ItemInfo.Find("ImageItemInfo");

		//	아이템 이름
		trnfPopup.Find("ItemName").GetComponent<Text>().text = item.Name;
		//	아이템 이미지
		if (item.ItemType == 22)
		{
			//	각성석
			trnfPopup.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + (item.ItemId / 10) * 10);
			// For item type 22 the icon above uses the id rounded down to tens and the frame uses
			// the last digit, so `ItemId` 1234 gives `item_1230` and `grd_04`.
			trnfPopup.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (item.ItemId % 10).ToString("00"));
		}
		else
		{
			trnfPopup.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId.ToString());
			// Other items use their full id for the icon and their grade padded to two digits for
			// the frame, so grade 3 gives `grd_03`.
			trnfPopup.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
		}

		trnfPopup.Find("Item/ImageEquipment").gameObject.SetActive(true);

		//	아이템 종류
		trnfPopup.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;

		//	제한 레벨 표시
		int nColorType = (item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel) ? 8 : 1;
		// Color type 8 is used when the required level is above the character's `TotalLevel`,
		// otherwise type 1. For example, a requirement of 50 against a level of 45 picks 8. Both
		// level texts get the same color.
		trnfPopup.Find("Item/TextLvl/Text").GetComponent<Text>().text = SettingFontColor(nColorType, string.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel.ToString()));
		trnfPopup.Find("Item/TextLvl").GetComponent<Text>().text = SettingFontColor(nColorType, string.Format(Config.instance.Dic["A03_TXT_058"], item.CsRequiredHeroLevel.ToString()));

		//	아이템 설명
		trnfPopup.Find("TextDescription").GetComponent<Text>().text = item.Description;
	}
	private void CloseItemPopup()
	{
		m_trnfPopup_ItemInfo.gameObject.SetActive(false);
	}

	#endregion

	#region 버튼별 함수 정의 : 현재 던전 입장(NPC 입장 NPC가 던전 앞에 있는 경우)

	/// <summary>
	/// Same create-once pattern as the item popup. `m_ParentEnterPopup` caches the scroll list so
	/// callers can fill it after the popup exists.
	/// </summary>
	private void OpenEnterPopup()
	{
		if (m_trnfPopup_Enter == null)
		{
			m_trnfPopup_Enter = Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_training", "EnterPopup")).transform;
			var rt = m_trnfPopup_Enter.GetComponent<RectTransform>();
			rt.name = "EnterPopup";
			rt.SetParent(m_trnfPopup);
			rt.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rt.offsetMin = new Vector2(0, 0);
			rt.offsetMax = new Vector2(0, 0);
			rt.localScale = new Vector3(1f, 1f, 1f);
			rt.localEulerAngles = new Vector3(0f, 0f, 0f);

			m_trnfPopup_Enter.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_015"];

			m_trnfPopup_Enter.Find("Display1/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_032"];
			m_trnfPopup_Enter.Find("Display1/ImageLine0/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_035"];
			m_trnfPopup_Enter.Find("Display1/ImageLine1/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_036"];

			//	Display0
			m_trnfPopup_Enter.Find("Display0/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_037"];
			m_trnfPopup_Enter.Find("Display0/TextList/TextPower/Text0").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_041"];
			m_trnfPopup_Enter.Find("Display0/TextList/TextTier/Text0").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_176"];

			m_trnfPopup_Enter.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(CloseEnterPopup);

			m_ParentEnterPopup = m_trnfPopup_Enter.Find("Display1/Scroll View/List");
		}
		else
		{
			// Unlike the item popup, reopening does not move this popup to the last sibling.
			m_trnfPopup_Enter.gameObject.SetActive(true);
		}
	}
	private void CloseEnterPopup()
	{
		m_trnfPopup_Enter.gameObject.SetActive(false);
	}
    #endregion

    #region 이중 퀘스트 보상 팝업 관련

    /// <summary>
    /// Opens the market popup with 8 and then closes the alert that offered it.
    /// </summary>
    private void OpenChargePopup()
    {
        m_GameUI.OpenLuxuryMarketPopup(8);
        CloseAlertPopup();
    }

    /// <summary>
    /// A zero `m_nTrainingExp` means nothing has accrued, so only a toast is shown. Otherwise VIP
    /// level 2 or higher is needed, and the reward fields are recomputed before the gold check.
    /// </summary>
    private void GetDoubleReward()
    {
        if (m_nTrainingExp == 0)
        {
            m_GameUI.DisplayToastMessage(Config.instance.Dic["A10_TXT_111"], 0, ToastPosition.Center);
        }
        else if (Config.instance.SelectedPlayCharacter.VIPLevel >= 2)
        {
			// The value is worked left to right as time divided by the tradition's interval, times
			// the reward, times 2. For example, 3600 / 600 * 100 * 2 = 1200.
			m_nTrainingExp = Config.instance.SelectedPlayCharacter.CurrentTrainingTime / Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExpInterval * Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExp * 2;
			m_nTrainingStarEssense = Config.instance.SelectedPlayCharacter.CurrentTrainingTime / Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardStarEssenseInterval * Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardStarEssense * 2;

            //	돈 여부 판단
            if (nGoldCost > Config.instance.SelectedPlayCharacter.OwnGold)
            {
                // The fields above already hold the doubled values when this branch runs. The
                // get-way popup is handed a callback that closes the training popup.
                m_GameUI.OpenGetWayPopup(ShortageItem.OwnGold, m_GameUI.CloseTrainingPopup);
            }
            else
            {
				// The training timer coroutine is stopped before the reward event fires, so the
				// timer stops advancing once the reward is claimed.
				StopCoroutine(m_trainingTime);
				ReceiveTraining2xEvent.Invoke();
			}
        }
        else
        {
            // Passes the required VIP level, 2, into the message format.
            OpenAlertPopup(string.Format(Config.instance.Dic["A10_TXT_112"], 2), OpenChargePopup);
        }
    }

    /// <summary>
    /// Follows the same flow as `GetDoubleReward`, but it needs VIP level 5, multiplies by 4 and
    /// checks `nDiaCost` against `Dia` instead of gold.
    /// </summary>
    private void GetQuadrupleReward()
    {
        if (m_nTrainingExp == 0)
        {
            m_GameUI.DisplayToastMessage(Config.instance.Dic["A10_TXT_111"], 0, ToastPosition.Center);
        }
        else if (Config.instance.SelectedPlayCharacter.VIPLevel >= 5)
        {
			m_nTrainingExp = Config.instance.SelectedPlayCharacter.CurrentTrainingTime / Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExpInterval * Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExp * 4;
			m_nTrainingStarEssense = Config.instance.SelectedPlayCharacter.CurrentTrainingTime / Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardStarEssenseInterval * Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardStarEssense * 4;

            //	돈 여부 판단
            if (nDiaCost > Config.instance.SelectedPlayCharacter.Dia)
            {
                m_GameUI.OpenGetWayPopup(ShortageItem.Dia, m_GameUI.CloseTrainingPopup);
            }
            else
            {
				StopCoroutine(m_trainingTime);
				ReceiveTraining4xEvent.Invoke();
			}
		}
        else
        {
            OpenAlertPopup(string.Format(Config.instance.Dic["A10_TXT_112"], 5), OpenChargePopup);
        }
    }

	/// <summary>
	/// Multiplier 1 with no VIP or currency check. It only refuses when no experience has accrued.
	/// </summary>
	private void GetNormalReward()
	{
		if (m_nTrainingExp == 0)
		{
			m_GameUI.DisplayToastMessage(Config.instance.Dic["A10_TXT_111"], 0, ToastPosition.Center);
		}
		else
		{
			m_nTrainingExp = Config.instance.SelectedPlayCharacter.CurrentTrainingTime / Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExpInterval * Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExp;
			m_nTrainingStarEssense = Config.instance.SelectedPlayCharacter.CurrentTrainingTime / Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardStarEssenseInterval * Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardStarEssense;
			StopCoroutine(m_trainingTime);
			ReceiveTrainingEvent.Invoke();
		}
	}

	#endregion

	#region 실제 N차원 입장 관련해서 실제 N차원 팝업에 등록할 버튼 이벤트

	/// <summary>
	/// When `RemainTime` is positive, entry is immediate. Otherwise fewer than 3 turns allow a paid
	/// extra entry confirmed by the player, and 3 or more show a refusal toast.
	/// </summary>
	private void EnterRealTraining()
	{
		//	실제 N차원이 오픈시간 이전이라면
		if (Config.instance.ActualTraining.RemainTime <= 0)
		{
			//	세 번 이상 실제 N차원에 참가했다면 입장할 수 없습니다. 메세지 하나
			if (Config.instance.ActualTraining.ActualTrainingTurn < 3)
			{
				// The cost comes from the additional-entry row for the next turn, so turn 0 looks
				// up `Turn` 1. A matching row must exist.
				var diamond = Config.instance.ActualTraining.ActualTrainingAdditionalEnterList.Find(match => match.Turn == Config.instance.ActualTraining.ActualTrainingTurn + 1).UnOwnDia;
				m_GameUI.Confirm(string.Format(Config.instance.Dic["A10_TXT_185"], diamond), Config.instance.Dic["A03_BTN_011"], Config.instance.Dic["A03_BTN_012"], () => 
				{
					// The diamond balance is checked when the player confirms, not when the dialog
					// opens, and the cost captured above is compared against it.
					if (Config.instance.SelectedPlayCharacter.Dia < diamond)
					{
						m_GameUI.DisplayToastMessage(Config.instance.Dic["A10_TXT_186"], 0, ToastPosition.Center);
					}
					else
					{
						ActualTrainingEnterEvent.Invoke();
					}
				}, null);
			}
			else
			{
				m_GameUI.DisplayToastMessage(Config.instance.Dic["A10_TXT_016"], 0, ToastPosition.Center);
			}
		}
		else
		{
			ActualTrainingEnterEvent.Invoke();
		}
	}

	#endregion

	#region 구스탄의 광산 입장 관련해서 구스탄의 광산 팝업에 등록할 버튼 이벤트

	private void EnterGouthanMine()
	{
		//	특정 퀘스트 진행 요구 문구 추가
		if (Config.instance.SelectedPlayCharacter.MainQuestId <= Config.instance.GouthanMine.RequiredMainQuestId)
		{
			// The quest id must be strictly greater than `RequiredMainQuestId`, so a character
			// sitting exactly on that quest is still refused.
			m_GameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A10_TXT_152"],Config.instance.GouthanMine.RequiredMainQuestId), 0, ToastPosition.Center);
		}

		else
		{
			// The coroutine runs on `m_GameUI`, so it keeps going even if this popup's object is
			// disabled.
			m_GameUI.StartCoroutine(m_GameUI.LoadScene("Madrigal"));
		}
	}

    #endregion

    #region SpecificTraining 각 던전별 패널 생성 함수

    /// <summary>
    /// Unity's `Destroy` is deferred to the end of the frame, so `childCount` stays fixed during
    /// the loop and every child is removed. The children still count as present until that frame
    /// ends.
    /// </summary>
    private void DestroySpecificTraining()
    {
		if (m_trnfSpecificTrainingParent.childCount > 0)
		{
			for(int i = 0; i < m_trnfSpecificTrainingParent.childCount; i++)
			{
				Destroy(m_trnfSpecificTrainingParent.GetChild(i).gameObject);
			}
		}
	}
	/// <summary>
	/// Adds one new `Grid0` under the specific-training parent per call. Index 0 fills it with
	/// three cards and index 1 with two, while any other index leaves it empty.
	/// </summary>
	private void InstantiateSpecificTrainingGrid(int nIndex)
	{
		Transform trnfGrid = null;

		GameObject nfGrid = Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_training", "Grid0"));
		var rt = nfGrid.GetComponent<RectTransform>();
		trnfGrid = nfGrid.transform;
		rt.SetParent(m_trnfSpecificTrainingParent);
		rt.name = "Grid0";
		rt.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		rt.localScale = new Vector3(1f, 1f, 1f);
		rt.localEulerAngles = new Vector3(0f, 0f, 0f);

		switch (nIndex)
		{
			case 0:
				InstantiateCard(Config.instance.AnkouTomb, trnfGrid);
				InstantiateCard(Config.instance.BossAnnihilation, trnfGrid);
				InstantiateCard(Config.instance.TradeShip, trnfGrid);
				break;
			case 1:
				InstantiateCard(Config.instance.Arena, trnfGrid);
				InstantiateCard(Config.instance.TournamentArenaTrial, trnfGrid);
				break;
		}
	}

	/// <summary>
	/// Builds the tomb card. The VIP bonus adds to the allowed entries, and a null VIP level adds
	/// nothing.
	/// </summary>
	private void InstantiateCard(AnkouTomb training, Transform ParentObj)
	{
		GameObject nfCard = Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_training", "Card0"));
		RectTransform rt = nfCard.GetComponent<RectTransform>();
		int addEnterCount = 0;
		VIPLevel myLevel = Config.instance.SelectedPlayCharacter.GetMyVIPLevel();
		if (myLevel != null)
		{
			addEnterCount = myLevel.AdditionalTombEnterCount;
		}

		rt.name = "AnkouTomb";
		rt.SetParent(ParentObj);
		rt.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		rt.localScale = new Vector3(1f, 1f, 1f);
		rt.localEulerAngles = new Vector3(0f, 0f, 0f);
		rt.Find("ImagePrev").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_training", "btn_mission_02");
		if (Config.instance.SelectedPlayCharacter.IsAdvanced)
		{
			rt.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_052"];
		}
		else
		{
			rt.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_012"];
		}
		rt.Find("ImageLock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_115"], training.RequiredMainQuestId);
		rt.Find("ImageBox/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_021"];
		// Shows plays against the total allowed. For example, 1 play with 2 base entries and a VIP
		// bonus of 1 formats the values 1 and 3.
		rt.Find("PlayCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_162"], training.PlayCount, (training.EnterCount + addEnterCount));

		string parseSchedule = Config.instance.Dic["A10_TXT_177"];
		string parseTime = Config.instance.Dic["A10_TXT_181"];

		//	스케쥴 문자열 처리
		var temp = parseSchedule.Split(' ');
		// Splits the text at its first space. For example, "AB CD EF" gives "AB" and " CD EF", and
		// the second part keeps its leading space.
		var fullSchedule = parseSchedule.Substring(0, temp[0].Length);
		var plusSchedule = parseSchedule.Substring(temp[0].Length);

		//	시간 문자열 처리
		temp = parseTime.Split(' ');
		// Splits after the second word, so the text needs at least two spaces. Both halves are
		// formatted with only the minutes part of `StartDelayTime`, so 300 seconds gives 5 and
		// 3900 seconds also gives 5.
		var fullTime = string.Format(parseTime.Substring(0, temp[0].Length + temp[1].Length + 1), TimeSpan.FromSeconds(training.StartDelayTime).Minutes);
		var plusTime = string.Format(parseTime.Substring(temp[0].Length + temp[1].Length + 1), TimeSpan.FromSeconds(training.StartDelayTime).Minutes);

		// `m_txtAnkouTombTime` is set to this card's time text just below, so building another
		// tomb card replaces that reference.
		rt.Find("Schedule/Text0/Text0").GetComponent<Text>().text = fullSchedule;
		rt.Find("Schedule/Text0/Text1").GetComponent<Text>().text = plusSchedule;
		rt.Find("Schedule/Text1/Text0").GetComponent<Text>().text = fullTime;
		rt.Find("Schedule/Text1/Text1").GetComponent<Text>().text = plusTime;

		//	타임 정보
		m_txtAnkouTombTime = rt.Find("ImageBox/TextTime").GetComponent<Text>();

		//	이벤트 추가
		rt.Find("ImagePrev").GetComponent<Button>().onClick.AddListener(() => { AnkouTombInfoEvent.Invoke(); });

		// The card unlocks only when the main quest is strictly past `RequiredMainQuestId`. When
		// it is locked, the button is disabled and the overlay panel and lock are shown instead.
		if (Config.instance.SelectedPlayCharacter.MainQuestId > training.RequiredMainQuestId)
		{
			rt.Find("ImagePrev").GetComponent<Button>().enabled = true;
			rt.Find("ImagePanel").GetComponent<Image>().enabled = false;
			rt.Find("ImageLock").gameObject.SetActive(false);
		}
		else
		{
			rt.Find("ImagePrev").GetComponent<Button>().enabled = false;
			rt.Find("ImagePanel").GetComponent<Image>().enabled = true;
			rt.Find("ImageLock").gameObject.SetActive(true);
		}
	}
    #endregion
}
