using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;

/// <summary>
/// 강화 관련 이벤트들을 조정합니다.
/// </summary>
public partial class PopupReinforceControl : MonoBehaviour {

	/// <summary>
	/// 강화 단축키 입니다.
	/// 선택된 장비로 강화 정보를 셋팅하고 강화를 속행합니다.
	/// </summary>
	public void ShortCutEnchant(string sAccountHeroGearId){
		// The second argument to CheckContain is passed as true; the returned value is used as the
		// inventory tab index below.
		int nInven = CheckContain(sAccountHeroGearId, true);
		m_bIsDirect = true;
		// When another tab is open, switching the top toggle redraws the tab with the stored
		// m_nInventoryIndex. On the same tab with the same inventory, toggling on again would not
		// fire, so the redraw is called directly.
		if(this.m_nDisplayIndex != 0){
			this.m_nInventoryIndex = nInven;
			base.transform.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
		}else{
			if(m_nInventoryIndex == nInven){
				OnChangeLeftToggleValue(m_nDisplayIndex, false);
			}else{
				this.m_nInventoryIndex = nInven;
				m_trnfRightDisplay.Find("Toggles0/Toggle" + nInven).GetComponent<Toggle>().isOn = true;
			}
		}
		// Set after the tab switch so these defaults are not overwritten by the redraw. Owned
		// resources are allowed and the scroll is off by default.
		m_toggleUseOwned.isOn = true;
		m_toggleUseScroll.isOn = false;
	}

	/// <summary>
	/// 원소 강화 단축키 입니다.
	/// 선택된 장비로 강화 정보를 셋팅하고 강화를 속행합니다.
	/// </summary>
	public void ShortCutEnchantElement(string sAccountHeroGearId){
		int nInven = CheckContain(sAccountHeroGearId, true);
		m_bIsDirect = true;
		if(this.m_nDisplayIndex != 1){
			this.m_nInventoryIndex = nInven;
			base.transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
		}else{
			if(m_nInventoryIndex == nInven){
				OnChangeLeftToggleValue(m_nDisplayIndex, false);
			}else{
				this.m_nInventoryIndex = nInven;
				m_trnfRightDisplay.Find("Toggles1/Toggle" + nInven).GetComponent<Toggle>().isOn = true;
			}
		}
		m_toggleUseOwned.isOn = true;
		m_toggleUseScroll.isOn = false;
	}


