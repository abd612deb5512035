/*
 * Builds and wires the training popup's tabs: the field-of-honor ranking view, the abyss tower
 * floor list, and the field boss browser with its paged boss cards and reward grid. The init
 * methods look up child transforms by path and fill labels from the Config.instance.Dic text
 * table. Most button listeners are cleared before new ones are added, so running an init again
 * leaves one handler on those buttons. In the field boss view, choosing a boss card parses the
 * continent id from the card's name and requests boss info through m_GameUI. CreateMonsterModel
 * and CreateRewardList take a continent id and rebuild the model and the reward grid, while the
 * paging methods show six cards or five reward slots at a time. Fields such as
 * _selectedContinentId, _currentFieldBossPage and the reward page count carry state between these
 * steps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public partial class PopupTrainingControl : MonoBehaviour
{
	// =============================================================== //
	// 0. 필드 명예의 전당

	/// <summary>
	/// 필드 명예의 전당 UI 초기화
	/// </summary>
	private void InitFieldOfHonor()
	{
		// Caches the model box, its camera and the ranker list content in fields before
		// UpdateFieldOfHonorInfo and InitModelCamera run.
		m_trnfCharacterBox = m_trnfFieldOfHonor.Find("CharacterModel");
		m_trnfCamera = m_trnfCharacterBox.Find("Camera");
		m_trnfRankerInfoContent = m_trnfFieldOfHonor.Find("Viewport/Content");
		UpdateFieldOfHonorInfo();
		InitModelCamera();

		// nValue stays 0 when the character has no VIP level, so the VIP line then shows 0 as the
		// buy limit.
		VIPLevel viplevel = Config.instance.SelectedPlayCharacter.GetMyVIPLevel();
		int nValue = 0;
		if (viplevel != null)
		{
			nValue = viplevel.FieldOfHonorBuyLimitCount;
		}

		Transform trnfDescription = m_trnfFieldOfHonor.Find("ImageDescBg");
		trnfDescription.Find("TextChallenge").GetComponent<Text>().text = Config.instance.Dic["A09_TXT_004"];
		trnfDescription.Find("TextVIP").GetComponent<Text>().text = Config.instance.Dic["A09_TXT_006"];
		// The free line formats two FOH counts into one template. The VIP line formats
		// VipPlayCount and the VIP buy limit read above.
		trnfDescription.Find("TextChallenge/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A09_TXT_005"], Config.instance.FOH.FreePlayCount, Config.instance.FOH.FreeChallengeCount);
		trnfDescription.Find("TextVIP/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A09_TXT_007"], Config.instance.FOH.VipPlayCount, nValue); ;
		// The waiting-time panel starts hidden. Its button shows WaitingTimeResetUnOwnDia and
		// calls FieldOfHonorWaitingTimeRemoveEvent when clicked.
		m_trnfFieldOfHonor.Find("ImageTime").gameObject.SetActive(false);
		m_trnfFieldOfHonor.Find("ImageTime/Button/Text").GetComponent<Text>().text = Config.instance.FOH.WaitingTimeResetUnOwnDia.ToString();
		m_trnfFieldOfHonor.Find("ImageTime/Button").GetComponent<Button>().onClick.AddListener(() => FieldOfHonorWaitingTimeRemoveEvent());

		Transform trnfMenu = m_trnfFieldOfHonor.Find("MenuBox");
		trnfMenu.Find("ButtonMenu0/TextName").GetComponent<Text>().text = Config.instance.Dic["A09_BTN_003"];
		trnfMenu.Find("ButtonMenu1/TextName").GetComponent<Text>().text = Config.instance.Dic["A09_BTN_004"];
		trnfMenu.Find("ButtonMenu2/TextName").GetComponent<Text>().text = Config.instance.Dic["A09_BTN_005"];
		trnfMenu.Find("ButtonMenu3/TextName").GetComponent<Text>().text = Config.instance.Dic["A09_BTN_006"];

		Transform trnfContent = m_trnfFieldOfHonor.Find("Viewport/Content");
		// Every row under Viewport/Content gets the same challenge label, so each row needs a
		// ButtonChallenge/Text child.
		for (int i = 0; i < trnfContent.childCount; i++)
		{
			trnfContent.GetChild(i).Find("ButtonChallenge/Text").GetComponent<Text>().text = Config.instance.Dic["A09_BTN_007"];
		}

		// 배틀 히스토리
		trnfMenu.Find("ButtonMenu0").GetComponent<Button>().onClick.RemoveAllListeners();
		// Every menu action calls SleepFieldOfHonor after opening its target view or popup.
		trnfMenu.Find("ButtonMenu0").GetComponent<Button>().onClick.AddListener(() =>
		{
			GoHonor();

			SleepFieldOfHonor();
		});

		// 명예의 전당
		trnfMenu.Find("ButtonMenu1").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfMenu.Find("ButtonMenu1").GetComponent<Button>().onClick.AddListener(() =>
		{
			GoRanking();

			SleepFieldOfHonor();
		});

		// 전적
		trnfMenu.Find("ButtonMenu2").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfMenu.Find("ButtonMenu2").GetComponent<Button>().onClick.AddListener(() =>
		{
			OpenBattleRecordPopup();

			SleepFieldOfHonor();
		});

		// 랭킹보상
		trnfMenu.Find("ButtonMenu3").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfMenu.Find("ButtonMenu3").GetComponent<Button>().onClick.AddListener(() =>
		{
			OpenRankingRewardPopup();

			SleepFieldOfHonor();
		});

		InsertSoundEvent(trnfMenu.Find("ButtonMenu0"), 1);
		InsertSoundEvent(trnfMenu.Find("ButtonMenu1"), 1);
		InsertSoundEvent(trnfMenu.Find("ButtonMenu2"), 1);
		InsertSoundEvent(trnfMenu.Find("ButtonMenu3"), 1);

		// 좌우 버튼 버튼
		m_trnfFieldOfHonor.Find("ButtonLeft").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfFieldOfHonor.Find("ButtonLeft").GetComponent<Button>().onClick.AddListener(() =>
		{
			ActivateLeftButton();
		});

		m_trnfFieldOfHonor.Find("ButtonRight").GetComponent<Button>().onClick.RemoveAllListeners();
		// The top-ranker list is requested only on the first right-button click.
		// m_bCreateTopRankerModel is set right after the send, so later clicks only run
		// ActivateRightButton.
		m_trnfFieldOfHonor.Find("ButtonRight").GetComponent<Button>().onClick.AddListener(() =>
		{
			// 10위의 랭커들을 요청합니다.
			if (!m_bCreateTopRankerModel)
			{
				SendFieldOfHonorTopRankerList();
				m_bCreateTopRankerModel = true;
			}

			ActivateRightButton();
		});

		InsertSoundEvent(m_trnfFieldOfHonor.Find("ButtonLeft"), 1);
		InsertSoundEvent(m_trnfFieldOfHonor.Find("ButtonRight"), 1);

		// Walks Ranker6 down to Ranker1. A click on Ranker3 stores 3 in m_nSelectedChallengeIndex
		// before SendFieldOfHonorChallenge is called.
		for (int i = 6; i >= 1; i--)
		{
			// A C# for loop shares one variable across all iterations, so each lambda captures
			// this per-pass copy. Capturing i directly would give every button the value left
			// after the loop ends, which is 0.
			int nIndex = i;
			trnfContent.Find("Ranker" + i + "/ButtonChallenge").GetComponent<Button>().onClick.RemoveAllListeners();
			trnfContent.Find("Ranker" + i + "/ButtonChallenge").GetComponent<Button>().onClick.AddListener(() =>
			{
				m_nSelectedChallengeIndex = nIndex;
				SendFieldOfHonorChallenge();
			});

			InsertSoundEvent(trnfContent.Find("Ranker" + i + "/ButtonChallenge"), 1);
		}
	}

	// =============================================================== //
	// 1. 심연의 탑

	/// <summary>
	/// 심연의 탑 UI 초기화
	/// </summary>
	private void InitAbyssTower()
	{
		// The prefabs and the content and arrow transforms are stored in fields before the floor
		// list is built at the end of this method.
		m_objTowerFloor = Config.instance.LoadBundleAsset<GameObject>("gui_training", "TowerFloor0");
		m_objLockFloor = Config.instance.LoadBundleAsset<GameObject>("gui_training", "TowerFloor1");
		m_trnfTowerContent = m_trnfAbyssTower.Find("Section0/ScrollView/Viewport/Content");
		m_trnfSelectArrow = m_trnfAbyssTower.Find("Section0/ScrollView/Viewport/ImageArrow");

		// 텍스트 출력
		m_trnfAbyssTower.Find("Section0/ImageBanner/TextTopRecord").GetComponent<Text>().text = Config.instance.Dic["A09_TXT_050"];
		m_trnfAbyssTower.Find("Section0/ImageBanner/TextMyRecord").GetComponent<Text>().text = Config.instance.Dic["A09_TXT_048"];
		m_trnfAbyssTower.Find("Section1/ImageFloorNumberBg/TextFloorNumber").GetComponent<Text>().text = Config.instance.Dic["A09_TXT_054"];
		m_trnfAbyssTower.Find("Section1/TextRecommand").GetComponent<Text>().text = Config.instance.Dic["A09_TXT_056"];
		m_trnfAbyssTower.Find("Section2/Reward/ImageGraBg/Text").GetComponent<Text>().text = Config.instance.Dic["A09_TXT_058"];
		m_trnfAbyssTower.Find("Section2/FirstReward/ImageGraBg/Text").GetComponent<Text>().text = Config.instance.Dic["A09_TXT_059"];
		m_trnfAbyssTower.Find("Section3/TextClear").GetComponent<Text>().text = Config.instance.Dic["A09_TXT_052"];
		m_trnfAbyssTower.Find("ButtonClear/Text").GetComponent<Text>().text = Config.instance.Dic["A09_BTN_023"];
		m_trnfAbyssTower.Find("ButtonChallenge/Text").GetComponent<Text>().text = Config.instance.Dic["A09_BTN_024"];
		// The same AbyssTowerFloor value drives the sweep gate, the challenge gate and the initial
		// floor selection below.
		m_trnfAbyssTower.Find("Section0/ImageBanner/TextMyRecord/TextFloor").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.AbyssTowerFloor.ToString();

		SetSweepCount();

		// 데이터 리프레쉬
		m_trnfAbyssTower.Find("ButtonClear").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfAbyssTower.Find("ButtonClear").GetComponent<Button>().onClick.AddListener(() =>
		{
			// A sweep count of 1 or more shows a toast, and no confirmation opens. Otherwise the
			// current floor is formatted into an alert prompt, and ApplyTowerSweepPopup runs only
			// as that alert's callback.
			if (Config.instance.SelectedPlayCharacter.AbyssTowerSweepCount >= 1)
			{
				// 이미 일소하였습니다
				ToastingEvent(Config.instance.Dic["A09_TXT_084"], 0, ToastPosition.Center);
				return;
			}

			// 소탕 사용 
			OpenAlertPopup(string.Format(Config.instance.Dic["A09_TXT_060"], Config.instance.SelectedPlayCharacter.AbyssTowerFloor), ApplyTowerSweepPopup);
		});

		// 소탕의 힘이 도달하지 못함
		if (Config.instance.SelectedPlayCharacter.AbyssTowerFloor <= 0)
		{
			// A floor of 0 or less disables the button. The listener added above stays attached
			// but cannot be clicked.
			m_trnfAbyssTower.Find("ButtonClear").GetComponent<Button>().interactable = false;
		}

		// 도전
		m_trnfAbyssTower.Find("ButtonChallenge").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfAbyssTower.Find("ButtonChallenge").GetComponent<Button>().onClick.AddListener(() =>
		{
			// The challenge is refused once the floor reaches the number of entries in
			// AbyssTowerFloorList. With 50 entries, floor 50 shows the toast and floor 49 goes on
			// to AbyssTowerEnterEvent.
			if (Config.instance.SelectedPlayCharacter.AbyssTowerFloor >= Config.instance.AbyssTower.AbyssTowerFloorList.Count)
			{
				// 최고 층에 도달하여 도전할 수 없습니다
				ToastingEvent(Config.instance.Dic["A09_TXT_090"], 0, ToastPosition.Center);
				return;
			}
			AbyssTowerEnterEvent();
		});

		InsertSoundEvent(m_trnfAbyssTower.Find("ButtonClear"), 1);

		// 심연의 탑 기록 요청
		AbyssTowerInfoEvent();

		// Order is list creation, then SetChallengeFloor only while m_bSummit is false, then
		// selection of the current floor and centering.
		CreateTowerFloorList();

		if (!m_bSummit)
		{
			SetChallengeFloor();
		}

		SelectFloor(Config.instance.SelectedPlayCharacter.AbyssTowerFloor);
		SetFloorToCenter();
	}

	/// <summary>
	/// 초기 몬스터 정보 출력하는 이미지의 텍스트 설정
	/// </summary>
	private void InitGearPopupString()
	{
		// Fills the labels of the info panel under m_trnfPopup. This is separate from the
		// per-click PopupInfo instances made by CreatePopupItemInfo.
		Transform trnfInfo = m_trnfPopup.Find("PopupInfo/ImageItemInfo");
		trnfInfo.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
		trnfInfo.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];
	}

	private void InitFieldBossDisplay()
	{
		// Without the field boss panel nothing happens.
		if (_panelFieldBoss == null)
			return;

		// A null _panelFieldBossBottom marks the first call. On that call the sub-panels are
		// looked up, the boss list is built and the page buttons are wired once. Later calls only
		// reactivate the panel.
		if (_panelFieldBossBottom == null)
		{
			_panelFieldBossLeftTop = _panelFieldBoss.Find("LeftTop");
			_panelFieldBossRightTop = _panelFieldBoss.Find("RightTop");
			_panelFieldBossBottom = _panelFieldBoss.Find("Bottom");
			
			CreateBossList();

			_panelFieldBossBottom.Find("LeftButton").GetComponent<Button>().onClick.RemoveAllListeners();
			_panelFieldBossBottom.Find("LeftButton").GetComponent<Button>().onClick.AddListener(() =>
			{
				// Left paging stops at page 0. After the page changes, the card found by the name
				// 6 * page + 1 is switched on; on page 1 that is the card named "7". Card names
				// are continent ids, set in CreateBossList.
				if (_currentFieldBossPage > 0)
				{
					ChangeBossListPage(--_currentFieldBossPage);
					_panelFieldBossBottom.Find("BossList/" + (6 * _currentFieldBossPage + 1)).GetComponent<Toggle>().isOn = true;
					// Setting isOn raises onValueChanged only when the value actually changes.
					// This direct call also runs when the card was already on.
					OnValueChangedBossCard(_panelFieldBossBottom.Find("BossList/" + (6 * _currentFieldBossPage + 1)), true);
				}
			});
			_panelFieldBossBottom.Find("RightButton").GetComponent<Button>().onClick.RemoveAllListeners();
			_panelFieldBossBottom.Find("RightButton").GetComponent<Button>().onClick.AddListener(() =>
			{
				// Right paging advances while a card lies past the current page. With 13 bosses,
				// pages 0 and 1 advance (6 < 13, 12 < 13), and page 2 stops because 18 is not
				// below 13.
				if (6 * (_currentFieldBossPage + 1) < _bossCount)
				{
					ChangeBossListPage(++_currentFieldBossPage);
					_panelFieldBossBottom.Find("BossList/" + (6 * _currentFieldBossPage + 1)).GetComponent<Toggle>().isOn = true;
					OnValueChangedBossCard(_panelFieldBossBottom.Find("BossList/" + (6 * _currentFieldBossPage + 1)), true);
				}
			});
		}
		else
			_panelFieldBoss.gameObject.SetActive(true);
	}

	/// <summary>
	/// 보스 몹 리스트 UI 생성
	/// </summary>
	private void CreateBossList()
	{
		Toggle firstCard = null;
		// Integer division happens before the rounding, so this is a floor: 12 bosses give 2 and
		// 13 give 2. The right button checks the boss count instead, so the page index stays on
		// pages that have cards.
		_fieldBossPageCount = Mathf.CeilToInt(_bossCount / 6);
		_currentFieldBossPage = 0;
		int i = 0;
		// Only continents with a nonzero BossMonsterId get a card, in ContinentList order. Each
		// card is named by its continent id, which OnValueChangedBossCard parses back. Sprite
		// names pad the id to two digits, so continent 3 loads img_worldboss_03 and
		// ico_bossworld_03.
		foreach (Continent continent in Config.instance.ContinentList.FindAll((Continent a) => { return a.BossMonsterId != 0; }))
		{
			Transform newBossCard = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_training", "FieldBossCard")).transform;

			Toggle cardToggle = newBossCard.GetComponent<Toggle>();
			newBossCard.SetParent(_panelFieldBossBottom.Find("BossList"));
			newBossCard.Find("IsOn").gameObject.SetActive(false);
			newBossCard.transform.name = continent.ContinentId.ToString();
			newBossCard.Find("BossImage").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_training", "img_worldboss_" + continent.ContinentId.ToString("00"));
			newBossCard.Find("WorldImage").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_training", "ico_bossworld_" + continent.ContinentId.ToString("00"));
			newBossCard.Find("WorldName").GetComponent<Text>().text = continent.Name;
			// Joining the parent's ToggleGroup lets only one card be on at a time. Each card's
			// listener forwards its own transform.
			cardToggle.group = newBossCard.parent.GetComponent<ToggleGroup>();
			cardToggle.onValueChanged.AddListener(
				delegate(bool isOn)
				{
					OnValueChangedBossCard(newBossCard, isOn);
				}
			);
			
			// i counts cards only so the first one can be captured.
			if (i == 0)
			{
				firstCard = cardToggle;
			}

			i++;
		}
		// Switching the first card on fires its listener, which requests boss info for that
		// continent. At least one boss continent is needed, since firstCard is dereferenced.
		// ChangeBossListPage(0) then hides every card past the first six.
		firstCard.isOn = true;
		ChangeBossListPage(0);
	}

	private void OnValueChangedBossCard(Transform newBossCard, bool isOn)
	{
		// The continent id comes from the card's name, and int.TryParse writes 0 when the name is
		// not a number. It is written on both on and off events, so it holds the card from the
		// latest event.
		int.TryParse(newBossCard.transform.name, out _selectedContinentId);

		newBossCard.Find("IsOn").gameObject.SetActive(isOn);

		if (isOn)
		{
			// Only a card switching on sends a request through m_GameUI.
			SendContinentBossInfo(_selectedContinentId);
		}
	}

	private void SendContinentBossInfo(int continentId)
	{
		m_GameUI.SendContinentBossInfo(continentId);
	}

	private void CreateMonsterModel(int continentId)
	{
		// Only one boss model exists at a time, so the previous one is destroyed before the new
		// one is made.
		if (_bossModel != null)
		{
			Destroy(_bossModel.gameObject);
		}
		// Lookup goes continent, then BossMonsterId, then MonsterCharacterId, and both Finds must
		// match an entry. The prefab name pads to four digits, so character id 12 loads mon_0012
		// from the monster bundle.
		int monsterId = Config.instance.ContinentList.Find(match => match.ContinentId == continentId).BossMonsterId;
		int monsterModelId = Config.instance.MonsterList.Find(match => match.MonsterId == monsterId).MonsterCharacterId;

		_bossModel = Instantiate(Config.instance.LoadBundleAsset<GameObject>("monster", "mon_" + monsterModelId.ToString("0000"))).transform;
		_bossModel.SetParent(_panelFieldBossLeftTop.Find("CharacterModel"));
		// The monster prefab carries a NavMeshAgent. Disabling it on this display copy leaves
		// placement to the transform values set below.
		_bossModel.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;

		// 대륙 9, 10은 한 칸 앞의 값을 사용
		if (continentId == 9 || continentId == 10)
			continentId--;

		// The scale and position tables are indexed by continent id minus one, and continents 9
		// and 10 are shifted down first. Continent 8 reads index 7, continent 9 also reads index
		// 7, and continent 10 reads index 8.
		_bossModel.localScale = Vector3.one * _bossModelScales[continentId - 1];
		_bossModel.localPosition = Vector3.up * _bossModelPositions[continentId - 1];
		// Turns the model 180 degrees about the world Y axis.
		_bossModel.rotation = Quaternion.Euler(180 * Vector3.up);		
	}

	private void CreateRewardList(int continentId)
	{
		Continent continent = Config.instance.ContinentList.Find(match => match.ContinentId == continentId);
		List<ContinentBossMonsterAvailableReward> rewardList = continent.ContinentBossMonsterAvailableRewardList;
		Transform trnfRewardList = null;
		int rewardListChildCount = 0;

		// The slot count covers the rewards plus one extra slot, rounded up to whole pages of five
		// using float division. For example, 7 rewards give 8 / 5 = 1.6, so 2 pages and 10 slots.
		// Slots 0 to 6 hold rewards, and slots 7 to 9 are blank frames.
		_fieldBossRewardPageCount = Mathf.CeilToInt((rewardList.Count + 1) / 5f); // 5는 한 페이지의 아이템 개수 + 1은 Quintessence 수치
		_currentFieldBossRewardPage = 0;

		trnfRewardList = _panelFieldBossRightTop.Find("Reward/RewardList");
		rewardListChildCount = trnfRewardList.childCount;
		// Unity's Destroy takes effect at the end of the frame, so these old slots are still
		// children when ChangeRewardListPage runs below.
		for (int i = 0; i < rewardListChildCount; i++)
		{
			Destroy(trnfRewardList.GetChild(i).gameObject);
		}
		for (int i = 0; i < _fieldBossRewardPageCount * 5; i++)
		{
			Transform newRewardItem = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_training", "RewardItem")).transform;
			RectTransform newRewardItemRect = newRewardItem.GetComponent<RectTransform>();
			newRewardItem.SetParent(_panelFieldBossRightTop.Find("Reward/RewardList"));
			newRewardItem.GetComponent<Button>().onClick.RemoveAllListeners();
			newRewardItemRect.anchoredPosition3D = Vector3.zero;
			newRewardItemRect.localScale = Vector3.one;

			// Slot names encode the continent and slot index as continentId * 100 + i, so
			// continent 3 slot 7 becomes "307". ChangeRewardListPage splits the name back with /
			// 100 and % 100.
			newRewardItem.name = (continentId * 100 + i).ToString();
			if (i < rewardList.Count)
			{
				Item itemInfo = Config.instance.ItemList.Find(match => match.ItemId == rewardList[i].ItemId);
				int realItemId = rewardList[i].ItemId;
				int itemId;
				// For item type 22, the last digit of the id picks the frame, and above 22010 it
				// is also dropped for the icon. So 22013 shows icon item_22010 with frame grd_03,
				// while 22008 keeps icon item_22008 with frame grd_08. Other items use their own
				// id and their Grade.
				if (itemInfo.ItemType == 22)
				{
					itemId = (realItemId > 22010) ? (realItemId - (realItemId % 10)) : rewardList[i].ItemId;
					newRewardItem.Find("Frame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (realItemId % 10).ToString("00"));
				}
				else
				{
					itemId = realItemId;
					newRewardItem.Find("Frame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + itemInfo.Grade.ToString("D2"));
				}
				newRewardItem.Find("Item").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + itemId.ToString("0000"));
				// The click opens the info popup for the full reward id realItemId, not the icon
				// id.
				newRewardItem.GetComponent<Button>().onClick.AddListener(() =>
				{
					CreatePopupItemInfo(realItemId);
				});
			}
			else
			{
				// rewardList의 Count보다 작은 인덱스의 경우가 없는 경우의 처리 코드
				newRewardItem.Find("Frame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
				// Blank slots keep a grd_01 frame with no item image and no click handler. The
				// count label is hidden in every slot.
				newRewardItem.Find("Item").gameObject.SetActive(false);
			}
			newRewardItem.Find("Count").gameObject.SetActive(false);
		}
		// ChangeRewardListPage filters slots by _selectedContinentId, not by this method's
		// continentId argument.
		ChangeRewardListPage(0);
	}

	private void ChangeBossListPage(int page)
	{
		Transform bossList = _panelFieldBossBottom.Find("BossList");
		// Child i is shown only when it falls on the given page, so page 1 shows children 6 to 11.
		// The loop walks the first _bossCount children of BossList, so that many cards must exist.
		_currentFieldBossPage = page;
		for (int i = 0; i < _bossCount; i++)
		{
			bool active = (6 * page <= i) && (6 * (page + 1) > i);
			bossList.GetChild(i).gameObject.SetActive(active);
		}
	}

	private void ChangeRewardListPage(int page)
	{
		Continent continent = Config.instance.ContinentList.Find(match => match.ContinentId == _selectedContinentId);
		Transform rewardList = _panelFieldBossRightTop.Find("Reward/RewardList");
		// The page is clamped to 0 through pageCount - 1, so asking for page 5 when there are 2
		// pages shows page 1.
		_currentFieldBossRewardPage = Mathf.Clamp(page, 0, _fieldBossRewardPageCount - 1);
		for (int i = 0; i < rewardList.childCount; i++)
		{
			// A slot named "307" yields continent 3 and index 7. Slots of another continent are
			// left untouched, and on page 1 indices 5 to 9 are shown.
			int firstDigitId = int.Parse(rewardList.GetChild(i).name) / 100;
			int lastTwoDigitId = int.Parse(rewardList.GetChild(i).name) % 100;
			if (firstDigitId != continent.ContinentId)
				continue;
			
			bool active = (5 * _currentFieldBossRewardPage <= lastTwoDigitId) && (5 * (_currentFieldBossRewardPage + 1) > lastTwoDigitId);
			rewardList.GetChild(i).gameObject.SetActive(active);
		}
	}

	private void TeleportToFieldBoss(bool isSpawned, int continentId)
	{
		// Checks run in order: spawn state, chapter requirement, then VIP teleport. Each of the
		// first two shows a toast and returns when it fails. With LastCompletedMainChapterId 4 and
		// a requirement of 5, the chapter toast appears.
		Continent continent = Config.instance.ContinentList.Find(match => match.ContinentId == continentId);
		VIPLevel myVIPLevel = Config.instance.SelectedPlayCharacter.GetMyVIPLevel();
		Vector3 toPosition = new Vector3(continent.SpawnXPosition, continent.SpawnYPosition, continent.SpawnZPosition);
		int bossMonsterId = continent.BossMonsterId;

		// 몬스터가 아직 리젠되지 않은 경우.
		if (!isSpawned)
		{
			m_GameUI.DisplayToastMessage(Config.instance.Dic["A10_TXT_174"], 0, ToastPosition.Center);
			return;
		}

		// 이동 가능한 지역의 조건인 메인 챕터를 플레이 안 한 경우.
		if (Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId < continent.EnterRequiredMainChapterId)
		{
			m_GameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_050"], continent.EnterRequiredMainChapterId)
										 , 0, ToastPosition.Top);
			return;
		}

		// Without a VIP level, or when teleport is off for it, auto play stops and the player
		// auto-moves toward the spawn point with the value 3f, then the training popup closes.
		// Otherwise m_GameUI.Teleport moves the player directly using TeleportRotationY.
		if (myVIPLevel == null || !myVIPLevel.TeleportEnabled)
		{
			InGameController.Inst.FindPlayer().playerControl.StopAuto(false);
			InGameController.Inst.FindPlayer().playerControl.AutoMoveTarget(continentId, new Vector3(continent.SpawnXPosition,
						continent.SpawnYPosition, continent.SpawnZPosition), 3f, false);
			m_GameUI.CloseTrainingPopup();
		}
		else
		{
			m_GameUI.Teleport(continentId, toPosition, Config.instance.SelectedPlayCharacter.TeleportRotationY);
		}	   
	}
	
	private void CreatePopupItemInfo(int itemId)
	{
		// Each call creates its own popup instance under the object named Canvas2, and its close
		// button destroys that whole instance. Zero offsets stretch it to the parent's anchors,
		// and its position, rotation and scale are reset.
		Transform panelPopupInfo = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_training", "PopupInfo")).transform;
		Transform itemInfo = panelPopupInfo.Find("ImageItemInfo");
		Item item = Config.instance.ItemList.Find(match => match.ItemId == itemId);

		panelPopupInfo.SetParent(GameObject.Find("Canvas2").transform);
		panelPopupInfo.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		panelPopupInfo.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		panelPopupInfo.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
		panelPopupInfo.GetComponent<RectTransform>().localRotation = Quaternion.identity;
		panelPopupInfo.GetComponent<RectTransform>().localScale = Vector3.one;

		// For type 22, the icon uses the id with its last digit zeroed, and that digit picks the
		// frame. So 22013 loads item_22010 with grd_03. Icon names here are not zero-padded.
		if (item.ItemType == 22)
		{
			itemInfo.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId / 10 * 10);
			itemInfo.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (item.ItemId % 10).ToString("00"));
		}
		else
		{
			itemInfo.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
			itemInfo.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
		}
		
		// The required-level lines use colour code 8 when CsRequiredHeroLevel is set and above the
		// character's TotalLevel (30 against 25). They use code 1 otherwise, including when it is
		// null.
		if (item.CsRequiredHeroLevel != null && item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
		{
			itemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = SettingFontColor(8, string.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel.ToString()));
			itemInfo.Find("Item/TextLvl").GetComponent<Text>().text = SettingFontColor(8, string.Format(Config.instance.Dic["A03_TXT_058"]));
		}
		else
		{
			itemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = SettingFontColor(1, string.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel.ToString()));
			itemInfo.Find("Item/TextLvl").GetComponent<Text>().text = SettingFontColor(1, string.Format(Config.instance.Dic["A03_TXT_058"]));
		}
		itemInfo.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
		itemInfo.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];

		itemInfo.Find("ItemName").GetComponent<Text>().text = item.Name;
		itemInfo.Find("Item/ImageEquipment").gameObject.SetActive(true);
		itemInfo.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
		itemInfo.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;
		itemInfo.Find("TextDescription").GetComponent<Text>().text = item.Description;

		panelPopupInfo.gameObject.SetActive(true);
		itemInfo.gameObject.SetActive(true);

		itemInfo.Find("Item/ImageEquipment").gameObject.SetActive(true);
		itemInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		itemInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
		{
			Destroy(panelPopupInfo.gameObject);
		});

	}
}
