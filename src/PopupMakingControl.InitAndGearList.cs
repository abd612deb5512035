using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using System;
using DG.Tweening;

public partial class PopupMakingControl : MonoBehaviour {
	//제련-룬 제거
	void InitRemoveRune()
	{
		Transform trnfDisplay2 = this.transform.Find("LeftDisplay/Display2");
		trnfDisplay2.Find("SlotTopCenter/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_129"];
		trnfDisplay2.Find("ImageMidBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_130"];

		trnfDisplay2.Find("ImageMidBg/Sockets/Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_135"];
		trnfDisplay2.Find("ImageMidBg/Sockets/Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_135"];
		trnfDisplay2.Find("ImageMidBg/Sockets/Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_135"];
		trnfDisplay2.Find("ImageMidBg/Sockets/Toggles/Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_135"];
		trnfDisplay2.Find("ImageMidBg/Sockets/Toggles/Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_135"];
		trnfDisplay2.Find("ImageMidBg/Sockets/Toggles/Toggle5/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_135"];

		trnfDisplay2.Find("ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_131"];
		trnfDisplay2.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_132"];
		trnfDisplay2.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_047"];

		Transform trnfRightDisplay = this.transform.Find("RightDisplay");
		trnfRightDisplay.Find("Toggles2/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_048"];
		trnfRightDisplay.Find("Toggles2/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_049"];

		trnfDisplay2.Find("SlotTopCenter").GetComponent<Button>().onClick.AddListener(() =>
		{
			if (m_selectedGear != null)
			{
				m_previewGear = m_selectedGear;
				OpenGearPopup(m_previewGear, true);
			}
		});
		InsertSoundEvent(trnfDisplay2.Find("SlotTopCenter"), 1);
				
		for (int i = 0; i < 6; i++)
		{
			int tmpIndex = i;

			trnfDisplay2.Find("ImageMidBg/Sockets/Toggles/Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			trnfDisplay2.Find("ImageMidBg/Sockets/Toggles/Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.AddListener((bool value) =>
			{
				if (value)
				{
					SelectRemovingRune(tmpIndex);
				}
			});
			InsertSoundEvent(trnfDisplay2.Find("ImageMidBg/Sockets/Toggles/Toggle" + tmpIndex), 2);
		}

		trnfDisplay2.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfDisplay2.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
		{
			if (m_selectedGear == null)
			{
				ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
				return;
			}
			else if (m_nSelectedSocketNo == -1)
			{
				ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_186"], 0, ToastPosition.Center);
				return;
			}

			m_nAlertCodeList.Clear();
			SetAlertCode();
			CheckEnoughResource(1);
			CheckEnoughResource(2);
			CheckEnoughResource(3);
			ManageEventSending();
		});
		InsertSoundEvent(trnfDisplay2.Find("ButtonApply"), 1);

		trnfRightDisplay.Find("Toggles2/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener((bool value) =>
		{
			if (value)
			{
				OnChangeInventoryToggleValue(0);
			}
			else
			{
				OffChangeInventoryToggleValue(0);
			}
		});
		trnfRightDisplay.Find("Toggles2/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener((bool value) =>
		{
			if (value)
			{
				OnChangeInventoryToggleValue(1);
			}
			else
			{
				OffChangeInventoryToggleValue(1);
			}
		});

		InsertSoundEvent(trnfRightDisplay.Find("Toggles2/Toggle0"), 1);
		InsertSoundEvent(trnfRightDisplay.Find("Toggles2/Toggle1"), 1);
	}