	/// <summary>
	/// 룬 인챈트 단축키 입니다.
	/// 선택된 장비로 강화 정보를 셋팅하고 강화를 속행합니다.
	/// </summary>
	public void ShortCutRuneEnchant(string sAccountHeroGearId){
		int nInven = CheckContain(sAccountHeroGearId, true);
		m_bIsDirect = true;
		if(this.m_nDisplayIndex != 2){
			this.m_nInventoryIndex = nInven;
			base.transform.Find("Toggles/Toggle2").GetComponent<Toggle>().isOn = true;
		}else{
			if(m_nInventoryIndex == nInven){
				OnChangeLeftToggleValue(m_nDisplayIndex, false);
			}else{
				this.m_nInventoryIndex = nInven;
				// Unlike the other tabs, the rune tab's inventory toggles sit under "Toggles", not
				// "Toggles2".
				m_trnfRightDisplay.Find("Toggles/Toggle" + nInven).GetComponent<Toggle>().isOn = true;
			}
		}
		// The first socket is selected by default. The scroll toggle is not reset here, unlike the
		// other shortcuts.
		m_trnfDisplay[2].Find("ImageMidBg/Sockets/Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
		m_toggleUseOwned.isOn = true;
	}

	/// <summary>
	/// 강화 단축키 입니다.
	/// 선택된 장비로 강화 정보를 셋팅하고 강화를 속행합니다.
	/// </summary>
	public void ShortCutEnchant(bool isDirect){
		m_bIsDirect = isDirect;
		base.transform.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
	}

	/// <summary>
	/// 원소 강화 단축키 입니다.
	/// 선택된 장비로 강화 정보를 셋팅하고 강화를 속행합니다.
	/// </summary>
	public void ShortCutEnchantElement(bool isDirect){
		m_bIsDirect = isDirect;
		base.transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
	}


	/// <summary>
	/// 룬 인챈트 단축키 입니다.
	/// 선택된 장비로 강화 정보를 셋팅하고 강화를 속행합니다.
	/// </summary>
	public void ShortCutRuneEnchant(bool isDirect){
		m_bIsDirect = isDirect;
		base.transform.Find("Toggles/Toggle2").GetComponent<Toggle>().isOn = true;
	}

	/// <summary>
	/// 문자열을 새로 삽입합니다.
	/// </summary>
	public void InitElementPopupString(){
		Transform trnfTmp = m_trnfRefinery.Find("PopupSelectElement/PopupBackground");
		trnfTmp.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_003"];//원소 강화
		trnfTmp.Find("ImageBoard/Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_028"];//화염
		trnfTmp.Find("ImageBoard/Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_029"];//냉기
		trnfTmp.Find("ImageBoard/Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_030"];//번개
		trnfTmp.Find("ImageBoard/Toggles/Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_031"];//빛
		trnfTmp.Find("ImageBoard/Toggles/Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_032"];//어둠
		trnfTmp.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_011"];//확인
	}



	/// <summary>
	/// Hides the first five entries of t; OpenElementPopup must have filled t at least once before
	/// this runs.
	/// </summary>
	void resetToggles(){
		for (int i = 0; i < 5; ++i)
		{
			t[i].SetActive(false);
		}
	}
	/// <summary>
	/// 대상 원소 강화시 원소 선택 팝업을 보여줍니다.
	/// 원소 선택 팝업을 통해 원소가 선택됩니다.
	/// </summary>
	void OpenElementPopup(){
		CreateSelectElementPopupEvent.Invoke();
		Transform ElementPopup = m_trnfRefinery.Find("PopupSelectElement/PopupBackground");
		Transform Toggles = m_trnfRefinery.Find("PopupSelectElement/PopupBackground/ImageBoard/Toggles");

		Toggles.Find("Toggle0/textGrid/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_209"];
		Toggles.Find("Toggle0/textGrid/Text2").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_210"];
		Toggles.Find("Toggle0/textGrid/Text3").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_207"];
		Toggles.Find("Toggle1/textGrid/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_209"];
		Toggles.Find("Toggle1/textGrid/Text2").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_210"];
		Toggles.Find("Toggle1/textGrid/Text3").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_211"];
		Toggles.Find("Toggle2/textGrid/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_204"];
		Toggles.Find("Toggle2/textGrid/Text2").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_205"];
		Toggles.Find("Toggle3/textGrid/Text3").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_215"];
		Toggles.Find("Toggle3/textGrid/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_209"];
		Toggles.Find("Toggle3/textGrid/Text2").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_210"];
		Toggles.Find("Toggle4/textGrid/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_209"];
		Toggles.Find("Toggle4/textGrid/Text2").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_210"];
		Toggles.Find("Toggle4/textGrid/Text3").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_206"];


		// 버튼 처리
		ElementPopup.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		ElementPopup.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate(){
			CloseElementPopup();
		});

		ElementPopup.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
		ElementPopup.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(delegate(){
			ApplyElementPopup();
		});

		InsertSoundEvent(ElementPopup.Find("ButtonClose"), 1);
		InsertSoundEvent(ElementPopup.Find("ButtonApply"), 1);


		// toggle 처리
		for(int i = 0; i < 5; i++){
			// Copied per pass so each listener captures its own index; capturing i would make
			// every toggle report the final value of i.
			int tmpIndex = i;
			Toggles.Find("Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			Toggles.Find("Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value){
				if( value == true )
				{
					// Toggle i maps to goal element i + 1, so m_nGoalElement runs from 1 to 5 and
					// is never 0 here.
					SelectNewElement(tmpIndex + 1);
				}
			});
			InsertSoundEvent(Toggles.Find("Toggle" + tmpIndex), 2);
			// t gains five entries on every call and is never cleared here, so indices 0 to 4
			// always refer to the toggles added on the first call.
			t.Add(Toggles.Find("Toggle" + tmpIndex).gameObject);
		}

		resetToggles();

		// Only the toggle matching the gear's element material is made active and selected. Any
		// other id leaves all five hidden and none selected, and m_nGoalElement keeps its previous
		// value.
		switch(m_selectedGear.attrEnchantMaterialItemId)
		{
			case 3003:	// 화염 원소
				t[2].SetActive(true);
				Toggles.Find("Toggle2").GetComponent<Toggle>().isOn = true;
				break;
			case 3004:	// 냉기 원소
				t[3].SetActive(true);
				Toggles.Find("Toggle3").GetComponent<Toggle>().isOn = true;
				break;
			case 3001:	// 번개 원소
				t[0].SetActive(true);
				Toggles.Find("Toggle0").GetComponent<Toggle>().isOn = true;
				break;
			case 3005:	// 빛 원소
				t[4].SetActive(true);
				Toggles.Find("Toggle4").GetComponent<Toggle>().isOn = true;
				break;
			case 3002:	// 어둠 원소
				t[1].SetActive(true);
				Toggles.Find("Toggle1").GetComponent<Toggle>().isOn = true;
				break;
		}


