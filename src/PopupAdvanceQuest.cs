/*
 * Builds and runs a hero advance popup. Start loads the character options that share the selected
 * character's ParentHeroId, then fills a scrolling list with one row per entry in
 * Config.instance.HeroAdvanceQuestList, laying out each row by its Status. A row's start button
 * checks the matching currency balance before raising the quest-receive event. A row's in-progress
 * button looks up the quest's story dungeon and asks GameUI for its info, and StoryDungeonEnter
 * later uses that info response plus the cached selection to load the scene. The select button
 * opens an info panel with per-character toggles, a 3D preview model and skill text, and a job
 * change is confirmed only when every quest has Status 2 and a character is chosen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupAdvanceQuest : MonoBehaviour
{
	/// <summary>
	/// Raised with the quest's AdvanceQuestId when the player accepts a quest, either directly or
	/// from the Confirm callback in OnClickQuestButton.
	/// </summary>
	public delegate void SendAccountHeroAdvanceQuestReceiveDelegate(int nAdvanceQuestId);
	public event SendAccountHeroAdvanceQuestReceiveDelegate SendAccountHeroAdvanceQuestReceiveEvent;

	/// <summary>
	/// Raised with the chosen CharacterId once the player confirms the job change in
	/// OnClickChangeJob.
	/// </summary>
	public delegate void SendAccountHeroAdvanceDelegate(int nAdvanceHeroId);
	public event SendAccountHeroAdvanceDelegate SendAccountHeroAdvanceEvent;

	/// <summary>
	/// Alert, Confirm, OpenGetWayPopup and DisplayToastMessage are raised by this popup so that its
	/// owner can show the dialogs; the popup never draws them itself.
	/// </summary>
	public delegate void AlertDelegate(string message, string buttonText, UnityEngine.Events.UnityAction unityAction);
	public event AlertDelegate Alert;

	public delegate void ConfirmDelegate(string message, string buttonText1, string buttonText2, UnityEngine.Events.UnityAction unityAction1, UnityEngine.Events.UnityAction unityAction2);
	public event ConfirmDelegate Confirm;

	public delegate void OpenGetWayPopupDelegate(ShortageItem shortage, UnityEngine.Events.UnityAction action = null);
	public event OpenGetWayPopupDelegate OpenGetWayPopup;

	public delegate void DisplayToastMessageDelegate(string sMsg, int type = 0, ToastPosition position = ToastPosition.Center);
	public event DisplayToastMessageDelegate DisplayToastMessage;

	/// <summary>
	/// CharacterId picked in either job panel; 0 means nothing is picked, which OnClickChangeJob
	/// rejects. InitializeAdvanceSelect resets it to 0, and the info panel's first toggle sets it
	/// again.
	/// </summary>
	private int m_nTempCharacterId;

	private Transform m_trAdvanceSelect;
	private Transform m_trAdvanceInfo;

	/// <summary>
	/// CharacterModel node inside the info panel. It is set only when that panel is first created,
	/// and it holds the preview camera and the model.
	/// </summary>
	private Transform m_trMdl;

	/// <summary>
	/// Preview model currently shown. DisplayCharacterModel destroys it before creating the next
	/// one, so at most one model sits under m_trMdl.
	/// </summary>
	private Transform m_characterMdl;

	/// <summary>
	/// Cached only by OnClickGoDungeonButton when a GameUI object exists; StoryDungeonEnter relies
	/// on it.
	/// </summary>
	private	GameUI		gameUI;

	/// <summary>
	/// Characters offered as job choices, ascending by CharacterId. Toggle index i in both job
	/// lists maps to entry i.
	/// </summary>
	private List<DefaultCharacter> defaultCharacters = new List<DefaultCharacter>();

	/// <summary>
	/// Dungeon selection stored by OnClickGoDungeonButton and consumed by StoryDungeonEnter when
	/// the info response arrives.
	/// </summary>
	private	int			m_nSelContId;
	private int			nStoryDungeonId;
	private int			nDifficultyLevel;

	private	string		sSceneName = string.Empty;
	private	string		sDungeonName = string.Empty;

	void Start()
	{
		// Characters must be loaded first, because the panels built later index defaultCharacters
		// by toggle position.
		SetdefaultCharacters();
		InitializeAdvanceQuest();
	}

	/// <summary>
	/// Fills the header, an overall progress slider and one instantiated row per quest. Each row is
	/// named "Quest" plus its AdvanceQuestId so that UpdateAccountHeroAdvanceQuestReceive can find
	/// it again.
	/// </summary>
	private	void InitializeAdvanceQuest()
	{
		GameObject g = Config.instance.LoadBundleAsset<GameObject>("gui_advance", "AdvanceQuest");

		Text ImageTitle_Text = transform.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>();
		ImageTitle_Text.text = Config.instance.Dic["A03_TXT_463"];

		Transform trPopup = transform.Find("Popup");

		Text ImageTopName_Text = trPopup.Find("ImageAchievement/ImageTopName/Text").GetComponent<Text>();
		ImageTopName_Text.text = Config.instance.Dic["A03_TXT_464"];

		Slider slider = trPopup.Find("ImageAchievement/Slider").GetComponent<Slider>();
		// The overall slider counts quests with Status 2 against the total. For example, 5 quests
		// with 2 at Status 2 gives max 5, value 2 and text built from (2, 5).
		slider.maxValue = Config.instance.HeroAdvanceQuestList.Count;

		int nCount = 0;

		for (int i = 0; i < Config.instance.HeroAdvanceQuestList.Count; ++i)
		{
			if (Config.instance.HeroAdvanceQuestList[i].Status == 2)
				++nCount;
		}

		slider.value = nCount;

		Text Text = slider.transform.Find("Text").GetComponent<Text> ();
		Text.text = string.Format(Config.instance.Dic["A03_TXT_468"], nCount, Config.instance.HeroAdvanceQuestList.Count);

		Transform content = trPopup.Find("QuestList/Viewport/Content");

		for (int i = 0; i < Config.instance.HeroAdvanceQuestList.Count; ++i)
		{
			// Copy of the loop index. Each click lambda captures its own value, where capturing i
			// would leave every row with the index after the loop ended.
			int		nIndex = i;

			GameObject questObject = Instantiate<GameObject>(g, content);
			questObject.name = "Quest" + Config.instance.HeroAdvanceQuestList[i].AdvanceQuestId;

			Text TextQuestName = questObject.transform.Find("TextQuestName").GetComponent<Text>();
			// The quest's name string is a format whose {0} receives the localized difficulty
			// name. An unknown difficulty gives an empty string there.
			TextQuestName.text = string.Format(Config.instance.Dic[Config.instance.HeroAdvanceQuestList[i].NameKey], GetDifficultyName(Config.instance.HeroAdvanceQuestList[i].DungeonDifficulty));

			Image ImageResource = questObject.transform.Find("Resources/ImageResourceBack/ImageResource").GetComponent<Image>();

			Text TextResource = questObject.transform.Find("Resources/ImageResourceBack/Text").GetComponent<Text>();
			Text TextResource2 = questObject.transform.Find("Resources/Text").GetComponent<Text>();

			Slider slider2 = questObject.transform.Find("Slider").GetComponent<Slider>();
			Image fill = slider2.transform.Find("Fill Area/Fill").GetComponent<Image>();
			// Default empty gauge, used for rows still at Status 0. Accepted rows overwrite it
			// with ClearCount out of TargetCount.
			slider2.maxValue = 1;
			slider2.value = 0;

			Text Text2 = slider2.transform.Find("Text").GetComponent<Text>();
			Text2.text = Config.instance.Dic[Config.instance.HeroAdvanceQuestList[i].TargetGuideKey];

			Button ButtonStart = questObject.transform.Find("ButtonStart").GetComponent<Button>();
			// Listeners are cleared before adding, so each button carries exactly one handler tied
			// to this row's index.
			ButtonStart.onClick.RemoveAllListeners();
			ButtonStart.onClick.AddListener(() =>
				{
					OnClickQuestButton(nIndex);
				});

			Text ButtonStart_Text = ButtonStart.transform.Find("Text").GetComponent<Text>();

			Button QuestIng = questObject.transform.Find("QuestIng").GetComponent<Button>();
			QuestIng.onClick.RemoveAllListeners();
			QuestIng.onClick.AddListener(() =>
				{
					OnClickGoDungeonButton(nIndex);
				});

			Text ImageQuest_Text = questObject.transform.Find("QuestComplete/Text").GetComponent<Text>();

			Text ButtonState_Text = questObject.transform.Find("QuestIng/StateText").GetComponent<Text>();

			// Any positive Status swaps the cost display for a progress text and hides the start
			// button. Status 1 then shows the QuestIng button and gauge_01, and any other positive
			// value shows QuestComplete, hides the resources and uses gauge_02.
			if (Config.instance.HeroAdvanceQuestList[i].Status > 0)
			{
				slider2.maxValue = Config.instance.HeroAdvanceQuestList [i].TargetCount;
				slider2.value = Config.instance.HeroAdvanceQuestList [i].ClearCount;

				questObject.transform.Find("Resources/ImageResourceBack").gameObject.SetActive(false);

				TextResource2.gameObject.SetActive (true);
				TextResource2.text = string.Format (Config.instance.Dic ["A03_TXT_468"], Config.instance.HeroAdvanceQuestList [i].ClearCount, Config.instance.HeroAdvanceQuestList [i].TargetCount);
				TextResource2.color = new Color32 (255, 255, 255, 255);

				ButtonStart.interactable = false;
				ButtonStart.gameObject.SetActive (false);

				// Sets a colour on the start button's text even though the button has just been
				// hidden.
				ButtonStart_Text.color = new Color32(219,167,113,255);

				if (Config.instance.HeroAdvanceQuestList[i].Status == 1)
				{
					questObject.transform.Find("QuestIng").gameObject.SetActive(true);
					questObject.transform.Find("QuestComplete").gameObject.SetActive(false);

					ButtonState_Text.text = Config.instance.Dic["A03_BTN_117"];

					fill.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_advance", "gauge_01");
				}
				else
				{
					questObject.transform.Find("QuestComplete").gameObject.SetActive(true);
					questObject.transform.Find("QuestIng").gameObject.SetActive(false);

					questObject.transform.Find("Resources").gameObject.SetActive(false);
					ImageQuest_Text.text = Config.instance.Dic["A03_TXT_467"];

					fill.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_advance", "gauge_02");
				}
			}
			else
			{
				questObject.transform.Find("QuestComplete").gameObject.SetActive(false);
				questObject.transform.Find("QuestIng").gameObject.SetActive(false);

				if (!ButtonStart.IsActive())
				{
					ButtonStart.gameObject.SetActive(true);
				}

				ButtonStart_Text.text = Config.instance.Dic["A03_TXT_465"];
				ButtonStart_Text.color = new Color32(109, 60, 30, 255);

				ButtonStart.interactable = true;

				TextResource2.gameObject.SetActive(false);
				questObject.transform.Find("Resources/ImageResourceBack").gameObject.SetActive(true);

				ImageResource.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_advance", "ico_" + Config.instance.HeroAdvanceQuestList[i].MoneyType);
				// The custom format groups thousands and always prints at least one digit: 1234567
				// becomes "1,234,567" and 0 becomes "0". The separator follows the current
				// culture.
				TextResource.text = Config.instance.HeroAdvanceQuestList[i].MoneyCount.ToString("###,###,##0");
			}
		}

		Button ButtonSelect = trPopup.Find("ButtonSelect").GetComponent<Button>();
		ButtonSelect.onClick.RemoveAllListeners();
		ButtonSelect.onClick.AddListener(OnClickOpenAdvanceInfo);

		Text ButtonSelect_Text = ButtonSelect.transform.Find("Text").GetComponent<Text>();
		ButtonSelect_Text.text = Config.instance.Dic["A03_BTN_114"];
	}

	/// <summary>
	/// Requests dungeon info through GameUI if it is present. It then scans every continent for the
	/// quest's StoryDungeonId and caches the continent, difficulty, scene and name. If no continent
	/// holds the dungeon, the cached values stay as they were.
	/// </summary>
	private	void OnClickGoDungeonButton(int nIndex)
	{
		StoryDungeon story = null;

		if (GameObject.Find("GameUI") != null)
		{
			gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
			gameUI.SendStoryDungeonInfo(Config.instance.HeroAdvanceQuestList[nIndex].StoryDungeonId);
		}

		for (int i = 0; i < Config.instance.ContinentList.Count; ++i)
		{
			story = Config.instance.ContinentList[i].StoryDungeonList.Find (a => a.StoryDungeonId == Config.instance.HeroAdvanceQuestList [nIndex].StoryDungeonId);

			if (story != null)
			{
				nStoryDungeonId = Config.instance.HeroAdvanceQuestList[nIndex].StoryDungeonId;
				nDifficultyLevel = Config.instance.HeroAdvanceQuestList[nIndex].DungeonDifficulty;
				m_nSelContId = Config.instance.ContinentList [i].ContinentId;
				sSceneName = story.SceneName;
				sDungeonName = story.Name;
				break;
			}
		}
	}

	/// <summary>
	/// Decides entry from the server's playCount. Below StoryDungeonEnterCount it enters at once.
	/// Within three extra plays it asks to spend an item from the StoryDungeonAdditionalEnter entry
	/// whose Turn is playCount - 2. Beyond that it only alerts.
	/// </summary>
	public	void StoryDungeonEnter(ClientCommon.CommandBody.StoryDungeonInfoResponseBody storyDungeonInfoResponseBody)
	{
		// Before loading, the selection is written into SelectedPlayCharacter and
		// EnterDungeonByAdvanceQuest is set, so the loaded scene can read which dungeon and
		// difficulty to use.
		if (storyDungeonInfoResponseBody.playCount < Config.instance.GameConfig.StoryDungeonEnterCount)
		{
			Config.instance.SelectedPlayCharacter.ContinentId = m_nSelContId;
			Config.instance.SelectedPlayCharacter.StoryDungeonId = nStoryDungeonId;
			Config.instance.SelectedPlayCharacter.StoryDungeonDifficultyLevel = nDifficultyLevel;

			Config.instance.SelectedPlayCharacter.EnterDungeonByAdvanceQuest = true;

			if (gameUI != null)
			{
				gameUI.StartCoroutine("LoadScene", sSceneName);
			}
		}
		else if (storyDungeonInfoResponseBody.playCount - 3 < Config.instance.GameConfig.StoryDungeonEnterCount)
		{
			string sDifficulty = string.Empty;	
			StoryDungeonAdditionalEnter enter = Config.instance.StoryDungeonAdditionalEnterList.Find(match => match.Difficulty == nDifficultyLevel && match.Turn == storyDungeonInfoResponseBody.playCount - 2);
			// The item count is read once, here, when the dialog is built; the confirm callback
			// compares against this snapshot.
			int nEnterItemCount = Config.instance.SelectedPlayCharacter.GetItemCount(enter.ItemId);

			switch (nDifficultyLevel)
			{
			case 1:
				sDifficulty = Config.instance.Dic["A07_TXT_006"];
				break;
			case 2:
				sDifficulty = Config.instance.Dic["A07_TXT_007"];
				break;
			case 3:
				sDifficulty = Config.instance.Dic["A07_TXT_008"];
				break;
			}

			gameUI.Confirm (string.Format (Config.instance.Dic ["A07_TXT_138"], Config.instance.ItemList.Find(a => a.ItemId == enter.ItemId).Name, sDungeonName, sDifficulty),
				Config.instance.Dic ["A03_BTN_011"], Config.instance.Dic ["A03_BTN_012"],
				() =>
				{
					// Confirming without the extra-entry item only shows a toast. With the item,
					// it performs the same setup and scene load as the free-entry branch.
					if(nEnterItemCount <= 0)
					{
						gameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_139"]);
					}
					else
					{
						Config.instance.SelectedPlayCharacter.ContinentId = m_nSelContId;
						Config.instance.SelectedPlayCharacter.StoryDungeonId = nStoryDungeonId;
						Config.instance.SelectedPlayCharacter.StoryDungeonDifficultyLevel = nDifficultyLevel;

						Config.instance.SelectedPlayCharacter.EnterDungeonByAdvanceQuest = true;

						gameUI.StartCoroutine("LoadScene", sSceneName);
					}
				}, null);
		}
		else
		{
			gameUI.Alert (string.Format (Config.instance.Dic ["A03_TXT_499"], sDungeonName), Config.instance.Dic ["A03_BTN_011"], null);
		}
	}

	/// <summary>
	/// Only Status 0 rows act here. Each MoneyType is checked against its own balance. A shortage
	/// opens the get-way popup when the player is in Town or Region, and shows a toast anywhere
	/// else. A MoneyType outside 1 to 6 skips all checks and sends the request straight away.
	/// </summary>
	private	void OnClickQuestButton(int nIndex)
	{
		if (Config.instance.HeroAdvanceQuestList[nIndex].Status > 0)
		{
			if(Config.instance.HeroAdvanceQuestList[nIndex].Status == 2)
			{
			}
		}
		else
		{
			switch (Config.instance.HeroAdvanceQuestList[nIndex].MoneyType)
			{
			case 1:
				// Two-step test. If Dia plus OwnDia together fall short, it is a shortage. If only
				// OwnDia falls short, the player must confirm before the request is sent. Example:
				// cost 100, OwnDia 40 and Dia 80 gives 120 ≥ 100, so the Confirm dialog is shown.
				if (Config.instance.SelectedPlayCharacter.Dia + Config.instance.SelectedPlayCharacter.OwnDia < Config.instance.HeroAdvanceQuestList[nIndex].MoneyCount)
				{
					if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
					{
						OpenGetWayPopup(ShortageItem.OwnDia);
					}
					else
					{
						DisplayToastMessage(Config.instance.Dic["A28_TXT_143"]);
					}

					return;
				}
				else if (Config.instance.SelectedPlayCharacter.OwnDia < Config.instance.HeroAdvanceQuestList [nIndex].MoneyCount)
				{
					Confirm(Config.instance.Dic["A05_TXT_058"], Config.instance.Dic["A03_BTN_011"], Config.instance.Dic["A03_BTN_012"],
						()=>{ SendAccountHeroAdvanceQuestReceiveEvent(Config.instance.HeroAdvanceQuestList[nIndex].AdvanceQuestId); }, null);
					return;
				}
				break;
			case 2:
				// Gold uses the same two-step pattern: TotalGold decides a shortage, and OwnGold
				// alone decides whether the Confirm dialog is needed.
				if (Config.instance.SelectedPlayCharacter.TotalGold < Config.instance.HeroAdvanceQuestList[nIndex].MoneyCount)
				{
					if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
					{
						OpenGetWayPopup(ShortageItem.OwnGold);
					}
					else
					{
						DisplayToastMessage(Config.instance.Dic["A28_TXT_143"]);
					}

					return;
				}
				else if (Config.instance.SelectedPlayCharacter.OwnGold < Config.instance.HeroAdvanceQuestList [nIndex].MoneyCount)
				{
					Confirm(Config.instance.Dic["A05_TXT_058"], Config.instance.Dic["A03_BTN_011"], Config.instance.Dic["A03_BTN_012"],
						()=>{ SendAccountHeroAdvanceQuestReceiveEvent(Config.instance.HeroAdvanceQuestList[nIndex].AdvanceQuestId); }, null);
					return;
				}
				break;
			case 3:
				if (Config.instance.SelectedPlayCharacter.MagicPowder < Config.instance.HeroAdvanceQuestList[nIndex].MoneyCount)
				{
					if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
					{
						OpenGetWayPopup(ShortageItem.MagicPowder);
					}
					else
					{
						DisplayToastMessage(Config.instance.Dic["A28_TXT_143"]);
					}

					return;
				}
				break;
			case 4:
				if (Config.instance.SelectedPlayCharacter.StarEssense < Config.instance.HeroAdvanceQuestList[nIndex].MoneyCount)
				{
					if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
					{
						OpenGetWayPopup(ShortageItem.StarEssense);
					}
					else
					{
						DisplayToastMessage(Config.instance.Dic["A28_TXT_143"]);
					}

					return;
				}
				break;
			case 5:
				if (Config.instance.SelectedPlayCharacter.Heart < Config.instance.HeroAdvanceQuestList[nIndex].MoneyCount)
				{
					if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
					{
						OpenGetWayPopup(ShortageItem.Heart);
					}
					else
					{
						DisplayToastMessage(Config.instance.Dic["A28_TXT_143"]);
					}

					return;
				}
				break;
			case 6:
				if (Config.instance.SelectedPlayCharacter.BeadPowder < Config.instance.HeroAdvanceQuestList[nIndex].MoneyCount)
				{
					if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
					{
						OpenGetWayPopup(ShortageItem.BeadPowder);
					}
					else
					{
						DisplayToastMessage(Config.instance.Dic["A28_TXT_143"]);
					}

					return;
				}
				break;
			}

			// Reached only when the balance check passed without a dialog; this raises the receive
			// event immediately.
			SendAccountHeroAdvanceQuestReceiveEvent(Config.instance.HeroAdvanceQuestList[nIndex].AdvanceQuestId);
		}
	}

	/// <summary>
	/// Creates the info panel on first use and caches it, or reactivates it later.
	/// InitializeAdvanceInfo runs every time, so texts, listeners and the selected character are
	/// rebuilt on each opening.
	/// </summary>
	private void OnClickOpenAdvanceInfo()
	{
		if (m_trAdvanceInfo == null)
		{
			var original = Config.instance.LoadBundleAsset<GameObject>("gui_advance", "PanelAdvanceInfo");
			var gameObject = Instantiate(original, transform);
			m_trAdvanceInfo = gameObject.transform;
			var rt = m_trAdvanceInfo.GetComponent<RectTransform>();
			rt.localPosition = new Vector3(0f, 0f, 0f);
			// m_trMdl is captured only here. SetInfo, the close handlers and the model preview all
			// assume the info panel has been opened at least once.
			m_trMdl = m_trAdvanceInfo.Find("CharacterModel");
		}
		else
		{
			m_trAdvanceInfo.gameObject.SetActive(true);
		}

		InitializeAdvanceInfo();
	}

	/// <summary>
	/// Opens the selection panel only when every quest has Status 2; with an empty quest list the
	/// check passes. The panel is created once and then reused.
	/// </summary>
	private void OnClickOpenAdvanceSelect()
	{
		for (int i = 0; i < Config.instance.HeroAdvanceQuestList.Count; ++i)
		{ 
			if (Config.instance.HeroAdvanceQuestList [i].Status != 2)
			{
				DisplayToastMessage (Config.instance.Dic ["A03_TXT_490"]);
				return;
			}
		}

		if (m_trAdvanceSelect == null)
		{
			var original = Config.instance.LoadBundleAsset<GameObject>("gui_advance", "PanelAdvanceSelect");
			var gameObject = Instantiate(original, transform);
			m_trAdvanceSelect = gameObject.transform;
			var rt = m_trAdvanceSelect.GetComponent<RectTransform>();
			rt.localPosition = new Vector3(0f, 0f, 0f);
		}
		else
		{
			m_trAdvanceSelect.gameObject.SetActive(true);
		}

		InitializeAdvanceSelect();
	}

	/// <summary>
	/// Wires the info panel's buttons and one toggle per JobList child. JobList must not have more
	/// children than defaultCharacters has entries, because toggle i reads defaultCharacters[i].
	/// </summary>
	private void InitializeAdvanceInfo()
	{
		Text textAdvance = m_trAdvanceInfo.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>();
		textAdvance.text = Config.instance.Dic["A03_TXT_472"];

		Button ButtonClose = m_trAdvanceInfo.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		ButtonClose.onClick.RemoveAllListeners();
		ButtonClose.onClick.AddListener(OnClickClosePopup);
		Transform tr = m_trAdvanceInfo.Find("Popup");

		Button ButtonQuest = tr.Find("ButtonQuest").GetComponent<Button>();
		ButtonQuest.onClick.RemoveAllListeners();
		ButtonQuest.onClick.AddListener(OnClickClosePopupInfo);

		Text ButtonQuest_Text = ButtonQuest.transform.Find("Text").GetComponent<Text>();
		ButtonQuest_Text.text = Config.instance.Dic["A03_BTN_115"];

		Button ButtonAdvance = tr.Find("ButtonAdvance").GetComponent<Button>();
		ButtonAdvance.onClick.RemoveAllListeners();
		ButtonAdvance.onClick.AddListener(OnClickChangeJob);

		Text ButtonAdvance_Text = ButtonAdvance.transform.Find("Text").GetComponent<Text>();
		ButtonAdvance_Text.text = Config.instance.Dic["A03_BTN_116"];

		Transform JobList = tr.Find("JobList");

		for (int i = 0; i < JobList.childCount; ++i)
		{
			// Per-iteration copy so that each toggle's listener keeps its own index.
			int		nIndex = i;

			Toggle toggle = JobList.Find("Toggle" + i).GetComponent<Toggle>();
			toggle.onValueChanged.RemoveAllListeners();
			toggle.onValueChanged.AddListener((bool ison) => {OnValueChangeAdvanceInfo(toggle, nIndex, defaultCharacters[nIndex].CharacterId);});

			if (nIndex == 0)
			{
				// Switching off and then on forces onValueChanged to fire even if the toggle was
				// already on. That runs SetInfo(0) and sets m_nTempCharacterId to the first
				// character.
				toggle.isOn = false;
				toggle.isOn = true;
			}

			Text Label = toggle.transform.Find("Label").GetComponent<Text>();
			Label.text = defaultCharacters [i].Name;

			Image ImageJob = toggle.transform.Find("ImageJob").GetComponent<Image>();
			ImageJob.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_advance", "img_former_" +  defaultCharacters[i].CharacterId.ToString("D2"));
		}

		Text Equipment_Text = tr.Find("ImageJobEquipment/ImageTopNameBg/Text").GetComponent<Text>();
		Equipment_Text.text = Config.instance.Dic["A03_TXT_470"];

		Text SkillExplain_Text = tr.Find("ImageSkillExplain/ImageTopNameBg/Text").GetComponent<Text>();
		SkillExplain_Text.text = Config.instance.Dic["A03_TXT_469"];

		// Shows the first character again after the loop, so the info texts and model match toggle
		// 0.
		SetInfo(0);
	}

	/// <summary>
	/// Only the toggle turning on acts; the toggle turning off in the same group change is ignored.
	/// </summary>
	private void OnValueChangeAdvanceInfo(Toggle toggle, int nIndex, int nCharacterId)
	{
		if (toggle.isOn)
		{
			SetInfo (nIndex);
			m_nTempCharacterId = nCharacterId;
		}
	}

	/// <summary>
	/// Sets up the preview camera with fixed values: the expressions work out to position (0, 2.9,
	/// -10) and pitch 10. It then replaces the model with a fresh copy of the bundle asset named by
	/// the character id, turned 180 degrees to face the camera.
	/// </summary>
	private	void DisplayCharacterModel(int characterId)
	{
		Camera camera = m_trMdl.Find ("Main Camera").GetComponent<Camera> ();
		camera.transform.localPosition = new Vector3 (0, 290 * 0.0f + 2.9f, -10.0f);
		camera.transform.localEulerAngles = new Vector3 (290 * 0.0f + 10.0f, 0, 0);
		camera.rect = new Rect (-0.26f, 0.2f, 1f, 1f);
		camera.fieldOfView = 20;

		if (m_characterMdl != null)
		{
			Destroy (m_characterMdl.gameObject);
		}

		Transform mdl = Config.instance.LoadBundleAsset<GameObject>("gui_advance", characterId.ToString()).transform;

		Transform tr = Instantiate (mdl, new Vector3 (0, 0, 0), Quaternion.identity) as Transform;
		// The "00" format pads to two digits, so id 3 gives "Player03" and id 11 gives "Player11".
		tr.name = "Player" + characterId.ToString ("00");
		tr.SetParent (m_trMdl);
		tr.localEulerAngles = new Vector3(0, 180, 0);
		tr.localPosition = new Vector3 (0, -0.4f, 0);
		tr.localScale = new Vector3 (1, 1, 1);
		m_characterMdl = tr;
	}

	/// <summary>
	/// Fills the job text and the preview for defaultCharacters[nIndex]. It lists that hero's
	/// usable ultimate skills in ascending HeroSkillId order across the skill toggles, and locks
	/// the toggles left over. SkillList needs a "Toggle" child for every such skill.
	/// </summary>
	private void SetInfo(int nIndex)
	{
		Transform tr = m_trAdvanceInfo.Find("Popup");

		m_trMdl.Find ("Main Camera").gameObject.SetActive (true);

		Transform JobExplain = tr.Find("ImageJobExplain");

		Text ImageTopName_Text = JobExplain.Find("ImageTopNameBg/Text").GetComponent<Text>();
		ImageTopName_Text.text = defaultCharacters [nIndex].Name;

		Text textWeapon = JobExplain.Find("ImageMidTextBg/Text").GetComponent<Text>();
		SetWeapon(textWeapon, defaultCharacters [nIndex].CharacterId);

		Text TextExplain = JobExplain.Find("TextExplain").GetComponent<Text>();
		TextExplain.text = defaultCharacters [nIndex].Description;

		DisplayCharacterModel(defaultCharacters [nIndex].CharacterId);

		Transform SkillExplain = tr.Find("ImageSkillExplain");
		Transform SkillList = SkillExplain.Find("SkillList");

		// Both flags must hold: a skill that is ultimate but not usable is left out and counts
		// toward the locked slots.
		List<HeroSkill> skillList = Config.instance.HeroSkillList.FindAll(skill => skill.HeroId == defaultCharacters[nIndex].CharacterId && skill.IsUltimateSkill == true && skill.IsUsable == true);

		skillList.Sort(delegate(HeroSkill a, HeroSkill b) 
			{
				if (a.HeroSkillId > b.HeroSkillId)
					return 1;
				else if (a.HeroSkillId < b.HeroSkillId)
					return -1;
				else
					return 0;
			});

		for (int i = 0; i < skillList.Count; ++i)
		{
			int nIndexSkill = i;

			Toggle toggleSkill = SkillList.Find("Toggle" + i).GetComponent<Toggle>();
			toggleSkill.interactable = true;
			// Old listeners are removed before isOn is set, and the new one is added after.
			// Setting isOn here therefore triggers no stale or new handler, so the first skill's
			// description is applied by the direct call.
			toggleSkill.onValueChanged.RemoveAllListeners();

			if (i == 0)
			{
				toggleSkill.isOn = true;
				OnValueChangeSkillDescription (toggleSkill, skillList [nIndexSkill].HeroSkillId);
			}
			else
			{
				toggleSkill.isOn = false;
			}

			toggleSkill.onValueChanged.AddListener((bool ison) => {OnValueChangeSkillDescription(toggleSkill, skillList[nIndexSkill].HeroSkillId);});

			Image ImageSkillIcon = toggleSkill.transform.Find("ImageSkillIcon").GetComponent<Image>();
			// "D3" pads the id to three digits: skill 7 loads "sk_007".
			ImageSkillIcon.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_skills", "sk_" + skillList [i].HeroSkillId.ToString ("D3"));
			ImageSkillIcon.transform.gameObject.SetActive (true);

			toggleSkill.transform.Find("ImageLock").gameObject.SetActive(false);
		}

		// Slots from skillList.Count up to childCount are disabled and show the lock image. With 2
		// skills and 4 toggles, Toggle2 and Toggle3 are locked.
		for (int i = skillList.Count; i < SkillList.childCount; ++i)
		{
			Toggle toggleSkill = SkillList.Find("Toggle" + i).GetComponent<Toggle>();
			toggleSkill.interactable = false;
			toggleSkill.transform.Find("ImageSkillIcon").gameObject.SetActive(false);
			toggleSkill.transform.Find("ImageLock").gameObject.SetActive(true);
		}
	}

	private void OnValueChangeSkillDescription(Toggle toggle, int HeroSkillId)
	{
		if (toggle.isOn)
		{
			Text SkillListContent_Text = m_trAdvanceInfo.Find("Popup/ImageSkillExplain/Scroll View/Viewport/Content/Text").GetComponent<Text>();
			// The text key uses a four-digit padded id: skill 42 reads "SKILL_INFO_0042".
			SkillListContent_Text.text = Config.instance.Dic["SKILL_INFO_" + HeroSkillId.ToString("D4")];
		}
	}

	/// <summary>
	/// Hides the panel and turns off the preview camera, but keeps both for reuse on the next
	/// opening.
	/// </summary>
	private void OnClickClosePopupInfo()
	{
		m_trMdl.Find ("Main Camera").gameObject.SetActive (false);
		m_trAdvanceInfo.gameObject.SetActive(false);
	}

	/// <summary>
	/// Resets the pick to none and starts every job toggle off with allowSwitchOff enabled, so the
	/// player has to choose explicitly. Each toggle shows the name, image and weapon text of its
	/// defaultCharacters entry.
	/// </summary>
	private void InitializeAdvanceSelect()
	{
		m_nTempCharacterId = 0;

		Text textAdvance = m_trAdvanceSelect.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>();
		textAdvance.text = Config.instance.Dic["A03_TXT_472"];

		Button ButtonClose = m_trAdvanceSelect.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		ButtonClose.onClick.RemoveAllListeners();
		ButtonClose.onClick.AddListener(OnClickClosePopup);

		Transform tr = m_trAdvanceSelect.Find("Popup");

		Button ButtonQuest = tr.Find("ButtonQuest").GetComponent<Button>();
		ButtonQuest.onClick.RemoveAllListeners();
		ButtonQuest.onClick.AddListener(OnClickClosePopupSelect);

		Text ButtonQuest_Text = ButtonQuest.transform.Find("Text").GetComponent<Text>();
		ButtonQuest_Text.text = Config.instance.Dic["A03_BTN_115"];

		Text Warning_Text = tr.Find("TextWarning").GetComponent<Text>();
		Warning_Text.text = Config.instance.Dic["A03_TXT_474"];

		Transform JobList = tr.Find("JobList");

		// Must be true before the toggles are cleared below; with switch-off disallowed, the group
		// would not let all toggles be off.
		JobList.GetComponent<ToggleGroup>().allowSwitchOff = true;

		for (int i = 0; i < JobList.childCount; ++i)
		{
			int		nIndex = i;

			Toggle toggle = JobList.Find("Toggle" + i).GetComponent<Toggle>();
			toggle.onValueChanged.RemoveAllListeners();
			toggle.isOn = false;
			toggle.onValueChanged.AddListener((bool ison) => {OnValueChangeAdvance(toggle, defaultCharacters[nIndex].CharacterId);});

			Text Label = toggle.transform.Find("Label").GetComponent<Text>();
			Label.text = defaultCharacters [i].Name;

			Image ImageJob = toggle.transform.Find("ImageJob").GetComponent<Image>();
			ImageJob.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_advance", "img_former_" +  defaultCharacters[i].CharacterId.ToString("D2"));

			Text textWeapon = toggle.transform.Find("TextWeapon").GetComponent<Text>();
			SetWeapon(textWeapon, defaultCharacters [nIndex].CharacterId);
		}

		Button ButtonChangeJob = tr.Find("ButtonChangeJob").GetComponent<Button>();
		ButtonChangeJob.onClick.RemoveAllListeners();
		ButtonChangeJob.onClick.AddListener(OnClickChangeJob);

		Text ButtonChangeJob_Text = ButtonChangeJob.transform.Find("Text").GetComponent<Text>();
		ButtonChangeJob_Text.text = Config.instance.Dic["A03_TXT_473"];
	}

	/// <summary>
	/// The first pick turns allowSwitchOff off for the group, so from then on exactly one character
	/// stays selected.
	/// </summary>
	private void OnValueChangeAdvance(Toggle toggle, int nCharacterId)
	{
		if (toggle.isOn)
		{
			toggle.transform.parent.GetComponent<ToggleGroup>().allowSwitchOff = false;
			m_nTempCharacterId = nCharacterId;
		}
	}

	/// <summary>
	/// Shared by the info panel's advance button and the selection panel. It requires all quests at
	/// Status 2 and a non-zero pick that exists in DefaultCharacterList before asking for
	/// confirmation.
	/// </summary>
	private void OnClickChangeJob()
	{
		for (int i = 0; i < Config.instance.HeroAdvanceQuestList.Count; ++i)
		{ 
			if (Config.instance.HeroAdvanceQuestList [i].Status != 2)
			{
				DisplayToastMessage (Config.instance.Dic ["A03_TXT_490"]);
				return;
			}
		}

		if (m_nTempCharacterId == 0)
		{
			DisplayToastMessage (Config.instance.Dic ["A03_TXT_484"]);
			return;
		}

		DefaultCharacter defaultCharacter = Config.instance.DefaultCharacterList.Find(character => character.CharacterId == m_nTempCharacterId);

		if (defaultCharacter == null)
			return;

		Confirm (string.Format (Config.instance.Dic ["A03_TXT_483"], defaultCharacter.Name), Config.instance.Dic ["A03_BTN_011"], Config.instance.Dic ["A03_BTN_012"],
			() => { SendAccountHeroAdvanceEvent(m_nTempCharacterId); },null);
	}

	private void OnClickClosePopupSelect()
	{
		m_trAdvanceSelect.gameObject.SetActive(false);
	}

	/// <summary>
	/// Keeps only the characters whose ParentHeroId matches the selected play character, ordered by
	/// ascending CharacterId. Toggle position therefore follows id order.
	/// </summary>
	private void SetdefaultCharacters()
	{
		defaultCharacters = Config.instance.DefaultCharacterList.FindAll(character => character.ParentHeroId == Config.instance.SelectedPlayCharacter.ParentHeroId);

		defaultCharacters.Sort(delegate(DefaultCharacter a, DefaultCharacter b)
			{
				if (a.CharacterId > b.CharacterId)
					return 1;
				else if (a.CharacterId < b.CharacterId)
					return -1;
				else
					return 0;
			});
	}

	/// <summary>
	/// Maps the six known CharacterIds to their weapon text. Any other id leaves the Text
	/// unchanged.
	/// </summary>
	private void SetWeapon(Text textWeapon, int nCharacterId)
	{
		switch (nCharacterId)
		{
		case 11:
			textWeapon.text = Config.instance.Dic["A03_TXT_475"];
			break;
		case 12:
			textWeapon.text = Config.instance.Dic["A03_TXT_476"];
			break;
		case 21:
			textWeapon.text = Config.instance.Dic["A03_TXT_477"];
			break;
		case 22:
			textWeapon.text = Config.instance.Dic["A03_TXT_478"];
			break;
		case 31:
			textWeapon.text = Config.instance.Dic["A03_TXT_479"];
			break;
		case 32:
			textWeapon.text = Config.instance.Dic["A03_TXT_480"];
			break;
		}
	}

	/// <summary>
	/// Destroys the whole popup, including any panels created under it. The camera is turned off
	/// first only if the info panel exists, because m_trMdl is set only together with it.
	/// </summary>
	private void OnClickClosePopup()
	{
		if (m_trAdvanceInfo != null)
		{
			m_trMdl.Find ("Main Camera").gameObject.SetActive (false);
		}

		Destroy(gameObject.transform.gameObject);
	}

	/// <summary>
	/// Redraws the row of one quest after the receive event. It finds the row by its "Quest" plus
	/// id name and resets the gauge. Any positive Status is then drawn with the QuestIng layout,
	/// ClearCount/TargetCount progress and gauge_01. A quest still at Status 0 keeps its start
	/// button as it was.
	/// </summary>
	public	void UpdateAccountHeroAdvanceQuestReceive(int nAdvanceQuestId)
	{
		HeroAdvanceQuest HeroAdvanceQuest = Config.instance.HeroAdvanceQuestList.Find(quest => quest.AdvanceQuestId == nAdvanceQuestId);
		Transform questObject = transform.Find("Popup/QuestList/Viewport/Content/Quest" + HeroAdvanceQuest.AdvanceQuestId);

		Image ImageResource = questObject.Find("Resources/ImageResourceBack/ImageResource").GetComponent<Image>();
		Text TextResource = questObject.Find("Resources/ImageResourceBack/Text").GetComponent<Text>();
		Text TextResource2 = questObject.Find("Resources/Text").GetComponent<Text>();

		Slider slider = questObject.transform.Find("Slider").GetComponent<Slider>();
		Image fill = slider.transform.Find("Fill Area/Fill").GetComponent<Image>();

		slider.maxValue = 1;
		slider.value = 0;

		Text Text = slider.transform.Find("Text").GetComponent<Text>();
		// Here the guide text is formatted with TargetCount as {0}; the row built at startup shows
		// the same key without formatting.
		Text.text = string.Format(Config.instance.Dic[HeroAdvanceQuest.TargetGuideKey], HeroAdvanceQuest.TargetCount);

		Button Button = questObject.transform.Find("ButtonStart").GetComponent<Button>();
		Text ButtonStart_Text = Button.transform.Find("Text").GetComponent<Text>();
		Text ButtonState_Text = questObject.transform.Find("QuestIng/StateText").GetComponent<Text>();

		if (HeroAdvanceQuest.Status > 0)
		{
			Button.gameObject.SetActive(false);

			questObject.transform.Find("QuestComplete").gameObject.SetActive(false);
			questObject.transform.Find("QuestIng").gameObject.SetActive(true);

			slider.maxValue = HeroAdvanceQuest.TargetCount;
			slider.value = HeroAdvanceQuest.ClearCount;

			if (HeroAdvanceQuest.Status >= 1)
			{
				ButtonState_Text.text = Config.instance.Dic["A03_BTN_117"];

				Button.interactable = false;
				Button.gameObject.SetActive(false);

				questObject.transform.Find("Resources/ImageResourceBack").gameObject.SetActive(false);

				TextResource2.gameObject.SetActive (true);
				TextResource2.text = string.Format (Config.instance.Dic ["A03_TXT_468"], HeroAdvanceQuest.ClearCount, HeroAdvanceQuest.TargetCount);
				TextResource2.color = new Color32 (255, 255, 255, 255);

				fill.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_advance", "gauge_01");
			}
		}
	}

	/// <summary>
	/// Loads the tier's gears for this character onto the current preview model through
	/// SwitchEquipment. Each character id has its own GearType list, and types 301 to 304 are tried
	/// for every character. For each type, the first matching gear in the list is used, and a
	/// missing type is skipped.
	/// </summary>
	private void DisplayEquipmentImage(int nTier, int nCharacterId)
	{
		List<Gear> gearList = Config.instance.GearList.FindAll(a => a.CharacterId == nCharacterId && a.Tier == nTier);

		if(nCharacterId == 11)
		{
			if(gearList.Find(b => b.GearType == 101) != null)
			{
				Gear gear = gearList.Find(a => a.GearType == 101);
				m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(gear.GearId, 1, 0);
			}

			if(gearList.Find(b => b.GearType == 201) != null)
			{
				Gear gear = gearList.Find(a => a.GearType == 201);
				m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(gear.GearId, 1, 0);
			}
		}
		else if(nCharacterId == 12)
		{
			if(gearList.Find(b => b.GearType == 102) != null)
			{
				Gear gear = gearList.Find(a => a.GearType == 102);
				m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(gear.GearId, 1, 0);
			}
		}
		else if(nCharacterId == 21)
		{
			if(gearList.Find(b => b.GearType == 103) != null)
			{
				Gear gear = gearList.Find(a => a.GearType == 103);
				m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(6, gear.GearId, 1);
			}
		}
		else if(nCharacterId == 22)
		{
			if(gearList.Find(b => b.GearType == 107) != null)
			{
				Gear gear = gearList.Find(a => a.GearType == 107);
				m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(7, gear.GearId, 1);
			}
		}
		else if(nCharacterId == 31)
		{
			if(gearList.Find(b => b.GearType == 105) != null)
			{
				Gear gear = gearList.Find(a => a.GearType == 105);
				m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(6, gear.GearId, 1);
			}

			if(gearList.Find(b => b.GearType == 201) != null)
			{
				Gear gear = gearList.Find(a => a.GearType == 201);
				m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(7, gear.GearId, 1);
			}
		}
		else if(nCharacterId == 32)
		{
			if(gearList.Find(b => b.GearType == 106) != null)
			{
				Gear gear = gearList.Find(a => a.GearType == 106);
				m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(6, gear.GearId, 1);
			}
		}

		if(gearList.Find(b => b.GearType == 301) != null)
		{
			Gear gear = gearList.Find(a => a.GearType == 301);
			m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(8, gear.GearId, 1);
		}

		if(gearList.Find(b => b.GearType == 302) != null)
		{
			Gear gear = gearList.Find(a => a.GearType == 302);
			m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(9, gear.GearId, 1);
		}

		if(gearList.Find(b => b.GearType == 303) != null)
		{
			Gear gear = gearList.Find(a => a.GearType == 303);
			m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(10, gear.GearId, 1);
		}

		if(gearList.Find(b => b.GearType == 304) != null)
		{
			Gear gear = gearList.Find(a => a.GearType == 304);
			m_characterMdl.GetComponent<SwitchEquipment>().ChangeEquipment(11, gear.GearId, 1);
		}
	}

	/// <summary>
	/// Maps difficulty 1, 2 or 3 to its localized name. Any other value logs a message and returns
	/// an empty string, which then fills the quest title format.
	/// </summary>
	private	string	GetDifficultyName(int nDifficulty)
	{
		switch (nDifficulty)
		{
		case 1:
			return Config.instance.Dic["A07_TXT_006"];

		case 2:
			return Config.instance.Dic["A07_TXT_007"];

		case 3:
			return Config.instance.Dic["A07_TXT_008"];
		}

		Debug.Log("Diffculty Error");

		return string.Empty;
	}
}
