/*
 * Drives the ultimate-gear reinforcement popup, which has three left tabs. EntryAction caches the
 * popup's transforms, wires the tabs and selects the first one. Every tab switch then goes through
 * OnChangeLeftToggleValue, which shows one display and records m_nDisplayIndex. The shortcut
 * methods let outside code open a tab, or a given gear, and set m_bIsDirect so the chosen
 * inventory index survives the switch. The gem toggles and the adjuvant popup fill
 * m_enchantResourceList and the wealth fields; SetAlertCode turns these into queued alert codes,
 * and OpenAlert and OnApplyAlert consume that queue before ManageEventSending runs.
 */
using UnityEngine;
using System;
using LitJson;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class PopupUltimateReinforceControl : MonoBehaviour {

	/// <summary>
	/// Indices of the three left displays; they index m_trnfDisplay and line up with the
	/// Toggles/Toggle0..Toggle2 names, so for example ENCHANT_RUNE selects Display2 and Toggle2.
	/// </summary>
	const int ENCHANT = 0;
	const int ENCHANT_ELEMENT = 1;
	const int ENCHANT_RUNE = 2;

	/// - 재료 보여주기
	/// - trnf : 재료 템플릿 트랜스폼
	/// - resourceList : 재료 리소스 리스트
	private void AssembleResourceSlot(Transform trnf, EnchantResource resource){
		// A resource that is not required hides its slot and returns early, so no sprite, text or
		// listener is set on it.
		trnf.gameObject.SetActive(resource.IsRequire);
		if (!resource.IsRequire) return;
		trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + resource.ItemId);
		trnf.Find("TextName").GetComponent<Text>().text = resource.ItemName;
		// The count text is white (palette 1) when the player has enough and red (palette 8) when
		// short.
		if(resource.IsEnough){
			trnf.Find("TextCount").GetComponent<Text>().color = (Color)GetColor32(1);
		}else{
			trnf.Find("TextCount").GetComponent<Text>().color = (Color)GetColor32(8);
		}

		// The format string gets the held count first and the required count second, so holding 3
		// of 5 fills the placeholders with 3 and then 5.
		trnf.Find("TextCount").GetComponent<Text>().text = String.Format(Config.instance.Dic["A05_TXT_101"], resource.ItemCount, resource.RequireItemCount);

		// Clearing first keeps a reused slot from stacking one extra popup-opening listener per
		// call.
		trnf.GetComponent<Button>().onClick.RemoveAllListeners();
		trnf.GetComponent<Button>().onClick.AddListener(() => {
			// The lambda captures resource, so the item is looked up by id when clicked; List.Find
			// gives null when no item has that id.
			OpenItemPopup(Config.instance.ItemList.Find(ss => ss.ItemId == resource.ItemId));
		});

		InsertSoundEvent(trnf, 1);
	}

	/// - 컬러를 String으로
	private string CoverColorToString(int nColorType, string sContents)
	{
		// Wraps the text in a rich-text colour tag. Only types 1, 4, 6 and 8 are handled; any
		// other type returns an empty string, and the contents are lost.
		string sReturnString = string.Empty;
		switch (nColorType)
		{
			case 1:
				sReturnString = "<color=#FFFFFFFF>" + sContents + "</color>";
				break;
			case 4:
				sReturnString = "<color=#DBA771FF>" + sContents + "</color>";
				break;
			case 6:
				sReturnString = "<color=#74E521FF>" + sContents + "</color>";
				break;
			case 8:
				sReturnString = "<color=#FF0000FF>" + sContents + "</color>";
				break;
		}
		return sReturnString;
	}

	/// <summary>
	/// Gives the bare RGBA hex, without '#', for types 4, 6 and 8, matching the tags above; any
	/// other type gives an empty string.
	/// </summary>
	private string GetHaxColor(int nColorType)
	{
		string sReturnString = string.Empty;
		switch (nColorType)
		{
			case 4:
				sReturnString = "DBA771FF";
				break;
			case 6:
				sReturnString = "74E521FF";
				break;
			case 8:
				sReturnString = "FF0000FF";
				break;
		}
        return sReturnString;
	}

	/// - 컬러를 Color32로
	private Color32 GetColor32(int nColorType)
    {
        // Starts as opaque white, so an unlisted type such as 2 or 3 comes back white. Every
        // listed colour also has alpha 255.
        Color32 tColor32 = new Color32(255, 255, 255, 255);
        switch (nColorType)
        {
            case 1:    // 255, 255, 255
                tColor32 = new Color32(255, 255, 255, 255);
                break;
	        case 4:	// 219, 167, 113
		        tColor32 = new Color32(219, 167, 113, 255);
		        break;
	        case 5:	// 255, 213, 44
		        tColor32 = new Color32(255, 213, 44, 255);
		        break;
	        case 6:	// 116, 229, 33
		        tColor32 = new Color32(116, 229, 33, 255);
		        break;
	        case 7:  // 252, 41, 255
		        tColor32 = new Color32(252, 41, 255, 255);
		        break;
	        case 8:		// 255, 000, 000
		        tColor32 = new Color32(255, 0, 0, 255);
		        break;
	        case 9:	// 16, 213, 255
		        tColor32 = new Color32(16, 213, 255, 255);
		        break;
	        case 10:	// 255, 114, 000
		        tColor32 = new Color32(255, 114, 0, 255);
		        break;
	        case 17:	// 255, 100, 184
		        tColor32 = new Color32(255, 100, 184, 255);
		        break;
        }
        return tColor32;
    }

	//Insert Sound
	private void InsertSoundEvent(Transform trnf, int nType)
	{
		// Reuses an existing EventTrigger or adds one, so the GetComponent calls at the end always
		// find a component.
		EventTrigger eventTrigger = trnf.GetComponent<EventTrigger>();

		if (eventTrigger == null)
		{
			eventTrigger = trnf.gameObject.AddComponent<EventTrigger>();
		}

		// A fresh entry is built on each call. A type other than 1 or 2 leaves it without a
		// listener, so the click makes no sound.
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.callback.RemoveAllListeners();
		entry.eventID = EventTriggerType.PointerClick;

		switch (nType)
		{
			case 1:
				entry.callback.AddListener(PlayButtonSound);
				break;
			case 2:
				entry.callback.AddListener(PlayToggleSound);
				break;
		}

		// Clearing before adding leaves exactly one PointerClick entry, so repeated calls on the
		// same transform do not play the sound several times. Any other trigger entries on that
		// object are dropped as well.
		trnf.GetComponent<EventTrigger>().triggers.Clear();
		trnf.GetComponent<EventTrigger>().triggers.Add(entry);
	}

	private void PlayButtonSound(BaseEventData data)
	{
		// PlaySound must have a subscriber, because Invoke on a null delegate throws.
		PlaySound.Invoke("BTN");
	}

	private void PlayToggleSound(BaseEventData data)
	{
		PlaySound.Invoke("CHK");
	}

	public void ShortCutUltimateGemEnchant(string sAccountHeroGearId)
	{
		// CheckContain sets m_selectedGear and returns the right-hand inventory tab: 0 for
		// equipped gear or an unknown id, and 1 for gear in the bag. m_bIsDirect keeps the coming
		// tab switch from resetting that index.
		int index = CheckContain(sAccountHeroGearId, true);
		m_bIsDirect = true;
		// When the gem tab is already open, setting an already-on toggle would raise no event. So
		// when the index is unchanged, the tab is rebuilt by a direct call; otherwise the matching
		// Toggles2 toggle is switched on.
		if(m_nDisplayIndex == ENCHANT_RUNE) {
			if (m_nInventoryIndex == index) {
				Debug.Log("1111111111");
				OnChangeLeftToggleValue(m_nDisplayIndex, false);
			} else {
				Debug.Log("1111111111");
				m_nInventoryIndex = index;
				m_trnfRightDisplay.Find("Toggles2/Toggle"+index).GetComponent<Toggle>().isOn = true;
			}
		} else {
			Debug.Log("1111111111");
			m_nInventoryIndex = index;
			// This raises the Toggle2 listener from EntryAction, which calls
			// OnChangeLeftToggleValue(2, true); because m_bIsDirect is true, the index set just
			// above is kept.
			transform.Find("Toggles/Toggle2").GetComponent<Toggle>().isOn = true;
		}
		// The shortcut always ends with the use-owned option switched on.
		m_toggleUseOwned.isOn = true;
	}

	public void ShortCutUltimateReinforcement(string sAccountHeroGearId)
	{
		// Same flow as the gem shortcut, but for tab ENCHANT_ELEMENT and its Toggles1 group.
		int index = CheckContain(sAccountHeroGearId, true);
		m_bIsDirect = true;
		if(m_nDisplayIndex == ENCHANT_ELEMENT) {
			if (m_nInventoryIndex == index) {
				OnChangeLeftToggleValue(m_nDisplayIndex, false);
			} else {
				m_nInventoryIndex = index;
				m_trnfRightDisplay.Find("Toggles1/Toggle"+index).GetComponent<Toggle>().isOn = true;
			}
		} else {
			m_nInventoryIndex = index;
			transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
		}
		m_toggleUseOwned.isOn = true;
	}

	public void ShortCutEnchant(bool isDirect)
	{
		// With isDirect false, a tab change resets m_nInventoryIndex to 0. If Toggle0 is already
		// on, no event fires and the flag stays set until the next switch.
		m_bIsDirect = isDirect;
		transform.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
	}

	public void ShortCutEnchantElement(bool isDirect)
	{
		m_bIsDirect = isDirect;
		transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
	}

	public void ShortCutRuneEnchant(bool isDirect)
	{
		m_bIsDirect = isDirect;
		transform.Find("Toggles/Toggle2").GetComponent<Toggle>().isOn = true;
	}

    /// - 알림 코드를 리스트에 넣음
    private void SetAlertCode()
    {
		const int enough = 1;	//재료가 있음
		const int lackWealth = 2;	//재료는 있는데 돈이 없음

	    // Both gold pools are summed, so the checks below compare the cost against all gold the
	    // character can use.
	    long total = m_nOwnWealth + m_nUnownWealth;

	    // The list is rebuilt on every call and gets at most one code, since each branch adds
	    // nCurAlertCode only once.
	    m_nAlertCodeList.Clear();
		int nCurAlertCode = 0;

		// Unowned gear can only yield lackWealth (2). Owned gear yields enough (1), and only when
		// owned resources are in use; otherwise no code is added.
		if (!m_selectedGear.Owned) {
			nCurAlertCode = 0;
		    // With owned resources in use, any required and sufficient resource that has at least
		    // one owned item flags code 2.
		    if (m_bUseOwned) {
				for (int i = 0; i < m_enchantResourceList.Count; ++i) {
					if (!m_enchantResourceList[i].IsRequire)
						continue;

					if (m_enchantResourceList[i].IsEnough) {
						if (m_enchantResourceList[i].OwnItemCount > 0) {
							nCurAlertCode = lackWealth;
							break;
						}
					}
				}

				// Also code 2 when the total gold covers the cost and some owned gold exists. For
				// example, own 100, unowned 500 and cost 300 give 600 > 300 with owned gold above
				// 0, so code 2. Because the test is strict, a total equal to the cost does not
				// trigger.
				if (total > m_nRequireWealth && m_nOwnWealth > 0) {
					nCurAlertCode = lackWealth;
				}
			} else {
				for (int i = 0; i < m_enchantResourceList.Count; ++i) {
					if (!m_enchantResourceList[i].IsRequire)
						continue;

					// Without owned use, a sufficient resource whose requirement exceeds its
					// unowned count flags code 2.
					if (m_enchantResourceList[i].IsEnough) {
						if (m_enchantResourceList[i].RequireItemCount >
							m_enchantResourceList[i].UnOwnItemCount) {
							nCurAlertCode = lackWealth;
							break;
						}
					}
				}

				// Gold case: own 200, unowned 100 and cost 250 give 300 > 250 and 250 > 100, so
				// code 2. If unowned gold alone covers the cost, nothing is flagged.
				if (total > m_nRequireWealth && m_nRequireWealth > m_nUnownWealth) {
					nCurAlertCode = lackWealth;
				}
			}
			if (nCurAlertCode != 0) {
				m_nAlertCodeList.Add(nCurAlertCode);
			}
		} else {
			if (m_bUseOwned) {
			    for (int i = 0; i < m_enchantResourceList.Count; ++i) {
			        if (!m_enchantResourceList[i].IsRequire)
			            continue;

				    // For owned gear, code 1 is set when a sufficient resource needs more than the
				    // owned count.
				    if (m_enchantResourceList[i].IsEnough) {
					    if (m_enchantResourceList[i].RequireItemCount >
					        m_enchantResourceList[i].OwnItemCount) {
						    nCurAlertCode = enough;
						    break;
					    }
				    }
			    }

				// Example: own 100, unowned 500 and cost 300 give 600 > 300 and 300 > 100, so code
				// 1 is set.
				if (total > m_nRequireWealth && m_nRequireWealth > m_nOwnWealth) {
					nCurAlertCode = enough;
				}

			    if (nCurAlertCode != 0) {
				    m_nAlertCodeList.Add(nCurAlertCode);
			    }
			}
		}
	}

    /// - 재료 정보를 보여줌
    ///  - 이벤트 : goods / Dia / Stock(낱장 카드) / ShiningOrichalcum / OpenPacket(카드팩) / Gold / ShopGold(장비) / Interlude(몬스터 재료) / Pagoda(파괴각인)
    private void CallGetWay(int nItemId)
    {
        // Maps a resource item id to a ShortageItem category and opens the matching get-way popup
        // under m_trnfRefinery. Id 0 is gold and id 1 is dia.
        switch (nItemId)
        {
            case 0:
                OpenGetWayEvent.Invoke(ShortageItem.TotalGold, m_trnfRefinery);
                break;
            case 1:
                OpenGetWayEvent.Invoke(ShortageItem.Dia, m_trnfRefinery);
                break;
            case 3001: //weapon
            case 3002: //body
            case 3003: //neck
            case 3004: //ring
            case 3005: //arm
                OpenGetWayEvent.Invoke(ShortageItem.Card, m_trnfRefinery);
                break;
            case 10001:
                OpenGetWayEvent.Invoke(ShortageItem.Orichalcum, m_trnfRefinery);
                break;
            case 10002:
                OpenGetWayEvent.Invoke(ShortageItem.ShiningOrichalcum, m_trnfRefinery);
                break;
            case 15001:
                OpenGetWayEvent.Invoke(ShortageItem.ProtectScroll, m_trnfRefinery);
                break;
            case 17001:
                OpenGetWayEvent.Invoke(ShortageItem.MarblePiece, m_trnfRefinery);
                break;
            case 4001:
            case 4002:
            case 4003:
            case 4004:
            case 4005:
            case 5001:
            case 5002:
            case 5003:
            case 5004:
            case 5005:
                OpenGetWayEvent.Invoke(ShortageItem.Rune, m_trnfRefinery);
                break;
            case 8071:
            case 8072:
            case 8073:
            case 8074:
            case 8075:
                OpenGetWayEvent.Invoke(ShortageItem.Gem, m_trnfRefinery);
                break;
			case 10003:
				OpenGetWayEvent.Invoke(ShortageItem.BrilliantOrichalcum, m_trnfRefinery);
				break;
			case 57001:
				OpenGetWayEvent.Invoke(ShortageItem.Seed, m_trnfRefinery);
				break;
			case 10004:
				OpenGetWayEvent.Invoke(ShortageItem.AwakeningBoard, m_trnfRefinery);
				break;
            default:
                // An id with no case shows a centred toast of type 0 instead of a popup.
                ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_200"], 0, ToastPosition.Center);
                break;
        }
    }

    //알람창 예외 상황들
    const int PARTS_USE_2 = 1;
    /// <summary>
    /// These numbers match the codes SetAlertCode queues: its enough (1) selects PARTS_USE_2 and
    /// its lackWealth (2) selects MODE_NO_WEALTH_WARNING. SetAlertCode never produces 3.
    /// </summary>
    const int MODE_NO_WEALTH_WARNING = 2;
    const int SHORT_GEMSTONE = 3;

    private void OpenAlert(int nAlertCode)
    {
		// The event is raised before the Find below, which needs PopupAlert/PopupBackground to
		// exist under m_trnfRefinery.
		CreateAlertPopupEvent.Invoke();
        Transform _trnfAlert = m_trnfRefinery.Find("PopupAlert/PopupBackground");

        //리스트에 추가된 경고창 코드에 따라 경고창 메시지를 교체함
        switch (nAlertCode)
        {
			// An unlisted code leaves whatever message text the popup already has.
			case PARTS_USE_2:
				_trnfAlert.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_218"];
				break;
			case MODE_NO_WEALTH_WARNING:
                _trnfAlert.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_059"];
                break;
            case SHORT_GEMSTONE:
                _trnfAlert.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_060"];
                break;
        }

        // Listeners are reset on each open, so a reused popup runs each handler once per click.
        _trnfAlert.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        _trnfAlert.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnApplyAlert();
        });

        _trnfAlert.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        _trnfAlert.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnCloseAlert();
        });
        _trnfAlert.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        _trnfAlert.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnCancelAlert();
        });

        InsertSoundEvent(_trnfAlert.Find("ButtonApply"), 1);
        InsertSoundEvent(_trnfAlert.Find("ButtonClose"), 1);
        InsertSoundEvent(_trnfAlert.Find("ButtonCancel"), 1);

        // The parent, PopupAlert, is activated; the three handlers hide that same parent.
        _trnfAlert.parent.gameObject.SetActive(true);
    }

    private void OnApplyAlert()
    {
        Transform trnfAlert = m_trnfRefinery.Find("PopupAlert/PopupBackground");
        trnfAlert.parent.gameObject.SetActive(false);
        // This removes the code just handled from the head of the queue, then ManageEventSending
        // continues. The queue must not be empty here, or RemoveAt(0) throws.
        m_nAlertCodeList.RemoveAt(0);
        ManageEventSending();
    }

    private void OnCancelAlert()
    {
        // Cancel only hides the popup; the alert code stays in m_nAlertCodeList.
        Transform trnfAlert = m_trnfRefinery.Find("PopupAlert/PopupBackground");
        trnfAlert.parent.gameObject.SetActive(false);
    }

    private void OnCloseAlert()
    {
        Transform trnfAlert = m_trnfRefinery.Find("PopupAlert/PopupBackground");
        // Close behaves like cancel: the popup is hidden and the queue is left as it is.
        trnfAlert.parent.gameObject.SetActive(false);
    }

    #region 필드와 이벤트
    /// <summary>
    /// SetPopupPageEvent is null-checked before it is raised; the other events used in this code
    /// are raised directly, so they need subscribers.
    /// </summary>
    public event SendUltimateAwakeGearDelegate SendUltimateAwakeGearEvent;
    public event SendUltimateGearEnchantDelegate SendUltimateGearEnchantEvent;
    public event SendUltimateGearEnchantResultSaveDelegate SendUltimateGearEnchantResultSaveEvent;
    public event SendUltimateGearGemEnchantDelegate SendUltimateGearGemEnchantEvent;
    public event CreateAlertPopupDelegate CreateAlertPopupEvent;
    public event CreateInfoPopupDelegate CreateInfoPopupEvent;
    public event IsMenuActivate IsMenuActivateEvent;
    public event OpenGetWayDelegate OpenGetWayEvent;
    public event ToastingDelegate ToastingEvent;
    public event PlaySoundDelegate PlaySound;
    public event UpdateBattlePowerDelegate UpdateBattlePowerEvent;
    public event ShortCutRefineryDelegate ShortCutRefineryEvent;
    public event ShortCutRefineryDetailDelegate ShortCutRefineryDetailEvent;
    public event SetPopupPageDelegate SetPopupPageEvent;
    public event GoUltimateRefineryDelegate GoUltimateRefinery;

    /// <summary>
    /// This is the grandparent of the popup, set in EntryAction; alert and get-way popups are
    /// looked up or anchored under it.
    /// </summary>
    private Transform m_trnfRefinery;
    private Transform m_trnfRightDisplay;
    private RectTransform m_trnfSelectMark;
    private RectTransform m_trnfNowBoard;
    private Transform m_trnfTextOpt;
    /// <summary>
    /// The three left displays, indexed by the ENCHANT constants and filled from
    /// LeftDisplay/Display0..2.
    /// </summary>
    private Transform[] m_trnfDisplay = new Transform[3];
    private Transform m_trPopupAdjuvantInsert;
    private GameObject m_objRefineryItem;
    private Toggle m_toggleUseOwned;

    /// <summary>
    /// It stays -1 until the first tab switch, so the first switch always counts as a change.
    /// </summary>
    private int m_nDisplayIndex = -1;
    /// <summary>
    /// The right-hand inventory tab, following CheckContain: 0 for equipped and 1 for the bag.
    /// </summary>
    private int m_nInventoryIndex = 0;
    private int m_nSelectedItemIndex = -1;
    /// <summary>
    /// Set by the shortcut methods and cleared at the end of OnChangeLeftToggleValue, so it lasts
    /// for one tab switch.
    /// </summary>
    private bool m_bIsDirect = false;
    private bool m_bUseOwned;
    private bool m_bUseGold;
    private bool m_bTryUltimateEnchant;

    private System.Collections.Generic.List<HeroGear> m_equippedGearList = new System.Collections.Generic.List<HeroGear>();
    private System.Collections.Generic.List<HeroGear> m_invenGearList = new System.Collections.Generic.List<HeroGear>();
    private System.Collections.Generic.List<HeroGear> m_nowGearList = new System.Collections.Generic.List<HeroGear>();
    private HeroGear m_selectedGear = null;
    private HeroGear m_previewGear = null;
    private HeroGear m_SelectGear = null;

    /// <summary>
    /// Resources for the current operation. A gem toggle replaces the list with one entry, and the
    /// adjuvant adds an entry that requires one item.
    /// </summary>
    private System.Collections.Generic.List<EnchantResource> m_enchantResourceList = new System.Collections.Generic.List<EnchantResource>();
    private ClientCommon.PacketData.PDAccountHeroGearAttribute[] m_changedAttributes;
    private int m_nAssistantItemId = 0;                 // 보조제 ID
    private int m_selectedGemId = -1;
    private int m_nAlertCode = 0;
    /// <summary>
    /// The pending alert codes; OnApplyAlert consumes them from the front.
    /// </summary>
    private System.Collections.Generic.List<int> m_nAlertCodeList = new System.Collections.Generic.List<int>();
    private int m_nCurBattlePoint = 0;
    private int m_nSuccessProbablity = 0;               // 성공 확률
    /// <summary>
    /// These costs are long, so large gold totals do not overflow int when the two pools are
    /// summed.
    /// </summary>
    private long m_nRequireWealth = 0;                  // 비용
    private long m_nOwnWealth = 0;                      // 비용 - 개인 재화
    private long m_nUnownWealth = 0;                    // 비용 - 타 캐릭터 재화
    private int m_nRequiredGold = 0;
    private int m_nRequiredDia = 0;
    #endregion

    #region Entry Action
    public void EntryAction(bool bEnchantable = false)
    {
        // The popup needs at least two ancestors, or this access throws.
        m_trnfRefinery = transform.parent.parent;
        m_trnfRightDisplay = transform.Find("RightDisplay");
        m_trnfSelectMark = m_trnfRightDisplay.Find("ImageSelect").GetComponent<RectTransform>();
        m_trnfTextOpt = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;
        for (int i = 0; i < m_trnfDisplay.Length; i++)
            m_trnfDisplay[i] = transform.Find("LeftDisplay/Display" + i);

        Transform trnfToggles = transform.Find("Toggles");
        for (int i = 0; i < m_trnfDisplay.Length; i++)
        {
            // Copying i gives each lambda its own index. A lambda that captured the for variable
            // would read 3 after the loop.
            int nIndex = i;
            Toggle toggle = trnfToggles.Find("Toggle" + nIndex).GetComponent<Toggle>();
            toggle.onValueChanged.RemoveAllListeners();
            toggle.onValueChanged.AddListener((bool bOn) =>
            {
                // Only the on edge reacts; the off event of the tab being left is ignored.
                if (bOn)
                    OnChangeLeftToggleValue(nIndex, true);
            });
            InsertSoundEvent(toggle.transform, 1);
        }

        // Setup runs before Toggle0 is switched on, because that toggle's handler builds the
        // display.
        InitUlitmateAwake();
        InitUltimateEnchant();
        FindGear();

        m_nInventoryIndex = 0;
        // If Toggle0 is already on, no onValueChanged fires and the display is not rebuilt by this
        // line.
        trnfToggles.Find("Toggle0").GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// 왼쪽 탭(0 각성, 1 재련, 2 보석)으로 바꾼다. 탭을 직접 누른 경우(bFromToggle)는 바로가기 선택을 푼다.
    /// </summary>
    private void OnChangeLeftToggleValue(int nDisplayIndex, bool bFromToggle)
    {
        // The index resets only when a tap changes tabs without a shortcut. For example, going
        // from tab 0 to tab 2 by tap sets it to 0, while a shortcut keeps 1.
        if (bFromToggle && m_nDisplayIndex != nDisplayIndex && !m_bIsDirect)
            m_nInventoryIndex = 0;

        m_nDisplayIndex = nDisplayIndex;
        for (int i = 0; i < m_trnfDisplay.Length; i++)
            m_trnfDisplay[i].gameObject.SetActive(i == nDisplayIndex);

        // The page id is a base number plus the tab index, so tab 2 sends 2723.
        if (SetPopupPageEvent != null)
            SetPopupPageEvent(2721 + nDisplayIndex);

        // This runs after m_nDisplayIndex and the active display are set, so the rebuild sees the
        // new tab.
        InitDisplay(m_trnfDisplay[nDisplayIndex]);
        ActivateInventory();
        // Clearing the flag makes later manual taps reset the inventory index again.
        m_bIsDirect = false;
    }
    #endregion

    #region Helper
    /// <summary>
    /// Searches the equipped gear first, then inventory slots of type 1. It returns 0 for equipped
    /// gear, 1 for gear in the bag, and 0 when nothing matches; when nothing matches,
    /// m_selectedGear is left as it was.
    /// </summary>
    private int CheckContain(string sAccountHeroGearId, bool bSelection)
    {
        for (int index = 0; index < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; ++index)
        {
            HeroGear heroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[index].HeroGear;
            if (heroGear.AccountHeroGearId == sAccountHeroGearId)
            {
                if (bSelection)
                    m_selectedGear = heroGear;
                return 0;
            }
        }
        for (int index = 0; index < Config.instance.SelectedPlayCharacter.InventoryList.Count; ++index)
        {
            if (Config.instance.SelectedPlayCharacter.InventoryList[index].SlotItemType == (byte)1)
            {
                // The cast expects every slot of type 1 to hold a HeroGear.
                HeroGear heroGear = (HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[index].SlotItem;
                if (heroGear.AccountHeroGearId == sAccountHeroGearId)
                {
                    if (bSelection)
                        m_selectedGear = heroGear;
                    return 1;
                }
            }
        }
        return 0;
    }

    // 귀속(Owned) 재료 수
    private int CatchOwnedResourceCount(int nItemID)
    {
        return CatchResourceCount(nItemID, true);
    }

    // 비귀속 재료 수
    private int CatchUnownedResourceCount(int nItemID)
    {
        return CatchResourceCount(nItemID, false);
    }

    private int CatchResourceCount(int nItemID, bool bOwned)
    {
        // Sums slot.Count over type-2 slots that have this item id and this owned flag. Two owned
        // slots of 5 and 3 give 8, and no match gives 0.
        int nCount = 0;
        foreach (InventorySlot slot in Config.instance.SelectedPlayCharacter.InventoryList)
        {
            if (slot.SlotItemType == (byte)2)
            {
                HeroItem heroItem = (HeroItem)slot.SlotItem;
                if (heroItem.ItemId == nItemID && heroItem.Owned == bOwned)
                    nCount += slot.Count;
            }
        }
        return nCount;
    }

    // 귀속 여부와 관계없는 전체 재료 수
    private int CatchResourceCount(int nItemID)
    {
        // The total ignores binding: owned 8 plus unowned 2 gives 10.
        return CatchOwnedResourceCount(nItemID) + CatchUnownedResourceCount(nItemID);
    }

    private bool GetIsBlessed(HeroGear heroGear)
    {
        // Gear counts as blessed when the five bless stats sum above zero.
        return heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStrength + heroGear.BlessStamina + heroGear.BlessCritical > 0;
    }

    // 부족하면 빨강(8), 충분하면 흰색(1)
    private void ChangeTextColorTroughCompare(long origin, long target, Text text)
    {
        // Only a strictly smaller origin turns red, so 300 against a target of 300 stays white.
        text.color = (origin < target) ? GetColor32(8) : GetColor32(1);
    }

    private void AssembleGearSlot(Transform trnf, HeroGear gear)
    {
        // The grade is zero-padded to two digits, so grade 3 loads "grd_03".
        trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId);
        trnf.Find("ImageItem").gameObject.SetActive(true);
        trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("D2"));
        // The effect sprite loads only for blessed gear, while visibility is set on the next line
        // in both cases.
        if (GetIsBlessed(gear))
            trnf.Find("ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + gear.Grade.ToString("D2"));
        trnf.Find("ImageEffect").gameObject.SetActive(GetIsBlessed(gear));
        trnf.Find("ImageLock").gameObject.SetActive(gear.Owned);
        // At level 0 the awakening text is hidden, though its string is still set.
        trnf.Find("TextValue").gameObject.SetActive(gear.AwakeningLevel > 0);
        trnf.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], gear.AwakeningLevel);
        SetTierTextColor(trnf.Find("TextTier"), gear);
    }

    private void AssembleUltimateEnchantGearSlot(Transform trnf, HeroGear gear)
    {
        AssembleGearSlot(trnf, gear);
        // Tier text is forced visible whatever state AssembleGearSlot left it in.
        trnf.Find("TextTier").gameObject.SetActive(true);
    }

    private void AssembleGearTab(Transform trnf, HeroGear gear)
    {
        trnf.Find("TextName").GetComponent<Text>().text = gear.ItemName;
        // The element is shown only for gear types below 400 that have an element enchant level
        // above 0.
        bool bElement = gear.GearType < 400 && gear.AttrEnchantLevel > 0;
        if (bElement)
        {
            // This writes onto the gear object: the last two digits of the material id become
            // ElementalId, so 8103 gives 3.
            gear.ElementalId = gear.attrEnchantMaterialItemId % 100;
            trnf.Find("ImageElement").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + gear.ElementalId);
            trnf.Find("TextElement").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_041"], gear.ElementalName, gear.AttrEnchantLevel);
        }
        else
        {
            trnf.Find("TextNoElement").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_177"];
        }
        trnf.Find("TextNoElement").gameObject.SetActive(!bElement);
        trnf.Find("ImageElement").gameObject.SetActive(bElement);
        trnf.Find("TextElement").gameObject.SetActive(bElement);
    }
    #endregion

    #region 보석
    /// <summary>
    /// 보석 탭: 선택 장비의 보석 옵션과, 보석 토글마다 재료/골드. 토글을 고르면 그 보석으로 강화한다.
    /// </summary>
    private void ActivateEnchantGearGem()
    {
        Transform trnfDisplay = m_trnfDisplay[ENCHANT_RUNE];
        AssembleUltimateEnchantGearSlot(trnfDisplay.Find("SlotTopCenter"), m_selectedGear);
        trnfDisplay.Find("SlotTopCenter/ImageArrow").gameObject.SetActive(false);

        // Gem attributes are type-5 rows for this gear and its current awakening level; recipes
        // are matched by that same level.
        System.Collections.Generic.List<UltimateAwakeLevelAttr> ultimateAwakeLevels = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.AwakeLevel == m_selectedGear.AwakeningLevel && level.GearId == m_selectedGear.GearId && level.Type == 5);
        System.Collections.Generic.List<UltimateGemEnchantRecipe> recipes = Config.instance.UltimateGemEnchantRecipeList.FindAll(recipe => recipe.UltimateAwakeningLevel == m_selectedGear.AwakeningLevel);

        Transform gemSockets = trnfDisplay.Find("SlotTopCenter/GemSockets");
        gemSockets.gameObject.SetActive(true);
        // Bounded by both counts, so sockets beyond the attribute list keep their old text.
        for (int i = 0; i < gemSockets.childCount && i < ultimateAwakeLevels.Count; i++)
            gemSockets.GetChild(i).Find("TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(ultimateAwakeLevels[i].AttrId, m_selectedGear.GetGemOption(ultimateAwakeLevels[i].AttrId));

        trnfDisplay.Find("ImageMidBg/TextDescription").gameObject.SetActive(false);
        Transform toggles = trnfDisplay.Find("ImageMidBg/Gems/Toggles");
        trnfDisplay.Find("ImageMidBg/Gems").gameObject.SetActive(true);

        // Gold is read once when the tab is built; the toggle handlers use this snapshot.
        m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
        m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;

        for (int i = 0; i < toggles.childCount && i < ultimateAwakeLevels.Count; i++)
        {
            int nAttrId = ultimateAwakeLevels[i].AttrId;
            UltimateGemEnchantRecipe recipe = recipes.Find(attr => attr.AttrId == nAttrId);
            // A toggle without a recipe is left as it was, including its listeners.
            if (recipe == null)
                continue;

            Transform toggle = toggles.GetChild(i);
            // The displayed count is owned plus unowned, against the recipe's required amount.
            toggle.Find("TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_214"], CatchResourceCount(recipe.MaterialItemId), recipe.MaterialItemCount);
            toggle.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            toggle.GetComponent<Toggle>().onValueChanged.AddListener((bool bOn) =>
            {
                if (!bOn)
                    return;
                m_selectedGemId = recipe.MaterialItemId;
                m_nRequireWealth = recipe.Gold;
                // The list is replaced by one gem resource, so SetAlertCode checks only this gem.
                m_enchantResourceList.Clear();
                m_enchantResourceList.Add(new EnchantResource(recipe.MaterialItemId, CatchOwnedResourceCount(recipe.MaterialItemId), CatchUnownedResourceCount(recipe.MaterialItemId), recipe.MaterialItemCount));
                // "#,###,##0" groups thousands and keeps a zero, so 1234567 shows "1,234,567" and
                // 0 shows "0".
                trnfDisplay.Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = recipe.Gold.ToString("#,###,##0");
                ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, recipe.Gold, trnfDisplay.Find("ImageBotLeftBg/TextValue").GetComponent<Text>());
                // Alert codes are rebuilt before ManageEventSending so it sees this gem's state.
                SetAlertCode();
                ManageEventSending();
            });
        }
    }
    #endregion

    #region 보조제
    /// <summary>
    /// 각성 보조제 선택 팝업: 가진 보조제만 보여주고, 고른 것을 적용한다.
    /// </summary>
    private void OpenAdjuvantInsertPopup()
    {
        // Destroying first ensures only one adjuvant popup exists at a time.
        DestroyPopupAdjuvantInsert();

        m_trPopupAdjuvantInsert = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "PopupSelectAdjuvant")).transform;
        m_trPopupAdjuvantInsert.SetParent(transform);
        RectTransform rtm = m_trPopupAdjuvantInsert.GetComponent<RectTransform>();
        // Position and scale are reset after SetParent, which by default keeps the world
        // transform.
        rtm.anchoredPosition3D = new Vector3(0, 0, -50);
        rtm.localScale = Vector3.one;
        m_trPopupAdjuvantInsert.Find("PopupBackground/ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_018"];

        Transform trnfContent = m_trPopupAdjuvantInsert.Find("PopupBackground/Scroll View/Viewport/Content");
        // Candidates are items of the recipe's sub-material type, sorted by ascending id.
        System.Collections.Generic.List<Item> itemList = Config.instance.ItemList.FindAll(type => type.ItemType == Config.instance.GearUltimateNormalEnchantRecipe.SubMaterialItemType);
        itemList.Sort((id1, id2) => id1.ItemId.CompareTo(id2.ItemId));

        // This local is shared by the toggle and apply lambdas. It starts at 0, so applying
        // without a choice shows the toast.
        int nAssistantItemId = 0;
        foreach (Item item in itemList)
        {
            int nItemId = item.ItemId;
            int nLeftCount = Config.instance.SelectedPlayCharacter.GetInventoryItemCount(nItemId);
            // Items the character does not hold are not listed.
            if (nLeftCount <= 0)
                continue;

            Transform trnfItem = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "Adjuvant")).transform;
            trnfItem.SetParent(trnfContent);
            trnfItem.localScale = Vector3.one;
            trnfItem.Find("Background/ImageFrame/TextName").GetComponent<Text>().text = item.Name;
            // Value1 is scaled by 0.0001 before formatting, so 1500 becomes 0.15.
            trnfItem.Find("Background/TextDesc").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_252"], item.Value1 * 0.0001);
            trnfItem.Find("IconBackground/ImageIcon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + nItemId);
            trnfItem.Find("IconBackground/TextValue").GetComponent<Text>().text = nLeftCount.ToString();

            Toggle toggle = trnfItem.Find("Toggle").GetComponent<Toggle>();
            // A shared ToggleGroup makes the choices mutually exclusive.
            toggle.group = trnfContent.GetComponent<ToggleGroup>();
            toggle.onValueChanged.AddListener((bool bOn) => { if (bOn) nAssistantItemId = nItemId; });
        }

        m_trPopupAdjuvantInsert.Find("PopupBackground/TextEmpty").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_256"];
        // The empty message shows when the content has no children.
        m_trPopupAdjuvantInsert.Find("PopupBackground/TextEmpty").gameObject.SetActive(trnfContent.childCount <= 0);

        Button buttonApply = m_trPopupAdjuvantInsert.Find("PopupBackground/ButtonApply").GetComponent<Button>();
        buttonApply.onClick.AddListener(() =>
        {
            if (nAssistantItemId <= 0)
            {
                // The toast uses type 1, unlike the type 0 used in CallGetWay.
                ToastingEvent(Config.instance.Dic["A05_TXT_234"], 1, ToastPosition.Center);
                return;
            }
            int nPrevAssistantItemId = m_nAssistantItemId;
            // The previous adjuvant's resource is removed before the id changes, so the list keeps
            // at most one adjuvant entry.
            m_enchantResourceList.RemoveAll(resource => resource.ItemId == nPrevAssistantItemId);
            m_nAssistantItemId = nAssistantItemId;
            ApplyAdjuvantInsert(false);
            DestroyPopupAdjuvantInsert();
        });
        // Close destroys the popup without changing m_nAssistantItemId.
        m_trPopupAdjuvantInsert.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(DestroyPopupAdjuvantInsert);
    }

    private void DestroyPopupAdjuvantInsert()
    {
        // Clearing the field after Destroy makes repeated calls harmless.
        if (m_trPopupAdjuvantInsert != null)
        {
            Destroy(m_trPopupAdjuvantInsert.gameObject);
            m_trPopupAdjuvantInsert = null;
        }
    }

    /// <summary>
    /// 각성 화면의 보조제 칸을 m_nAssistantItemId 로 다시 그린다. bReset 이면 보조제를 뺀다.
    /// 보조제는 재료 목록에도 1 개로 더해진다.
    /// </summary>
    private void ApplyAdjuvantInsert(bool bReset)
    {
        if (bReset)
            m_nAssistantItemId = 0;

        Transform trnf = m_trnfDisplay[ENCHANT].Find("SlotTopCenter");
        // Any id above 0 counts as applied. Otherwise the default image and the grade-01 frame are
        // shown and the method returns.
        bool bApplied = m_nAssistantItemId > 0;
        trnf.Find("TextValue").gameObject.SetActive(bApplied);
        trnf.Find("ImageItem").gameObject.SetActive(bApplied);
        trnf.Find("ImageDefault").gameObject.SetActive(!bApplied);
        trnf.Find("ImageArrow").gameObject.SetActive(false);
        if (!bApplied)
        {
            trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            return;
        }

        // The id must exist in ItemList; Find returns null otherwise, and reading Grade then
        // throws.
        Item assistant = Config.instance.ItemList.Find(a => a.ItemId == m_nAssistantItemId);
        trnf.Find("TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.GetInventoryItemCount(m_nAssistantItemId).ToString();
        trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + assistant.Grade.ToString("D2"));
        trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + m_nAssistantItemId);
        // The Exists check keeps a redraw from adding the adjuvant twice; the adjuvant always
        // requires one item.
        if (!m_enchantResourceList.Exists(resource => resource.ItemId == m_nAssistantItemId))
            m_enchantResourceList.Add(new EnchantResource(m_nAssistantItemId, CatchOwnedResourceCount(m_nAssistantItemId), CatchUnownedResourceCount(m_nAssistantItemId), 1));
    }
    #endregion
}