		ElementPopup.parent.gameObject.SetActive(true);
	}

	/// <summary>
	/// 원소 팝업을 끕니다.
	/// </summary>
	void CloseElementPopup(){
		resetToggles();
		Transform ElementPopup = m_trnfRefinery.Find("PopupSelectElement/PopupBackground");
		// Clears the selected gear and redraws the current tab, so closing the popup cancels the
		// selection rather than just hiding it.
		m_selectedGear = null;
		OnChangeLeftToggleValue(m_nDisplayIndex, false);
		m_trnfSelectMark.gameObject.SetActive(false);
		ElementPopup.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// 원소를 선택 확정짓습니다.
	/// </summary>
	void ApplyElementPopup(){
		resetToggles();
		Transform ElementPopup = m_trnfRefinery.Find("PopupSelectElement/PopupBackground");
		ElementPopup.parent.gameObject.SetActive(false);
		// Runs before the toggles are turned off below, so the chosen m_nGoalElement is drawn
		// before any later toggle event.
		ActivateEnchantGearElemental();	// UI를 그리기 위해
		// 토글들을 다 끕니다.
		SetAllToggleOff(ElementPopup.Find("ImageBoard/Toggles"));
	}

	/// <summary>
	/// 원소 팝업에서 원소를 선택합니다.
	/// </summary>
	void SelectNewElement(int nElementIndex){
		m_nGoalElement = nElementIndex;
	}
	/// <summary>
	/// 경고창을 띄웁니다.
	/// </summary>
	void OpenAlert(int nAlertCode){
		CreateAlertPopupEvent.Invoke();
		Transform alertPopup = m_trnfRefinery.Find("PopupAlert/PopupBackground");

		switch(nAlertCode){
		case 1:
			alertPopup.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_218"];//강화 확률이 마이너스입니다. 그래도 강화하시겠습니까?
			break;
		case 2:
			alertPopup.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_059"];//보유중인 자원으로 강화할 수 있는 프로텍션 보석이 아예 없으시군요.
			break;
		case 3:
			alertPopup.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_060"];//파괴시 강화가 초기화 될 수 있으니 주의 하시기 바랍니다.\n그래도 강화 하시겠습니까?
			break;
		}

		alertPopup.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
		alertPopup.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(delegate (){
			OnApplyAlert();
		});

		alertPopup.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		alertPopup.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate (){
			OnCloseAlert();
		});

		alertPopup.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
		alertPopup.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(delegate (){
			OnCancelAlert();
		});

		InsertSoundEvent(alertPopup.Find("ButtonApply"), 1);
		InsertSoundEvent(alertPopup.Find("ButtonClose"), 1);
		InsertSoundEvent(alertPopup.Find("ButtonCancel"), 1);

		alertPopup.parent.gameObject.SetActive(true);
	}
	/// <summary>
	/// 알람창에서 확인을 눌렀을 경우
	/// </summary>
	void OnApplyAlert(){
		Transform alertPopup = m_trnfRefinery.Find("PopupAlert/PopupBackground");

		alertPopup.parent.gameObject.SetActive(false);
		// The head of m_nAlertCodeList is the alert just confirmed; it is removed before
		// ManageEventSending so the next queued alert, if any, is shown next. Cancel and close
		// leave the list as is, so the head stays queued.
		m_nAlertCodeList.RemoveAt(0);
		ManageEventSending();
	}
	/// <summary>
	/// 알람창에서 x(취소) 버튼을 눌렀을 경우.
	/// </summary>
	void OnCancelAlert(){
		Transform alertPopup = m_trnfRefinery.Find("PopupAlert/PopupBackground");
		alertPopup.parent.gameObject.SetActive(false);
	}
	/// <summary>
	/// 알람창에서 닫기 버튼을 눌렀을 경우.(현재는 취소 버튼과 같은 작동을 한다.)
	/// </summary>
	void OnCloseAlert(){
		Transform alertPopup = m_trnfRefinery.Find("PopupAlert/PopupBackground");
		alertPopup.parent.gameObject.SetActive(false);
	}

	// AlertCode를 셋팅합니다.
	void SetAlertCode(){
		// Rebuilt from scratch each time, so codes from an earlier attempt never carry over.
		m_nAlertCodeList.Clear();

		// The total counts both owned and unowned wealth; an alert is raised only when the total
		// covers the cost but owned funds would have to be spent.
		long nTotalMoney = m_nOwnWealth + m_nUnownWealth;

		int nAlertCode = 0;		//1번 : 강화 확률 마이너스	2번 : 프로텍션 보석 없음	3번 : 파괴시 강화 초기화

		if(m_selectedGear.Owned == false)
		{
			nAlertCode = 0;

			//유료/무료 재화 사용 채크가 되어있을 경우
			if(m_bUseOwned == true)
			{
				//강화 재료 아이템 채크(보드, 공용, 원석)
				for(int i = 0; i < m_enchantResourceList.Count; ++i)
				{
					if(m_enchantResourceList[i].IsRequire == true)
					{
						if(m_enchantResourceList[i].IsEnough == true)
						{
							if(m_enchantResourceList[i].OwnItemCount > 0)
							{
								nAlertCode = 2;
								break;
							}
						}
					}
				}

				//강화비 체크
				if(nTotalMoney > m_nRequireWealth && m_nOwnWealth > 0)
				{
					nAlertCode = 2;
				}
			}
			//체크가 되어있지 않을 경우
			else{
				//강화 재료 아이템 채크(보드, 공용, 원석)
				for(int i = 0; i < m_enchantResourceList.Count; ++i)
				{
					if(m_enchantResourceList[i].IsRequire == true)
					{
						if(m_enchantResourceList[i].IsEnough == true)
						{
							// The item is enough in total but the unowned count alone does not
							// cover the requirement, so owned items would be used.
							if(m_enchantResourceList[i].RequireItemCount > m_enchantResourceList[i].UnOwnItemCount)
							{
								nAlertCode = 2;
								break;
							}
						}
					}
				}
				//강화비 체크
				if(nTotalMoney > m_nRequireWealth && m_nRequireWealth > m_nUnownWealth)
				{
					nAlertCode = 2;
				}
			}
			//강화 대상 장비 체크
			if(m_gearMaterial != null){
				//소유하고 있는 경우일때
				if(m_gearMaterial.Owned == true)
				{
					nAlertCode = 2;
				}
			}
			
			// At most one code is queued per call; code 0 means nothing to warn about.
			if(nAlertCode != 0){
				m_nAlertCodeList.Add(nAlertCode);
			}
		}
		//대상 장비가 있으면(defult)
		else{
			//체크되어 있을 경우
			if(m_bUseOwned == true)
			{
				//강화 재료 아이템 체크(보드, 공용, 원석)
				for(int i = 0; i < m_enchantResourceList.Count; ++i)
				{
					if(m_enchantResourceList[i].IsRequire == true)
					{
						if(m_enchantResourceList[i].IsEnough == true)
						{
							// For an owned target, alert 1 is raised when owned items cannot cover
							// the requirement alone. Without m_bUseOwned nothing is queued for an
							// owned target.
							if(m_enchantResourceList[i].RequireItemCount > m_enchantResourceList[i].OwnItemCount)
							{
								nAlertCode = 1;
								break;
							}
						}
					}
				}
				//강화비 체크
				if(nTotalMoney > m_nRequireWealth && m_nRequireWealth > m_nOwnWealth)
				{
					nAlertCode = 1;
				}

				if(nAlertCode != 0){
					m_nAlertCodeList.Add(nAlertCode);
				}
			}
		}
	}
	void CheckScrollAlert(){
		// When no protection scroll is required, the scroll option is switched off instead of
		// being warned about.
		if(m_requireProtectionScroll.IsRequire == false)
		{
			m_toggleUseScroll.isOn = false;
		}else{
			if(m_bUseScroll == false){
				// Code 3 is appended after any code from SetAlertCode, so the scroll warning is
				// shown last.
				m_nAlertCodeList.Add(3);
			}
		}
	}

	/// <summary>
	/// 획득처 - 이동수단 확인
	/// </summary>
	void CallGetWay(int nItemId){
		switch(nItemId){
		case 0:	OpenGetWayEvent.Invoke(ShortageItem.TotalGold, m_trnfRefinery);	break;
		case 1:	OpenGetWayEvent.Invoke(ShortageItem.Dia, m_trnfRefinery);		break;
		case 3001: case 3002: case 3003: case 3004: case 3005:	
			OpenGetWayEvent.Invoke(ShortageItem.Card, m_trnfRefinery);	break;
		case 10001:	OpenGetWayEvent.Invoke(ShortageItem.Orichalcum, m_trnfRefinery);break;
		case 10002:	OpenGetWayEvent.Invoke(ShortageItem.ShiningOrichalcum, m_trnfRefinery);break;
		case 15001:	OpenGetWayEvent.Invoke(ShortageItem.ProtectScroll, m_trnfRefinery);break;
		case 17001: OpenGetWayEvent.Invoke(ShortageItem.MarblePiece, m_trnfRefinery);break;
		case 4001: case 4002: case 4003: case 4004: case 4005:
		case 5001: case 5002: case 5003: case 5004: case 5005 :
			OpenGetWayEvent.Invoke(ShortageItem.Rune, m_trnfRefinery);
			break;
		// Item ids without a known source only show a toast instead of opening the source popup.
		default:	ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_200"], 0, ToastPosition.Center);	break;
		}
	}
}
