/*
 * Builds and refreshes the tabbed training popup. Each menu page is created on first use from a
 * "gui_training" bundle prefab, placed under m_trnfBg and cached in m_trnfDisplay by its index.
 * OnValueChangedMenuToggle is the entry point for switching pages: it hides every cached page,
 * stops this component's coroutines and destroys the model, then creates or reactivates the chosen
 * page and starts that page's refresh work. The refresh coroutines loop only while m_nMenu still
 * equals their page index and wait on the shared `delay` between passes, so a page change ends
 * them at their next check. Text comes from keyed entries in Config.instance.Dic, and game state
 * is read from Config.instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public partial class PopupTrainingControl : MonoBehaviour
{
	/// <summary>
	/// Builds one guild battlefield card under ParentObj, fills its texts from the dictionary and
	/// the training data, and stores its time label in m_txtGuildBattleFieldTime for the refresh
	/// loop.
	/// </summary>
	private void InstantiateCard(GuildBattlefield training, Transform ParentObj)
	{
		GameObject objCard = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_training", "Card0"));
		RectTransform rtrnfCard = objCard.GetComponent<RectTransform>();

		rtrnfCard.name = "GuildBattleField";
		// SetParent keeps the world transform by default, so the local position, scale and
		// rotation are reset afterwards to place the card at the parent's origin with no leftover
		// scaling.
		rtrnfCard.SetParent(ParentObj);
		rtrnfCard.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		rtrnfCard.localScale = new Vector3(1f, 1f, 1f);
		rtrnfCard.localEulerAngles = new Vector3(0f, 0f, 0f);

		rtrnfCard.Find("ImagePrev").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_training", "btn_mission_07");
		rtrnfCard.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_192"];
		rtrnfCard.Find("ImageLock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_115"], training.RequiredMainQuestId);
		rtrnfCard.Find("ImageBox/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_021"];
		rtrnfCard.Find("PlayCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_163"], training.PlayCount, training.MaxPlayCount);
		// The play count text is still filled in, but its object is hidden, so the count is never
		// shown on this card.
		rtrnfCard.Find("PlayCount").gameObject.SetActive(false);
		var booster = Config.instance.Dic["A10_TXT_195"];
		var result = Config.instance.Dic["A10_TXT_181"];
		
		// Splits the booster text at its last space. For "A B C" the prefix is "A B " (the last
		// word is removed and the trailing space stays) and the suffix is " C". With no space the
		// prefix is empty and the suffix is a space plus the whole string.
		var splitString = booster.Split(' ');
		var boosterPrefix = booster.Remove(booster.Length - splitString[splitString.Length - 1].Length);
		var boosterSuffix = ' ' + splitString[splitString.Length - 1];
		
		splitString = result.Split(' ');
		// The prefix is the first two words and the space between them, so the text must hold at
		// least two space-separated words or splitString[1] throws. For "X Y rest" it takes "X Y".
		// Only the Minutes component of StartDelayTime is used, so 5400 seconds gives 30, not 90.
		var resultPrefix = string.Format(result.Substring(0, splitString[0].Length + splitString[1].Length + 1), TimeSpan.FromSeconds(training.StartDelayTime).Minutes);
		var resultSuffix = result.Substring(splitString[0].Length + splitString[1].Length + 1);

		// koreanSpliter is the rest of the result text after the first two words, starting at its
		// space, formatted with the same minutes value. It is what the second schedule label
		// shows.
		var koreanSpliter = string.Format(result.Substring(splitString[0].Length + splitString[1].Length + 1), TimeSpan.FromSeconds(training.StartDelayTime).Minutes);

		rtrnfCard.Find("Schedule/Text0/Text0").GetComponent<Text>().text = boosterPrefix;
		rtrnfCard.Find("Schedule/Text0/Text1").GetComponent<Text>().text = boosterSuffix;
		rtrnfCard.Find("Schedule/Text1/Text0").GetComponent<Text>().text = resultPrefix;
		rtrnfCard.Find("Schedule/Text1/Text1").GetComponent<Text>().text = koreanSpliter;

		// UpdateGuildBattleField writes to this label, so a card must be built before that
		// coroutine runs.
		m_txtGuildBattleFieldTime = rtrnfCard.Find("ImageBox/TextTime").GetComponent<Text>();

		rtrnfCard.Find("ImagePrev").GetComponent<Button>().onClick.AddListener
		(
			delegate ()
			{
                GuildBattleFieldInfoEvent(false);
            }
        );

        // The comparison is strict: with a required quest of 50, a character at 50 stays locked
        // and one at 51 is unlocked. The lock state swaps the button, the dimming panel and the
        // lock overlay together.
        if ( Config.instance.SelectedPlayCharacter.MainQuestId > training.RequiredMainQuestId )
        {
            rtrnfCard.Find("ImagePrev").GetComponent<Button>().enabled = true;
            rtrnfCard.Find("ImagePanel").GetComponent<Image>().enabled = false;
            rtrnfCard.Find("ImageLock").gameObject.SetActive(false);
        }
        else
        {
            rtrnfCard.Find("ImagePrev").GetComponent<Button>().enabled = false;
            rtrnfCard.Find("ImagePanel").GetComponent<Image>().enabled = true;
            rtrnfCard.Find("ImageLock").gameObject.SetActive(true);
        }
    }

    private void InstantiateCard(JobBattlefield training, Transform ParentObj)
    {
    }

    /// <summary>
    /// Creates the page for the current m_nMenu and fills its parent. m_nMenu must be 0 to 7, or
    /// rtrnfDisplay stays null and the SetParent call after the switch throws.
    /// </summary>
    private void InstantiateMenuDisplay()
	{
		RectTransform rtrnfDisplay = null;

		switch ( m_nMenu )
		{
			case 0:
				m_trnfTraining = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_training", "Display0")).transform;
				rtrnfDisplay = m_trnfTraining.GetComponent<RectTransform>();
				InitTraining();
				break;
			case 1:
				m_trnfRealTraining = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_training", "Display1")).transform;
				rtrnfDisplay = m_trnfRealTraining.GetComponent<RectTransform>();
				InitRealTraining();
				break;
			case 2:
				m_trnfSpecificTraining = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_training", "Display2")).transform;
				// This list is the parent that DisplayDungeonPage searches for grids and cards.
				m_trnfSpecificTrainingParent = m_trnfSpecificTraining.Find("ImageBg/Scroll View/Viewport/List");

                rtrnfDisplay = m_trnfSpecificTraining.GetComponent<RectTransform>();
                InstantiateSpecificTrainingGrid(0);
                InstantiateSpecificTrainingGrid(1);

                m_scrollSnap = m_trnfSpecificTraining.Find("ImageBg/Scroll View").GetComponent<ScrollSnap>();
                // Pages 2 and 7 share m_scrollSnap, so it refers to whichever of the two was
                // created last. Each page is built only once, so the handler is added once per
                // page.
                m_scrollSnap.onPageChange += OnSettingScrollSnap;
                break;
			case 3:
				m_trnfGouthanMine = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_training", "Display3")).transform;
				rtrnfDisplay = m_trnfGouthanMine.GetComponent<RectTransform>();
				InitGouthanMine();
				break;
			case 4:
				// This field holds the ImageBg child, so the root RectTransform is taken from its
				// parent.
				m_trnfFieldOfHonor = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_training", "Display4")).transform.Find("ImageBg");
				rtrnfDisplay = m_trnfFieldOfHonor.parent.GetComponent<RectTransform>();
                InitFieldOfHonor();
                break;
            case 5:
                m_trnfAbyssTower = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_training", "Display5")).transform;
                rtrnfDisplay = m_trnfAbyssTower.GetComponent<RectTransform>();
                InitAbyssTower();
                break;
            case 6:
                _panelFieldBoss = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_training", "Display6")).transform;
                rtrnfDisplay = _panelFieldBoss.GetComponent<RectTransform>();
                InitFieldBossDisplay();
                break;
            case 7:
                m_trnfBattleField = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_training", "Display7")).transform;
                m_trnfBattleFieldParent = m_trnfBattleField.Find("ImageBg/Scroll View/Viewport/List");

                rtrnfDisplay = m_trnfBattleField.GetComponent<RectTransform>();
                InstantiateBattleFieldGrid(0);

                m_scrollSnap = m_trnfBattleField.Find("ImageBg/Scroll View").GetComponent<ScrollSnap>();
                m_scrollSnap.onPageChange += OnSettingScrollSnap;
                break;
        }

		// After reparenting, both offsets are set to zero so the rect's edges sit exactly on its
		// anchors inside m_trnfBg.
		rtrnfDisplay.SetParent(m_trnfBg);
		rtrnfDisplay.name = "Display" + m_nMenu;
		rtrnfDisplay.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		rtrnfDisplay.offsetMax = new Vector2(0f, 0f);
		rtrnfDisplay.offsetMin = new Vector2(0f, 0f);
		rtrnfDisplay.localScale = new Vector3(1f, 1f, 1f);
		rtrnfDisplay.localEulerAngles = new Vector3(0f, 0f, 0f);

		// Caching the page here lets later toggles reactivate it instead of instantiating it
		// again.
		m_trnfDisplay[m_nMenu] = rtrnfDisplay.transform;
    }

    public void DisplayMenuPage(int num)
    {
        // The page changes only through the toggle. Setting isOn raises its onValueChanged when
        // the value actually changes, so nothing happens if the toggle is already on.
        m_trnfToggle.Find("Toggle" + num).GetComponent<Toggle>().isOn = true;
    }

	public void DisplayDungeonPage(int num)
	{
		// Cards are grouped four to a grid, so the grid index is num / 4 in integer division. For
		// num 5 the path is "Grid1/Card5/ImagePrev". Page 2 must already exist, or the parent
		// field is null.
		m_trnfSpecificTrainingParent.Find("Grid" + num / 4 + "/Card" + num + "/ImagePrev").GetComponent<Button>().onClick.Invoke();
	}

	public void DisplayBattleFieldPage(int num)
	{
		// Same lookup as DisplayDungeonPage, against the page 7 list.
		m_trnfBattleFieldParent.Find("Grid" + num / 4 + "/Card" + num + "/ImagePrev").GetComponent<Button>().onClick.Invoke();
	}

	public void OnValueChangedMenuToggle(Toggle toggle)
	{
		// The label is restyled on both the on and the off event, so the toggle being deselected
		// also gets its unselected look.
		ChangeToggleLabel(toggle);

		if (toggle.isOn)
		{
			// The toggle name must be "Toggle" followed by digits. Removing its first six
			// characters leaves the index, so "Toggle4" gives 4.
			int nMenu = int.Parse(toggle.name.Remove(0, 6));

			// Reselecting the current page returns early, so its coroutines keep running.
			if (m_nMenu == nMenu)
			{
				return;
			}

			m_nMenu = nMenu;

			for (int i = 0; i < m_trnfDisplay.Length; i++)
			{
				if (m_trnfDisplay[i] != null)
				{
					m_trnfDisplay[i].gameObject.SetActive(false);
				}
			}

			// This stops every coroutine on this component, including ones this file did not
			// start, before the new page starts its own.
			StopAllCoroutines();
			DestroyModel();

			if (m_trnfDisplay[m_nMenu] == null)
			{
				InstantiateMenuDisplay();
			}
			else
			{
				m_trnfDisplay[m_nMenu].gameObject.SetActive(true);
			}

			switch (m_nMenu)
			{
				case 0:
					// The handle is kept in m_trainingTime, unlike the page 2 and 7 loops, which
					// are started without keeping one.
					m_trainingTime = StartCoroutine(UpdateTrainingTime());
					break;
				case 1:
					UpdateRealTraining();
					break;
				case 2:
					StopAllCoroutines();
					StartCoroutine(UpdateAnkouTomb());
					StartCoroutine(UpdateBossAnnihilation());
					StartCoroutine(UpdateTradeShip());
					StartCoroutine(UpdateArena());
					StartCoroutine(UpdateTournamentArenaTrial());
					break;
				case 3:
					StartCoroutine(UpdateGouthanMine());
					break;
				case 4:
					// DestroyModel ran above, so the model camera and ranker display are set up
					// again on each visit to this page.
					InitModelCamera();
					InitRankerInfoDisplay();
					SendFieldOfHonorMatchingRankerList();
					break;
				case 5:
					SelectFloor(Config.instance.SelectedPlayCharacter.AbyssTowerFloor);
					SetFloorToCenter();
					break;
                case 6:
                    InitFieldBossDisplay();
                    break;
                case 7:
                    StopAllCoroutines();
                    StartCoroutine(UpdateTeamBattleField());
                    StartCoroutine(UpdateGuildBattleField());
                    break;
            }
		}
	}

	public void OnValueChangedTrainingToggle()
	{
		// A single handler both starts and ends training, choosing by the character's current
		// IsTraining state.
		if (!Config.instance.SelectedPlayCharacter.IsTraining)
		{
			StartTrainingEvent();
		}
		else
		{
			EndTrainingEvent();
		}
	}

	private void ChangeToggleLabel(Toggle toggle)
	{
		Text label = toggle.transform.Find("Label").GetComponent<Text>();

		if (toggle.isOn)
		{
			label.fontSize = 33;
			// resizeTextMaxSize is kept equal to fontSize so best-fit sizing cannot grow the label
			// past the chosen size.
			label.resizeTextMaxSize = 33;
			label.color = new Color32(109, 60, 30, 255);
			label.GetComponent<Outline>().enabled = true;
		}
		else
		{
			label.fontSize = 30;
			label.resizeTextMaxSize = 30;
			label.color = new Color32(219, 167, 113, 255);
			label.GetComponent<Outline>().enabled = false;
		}
	}

	/// <summary>
	/// Refreshes the idle training page on every pass: earned rewards, gauge, elapsed time and
	/// upgrade costs, all derived from CurrentTrainingTime.
	/// </summary>
	private IEnumerator UpdateTrainingTime()
	{
		TimeSpan TsTrainingTime = TimeSpan.Zero;

		while (m_nMenu == 0)
		{
            // The character's tradition must exist in TraditionList, or Find returns null and this
            // throws. Division comes before multiplication, so with whole-number fields only
            // completed intervals count: 250 seconds, an interval of 60 and 10 exp per interval
            // give 4 × 10 = 40.
            m_nTrainingExp = Config.instance.SelectedPlayCharacter.CurrentTrainingTime / Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExpInterval * Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExp;
            m_nTrainingStarEssense = Config.instance.SelectedPlayCharacter.CurrentTrainingTime / Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardStarEssenseInterval * Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardStarEssense;

            // fillAmount is clamped by Unity to 0..1, so 1800 of a 3600 cap fills half, and time
            // past the cap shows a full gauge.
            m_trnfTraining.Find("ImageTop/Image/ImageGauge").GetComponent<Image>().fillAmount = (float)Config.instance.SelectedPlayCharacter.CurrentTrainingTime / Config.instance.GameConfig.TrainingTimeMaxAmount;
			m_trnfTraining.Find("ImageTop/TextRes/ImageExpBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_006"], m_nTrainingExp.ToString("n0"));
            m_trnfTraining.Find("ImageTop/TextRes/ImageStarBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_154"], m_nTrainingStarEssense.ToString("n0"));

            TsTrainingTime = TimeSpan.FromSeconds(Config.instance.SelectedPlayCharacter.CurrentTrainingTime);

			// Only the Hours, Minutes and Seconds components are shown, so whole days are dropped:
			// 90000 seconds displays as 01:00:00.
			m_trnfTraining.Find("ImageTop/Image/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_004"], TsTrainingTime.Hours.ToString("00"), TsTrainingTime.Minutes.ToString("00"), TsTrainingTime.Seconds.ToString("00"));

			// The gold cost counts only completed intervals, in the same way as the rewards.
			nGoldCost = Config.instance.SelectedPlayCharacter.CurrentTrainingTime / Config.instance.GameConfig.Training2xExpInterval * Config.instance.GameConfig.Training2xExpGold;
			// The diamond cost uses float division and rounds up, so a partial interval is
			// charged: 250 / 60 × 2 ≈ 8.33 becomes 9.
			nDiaCost = (int)Math.Ceiling((float)Config.instance.SelectedPlayCharacter.CurrentTrainingTime / Config.instance.GameConfig.Training4xExpInterval * Config.instance.GameConfig.Training4xExpUnOwnDia);

			m_trnfTraining.Find("ImageBottom/Buttons/Button0/TextCost").GetComponent<Text>().text = nGoldCost.ToString("n0");

			m_trnfBg.Find("Toggles/Toggle0/ContentsNoticeMark").gameObject.SetActive(Config.instance.SelectedPlayCharacter.CurrentTrainingTime >= Config.instance.GameConfig.TrainingTimeMaxAmount);

            // Until the first full gold interval has passed, the diamond button shows 0 instead of
            // its rounded-up cost.
            if (nGoldCost > 0)
			{
				m_trnfTraining.Find("ImageBottom/Buttons/Button2/TextCost").GetComponent<Text>().text = nDiaCost.ToString("n0");
			}
			else
			{
				m_trnfTraining.Find("ImageBottom/Buttons/Button2/TextCost").GetComponent<Text>().text = 0.ToString();
			}
            
            yield return delay;
		}
	}

	/// <summary>
	/// Runs once when page 1 is shown, not in a loop. While time remains it shows the remaining
	/// time in green. With no time left and fewer than 3 turns used it shows the additional
	/// available time in green, and otherwise the remaining time in red.
	/// </summary>
	private void UpdateRealTraining()
	{
		if (Config.instance.ActualTraining.RemainTime > 0.0f)
		{
            m_trnfRealTraining.Find("TextTime/Image/Text").GetComponent<Text>().text = "<color=#74E521FF>" + string.Format(Config.instance.Dic["A10_TXT_014"], TimeSpan.FromSeconds(Config.instance.ActualTraining.RemainTime).Hours.ToString("00"), TimeSpan.FromSeconds(Config.instance.ActualTraining.RemainTime).Minutes.ToString("00"), TimeSpan.FromSeconds(Config.instance.ActualTraining.RemainTime).Seconds.ToString("00")) + "</color>";
		}
		else if(Config.instance.ActualTraining.ActualTrainingTurn < 3)
		{
			m_trnfRealTraining.Find("TextTime/Image/Text").GetComponent<Text>().text = "<color=#74E521FF>" + string.Format(Config.instance.Dic["A10_TXT_014"], TimeSpan.FromSeconds(Config.instance.ActualTraining.AdditionalAvailableTime).Hours.ToString("00"), TimeSpan.FromSeconds(Config.instance.ActualTraining.AdditionalAvailableTime).Minutes.ToString("00"), TimeSpan.FromSeconds(Config.instance.ActualTraining.AdditionalAvailableTime).Seconds.ToString("00")) + "</color>";
		}
		else
		{
			m_trnfRealTraining.Find("TextTime/Image/Text").GetComponent<Text>().text = "<color=#FF0000FF>" + string.Format(Config.instance.Dic["A10_TXT_014"], TimeSpan.FromSeconds(Config.instance.ActualTraining.RemainTime).Hours.ToString("00"), TimeSpan.FromSeconds(Config.instance.ActualTraining.RemainTime).Minutes.ToString("00"), TimeSpan.FromSeconds(Config.instance.ActualTraining.RemainTime).Seconds.ToString("00")) + "</color>";
		}
	}

	/// <summary>
	/// The five page 2 loops share one pattern: each pass reads the mission from Config.instance,
	/// colours the label by whether entry is allowed, and formats the time until the next session
	/// as hours, minutes and seconds.
	/// </summary>
	private IEnumerator UpdateAnkouTomb()
	{
		while (m_nMenu == 2)
		{
			AnkouTomb mission = Config.instance.AnkouTomb;

			// CurTime is a shared field written by every mission loop, so it holds whichever loop
			// ran last. These loops do not read it.
			CurTime = Config.instance.GameConfig.GetCurrentServerTime();

			m_txtAnkouTombTime.color = mission.IsEnterAdmitted ? k_EnterableColor : k_NotEnterableColor;

			AnkouTombTime = TimeSpan.FromSeconds(mission.RemainingTimeToNext);
			m_txtAnkouTombTime.text = string.Format(Config.instance.Dic["A10_TXT_020"], AnkouTombTime.Hours.ToString("00"), AnkouTombTime.Minutes.ToString("00"), AnkouTombTime.Seconds.ToString("00"));

			yield return delay;
		}
	}

	private IEnumerator UpdateBossAnnihilation()
	{
		while (m_nMenu == 2)
		{
			BossAnnihilation mission = Config.instance.BossAnnihilation;
			CurTime = Config.instance.GameConfig.GetCurrentServerTime();

			// Precedence is enterable first, then finished-and-opened, then not enterable, so an
			// enterable mission never shows the finished colour.
			if ( mission.IsEnterAdmitted )
            {
                m_txtBossAnnihilationTime.color = k_EnterableColor;
            }
            else if ( mission.isFinished && mission.isOpened )
            {
                m_txtBossAnnihilationTime.color = k_MissionFinishedColor;
            }
            else
            {
                m_txtBossAnnihilationTime.color = k_NotEnterableColor;
            }

			BossAnnihilationTime = TimeSpan.FromSeconds(mission.RemainingTimeToNext);
			m_txtBossAnnihilationTime.text = string.Format( Config.instance.Dic["A10_TXT_020"], BossAnnihilationTime.Hours.ToString("00"), BossAnnihilationTime.Minutes.ToString("00"), BossAnnihilationTime.Seconds.ToString("00"));

			yield return delay;
		}
	}

    private IEnumerator UpdateTradeShip()
    {
        while (m_nMenu == 2)
        {
            CurTime = Config.instance.GameConfig.GetCurrentServerTime();
            TradeShip mission = Config.instance.TradeShip;

            m_txtTradeShipTime.color = mission.IsEnterAdmitted ? k_EnterableColor : k_NotEnterableColor;
            
            TradeShipTime = TimeSpan.FromSeconds(mission.RemainingTimeToNext);
            m_txtTradeShipTime.text = string.Format( Config.instance.Dic["A10_TXT_020"], TradeShipTime.Hours.ToString("00"), TradeShipTime.Minutes.ToString("00"), TradeShipTime.Seconds.ToString("00"));
            
            yield return delay;
        }
    }

    private IEnumerator UpdateArena()
    {
        while (m_nMenu == 2)
        {
            CurTime = Config.instance.GameConfig.GetCurrentServerTime();
            Arena mission = Config.instance.Arena;
            
            m_txtArenaTime.color = mission.IsEnterAdmitted ? k_EnterableColor : k_NotEnterableColor;

            ArenaTime = TimeSpan.FromSeconds( mission.RemainingTimeToNext );
            m_txtArenaTime.text = string.Format( Config.instance.Dic["A10_TXT_020"], ArenaTime.Hours.ToString("00"), ArenaTime.Minutes.ToString("00"), ArenaTime.Seconds.ToString("00"));
            
            yield return delay;
        }
    }

    private IEnumerator UpdateTournamentArenaTrial()
    {
        while(m_nMenu == 2)
        {
            CurTime = Config.instance.GameConfig.GetCurrentServerTime();
            TournamentArenaTrial mission = Config.instance.TournamentArenaTrial;

            m_txtTournamentArenaTrialTime.color = mission.IsEnterAdmitted ? k_EnterableColor : k_NotEnterableColor;

            // This loop uses the same ArenaTime field as UpdateArena. Each loop formats its label
            // right after writing the field.
            ArenaTime = TimeSpan.FromSeconds(mission.RemainingTimeToNext);
            m_txtTournamentArenaTrialTime.text = string.Format(Config.instance.Dic["A10_TXT_020"], ArenaTime.Hours.ToString("00"), ArenaTime.Minutes.ToString("00"), ArenaTime.Seconds.ToString("00"));

            yield return delay;
        }
    }

    /// <summary>
    /// m_nCollectionCount is not changed here. The loop paints the count white while it is positive
    /// and, on the first pass where it is zero or less, paints it red without an outline and exits.
    /// </summary>
    private IEnumerator UpdateGouthanMine()
	{
		while (m_nMenu == 3)
		{
			if(m_nCollectionCount > 0)
			{
				m_trnfGouthanMine.Find("TextTime/Image/Text").GetComponent<Text>().text = "<color=#FFFFFFFF>" + m_nCollectionCount.ToString() + "</color>";
				m_trnfGouthanMine.Find("TextTime/Image/Text").GetComponent<Outline>().enabled = true;
			}
			else
			{
				m_trnfGouthanMine.Find("TextTime/Image/Text").GetComponent<Text>().text = "<color=#FF0000FF>" + m_nCollectionCount.ToString() + "</color>";
				m_trnfGouthanMine.Find("TextTime/Image/Text").GetComponent<Outline>().enabled = false;
				break;
			}

			yield return delay;
		}
	}

    /// <summary>
    /// The two page 7 loops follow the page 2 pattern, for the team and guild battlefields.
    /// </summary>
    private IEnumerator UpdateTeamBattleField()
    {
        while ( m_nMenu == 7 )
        {
            TeamBattlefield mission = Config.instance.TeamBattlefield;

            CurTime = Config.instance.GameConfig.GetCurrentServerTime();

            m_txtTeamBattleFieldTime.color = mission.IsEnterAdmitted ? k_EnterableColor : k_NotEnterableColor;

            TeamBattlefieldTime = TimeSpan.FromSeconds(mission.RemainingTimeToNext);
            m_txtTeamBattleFieldTime.text = string.Format( Config.instance.Dic["A10_TXT_020"], TeamBattlefieldTime.Hours.ToString("00"), TeamBattlefieldTime.Minutes.ToString("00"), TeamBattlefieldTime.Seconds.ToString("00"));

            yield return delay;
        }
    }

    private IEnumerator UpdateGuildBattleField()
    {
        while ( m_nMenu == 7 )
        {
            GuildBattlefield mission = Config.instance.GuildBattlefield;

            CurTime = Config.instance.GameConfig.GetCurrentServerTime();

            // This needs m_txtGuildBattleFieldTime, which is set when InstantiateCard builds the
            // guild card.
            m_txtGuildBattleFieldTime.color = mission.IsEnterAdmitted ? k_EnterableColor : k_NotEnterableColor;
            
            GuildBattlefieldTime = TimeSpan.FromSeconds(mission.RemainingTimeToNext);
            m_txtGuildBattleFieldTime.text = string.Format( Config.instance.Dic["A10_TXT_020"] , GuildBattlefieldTime.Hours.ToString("00"), GuildBattlefieldTime.Minutes.ToString("00"), GuildBattlefieldTime.Seconds.ToString("00"));

            yield return delay;
        }
    }


    /// <summary>
    /// Called after training rewards are received. The toast uses m_nTrainingExp from the last loop
    /// pass, the gauge and time text are reset to zero, and the training loop is started again.
    /// That loop only keeps running while m_nMenu is 0.
    /// </summary>
    public void UpdateReceiveTraining()
	{
		m_GameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A10_TXT_007"], m_nTrainingExp.ToString("n0")), 1, ToastPosition.Center);

		m_trnfTraining.Find("ImageTop/Image/ImageGauge").GetComponent<Image>().fillAmount = 0f;
		Text textRemainTime = m_trnfTraining.Find("ImageTop/Image/Text").GetComponent<Text>();
		textRemainTime.text = string.Format(Config.instance.Dic["A10_TXT_004"], TimeSpan.Zero.Hours.ToString("00"), TimeSpan.Zero.Minutes.ToString("00"), TimeSpan.Zero.Seconds.ToString("00"));
		m_trnfTraining.Find("ImageTop/TextRes/ImageExpBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_006"], m_nTrainingExp.ToString("n0"));
        m_trnfTraining.Find("ImageTop/TextRes/ImageStarBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_154"], m_nTrainingStarEssense.ToString("n0"));

        m_trnfBg.Find("Toggles/Toggle0/ContentsNoticeMark").gameObject.SetActive(Config.instance.SelectedPlayCharacter.CurrentTrainingTime >= Config.instance.GameConfig.TrainingTimeMaxAmount);

        m_trainingTime = StartCoroutine(UpdateTrainingTime());
	}

	public void UpdateTrainingButton()
	{
		// The toast and the green button both depend on IsTraining: the button is hidden while
		// training and shown when not.
		if(Config.instance.SelectedPlayCharacter.IsTraining)
		{
			m_GameUI.DisplayToastMessage(Config.instance.Dic["A10_TXT_009"], 0, ToastPosition.Center);

			m_trnfTraining.Find("ImageBottom/Buttons/Button3").transform.Find("ButtonGreen").gameObject.SetActive(false);
		}
		else
		{
			m_GameUI.DisplayToastMessage(Config.instance.Dic["A10_TXT_008"], 0, ToastPosition.Center);

			m_trnfTraining.Find("ImageBottom/Buttons/Button3").transform.Find("ButtonGreen").gameObject.SetActive(true);
		}
	}
}
