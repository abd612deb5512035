/*
 * Drives the in-game HUD's quest panel and several popups for GameUI. The daily and suppression
 * sub-quests each lazily clone two list entries from one prefab, then fill them with round
 * progress text. When a round is newly completed, these methods either queue an automatic popup in
 * m_listSubQuestQueue or refresh the quest popup already open, using m_nPopup as the shared record
 * of which popup is open. Each Send* method clears the matching auto-popup flag before forwarding
 * to _controller, and each Update* method refreshes labels, the popup and the assignment button.
 * The statue and character popups are instantiated once, guarded by their non-null controller
 * fields, and wired to GameUI handlers through events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

using System;
using System.Collections.Generic;

public partial class GameUI : MonoBehaviour
{
	// chapter open popup control
	public void OpenChapterOpenPopup(Chapter chapter)
	{
		// Remembers the current BGM key so PlayPrevBGM can bring it back after the chapter track,
		// which is started non-looping.
		_prevBGM = SoundController.Instance.PlayingBGMKey;
		(InGameController.Inst.ControlledView as InGame).PlayBGM("BGM_A_CompChapter", false);
		// The restore is scheduled only when the "BackgroundSoundId" preference is 1 (1 when
		// unset). The delay equals the clip's length, so the previous track resumes as the chapter
		// track ends.
		if (PlayerPrefs.GetInt("BackgroundSoundId", 1) == 1)
			Invoke("PlayPrevBGM", SoundController.Instance.GetAudioClipLength("BGM_A_CompChapter"));

		m_chapterOpenCtrl.OpenChapterOpenPopup(chapter);
	}

	/// <summary>
	/// Called by name through Invoke, so renaming it breaks the string in OpenChapterOpenPopup. It
	/// replays the stored key with looping on.
	/// </summary>
	private void PlayPrevBGM()
	{
		(InGameController.Inst.ControlledView as InGame).PlayBGM(_prevBGM, true);
	}

	// menu activation control
	public void UpdateMenuActivationByLevel()
	{
		m_menuActivationCtrl.UpdateMenuActivationByLevel();
	}

	public bool IsMenuActivated(int nMenuActivationNo)
	{
		// A missing ActivationNo yields false, the same as an inactive entry. List.Find returns
		// the first match if numbers repeat.
		MenuActivation menuActivation = Config.instance.MenuActivationList.Find(a => a.ActivationNo == nMenuActivationNo);
		if (menuActivation != null && menuActivation.IsMenuActivated)
			return true;
		else
			return false;
	}

	public void SetVisibleMainQuestBorder(bool flag)
	{
		// Paths are relative to m_trnfPanelQuest, and the child must exist, since Transform.Find
		// returns null when it doesn't.
		m_trnfPanelQuest.Find("ImageQuest1/SelectEffect").gameObject.SetActive(flag);
	}

	public void SetVisibleSubQuestBorder(bool flag)
	{
		m_trnfPanelQuest.Find("ImageQuestScroll/SelectEffect").gameObject.SetActive(flag);
	}

	public void ShowQuestCompeleteMessage()
	{
		// Turning the object off and then on restarts it, so its enable-time effects replay even
		// if the message is already showing.
		var message = m_trnfPanelQuest.Find("ImageQuest1/QuestCompleteText");
		message.gameObject.SetActive(false);
		message.gameObject.SetActive(true);
	}

	public void ShowNewQuestMessage()
	{
		var message = m_trnfPanelQuest.Find("ImageQuest1/NewQuestText");
		message.gameObject.SetActive(false);
		message.gameObject.SetActive(true);
	}

	// daily quest control
	public void InstantiateDailyQuestPanel()
	{
		if (!m_trnfPanelQuest.Find("ImageQuestScroll").gameObject.activeSelf)
		{
			m_trnfPanelQuest.Find("ImageQuestScroll").gameObject.SetActive(true);
		}

		// ImageQuest0 marks that the daily pair already exists, so repeated calls don't clone
		// duplicates.
		if (m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest0") == null)
		{
			Transform trnfList = m_trnfPanelQuest.Find("ImageQuestScroll/List");

			// Both daily entries are clones of the same "ImageQuest2" prefab from the "gui_game"
			// bundle.
			GameObject objQuest = Config.instance.LoadBundleAsset<GameObject>("gui_game", "ImageQuest2");

			// daily quest
			RectTransform rtrnfDaily = GameObject.Instantiate<GameObject>(objQuest).GetComponent<RectTransform>();
			// These names matter: UpdateDailyQuest writes its text through the paths
			// ImageQuest0/Text and ImageQuest3/Text.
			rtrnfDaily.name = "ImageQuest0";
			// SetParent keeps the world transform by default, so position, scale and rotation are
			// reset afterward to sit the entry at the list origin at unit scale.
			rtrnfDaily.SetParent(trnfList);
			rtrnfDaily.anchoredPosition3D = new Vector3(0, 0, 0);
			rtrnfDaily.localScale = new Vector3(1, 1, 1);
			rtrnfDaily.localEulerAngles = new Vector3(0, 0, 0);
			// Clears runtime listeners before adding DoQuest2, so a click calls it exactly once.
			rtrnfDaily.GetComponent<Button>().onClick.RemoveAllListeners();
			rtrnfDaily.GetComponent<Button>().onClick.AddListener(DoQuest2);

			RectTransform rtrnfSupress = GameObject.Instantiate<GameObject>(objQuest).GetComponent<RectTransform>();
			rtrnfSupress.name = "ImageQuest3";
			rtrnfSupress.SetParent(trnfList);
			rtrnfSupress.anchoredPosition3D = new Vector3(0, 0, 0);
			rtrnfSupress.localScale = new Vector3(1, 1, 1);
			rtrnfSupress.localEulerAngles = new Vector3(0, 0, 0);
			rtrnfSupress.GetComponent<Button>().onClick.RemoveAllListeners();
			rtrnfSupress.GetComponent<Button>().onClick.AddListener(DoQuest2);
		}

		// More than two children means another pair is present too, for example four once both
		// daily and suppression pairs exist. The activeSelf check turns on the toggle and the
		// swipe control only once.
		if (m_trnfPanelQuest.Find("ImageQuestScroll/List").childCount > 2 && !m_trnfPanelQuest.Find("Toggle").gameObject.activeSelf)
		{
			m_trnfPanelQuest.Find("Toggle").gameObject.SetActive(true);
			m_subQuestSwipeCtrl.enabled = true;
		}
	}

	public void UpdateDailyQuest()
	{
		// Set to true when round progress is shown. If it stays false, SetQuestPanel runs at the
		// end.
		bool flag = false;

		// Returns without touching anything while a main quest exists and m_nDailyRequireQuestId
		// is at least MainQuestId. For example, 10 against 8 returns. With no main quest, the gate
		// is skipped.
		if (Config.instance.SelectedPlayCharacter.MainQuest != null && m_nDailyRequireQuestId >= Config.instance.SelectedPlayCharacter.MainQuestId)
			return;

		if (m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest0") == null)
		{
			InstantiateDailyQuestPanel();
		}

		// Stays empty when the character has no DailyQuest, so both daily labels are blanked.
		string strText = String.Empty;
		if (Config.instance.SelectedPlayCharacter.DailyQuest != null)
		{
			if (Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound == null)
			{
				strText = Config.instance.Dic["A02_TXT_023"];
				SetVisibleSubQuestBorder(false);
			}	
			else
			{
				DateTime dtNow = Config.instance.GameConfig.GetCurrentServerTime();
				// Round 1 with zero kills shows text A02_TXT_118, unless the PlayerPrefs key
				// "DQDT:" plus the account id holds today's server date. ToShortDateString follows
				// the current culture, so the stored and compared strings must come from the same
				// culture.
				if (Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.No == 1 && Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.MonsterKillCount == 0 && (!PlayerPrefs.HasKey("DQDT:" + Config.instance.SelectedPlayCharacter.CharacterAccountId) || PlayerPrefs.GetString("DQDT:" + Config.instance.SelectedPlayCharacter.CharacterAccountId) != dtNow.ToShortDateString()))
				{
					strText = Config.instance.Dic["A02_TXT_118"];
				}
				else
				{
					flag = true;
					// Find followed by .Name requires the round's MonsterId to be in MonsterList.
					string strMonster = Config.instance.MonsterList.Find(a => a.MonsterId == Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.MonsterId).Name;
					// A round counts as done once kills reach the required count. For example, 10
					// of 10 takes this branch, while 9 of 10 shows progress.
					if (Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.MonsterCount <= Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.MonsterKillCount)
					{
						strText = Config.instance.Dic["A02_TXT_068"];
						SetVisibleSubQuestBorder(false);

						if (InGameController.Inst.Location == PlayerLocation.Region || InGameController.Inst.Location == PlayerLocation.Town)
						{
							// The label is compared with the completed text before it is
							// overwritten below. So this block acts only on the first refresh that
							// reaches completion, and only while OpenDailyQuestPopupAuto is set.
							if (m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest0/Text").GetComponent<Text>().text.CompareTo(Config.instance.Dic["A02_TXT_068"]) != 0 && Config.instance.SelectedPlayCharacter.OpenDailyQuestPopupAuto)
							{
								// When m_nPopup isn't 801, the flag is cleared and Daily is queued
								// once. When it is 801, the open popup is refreshed in place and
								// the flag stays set.
								if (m_nPopup != 801)
								{
									Config.instance.SelectedPlayCharacter.OpenDailyQuestPopupAuto = false;
									m_listSubQuestQueue.Add(EnSubQuestType.Daily);
								}
								else
								{
									m_popQuestCtrl.UpdateDailyQuestDisplay();
								}
							}
						}	
					}
					else
					{
						// MonsterCount is passed as both the second and the fourth format
						// argument. Which arguments appear depends on the localized string.
						strText = string.Format(Config.instance.Dic["A02_TXT_004"], strMonster, Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.MonsterCount, Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.MonsterKillCount, Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.MonsterCount);
						if (m_nPopup == 801)
							m_popQuestCtrl.UpdateDailyQuestDisplay();
					}	
				}
			}
		}

		// Both daily entries always show the same text.
		m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest0/Text").GetComponent<Text>().text = strText;
		m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest3/Text").GetComponent<Text>().text = strText;

		// Runs when no round progress is shown: no daily quest, no current round, or the round-1
		// prompt.
		if (!flag)
			SetQuestPanel();
	}

	public void SendDailyQuestRoundStarGradeUpgrade()
	{
		// Forwards to _controller. The result comes back through
		// UpdateDailyQuestRoundStarGradeUpgrade.
		_controller.SendDailyQuestRoundStarGradeUpgrade();
	}

	public void UpdateDailyQuestRoundStarGradeUpgrade()
	{
		m_popQuestCtrl.UpdateDailyQuestRoundStarGradeUpgrade();
	}

	public void SendDailyQuestRoundComplete()
	{
		// Clearing the auto flag first stops UpdateDailyQuest's completion branch from queuing the
		// popup again for this round.
		Config.instance.SelectedPlayCharacter.OpenDailyQuestPopupAuto = false;

		_controller.SendDailyQuestRoundComplete();
	}

	public void UpdateDailyQuestRoundComplete()
	{
		// Order: labels first, then the popup's reward view, then the assignment button.
		UpdateDailyQuest();
		m_popQuestCtrl.UpdateDayQuestCompleteReward();
		UpdateAssignmentButton();
	}

	public void SendDailyQuestRoundPayComplete()
	{
		// Same flag clearing as SendDailyQuestRoundComplete, for the paid completion.
		Config.instance.SelectedPlayCharacter.OpenDailyQuestPopupAuto = false;

		_controller.SendDailyQuestRoundPayComplete();
	}

	public void UpdateDailyQuestRoundPayComplete()
	{
		// Same refresh sequence as UpdateDailyQuestRoundComplete.
		UpdateDailyQuest();
		m_popQuestCtrl.UpdateDayQuestCompleteReward();
		UpdateAssignmentButton();
	}

	public void SendDailyQuestTotalComplete()
	{
		// Clears the auto flag before requesting completion of the whole daily quest.
		Config.instance.SelectedPlayCharacter.OpenDailyQuestPopupAuto = false;
		
		_controller.SendDailyQuestTotalComplete();
	}

	public void UpdateDailyQuestTotalComplete()
	{
		UpdateDailyQuest();
		// Shows the all-complete view instead of the per-round reward.
		m_popQuestCtrl.UpdateDayQuestAllComplete();
		UpdateAssignmentButton();
	}

	// supression quest control
	public void InstantiateSupressionQuestPanel()
	{
		// Mirrors the daily setup, using entries ImageQuest1 and ImageQuest4 wired to DoQuest3.
		if (!m_trnfPanelQuest.Find("ImageQuestScroll").gameObject.activeSelf)
		{
			m_trnfPanelQuest.Find("ImageQuestScroll").gameObject.SetActive(true);
		}

		// Runs before the pair below is created, so it sees only entries that already exist. The
		// check after creation covers the new count and also enables swiping.
		if (m_trnfPanelQuest.Find("ImageQuestScroll/List").childCount > 2)
		{
			m_trnfPanelQuest.Find("Toggle").gameObject.SetActive(true);
		}

		// ImageQuest1 marks that the suppression pair exists, which keeps the clones from being
		// duplicated.
		if (m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest1") == null)
		{
			Transform trnfList = m_trnfPanelQuest.Find("ImageQuestScroll/List");

			GameObject objQuest = Config.instance.LoadBundleAsset<GameObject>("gui_game", "ImageQuest2");

			RectTransform rtrnfDaily = GameObject.Instantiate<GameObject>(objQuest).GetComponent<RectTransform>();
			// UpdateSupressionQuest writes its text through the paths ImageQuest1/Text and
			// ImageQuest4/Text.
			rtrnfDaily.name = "ImageQuest1";
			rtrnfDaily.SetParent(trnfList);
			rtrnfDaily.anchoredPosition3D = new Vector3(0, 0, 0);
			rtrnfDaily.localScale = new Vector3(1, 1, 1);
			rtrnfDaily.localEulerAngles = new Vector3(0, 0, 0);
			rtrnfDaily.GetComponent<Button>().onClick.RemoveAllListeners();
			rtrnfDaily.GetComponent<Button>().onClick.AddListener(DoQuest3);

			RectTransform rtrnfSupress = GameObject.Instantiate<GameObject>(objQuest).GetComponent<RectTransform>();
			rtrnfSupress.name = "ImageQuest4";
			rtrnfSupress.SetParent(trnfList);
			rtrnfSupress.anchoredPosition3D = new Vector3(0, 0, 0);
			rtrnfSupress.localScale = new Vector3(1, 1, 1);
			rtrnfSupress.localEulerAngles = new Vector3(0, 0, 0);
			rtrnfSupress.GetComponent<Button>().onClick.RemoveAllListeners();
			rtrnfSupress.GetComponent<Button>().onClick.AddListener(DoQuest3);
		}

		if (m_trnfPanelQuest.Find("ImageQuestScroll/List").childCount > 2 && !m_trnfPanelQuest.Find("Toggle").gameObject.activeSelf)
		{
			m_trnfPanelQuest.Find("Toggle").gameObject.SetActive(true);
			m_subQuestSwipeCtrl.enabled = true;
		}
	}

	public void UpdateSupressionQuest()
	{
		bool flag = false;

		// Same main-quest gate as the daily quest, using m_nSupressRequireQuestId.
		if (Config.instance.SelectedPlayCharacter.MainQuest != null && m_nSupressRequireQuestId >= Config.instance.SelectedPlayCharacter.MainQuestId)
			return;
		
		string strText = string.Empty;

		if (m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest1") == null)
		{
			InstantiateSupressionQuestPanel();
		}

		if (Config.instance.SelectedPlayCharacter.SuppressionQuest != null)
		{
			// With no current round, shows A02_TXT_024 and hides the sub-quest border.
			if (Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound == null)
			{
				strText = Config.instance.Dic["A02_TXT_024"];
				SetVisibleSubQuestBorder(false);
			}
			else
			{
				// Unlike the daily quest, this has no first-round prompt. Any current round sets
				// the flag, so SetQuestPanel is skipped.
				flag = true;
				string strMonster = Config.instance.MonsterList.Find(a => a.MonsterId == Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound.MonsterId).Name;

                // Completed once kills are at least MonsterCount.
                if (Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound.MonsterCount <= Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound.MonsterKillCount)
                {
                    strText = Config.instance.Dic["A02_TXT_069"];
                    SetVisibleSubQuestBorder(false);

                    if (InGameController.Inst.Location == PlayerLocation.Region
                        || InGameController.Inst.Location == PlayerLocation.Town)
                    {
                        // Acts only on the transition into the completed text, and only while
                        // OpenSupressionQuestPopupAuto is set.
                        if (m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest1/Text").GetComponent<Text>().text.CompareTo(Config.instance.Dic["A02_TXT_069"]) != 0
                            && Config.instance.SelectedPlayCharacter.OpenSupressionQuestPopupAuto)
                        {
                            // Unless m_nPopup is 802, the flag is cleared and Supression is
                            // queued. Otherwise the open popup is refreshed.
                            if (m_nPopup != 802)
                            {
                                Config.instance.SelectedPlayCharacter.OpenSupressionQuestPopupAuto = false;
                                m_listSubQuestQueue.Add(EnSubQuestType.Supression);
                            }
                            else
                            {
                                m_popQuestCtrl.UpdateSupressionQuestDisplay();
                            }
                        }
                    }
                }
                else
                {
                    // As with the daily text, MonsterCount fills both the second and the fourth
                    // argument.
                    strText = string.Format(Config.instance.Dic["A02_TXT_005"], strMonster, Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound.MonsterCount, Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound.MonsterKillCount, Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound.MonsterCount);

                    // Keeps an open 802 popup in step with the kill progress.
                    if (m_nPopup == 802)
                        m_popQuestCtrl.UpdateSupressionQuestDisplay();
                } 
			}
		}

		m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest1/Text").GetComponent<Text>().text = strText;
		m_trnfPanelQuest.Find("ImageQuestScroll/List/ImageQuest4/Text").GetComponent<Text>().text = strText;

		if (!flag)
			SetQuestPanel();
	}

	public void SendSuppressionQuestRoundComplete()
	{
		// Clearing the flag first keeps completion from queuing the popup a second time.
		Config.instance.SelectedPlayCharacter.OpenSupressionQuestPopupAuto = false;
		
		_controller.SendSuppressionQuestRoundComplete();
	}

	public void UpdateSuppressionQuestRoundComplete()
	{
		// The reward view refreshes before the labels here, the reverse of the daily handlers.
		m_popQuestCtrl.UpdateSuppressionCompleteReward();
		UpdateSupressionQuest();
		UpdateAssignmentButton();
	}
		
	// statue control
	public void OpenStatuePopup(GameUI.StatueType type)
	{
		// Only one statue popup at a time. The non-null field means it is open.
		if (m_popStatueCtrl != null)
			return;
		
		GameObject objPanel = GameObject.Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("popup", "PanelPopupStatue"));
		RectTransform rtrnfPanel = objPanel.transform.GetComponent<RectTransform>();
		rtrnfPanel.name = "PanelPopupStatue";
		rtrnfPanel.SetParent(m_trnfCanvas);
		rtrnfPanel.anchoredPosition3D = new Vector3(0, 0, 0);
		// Zero offsets make the panel's edges match its anchors.
		rtrnfPanel.offsetMax = new Vector2(0, 0);
		rtrnfPanel.offsetMin = new Vector2(0, 0);
		rtrnfPanel.localScale = new Vector3(1, 1, 1);
		rtrnfPanel.localEulerAngles = new Vector3(0, 0, 0);
		
		m_popStatueCtrl = rtrnfPanel.GetComponent<PopupStatueControl>();
		m_popStatueCtrl.Init(type);
		
		// A click plays the button sound, then closes the popup, in that order.
		Button btnClose = rtrnfPanel.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(PlayButtonSound);
		btnClose.onClick.AddListener(CloseStatuePopup);

		// These subscriptions are removed in CloseStatuePopup.
		m_popStatueCtrl.PraiseStatue += OnPraiseStatueHandler;
		m_popStatueCtrl.InquiryHero += InquiryCharacter;
		m_popStatueCtrl.PlaySound += PlaySound;
	}

	public void CloseStatuePopup()
	{
		// Requires an open popup, since m_popStatueCtrl is used directly. The handlers are removed
		// before the object is destroyed.
		m_popStatueCtrl.PraiseStatue -= OnPraiseStatueHandler;
		m_popStatueCtrl.InquiryHero -= InquiryCharacter;
		m_popStatueCtrl.PlaySound -= PlaySound;

		// Destroy takes effect later in the frame. Detaching first takes the panel out of the
		// canvas hierarchy at once.
		m_popStatueCtrl.transform.SetParent(null);
		GameObject.Destroy(m_popStatueCtrl.transform.gameObject);

		// Nulling the field lets OpenStatuePopup open a new instance.
		m_popStatueCtrl = null;

		UnloadUnusedAssets(false);
	}

	private void OnPraiseStatueHandler(GameUI.StatueType statueType, int nType)
	{
		// Eligibility is checked before cost. The arena and guild statues show the same toast key.
		if (statueType == GameUI.StatueType.ARENA && Config.instance.SelectedPlayCharacter.PossiblePraise == false)
		{
			DisplayToastMessage(Config.instance.Dic["A32_TXT_011"], ToastType.Normal, ToastPosition.Center);
			return;
		}
		else if (statueType == GameUI.StatueType.GUILD && Config.instance.SelectedPlayCharacter.PossibleGuildBattlefieldStatuePraise == false)
		{
			DisplayToastMessage(Config.instance.Dic["A32_TXT_011"], ToastType.Normal, ToastPosition.Center);
			return;
		}

		switch (statueType)
		{
		case GameUI.StatueType.ARENA:
			// An nType of 0 means praising with gold. Any other value means praising with dia.
			if (nType == 0)
			{
				// For example, with TotalGold 900 against PraiseTotalGold 1000, the get-way popup
				// opens with CloseStatuePopup as its callback, and nothing is sent.
				if (Config.instance.SelectedPlayCharacter.TotalGold < Config.instance.GameConfig.PraiseTotalGold)
				{
					OpenGetWayPopup(ShortageItem.TotalGold, CloseStatuePopup);		
					return;
				}
				_controller.SendArenaGoldPraise();
			}
			else
			{
                // Dia below PraiseUnOwnDia sends nothing and offers the get-way popup instead.
                if (Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PraiseUnOwnDia) {
                    OpenGetWayPopup(ShortageItem.Dia, CloseStatuePopup);
                    return;
                }
                _controller.SendArenaUnOwnDiaPraise();
			}
			break;
			
		case GameUI.StatueType.GUILD:
			if (nType == 0)
			{
				if (Config.instance.SelectedPlayCharacter.TotalGold < Config.instance.GameConfig.PraiseTotalGold)
				{
					OpenGetWayPopup(ShortageItem.TotalGold, CloseStatuePopup);
					return;
				}
				_controller.SendGuildBattlefieldGoldPraise();
			}
			else
			{
				if (Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PraiseUnOwnDia)
				{
					OpenGetWayPopup(ShortageItem.Dia, CloseStatuePopup);
					return;
				}
				_controller.SendGuildBattlefieldUnOwnDiaPraise();
			}
			break;
			
		default:
			// Any other statue type only logs a message.
			Debug.Log("statue type is None");
			break;
		}
	}

	public void UpdateGoldPraise(long lnExp, int nFamePoint)
	{
		// The info is redrawn only if the popup is still open. The toasts show either way.
		if (m_popStatueCtrl != null)
			m_popStatueCtrl.DisplayInfo();
		
		// Two toasts in a row: the experience gained, then the fame points.
		DisplayToastMessage(string.Format(Config.instance.Dic["A32_TXT_009"], lnExp), ToastType.Normal, ToastPosition.Center);
		DisplayToastMessage(string.Format(Config.instance.Dic["A32_TXT_010"], nFamePoint), ToastType.Normal, ToastPosition.Center);
    }

	public void UpdateUnOwnDiaPraise(long lnExp, int nFamePoint)
	{
		// Handles the dia-praise result exactly as UpdateGoldPraise does.
		if (m_popStatueCtrl != null)
			m_popStatueCtrl.DisplayInfo();
		
		DisplayToastMessage(string.Format(Config.instance.Dic["A32_TXT_009"], lnExp), ToastType.Normal, ToastPosition.Center);
		DisplayToastMessage(string.Format(Config.instance.Dic["A32_TXT_010"], nFamePoint), ToastType.Normal, ToastPosition.Center);
    }

	public void ShowLeftTopMenu(bool bShow)
	{
		m_trnfPanelMenuLeftTop.gameObject.SetActive(bShow);
	}

	public void SetBackground(Transform trnf)
	{

	}

	public void SetBackgroundTemp(Transform trnf)
	{
		// Replaces any sprite with solid opaque black.
		Image imgBack = trnf.GetComponent<Image>();
		imgBack.sprite = null;
		imgBack.color = new Color(0, 0, 0, 1);
	}

	// character control
	public void OpenCharacterPopup(int nDv)
	{
		// Single-instance guard, like the statue popup.
		if (m_popCharcCtrl != null)
			return;
		
		// Calls ToggleMainCameraTemp(false) before the popup is built.
		ToggleMainCameraTemp(false);

		GameObject objPanel = GameObject.Instantiate<GameObject>(m_objPopCharc);
		RectTransform rtrnfPanel = objPanel.transform.GetComponent<RectTransform>();
		rtrnfPanel.name = "PanelPopupCharacter";
		rtrnfPanel.SetParent(m_trnfCanvas);
		rtrnfPanel.anchoredPosition3D = new Vector3(0, 0, 0);
		rtrnfPanel.offsetMax = new Vector2(0, 0);
		rtrnfPanel.offsetMin = new Vector2(0, 0);
		rtrnfPanel.localScale = new Vector3(1, 1, 1);
		rtrnfPanel.localEulerAngles = new Vector3(0, 0, 0);

		// Gives the character popup the black background.
		SetBackgroundTemp(rtrnfPanel);
		
		m_popCharcCtrl = rtrnfPanel.GetComponent<PopupCharacterControl>();
        // A plain assignment, not an event subscription, so it replaces any earlier delegate.
        m_popCharcCtrl.DisassembleCheck = DisassembleCheck;

		Button btnClose = rtrnfPanel.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(PlayButtonSound);
		btnClose.onClick.AddListener(OnCloseCharacterPopup);
		
		// hero
		m_popCharcCtrl.ChangeAutoDistribute += SendChangeAutoDistribute;
		
		m_popCharcCtrl.InitiateStats += InitiateStats;
		m_popCharcCtrl.ChangeStats += ChangeStats;
		
		m_popCharcCtrl.PutOnGear += OnPutOnGear;
		m_popCharcCtrl.TakeOffGear += OnTakeOffGear;
		m_popCharcCtrl.DisassembleGear += OnDisassembleGear;
		m_popCharcCtrl.GoRefinery += OnGoRefinery;		
		m_popCharcCtrl.GoUltimateRefinery += OnGoUltimateRefinery;

		m_popCharcCtrl.UseHeroItem += OnUseHeroItem;
		m_popCharcCtrl.SellHeroItem += OnSellHeroItem;
		m_popCharcCtrl.SplitHeroItem += OnSplitHeroItem;
		
		m_popCharcCtrl.ExtendSlots += OnExtendSlots;
		m_popCharcCtrl.ArrangeInventory += OnArrangeInventory;
		
		m_popCharcCtrl.LevelUpSkill += OnLevelUpSkill;
		
		m_popCharcCtrl.AcquireTradition += OnAcquireTradition;
		
		m_popCharcCtrl.IdentifyGear += OnIdentifyGear;
		m_popCharcCtrl.AcquireOrb += OnAcquireMarble;

		m_popCharcCtrl.EnchantMount += OnEnchantMountHandler;
		m_popCharcCtrl.EvolveMount += OnEvolveMountHandler;

		m_popCharcCtrl.AcquireConstellation += OnAcquireConstellationHandler;
		m_popCharcCtrl.AcquireConstellationStep += OnAcquireConstellationStepHandler;
		
		m_popCharcCtrl.PlaySound += PlaySound;
		
		m_popCharcCtrl.DisplayMessage += OnDisplayMessage;
		m_popCharcCtrl.DisplayToast += DisplayToastMessage;
		
		m_popCharcCtrl.Confirm += Confirm;
		
		m_popCharcCtrl.GoResource += OnGoResource;

		// costume & pet
		m_popCharcCtrl.CostumeEnchant += OnCostumeEnchant;
		m_popCharcCtrl.CostumeEquip += OnCostumeEquip;
        m_popCharcCtrl.CostumeUnequip += OnCostumeUnequip;
		m_popCharcCtrl.CostumeVisibilityChange += OnCostumeVisibilityChange;
		m_popCharcCtrl.DisassembleCostumeTicket += OnDisassembleCostumeTicket;
		m_popCharcCtrl.DisassembleCostume += OnDisassembleCostume;
		m_popCharcCtrl.UpdateMenuActivationByLevelEvent += UpdateMenuActivationByLevel;
		m_popCharcCtrl.OpenCostumeCollectionEvent += OpenCostumeCollectionPopupFromPetPopup;
		m_popCharcCtrl.SendMountBreathEnchantEvent += SendMountBreathEnchant;
		m_popCharcCtrl.SendMountBreathEvolveEvent += SendMountBreathEvolve;
		m_popCharcCtrl.SendMountAdditionalEnchantEvent += SendMountAdditionalEnchant;

		// select left menu
		m_popCharcCtrl.SelectLeftMenu(nDv);
		
		// Registers CloseCharacterPopup with PopupClear. m_nPopup becomes 100 plus nDv, so nDv 2
		// gives 102.
		PopupClear += CloseCharacterPopup;
		m_nPopup = 100 + nDv;
	}

	public void OnCloseCharacterPopup()
	{
		// m_nPopup is reset before closing, so later checks for 801 or 802 don't see a stale
		// value.
		m_nPopup = 0;
		CloseCharacterPopup();
	}
}
