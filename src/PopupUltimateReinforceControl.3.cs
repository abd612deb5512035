using UnityEngine;
using System;
using LitJson;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class PopupUltimateReinforceControl : MonoBehaviour {

	const int ENCHANT = 0;
	const int ENCHANT_ELEMENT = 1;
	const int ENCHANT_RUNE = 2;

	/// - 재료 보여주기
	/// - trnf : 재료 템플릿 트랜스폼
	/// - resourceList : 재료 리소스 리스트
	private void AssembleResourceSlot(Transform trnf, EnchantResource resource){
		// Slots for materials this upgrade doesn't need are hidden and left otherwise untouched.
		trnf.gameObject.SetActive(resource.IsRequire);
		if (!resource.IsRequire) return;
		trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + resource.ItemId);
		trnf.Find("TextName").GetComponent<Text>().text = resource.ItemName;
		// Count text uses color type 1 (white) when enough, type 8 (red) when short.
		if(resource.IsEnough){
			trnf.Find("TextCount").GetComponent<Text>().color = (Color)GetColor32(1);
		}else{
			trnf.Find("TextCount").GetComponent<Text>().color = (Color)GetColor32(8);
		}

		trnf.Find("TextCount").GetComponent<Text>().text = String.Format(Config.instance.Dic["A05_TXT_101"], resource.ItemCount, resource.RequireItemCount);

		// Slots are reused between refreshes, so old listeners are removed first to avoid opening
		// several item popups per click.
		trnf.GetComponent<Button>().onClick.RemoveAllListeners();
		trnf.GetComponent<Button>().onClick.AddListener(() => {
			// Find returns null when no item matches the id, and OpenItemPopup receives that null.
			OpenItemPopup(Config.instance.ItemList.Find(ss => ss.ItemId == resource.ItemId));
		});

		InsertSoundEvent(trnf, 1);
	}

	/// - 컬러를 String으로
	private string CoverColorToString(int nColorType, string sContents)
	{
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
        // Unlisted color types fall back to opaque white.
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
		EventTrigger eventTrigger = trnf.GetComponent<EventTrigger>();

		if (eventTrigger == null)
		{
			eventTrigger = trnf.gameObject.AddComponent<EventTrigger>();
		}

		// A fresh entry each call, and the trigger list is cleared before adding it, so repeated
		// calls on the same button keep exactly one click sound. Unknown nType leaves a click
		// entry with no sound.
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

		trnf.GetComponent<EventTrigger>().triggers.Clear();
		trnf.GetComponent<EventTrigger>().triggers.Add(entry);
	}

	private void PlayButtonSound(BaseEventData data)
	{
		PlaySound.Invoke("BTN");
	}

	private void PlayToggleSound(BaseEventData data)
	{
		PlaySound.Invoke("CHK");
	}

	public void ShortCutUltimateGemEnchant(string sAccountHeroGearId)
	{
		// The second argument to CheckContain is true in both ultimate shortcuts.
		int index = CheckContain(sAccountHeroGearId, true);
		m_bIsDirect = true;
		// If the rune tab is already showing, setting its toggle again would not fire a change, so
		// the handler is called directly when the same inventory slot is reselected.
		if(m_nDisplayIndex == ENCHANT_RUNE) {
			if (m_nInventoryIndex == index) {
				Debug.Log("1111111111");
				OnChangeLeftToggleValue(m_nInventoryIndex, false);
			} else {
				Debug.Log("1111111111");
				m_nInventoryIndex = index;
				m_trnfRightDisplay.Find("Toggles/Toggle"+index).GetComponent<Toggle>().isOn = true;
			}
		} else {
			Debug.Log("1111111111");
			m_nInventoryIndex = index;
			// Switching to the rune tab (Toggle2) lets the tab change handle display;
			// m_nInventoryIndex is set first so that handler sees the chosen slot.
			transform.Find("Toggles/Toggle2").GetComponent<Toggle>().isOn = true;
		}
		// Shortcut entry always forces the use-owned option on.
		m_toggleUseOwned.isOn = true;
	}

	public void ShortCutUltimateReinforcement(string sAccountHeroGearId)
	{
		int index = CheckContain(sAccountHeroGearId, true);
		m_bIsDirect = true;
		// Same same-slot workaround as the rune shortcut, for the element tab and its Toggles1
		// group.
		if(m_nDisplayIndex == ENCHANT_ELEMENT) {
			if (m_nInventoryIndex == index) {
				OnChangeLeftToggleValue(m_nInventoryIndex, false);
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

	/// <summary>
	/// Toggle indices 0, 1, 2 match ENCHANT, ENCHANT_ELEMENT and ENCHANT_RUNE.
	/// </summary>
	public void ShortCutEnchant(bool isDirect)
	{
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

	    // Total spendable wealth from both pools, e.g. 300 owned + 500 unowned = 800; the checks
	    // below compare it against m_nRequireWealth with a strict greater-than, so a total exactly
	    // equal to the requirement never raises a warning.
	    long total = m_nOwnWealth + m_nUnownWealth;

	    m_nAlertCodeList.Clear();
		int nCurAlertCode = 0;

		if (!m_selectedGear.Owned) {
			nCurAlertCode = 0;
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

				// Wealth check runs after the item loop and can set the code even when no item
				// triggered it; it only ever sets, never clears, the code.
				if (total > m_nRequireWealth && m_nOwnWealth > 0) {
					nCurAlertCode = lackWealth;
				}
			} else {
				for (int i = 0; i < m_enchantResourceList.Count; ++i) {
					if (!m_enchantResourceList[i].IsRequire)
						continue;

					if (m_enchantResourceList[i].IsEnough) {
						if (m_enchantResourceList[i].RequireItemCount >
							m_enchantResourceList[i].UnOwnItemCount) {
							nCurAlertCode = lackWealth;
							break;
						}
					}
				}

				// Warns when the unowned pool alone cannot cover the cost but the total can, e.g.
				// require 600, unowned 500, total 800.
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

				    if (m_enchantResourceList[i].IsEnough) {
					    if (m_enchantResourceList[i].RequireItemCount >
					        m_enchantResourceList[i].OwnItemCount) {
						    nCurAlertCode = enough;
						    break;
					    }
				    }
			    }

				// Same rule as the unowned branch but measured against the owned pool, e.g.
				// require 600, owned 300, total 800.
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
        // Maps a missing material id to the place it can be obtained; ids 0 and 1 stand for gold
        // and dia, and unmapped ids show a toast instead.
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
                ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_200"], 0, ToastPosition.Center);
                break;
        }
    }

    //알람창 예외 상황들
    const int PARTS_USE_2 = 1;
    const int MODE_NO_WEALTH_WARNING = 2;
    const int SHORT_GEMSTONE = 3;

    private void OpenAlert(int nAlertCode)
    {
		// The alert popup is created first; the Find below relies on it existing under
		// m_trnfRefinery.
		CreateAlertPopupEvent.Invoke();
        Transform _trnfAlert = m_trnfRefinery.Find("PopupAlert/PopupBackground");

        //리스트에 추가된 경고창 코드에 따라 경고창 메시지를 교체함
        switch (nAlertCode)
        {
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

        _trnfAlert.parent.gameObject.SetActive(true);
    }

    private void OnApplyAlert()
    {
        Transform trnfAlert = m_trnfRefinery.Find("PopupAlert/PopupBackground");
        trnfAlert.parent.gameObject.SetActive(false);
        // Drops the head of the list so ManageEventSending sees the next pending code; this
        // assumes OpenAlert was shown for m_nAlertCodeList[0] and the list is not empty.
        m_nAlertCodeList.RemoveAt(0);
        ManageEventSending();
    }

    /// <summary>
    /// Cancel and close only hide the popup and leave m_nAlertCodeList untouched, so the same code
    /// is still at the head on the next attempt.
    /// </summary>
    private void OnCancelAlert()
    {
        Transform trnfAlert = m_trnfRefinery.Find("PopupAlert/PopupBackground");
        trnfAlert.parent.gameObject.SetActive(false);
    }

    private void OnCloseAlert()
    {
        Transform trnfAlert = m_trnfRefinery.Find("PopupAlert/PopupBackground");
        trnfAlert.parent.gameObject.SetActive(false);
    }
}