	//마블 생성
	void InitMarbleCreating()
	{
		Transform trnfDisplay = this.transform.Find("LeftDisplay/Display3");
		trnfDisplay.Find("SlotTopCenter/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_196"];

		trnfDisplay.Find("ImageMidBg/Resource/SlotLeft/TextName").GetComponent<Text>().text = Config.instance.ItemList.Find(item => item.ItemId == 17001).Name;
		trnfDisplay.Find("ImageMidBg/Resource/SlotRight/TextName").GetComponent<Text>().text = Config.instance.ItemList.Find(item => item.ItemId == 17002).Name;
		trnfDisplay.Find("ImageMidBg/Resource/ToggleCenter/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_195"];

		trnfDisplay.Find("ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_197"];
		trnfDisplay.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_198"];
		trnfDisplay.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_067"];
		
		Transform trnfRightDisplay = this.transform.Find("RightDisplay");
		Transform trnfMarbleMakingList = trnfRightDisplay.Find("MarbleMakingList");
		trnfMarbleMakingList.Find("ImageDescBg/TextDesc").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_194"];
		trnfMarbleMakingList.Find("Slots/Slot0/Tab/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_062"];

		trnfDisplay.Find("SlotTopCenter").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfDisplay.Find("SlotTopCenter").GetComponent<Button>().onClick.AddListener(() =>
		{
			if (m_selectedItem != null)
			{
				OpenItemPopup(m_selectedItem);
			}
		});
		InsertSoundEvent(trnfDisplay.Find("SlotTopCenter"), 1);

		trnfDisplay.Find("ImageMidBg/Resource/ToggleCenter").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
		trnfDisplay.Find("ImageMidBg/Resource/ToggleCenter").GetComponent<Toggle>().onValueChanged.AddListener((bool value) =>
		{
			if (value)
			{
				UseOwnedItem();
			}
			else
			{
				NotUseOwnedItem();
			}
		});
		InsertSoundEvent(trnfDisplay.Find("ImageMidBg/Resource/ToggleCenter"), 2);

		trnfDisplay.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfDisplay.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
		{
			if (m_selectedItem == null)
			{
				ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_187"], 0, ToastPosition.Center);
				return;
			}

			m_nAlertCodeList.Clear();
			SetAlertCode();
			CheckEnoughResource(1);
			CheckEnoughResource(2);
			CheckEnoughResource(3);
			ManageEventSending();
		});
		InsertSoundEvent(trnfDisplay.Find("ButtonApply"), 1);

		//제련 재료에 항목에 대한 이벤트 처리
		trnfMarbleMakingList.Find("Slots/Slot0/Slot").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfMarbleMakingList.Find("Slots/Slot0/Slot").GetComponent<Button>().onClick.AddListener(() =>
		{
			OpenItemPopup(Config.instance.ItemList.Find(delegate (Item item)
			{
				return item.ItemId == 28001;
			}));

			PlaySound.Invoke("BTN");
		});
		ActivateRefineryItem(trnfMarbleMakingList.Find("Slots").GetChild(0), 0, 28001);

		trnfRightDisplay.Find("Toggles3/Toggle3").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
		trnfRightDisplay.Find("Toggles3/Toggle3").GetComponent<Toggle>().onValueChanged.AddListener((bool value) =>
		{
			if (value)
			{
				OnChangeInventoryToggleValue(3);
			}
			else
			{
				OffChangeInventoryToggleValue(3);
			}
		});
	}

	public void EntryAction(bool bEnchantable = false)
	{
		InitTransform();
		InitString();
		InitToggle();
		InitButton();

		m_nInventoryIndex = 2;
		this.transform.Find("Toggles/Toggle3").GetComponent<Toggle>().isOn = true;
		this.transform.Find("Toggles/Button0/ContentsNoticeMark").gameObject.SetActive(bEnchantable);
	}

	#region 좌단 ON/OFF시 수행되는 함수
	///<summary>좌단 Toggle이 켜질 때 발생되는 이벤트, 좌단의 TabList를 변경시키고 그에 따라 우단의 Display를 변경한다.</summary>
	void OnChangeLeftToggleValue(int nDisplayIndex)
	{
		//재련/재련초기화 통합이벤트 발동으로 인한 DisplayIdex설정 변경
		nDisplayIndex = 3;
		
		m_bIsDirect = false;

		Toggle toggleDisplay = this.transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
		ChangeToggleLabel(toggleDisplay);

		m_nDisplayIndex = nDisplayIndex;
		ChangeDisplay(nDisplayIndex);
		InitDisplay(m_trnfDisplay[nDisplayIndex]);

		switch (nDisplayIndex)
		{
			case 0:
				if (!m_bIsDirect)
					m_nInventoryIndex = 2;
				break;
			case 1:
			case 2:
				if (!m_bIsDirect)
					m_nInventoryIndex = 0;
				break;
			case 3:
				if (!m_bIsDirect)
					m_nInventoryIndex = 3;
				break;
		}
		ActivateInventory();
	}

	///<summary>좌단 Toggle이 꺼질 때 발생되는 이벤트</summary>
	void OffChangeLeftToggleValue(int nDisplayIndex)
	{
		Toggle toggleDisplay = this.transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
		ChangeToggleLabel(toggleDisplay);
	}

	void ChangeToggleLabel(Toggle toggle)
	{
		Text toggleLabel = toggle.transform.Find("Label").GetComponent<Text>();
		if (toggle.isOn)
		{
			toggleLabel.fontSize = 33;
			toggleLabel.resizeTextMaxSize = 33;
			toggleLabel.color = new Color32(109, 60, 30, 255);
			toggleLabel.GetComponent<Outline>().enabled = true;
		}
		else
		{
			toggleLabel.fontSize = 30;
			toggleLabel.resizeTextMaxSize = 30;
			toggleLabel.color = new Color32(219, 167, 113, 255);
			toggleLabel.GetComponent<Outline>().enabled = false;
		}
	}

	///<summary>좌측 메뉴의 Display를 변경시켜 해당 Display에 설정된 우측 Display를 활성화시킨다.</summary>
	void ChangeDisplay(int nDisplayIndex)
	{
		for (int i = 0; i < m_trnfDisplay.Length; i++)
		{
			if (m_trnfDisplay[i] != null)
			{
				m_trnfDisplay[i].gameObject.SetActive(false);
			}
		}

		if (m_trnfDisplay[m_nDisplayIndex] == null)
		{
			if (m_objDisplay[m_nDisplayIndex] == null)
			{
#if UNITY_IOS
				if (nDisplayIndex == 2 || nDisplayIndex == 3)
				{
					m_objDisplay[m_nDisplayIndex] = Config.instance.LoadBundleAsset<GameObject>("gui.refinery.res", "MakingDisplay" + m_nDisplayIndex);
				}
				else
				{
					m_objDisplay[m_nDisplayIndex] = Config.instance.LoadBundleAsset<GameObject>("gui_refinery.res", "MakingDisplay" + m_nDisplayIndex);
				}
#else
				m_objDisplay[m_nDisplayIndex] = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "MakingDisplay" + m_nDisplayIndex);
#endif
			}
			m_trnfDisplay[m_nDisplayIndex] = UnityEngine.Object.Instantiate(m_objDisplay[m_nDisplayIndex]).transform;
			m_trnfDisplay[m_nDisplayIndex].name = "Display" + m_nDisplayIndex;
			m_trnfDisplay[m_nDisplayIndex].SetParent(this.transform.Find("LeftDisplay"));
			m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-450f, -21f, 0f);
			m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().localScale = Vector3.one;

			switch (m_nDisplayIndex)
			{
				case 0:
					FindItem();
					InitCreating();
					break;
				case 1:
					FindGear();
					InitMountRune();
					break;
				case 2:
					FindGear();
					InitRemoveRune();
					break;
				case 3:
					FindItem();
					InitMarbleCreating();
					break;
			}
		}
		else
			m_trnfDisplay[m_nDisplayIndex].gameObject.SetActive(true);
	}

	void InitDisplay(Transform trnf)
	{
		m_nRequireResourceCount1 = 0;
		m_nRequireResourceCount2 = 0;
		m_nRequireWealth = 0;

		m_nOwnResourceCount1 = 0;
		m_nOwnResourceCount2 = 0;
		m_nOwnWealth = 0;

		m_nUnownResourceCount1 = 0;
		m_nUnownResourceCount2 = 0;
		m_nUnownWealth = 0;

		if (!m_bIsDirect)
		{
			m_selectedGear = null;
			m_nSelectedItemIndex = -1;
		}
		m_selectedItem = null;
		m_previewGear = null;

		m_nSelectedSocketNo = -1;

		m_trnfSelectMark.gameObject.SetActive(false);

		if (trnf.Find("SlotTopCenter") != null)
		{
			//상단 대상 슬롯, 해당 슬롯의 이미지를 변경할 경우 변수에 할당하여야 한다.
			Transform trnfSlotTopCenter = trnf.Find("SlotTopCenter");
			trnfSlotTopCenter.Find("TextValue").gameObject.SetActive(false);
			trnfSlotTopCenter.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
			trnfSlotTopCenter.Find("ImageItem").gameObject.SetActive(false);
			trnfSlotTopCenter.Find("ImageEffect").gameObject.SetActive(false);
			trnfSlotTopCenter.Find("ImageArrow").gameObject.SetActive(true);
			trnfSlotTopCenter.Find("ImageLock").gameObject.SetActive(false);

			if (trnfSlotTopCenter.Find("TextMain") != null)
				trnfSlotTopCenter.Find("TextMain").gameObject.SetActive(true);
			if (trnfSlotTopCenter.Find("ButtonDelete") != null)
				trnfSlotTopCenter.Find("ButtonDelete").gameObject.SetActive(false);
		}

		if (trnf.Find("ImageMidBg") != null)
		{
			//상단 메시지에 대한 부분
			trnf.Find("ImageMidBg/TextDescription").gameObject.SetActive(true);

			//중단 재료에 대한 부분
			if (trnf.Find("ImageMidBg/Resource") != null)
			{
				trnf.Find("ImageMidBg/Resource").gameObject.SetActive(false);
			}

			if (!m_bIsDirect && m_toggleUseOwned != null)
				m_toggleUseOwned.isOn = false;
			if (trnf.Find("ImageMidBg/Resource/ToggleCenter") != null)
			{
				m_toggleUseOwned = trnf.Find("ImageMidBg/Resource/ToggleCenter").GetComponent<Toggle>();
				if (!m_bIsDirect)
				{
					m_toggleUseOwned.isOn = true;
					m_toggleUseOwned.onValueChanged.Invoke(true);
				}
			}
			if (trnf.Find("ImageMidBg/Resource/ToggleRight") != null)
			{
				m_toggleUseOwned = trnf.Find("ImageMidBg/Resource/ToggleRight").GetComponent<Toggle>();
				if (!m_bIsDirect)
				{
					m_toggleUseOwned.isOn = true;
					m_toggleUseOwned.onValueChanged.Invoke(true);
				}
			}

			//중단 소켓에 대한 부분
			if (trnf.Find("ImageMidBg/Sockets") != null)
			{
				trnf.Find("ImageMidBg/Sockets").gameObject.SetActive(false);
				SetAllToggleOff(trnf.Find("ImageMidBg/Sockets/Toggles"));
			}
		}

		//하단 정령석(소모되는 재료개수)
		if (trnf.Find("ImageBotLeftBg") != null)
		{
			trnf.Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = "0";
		}

		//하단 성공 확률(보유중인 재료개수)
		if (trnf.Find("ImageBotRightBg") != null)
		{
			trnf.Find("ImageBotRightBg/TextValue").GetComponent<Text>().text = "0";
		}
	}

	void SetAllToggleOff(Transform trnfToggleGroup)
	{
		for (int i = 0; i < trnfToggleGroup.childCount; i++)
		{
			int tmpIndex = i;
			if (trnfToggleGroup.GetChild(tmpIndex).GetComponent<Toggle>().isOn)
			{
				trnfToggleGroup.GetChild(tmpIndex).GetComponent<Toggle>().isOn = false;
			}
			else
			{
				trnfToggleGroup.GetChild(tmpIndex).GetComponent<Toggle>().onValueChanged.Invoke(false);
			}
		}
	}
	#endregion

	#region 인벤토리 ON/OFF시 수행되는 함수
	void FindGear()
	{
		if (m_bFindGear)
			return;

		// 착용중 장비
		m_equippedGearList.Clear();
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
		{
			m_equippedGearList.Add(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear);
		}
		//인벤토리 장비
		m_invenGearList.Clear();
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++)
		{
			if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == (int)Config.SlotItemType.Gear && ((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem).Identified)
			{
				m_invenGearList.Add((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem);
			}
		}

		SortGearList(m_equippedGearList);
		SortGearList(m_invenGearList);

		CreateGearList(m_equippedGearList, m_trnfRightDisplay.Find("Equipped/Mask/Board"));
		CreateGearList(m_invenGearList, m_trnfRightDisplay.Find("Inventory/Mask/Board"));

		m_bFindGear = true;
	}

	void SortGearList(List<HeroGear> gearList)
	{
		gearList.Sort(delegate (HeroGear gear1, HeroGear gear2)
		{
			if (gear1.GearType < gear2.GearType)
			{
				return -1;
			}
			else if (gear1.GearType == gear2.GearType)
			{
				uint nGearValue1 = 0;
				uint nGearValue2 = 0;

				nGearValue1 += (uint)(gear1.Tier * 100000);
				nGearValue1 += (uint)(gear1.Grade * 10000);
				nGearValue1 += (uint)(gear1.EnchantAwakeningLevel * 100);
				nGearValue1 += (uint)gear1.ElementalLevel;

				nGearValue2 += (uint)(gear2.Tier * 100000);
				nGearValue2 += (uint)(gear2.Grade * 10000);
				nGearValue2 += (uint)(gear2.EnchantAwakeningLevel * 100);
				nGearValue2 += (uint)gear2.ElementalLevel;
				if (nGearValue1 < nGearValue2)
				{
					return 1;
				}
				else if (nGearValue1 == nGearValue2)
				{
					if (gear1.GearId < gear2.GearId)
					{
						return 1;
					}
					else if (gear1.GearId == gear2.GearId)
					{
						return 0;
					}
					else
					{
						return -1;
					}
				}
				else
				{
					return -1;
				}
			}
			else
			{
				return 1;
			}
		});
	}

	///<summary>HeroGear의 정보들을 이용하여 GearList 프리팹을 생성시킨다.</summary>
	///<param self="trnfParent">GearList 프리팹이 착용되는 대상</param>
	void CreateGearList(List<HeroGear> gearList, Transform trnfParent)
	{
		if (m_objRefineryItem == null)
		{
#if UNITY_IOS
			m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui.refinery.res", "RefineryItem");
#else
			m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
#endif
		}

		for (int i = 0; i < gearList.Count; i++)
		{
			GameObject objRefineryItem = UnityEngine.Object.Instantiate(m_objRefineryItem);
			RectTransform rtrnfRefineryItem = objRefineryItem.GetComponent<RectTransform>();
			rtrnfRefineryItem.SetParent(trnfParent);
			rtrnfRefineryItem.anchoredPosition3D = Vector3.zero;
			rtrnfRefineryItem.offsetMin = Vector2.zero;
			rtrnfRefineryItem.offsetMax = Vector2.zero;
			rtrnfRefineryItem.localScale = Vector3.one;
			rtrnfRefineryItem.localRotation = Quaternion.Euler(Vector3.zero);

			AssembleGearSlot(objRefineryItem.transform.Find("Slot"), gearList[i]);
			AssembleGearTab(objRefineryItem.transform.Find("Tab"), gearList[i]);
		}
	}

	///<summary>빈 RefineryItem 프리팹을 하나 생성시킨다.</summary>
	///<param self="trnfParent">RefineryItem 프리팹이 착용되는 대상</param>
	void CreateGear(Transform trnfParent)
	{
		if (m_objRefineryItem == null)
		{
#if UNITY_IOS
			m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui.refinery.res", "RefineryItem");
#else
			m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
#endif
		}

		GameObject objRefineryItem = UnityEngine.Object.Instantiate(m_objRefineryItem);
		RectTransform rtrnfRefineryItem = objRefineryItem.GetComponent<RectTransform>();
		rtrnfRefineryItem.SetParent(trnfParent);
		rtrnfRefineryItem.anchoredPosition3D = Vector3.zero;
		rtrnfRefineryItem.offsetMin = Vector2.zero;
		rtrnfRefineryItem.offsetMax = Vector2.zero;
		rtrnfRefineryItem.localScale = Vector3.one;
		rtrnfRefineryItem.localRotation = Quaternion.Euler(Vector3.zero);
	}

	///<summary>장비의 목록을 다시 불러온다.</summary>
	void RefreshGear()
	{
		m_equippedGearList.Clear();
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
		{
			m_equippedGearList.Add(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear);
		}
		//인벤토리 장비
		m_invenGearList.Clear();
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++)
		{
			if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == (int)Config.SlotItemType.Gear)
			{
				m_invenGearList.Add((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem);
			}
		}

		SortGearList(m_equippedGearList);
		SortGearList(m_invenGearList);

		Transform trnfBoard = m_trnfRightDisplay.Find("Equipped/Mask/Board");
		for (int i = 0; i < trnfBoard.childCount; i++)
		{
			if (i < m_equippedGearList.Count)
			{
				trnfBoard.GetChild(i).gameObject.SetActive(true);
				AssembleGearSlot(trnfBoard.GetChild(i).Find("Slot"), m_equippedGearList[i]);
				AssembleGearTab(trnfBoard.GetChild(i).Find("Tab"), m_equippedGearList[i]);
			}
			else
			{
				trnfBoard.GetChild(i).gameObject.SetActive(false);
			}
		}
		if (trnfBoard.childCount < m_equippedGearList.Count)
		{
			for (int i = trnfBoard.childCount; i < m_equippedGearList.Count; i++)
			{
				CreateGear(trnfBoard);
				AssembleGearSlot(trnfBoard.GetChild(i).Find("Slot"), m_equippedGearList[i]);
				AssembleGearTab(trnfBoard.GetChild(i).Find("Tab"), m_equippedGearList[i]);
			}
		}

		trnfBoard = m_trnfRightDisplay.Find("Inventory/Mask/Board");
		for (int i = 0; i < trnfBoard.childCount; i++)
		{	
			if (i < m_invenGearList.Count)
			{
				trnfBoard.GetChild(i).gameObject.SetActive(true);
				AssembleGearSlot(trnfBoard.GetChild(i).Find("Slot"), m_invenGearList[i]);
				AssembleGearTab(trnfBoard.GetChild(i).Find("Tab"), m_invenGearList[i]);
			}
			else
			{
				trnfBoard.GetChild(i).gameObject.SetActive(false);
			}
		}
		if (trnfBoard.childCount < m_invenGearList.Count)
		{
			for (int i = trnfBoard.childCount; i < m_invenGearList.Count; i++)
			{
				CreateGear(trnfBoard);
				AssembleGearSlot(trnfBoard.GetChild(i).Find("Slot"), m_invenGearList[i]);
				AssembleGearTab(trnfBoard.GetChild(i).Find("Tab"), m_invenGearList[i]);
			}
		}
	}
	#endregion
}
