/*
 * Runs a two-level essence exchange popup. The first level is a paged grid of continents. After a
 * continent is picked, the second level is a detail view of that continent's current round: its
 * entries, reward slots, experience and a countdown. m_nContinentId picks the view: zero means the
 * grid, and any other value means the detail view of that continent, whose data sits in
 * m_Continent and m_CurrentRound. Button clicks become requests through GameUI, and the public
 * UpdateContinent and UpdateDetail redraw the views from Config data. Display prefabs and popups
 * are instantiated the first time they are needed and are only hidden and shown after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class PopupExchangeEssenceControl : MonoBehaviour
{
    /// <summary>
    /// Selects which prefab InstantiateDisplay creates and which field it stores: the continent
    /// grid or the per-continent detail view.
    /// </summary>
    private enum DISPLAYTYPE
    {
        CONTINENT,
        MONSTER
    };


	/// <summary>
	/// Found by object name in Awake; every request, toast and popup change this class makes goes
	/// through it.
	/// </summary>
	private GameUI m_GameUI;

    /// <summary>
    /// Chooses the confirm popup content; NONE opens no popup at all and sends the reward receive
    /// request straight away.
    /// </summary>
    private enum CONFIRMPOPUP
    {
        NONE,
        CONTINENT_RESET,
        NEXT_ROUND
    }

	/// <summary>
	/// Parent of both displays and owner of ButtonClose, whose listener is swapped between closing
	/// the whole popup and returning to the grid.
	/// </summary>
	private Transform m_trnfBg;
	/// <summary>
	/// Parent of the item detail popup.
	/// </summary>
	private Transform m_trnfPopup;

	private Transform m_trnfDisplayExchangeEssence; //essence exchange continent display
	private Transform m_trnfDisplayExchangeEssenceDetail; //essence exchange monster list display

	private Transform m_trnfContinentList;
	private Transform m_trnfMonsterList;
	private Transform m_trnfRewardList;

	private Transform m_trnfPopupDetail; // Monster detail popup or props detail popup

	private Transform m_trnfPopupConfirm; // exch monster list Scrollview reset confirm popup

	/// <summary>
	/// ScrollSnap on the continent list's parent; its page changes drive the page toggles through
	/// ContinentPageChange.
	/// </summary>
	private ScrollSnap m_scrollSnapCont;

	/// <summary>
	/// Zero selects the continent grid in InstantiateMenu; a non-zero value is the continent shown
	/// in the detail view and the id sent with receive and next round requests.
	/// </summary>
	private int m_nContinentId;
	private Continent m_Continent;
	
	/// <summary>
	/// Index of the page toggle that is on; starts at 0, matching Toggle0, which InstantiateToggle
	/// switches on.
	/// </summary>
	private int m_nConPage;

	/// <summary>
	/// False while the coroutine is still adding monster entries; SendEssenceExchangeSubmit ignores
	/// clicks until it turns true.
	/// </summary>
	private bool m_bInstantiatedMonster;
	
	/// <summary>
	/// Round shown in the detail view, set from m_Continent.GetCurrentEssenceExchangeRound when a
	/// tile is clicked and again in UpdateDetail.
	/// </summary>
	private EssenceExchangeRound m_CurrentRound;

	/// <summary>
	/// Seconds left in the turn, recomputed every frame in Update and clamped at zero.
	/// </summary>
	private int m_nRemainTime;

	private void InitString()
	{
		m_trnfBg.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A19_NAME_002"];
	}

	/// <summary>
	/// Builds or re-shows the view chosen by m_nContinentId. The first time a view is needed, its
	/// prefab is instantiated and wired. Later calls only swap which display is active, and for the
	/// detail view UpdateDetail redraws it from fresh round data.
	/// </summary>
	private void InstantiateMenu()
	{
		if (m_nContinentId == 0) {
            if (m_trnfDisplayExchangeEssence == null)
            {
                InstantiateDisplay(DISPLAYTYPE.CONTINENT);
                InitContinentIllust();
                m_trnfContinentList = m_trnfDisplayExchangeEssence.Find("Scroll View/List");
                InstantiateConGrid();
            }
            else
            {
                if (m_trnfDisplayExchangeEssenceDetail != null)
                {
					m_trnfDisplayExchangeEssenceDetail.gameObject.SetActive(false);
                }
				m_trnfDisplayExchangeEssence.gameObject.SetActive(true);
            }

			// Runs after either branch and needs m_trnfContinentList, which is only set when the
			// grid is first built.
			m_scrollSnapCont = m_trnfContinentList.parent.GetComponent<ScrollSnap>();
			m_scrollSnapCont.onPageChange += ContinentPageChange;
		}
		else {
			if (m_trnfDisplayExchangeEssenceDetail == null) {
				InstantiateDisplay(DISPLAYTYPE.MONSTER);
				InitDetailDisplay();
				// Cached because ClearRoundRewards, InstantiateRoundRewards, DestroyMonster and
				// InstantiateMonster all work through these two transforms.
				m_trnfRewardList = m_trnfDisplayExchangeEssenceDetail.Find ("Display0/List");
				m_trnfMonsterList = m_trnfDisplayExchangeEssenceDetail.Find ("Display1/Scroll View/List");
                Transform trnfExp = m_trnfDisplayExchangeEssenceDetail.Find("Display0/Exp");

                // Once the round reward is received, the send button becomes a next round button
                // behind a confirm popup. Before that, it sends the reward receive request
                // directly through CONFIRMPOPUP.NONE.
                if (m_CurrentRound.Received)
                {
                    m_trnfDisplayExchangeEssenceDetail.Find("Display0/ButtonSend/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_BTN_016"]);
                    m_trnfDisplayExchangeEssenceDetail.Find("Display0/ButtonSend").GetComponent<Button>().onClick.RemoveAllListeners();
                    m_trnfDisplayExchangeEssenceDetail.Find("Display0/ButtonSend").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        OpenPopupConfirm(CONFIRMPOPUP.NEXT_ROUND);
                    });

                    // At round 5 the button is hidden, so no next round request can be started
                    // from this view.
                    if (m_CurrentRound.Round == 5)
                    {
                        m_trnfDisplayExchangeEssenceDetail.Find("Display0/ButtonSend").gameObject.SetActive(false);
                    }
                    else
                    {
                        m_trnfDisplayExchangeEssenceDetail.Find("Display0/ButtonSend").gameObject.SetActive(true);
                    }
                }
                else
                {
                    m_trnfDisplayExchangeEssenceDetail.Find("Display0/ButtonSend/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_BTN_015"]);
                    m_trnfDisplayExchangeEssenceDetail.Find("Display0/ButtonSend").GetComponent<Button>().onClick.RemoveAllListeners();
                    m_trnfDisplayExchangeEssenceDetail.Find("Display0/ButtonSend").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        OpenPopupConfirm(CONFIRMPOPUP.NONE);
                    });
                }

                // OpenDetailed fills the freshly built view; the re-show branch below uses
                // UpdateDetail instead, which also re-reads the current round.
                OpenDetailed ();
            }
            else
            {
                if (m_trnfDisplayExchangeEssence != null)
                {
                    m_trnfDisplayExchangeEssence.gameObject.SetActive(false);
                }

                m_trnfDisplayExchangeEssenceDetail.gameObject.SetActive(true);

                UpdateDetail();
            }
		}
	}

	/// <summary>
	/// Object.Destroy takes effect at the end of the frame, so childCount and GetChild stay stable
	/// while this loop walks every child.
	/// </summary>
	private void DestroyMonster()
	{
		for (int i = 0; i < m_trnfMonsterList.childCount; i++) {
			GameObject.Destroy (m_trnfMonsterList.GetChild (i).gameObject);
		}
	}

    private void OpenPopupConfirm(CONFIRMPOPUP type)
    {
        if (type == CONFIRMPOPUP.NONE)
        {
            m_GameUI.SendEssenceExchangeRoundRewardReceive(m_nContinentId, m_CurrentRound.Round);
        }
        else
        {
            // The popup is created once and reused; the cancel and ESC listeners are removed and
            // added again on each open, so only one handler stays attached to each.
            if (m_trnfPopupConfirm == null)
            {
                CreateConfirmPopup();
            }

            Transform trnfBackground = m_trnfPopupConfirm.Find("PopupBackground");

            // Texts and the apply handler for the chosen type are set before the popup is shown.
            InitConfirmPopup(type);
            Button btnCancel = trnfBackground.Find("ButtonCancel").GetComponent<Button>();
            btnCancel.onClick.RemoveAllListeners();
            btnCancel.onClick.AddListener(() =>
            {
                CloseConfirmPopup();
                return;
            });

            trnfBackground.Find("ButtonESC").GetComponent<Button>().onClick.RemoveAllListeners();
            trnfBackground.Find("ButtonESC").GetComponent<Button>().onClick.AddListener(() =>
            {
                CloseConfirmPopup();
                return;
            });


            m_trnfPopupConfirm.gameObject.SetActive(true);
        }
    }

    private void CreateConfirmPopup()
    {
        // Parented to this object and stretched with zero offsets so it covers the whole popup
        // area.
        m_trnfPopupConfirm = GameObject.Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "PopupConfirm")).transform;
        RectTransform rt = m_trnfPopupConfirm.GetComponent<RectTransform>();
        rt.name = "PopupConfirm";
        rt.SetParent(transform);
        rt.anchoredPosition3D = Vector3.zero;
        rt.localScale = Vector3.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;
    }

    /// <summary>
    /// Rewrites the texts and replaces the apply listener for the chosen type. CONTINENT_RESET
    /// shows the continent's EssenceExchangeResetUnOwnDia and sends a continent init request.
    /// NEXT_ROUND shows RequiredGold and calls NextRound. Both close the popup after sending. Any
    /// other value leaves the texts as they were and only activates the popup.
    /// </summary>
    private void InitConfirmPopup (CONFIRMPOPUP type)
    {
        switch (type)
        {
            case CONFIRMPOPUP.CONTINENT_RESET:
            {
                    Transform trnfBackground = m_trnfPopupConfirm.Find("PopupBackground");
                    trnfBackground.Find("Display/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_048"], m_Continent.EssenceExchangeResetUnOwnDia);
                    trnfBackground.Find("ButtonApply/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_BTN_013"]);
                    trnfBackground.Find("ButtonCancel/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_BTN_014"]);

					Button btnApply = trnfBackground.Find("ButtonApply").GetComponent<Button>();
                    btnApply.onClick.RemoveAllListeners();
                    btnApply.onClick.AddListener(() =>
                    {
                        m_GameUI.SendEssenceExchangeContinentInit(m_Continent);
                        CloseConfirmPopup();
                    });
                }
                break;

            case CONFIRMPOPUP.NEXT_ROUND:
                {
                    Transform trnfBackground = m_trnfPopupConfirm.Find("PopupBackground");
                    trnfBackground.Find("Display/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_053"], m_CurrentRound.RequiredGold);
                    trnfBackground.Find("ButtonApply/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_BTN_013"]);
                    trnfBackground.Find("ButtonCancel/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_BTN_014"]);

                    Button btnApply = trnfBackground.Find("ButtonApply").GetComponent<Button>();
                    btnApply.onClick.RemoveAllListeners();
                    btnApply.onClick.AddListener(() =>
                    {
                        NextRound();
                        CloseConfirmPopup();
                    });
                }
                break;
				
			default :
				break;

        }

        m_trnfPopupConfirm.gameObject.SetActive(true);
    }

    /// <summary>
    /// Apply and Cancel lose their listeners here. ESC keeps its listener until the next
    /// OpenPopupConfirm replaces it. The parent of PopupBackground is the PopupConfirm root, so the
    /// whole popup is hidden.
    /// </summary>
    private void CloseConfirmPopup()
    {
        Transform trnfBackground = m_trnfPopupConfirm.Find("PopupBackground");

        trnfBackground.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfBackground.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();

        trnfBackground.parent.gameObject.SetActive(false);
    }
	//EssenceExchange Monster list all mark display
	private void InitDetailDisplay()
	{
		// Runs once when the detail view is built; UpdateDetail later rewrites the round label.
		m_trnfDisplayExchangeEssenceDetail.Find ("Display0/Image/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_049"], m_CurrentRound.Round);

		m_trnfDisplayExchangeEssenceDetail.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A19_BTN_009"];
		m_trnfDisplayExchangeEssenceDetail.Find ("Button").GetComponent<Button>().onClick.RemoveAllListeners();
		// The lambda reads the m_CurrentRound field when clicked, so the submit uses whichever
		// round is current at that moment.
		m_trnfDisplayExchangeEssenceDetail.Find ("Button").GetComponent<Button> ().onClick.AddListener (() => {
			SendEssenceExchangeSubmit(m_CurrentRound);
		});

		m_trnfDisplayExchangeEssenceDetail.Find("ButtonAllReset/Text").GetComponent<Text>().text = Config.instance.Dic["A19_BTN_011"];
		m_trnfDisplayExchangeEssenceDetail.Find ("ButtonAllReset").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfDisplayExchangeEssenceDetail.Find ("ButtonAllReset").GetComponent<Button>().onClick.AddListener (() => {
			OpenPopupConfirm(CONFIRMPOPUP.CONTINENT_RESET);
		});
	}

	private void SendEssenceExchangeSubmit(EssenceExchangeRound essenceExchangeRound)
	{
		// Clicks arriving while the monster list is still being built, one entry per frame, are
		// dropped.
		if(m_bInstantiatedMonster == false)
		{
			return;
		}

		m_GameUI.SendEssenceExchangeSubmit(essenceExchangeRound);
	}

	/// <summary>
	/// Instantiates the chosen prefab, stores it in the matching field, and places it under
	/// m_trnfBg at (0, 40, 0) with unit scale and no rotation.
	/// </summary>
	private void InstantiateDisplay(DISPLAYTYPE type) {
		RectTransform rt = null;

		switch (type) {
		case DISPLAYTYPE.CONTINENT :
			m_trnfDisplayExchangeEssence = GameObject.Instantiate<GameObject> (Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "DisplayExchangeEssence")).transform;
			rt = m_trnfDisplayExchangeEssence.GetComponent<RectTransform>();
			rt.name = "DisplayExchangeEssence";
			break;

		case DISPLAYTYPE.MONSTER :
			m_trnfDisplayExchangeEssenceDetail = GameObject.Instantiate<GameObject> (Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "DisplayExchangeEssenceDetail")).transform;
			rt = m_trnfDisplayExchangeEssenceDetail.GetComponent<RectTransform>();
			rt.name = "DisplayExchangeEssenceDetail";
			break;


		default:
			break;
		}

		rt.SetParent (m_trnfBg);
		rt.anchoredPosition3D = new Vector3 (0, 40, 0);
		rt.localScale = new Vector3 (1, 1, 1);
		rt.localEulerAngles = new Vector3 (0, 0, 0);
	}

	private void InitContinentIllust()
	{
		m_trnfDisplayExchangeEssence.Find("ButtonContinent/Text").GetComponent<Text>().text = Config.instance.Dic["A19_BTN_012"];
		// Added only once, because this method runs only when the continent display is first
		// built.
		m_trnfDisplayExchangeEssence.Find("ButtonContinent").GetComponent<Button>().onClick.AddListener (() => {
			m_GameUI.OpenIllustedPopup();
		});
	}

	private void NextRound()
	{
		m_GameUI.SendEssenceExchangeNextRound(m_nContinentId);
	}

	/// <summary>
	/// Lays out every continent except ids 0 and 8, three per page. Each time idx is a multiple of
	/// 3, a new GridN page and a matching ToggleN are created, and the following continents go into
	/// that page. For example, seven continents give Grid0 and Grid1 with three tiles each, Grid2
	/// with one, and Toggle0 to Toggle2.
	/// </summary>
	private void InstantiateConGrid() {
		List<Continent> list = Config.instance.ContinentList.FindAll(delegate (Continent a) {
			return a.ContinentId != 0;
		});

		Transform trnfGrid = null;
		int idx = 0;

        list = list.FindAll(delegate (Continent a)
        {
            return (a.ContinentId != 0 && a.ContinentId != 8);
        });

		foreach (Continent cont in list) {
			if (idx % 3 == 0) {
				GameObject objGrid = GameObject.Instantiate<GameObject> (Config.instance.LoadBundleAsset<GameObject> ("gui_illustrated", "Grid0"));
				RectTransform rt = objGrid.GetComponent<RectTransform> ();
				trnfGrid = objGrid.transform;
				rt.name = "Grid" + (idx / 3);
				rt.SetParent (m_trnfContinentList);
				rt.anchoredPosition3D = new Vector3 (0, 0, 0);
				rt.localScale = new Vector3 (1, 1, 1);
				rt.localEulerAngles = new Vector3 (0, 0, 0);

				// Toggle index equals the grid page index, which ContinentPageChange relies on
				// when it looks up "Pages/Toggle" plus the page number.
				InstantiateToggle (idx / 3, m_trnfDisplayExchangeEssence.Find ("Pages"));
			}

			idx++;
			InstantiateContinent (cont.ContinentId, trnfGrid);
		}
	}

	/// <summary>
	/// Creates one page indicator under parentObj. Only Toggle0 starts on, and each toggle joins
	/// the ToggleGroup found on that parent.
	/// </summary>
	private void InstantiateToggle(int idx, Transform parentObj)
	{
		GameObject objConPages = GameObject.Instantiate<GameObject> (Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "Toggle0"));
		RectTransform rt = objConPages.GetComponent<RectTransform>();
		rt.SetParent (parentObj);
		rt.name = "Toggle" + idx;
		rt.anchoredPosition3D = new Vector3 (0, 0, 0);
		rt.localScale = new Vector3 (1, 1, 1);
		rt.localEulerAngles = new Vector3 (0, 0, 0);
        
		if (idx == 0) {
			rt.GetComponent<Toggle>().isOn = true;
		}

		rt.GetComponent<Toggle>().group = parentObj.GetComponent<ToggleGroup> ();
	}

	/// <summary>
	/// Builds one continent tile with its name, its icon from "img_illustrated_" plus the two-digit
	/// id (id 3 gives "img_illustrated_03"), progress text, notice mark and closed overlay. Id 0
	/// returns before anything is created.
	/// </summary>
	private void InstantiateContinent(int Id, Transform ParentObj)
	{
		if (Id == 0) {
			return;
		}

		GameObject objCont = GameObject.Instantiate<GameObject> (Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "IllustContinent1"));
		RectTransform rt = objCont.GetComponent<RectTransform> ();
		rt.name = "Continent" + Id;
		rt.SetParent (ParentObj);
		rt.anchoredPosition3D = new Vector3 (0, 0, 0);
		rt.localScale = new Vector3 (1, 1, 1);
	    rt.localEulerAngles = new Vector3 (0, 0, 0);

		Continent cont = Config.instance.ContinentList.Find (delegate(Continent id) {
			return id.ContinentId == Id;
		});
		EssenceExchangeRound essenceExchangeRound = cont.GetCurrentEssenceExchangeRound();
		rt.Find ("Image/ImageTitle/Text").GetComponent<Text> ().text = cont.Name;
		rt.Find("Image/ImageContIco").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_illustrated", "img_illustrated_"+ Id.ToString("00"));

		// Switches the popup to this continent's detail view. It stores id, continent and round,
		// hides the grid, and rewires the close button to return to the grid instead of closing
		// the popup. It then calls InstantiateMenu, which now takes the non-zero branch.
		rt.Find ("Image").GetComponent<Button> ().onClick.AddListener (() => {
			m_nContinentId = Id;
			m_Continent = Config.instance.ContinentList.Find (delegate(Continent id) {
				return id.ContinentId == Id;
			});

			m_CurrentRound = m_Continent.GetCurrentEssenceExchangeRound ();

			m_trnfDisplayExchangeEssence.gameObject.SetActive(false);

			m_trnfBg.Find ("ButtonClose").GetComponent<Button> ().onClick.RemoveAllListeners ();
			m_trnfBg.Find ("ButtonClose").GetComponent<Button> ().onClick.AddListener (() => {
				// CloseDetailed runs first, and its UpdateContinent already zeroes the id and
				// continent; the lines after also clear m_CurrentRound, and a null m_Continent
				// stops the countdown in Update.
				CloseDetailed ();

				m_Continent = null;
				m_CurrentRound = null;
				m_nContinentId = 0;
			});

			InstantiateMenu ();
		});

        // With no current round, the text shows round 0 of the total rounds and 0 of the first
        // round's entry count; this needs EssenceExchangeRoundList to hold at least one round.
        if (essenceExchangeRound == null)
        {
            rt.Find("Image/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_044"], 0, cont.EssenceExchangeRoundList.Count)
                + " (" + string.Format(Config.instance.Dic["A19_TXT_045"] + ")", 0, cont.EssenceExchangeRoundList[0].EssenceExchangeRoundEntryList.Count);
        }
        else
        {
            rt.Find("Image/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_044"], essenceExchangeRound.Round, cont.EssenceExchangeRoundList.Count)
                + " (" + string.Format(Config.instance.Dic["A19_TXT_045"] + ")", GetActiveMonsterEssence(Id, essenceExchangeRound), essenceExchangeRound.EssenceExchangeRoundEntryList.Count);
        }

		if (essenceExchangeRound != null && essenceExchangeRound.IsNoticeMark() == true) {
			rt.Find ("ImageRedIcon").GetComponent<Image> ().enabled = true;
		} else {
			rt.Find ("ImageRedIcon").GetComponent<Image> ().enabled = false;
		}

		// The closed overlay is only switched on here, for continents past OpenedContinentId; this
		// class never switches it off.
		if (cont.ContinentId > Config.instance.SelectedPlayCharacter.OpenedContinentId) {
			rt.Find ("ImageClosed").GetComponent<Image> ().enabled = true;
		}
	}
	
	/// <summary>
	/// Counts the Received entries of the given round; for example, five entries with two received
	/// returns 2.
	/// </summary>
	private int GetActiveMonsterEssence(int id, EssenceExchangeRound essenceExchangeRound)
	{
		int result = 0;

		Continent cont = Config.instance.ContinentList.Find (delegate(Continent a) {
			return a.ContinentId == id;
		});

		for (int i = 0; i < essenceExchangeRound.EssenceExchangeRoundEntryList.Count; i++) {
			if (essenceExchangeRound.EssenceExchangeRoundEntryList [i].Received) {
				result++;
			}
		}
		
		return result;
	}

	/// <summary>
	/// First fill of a newly built detail view. Labels and counts are set, reward slots are cleared
	/// and refilled from the reward entry list, and the monster list is rebuilt by the coroutine
	/// over the following frames.
	/// </summary>
	private void OpenDetailed()
	{
		m_trnfDisplayExchangeEssenceDetail.Find ("Display0/Illustrated/ImageTitle/Text").GetComponent<Text> ().text = m_Continent.Name;
		m_trnfDisplayExchangeEssenceDetail.Find("Display0/Illustrated/ImageContIco").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_illustrated", "img_illustrated_"+ m_nContinentId.ToString("00"));
        m_trnfDisplayExchangeEssenceDetail.Find ("Display0/Illustrated/TextCount").GetComponent<Text> ().text = 
			string.Format(Config.instance.Dic["A19_TXT_045"], GetActiveMonsterEssence(m_nContinentId, m_CurrentRound), m_CurrentRound.EssenceExchangeRoundEntryList.Count);

		// A vertical scrollbar value of 1 puts the monster list back at the top.
		m_trnfDisplayExchangeEssenceDetail.Find ("Display1/Scroll View/Scrollbar").GetComponent<Scrollbar> ().value = 1;
		// The pattern groups digits, so 1234567 shows as 1,234,567 with the current culture's
		// separator; a value of 0 gives an empty string with this pattern.
		m_trnfDisplayExchangeEssenceDetail.Find ("Display0/Exp/Text").GetComponent<Text> ().text = m_CurrentRound.Exp.ToString ("###,###,###");

		// Old entries are destroyed before the coroutine adds the new round's entries.
		DestroyMonster ();

		ClearRoundRewards();

		for(int i=0; i<m_CurrentRound.EssenceExchangeRoundRewardEntryList.Count; i++) {
			InstantiateRoundRewards (m_CurrentRound.EssenceExchangeRoundRewardEntryList [i].EntryNo, m_CurrentRound.EssenceExchangeRoundRewardEntryList [i].ItemId, m_CurrentRound.EssenceExchangeRoundRewardEntryList [i].Count, m_CurrentRound.EssenceExchangeRoundRewardEntryList [i].Owned);
		}

		StartCoroutine(InstantiateRewardAndMonster ());

		if (m_CurrentRound.IsNoticeMark () == true) {
			m_trnfDisplayExchangeEssenceDetail.Find ("Button/Image").gameObject.SetActive (true);
		} else {
			m_trnfDisplayExchangeEssenceDetail.Find ("Button/Image").gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Adds one monster entry per frame, keeping m_bInstantiatedMonster false until the last one is
	/// in. Does nothing while the grid view is selected.
	/// </summary>
	private IEnumerator InstantiateRewardAndMonster()
	{
		if (m_nContinentId != 0) {
			m_bInstantiatedMonster = false;

			EssenceExchangeRound _currentRound = m_Continent.GetCurrentEssenceExchangeRound();

			for (int i=0; i < _currentRound.EssenceExchangeRoundEntryList.Count; i++) {
				InstantiateMonster (_currentRound.EssenceExchangeRoundEntryList[i].EssenceItemId, i);
				yield return null;
			}

			m_bInstantiatedMonster = true;
		}
	}

	/// <summary>
	/// nNum indexes the entry list of m_CurrentRound, while nEssenceItemId names the object and
	/// picks its icon sprite.
	/// </summary>
	private void InstantiateMonster(int nEssenceItemId, int nNum)
	{
		GameObject objMonster = GameObject.Instantiate<GameObject> (Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "IllustMonster_EssenceExchange"));
		RectTransform rt = objMonster.GetComponent<RectTransform> ();
		EssenceExchangeRoundEntry entry = m_CurrentRound.EssenceExchangeRoundEntryList [nNum];

		rt.SetParent (m_trnfMonsterList);

		rt.name = "Monster" + nEssenceItemId;
		rt.anchoredPosition3D = new Vector3 (0, 0, 0);
		rt.localScale = new Vector3 (1, 1, 1);
		rt.localEulerAngles = new Vector3 (0, 0, 0);

		rt.Find ("BackgroundIcon/ImageIcon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_"+ nEssenceItemId);
		rt.Find ("BackgroundIcon/ImageIcon/Text").GetComponent<Text> ().text = entry.Name;

		// Received entries hide the essence count text; others show UseEssenceCount and
		// EssenceCount through the format string.
		if (entry.Received == true) {
            rt.Find("ImageBg/Text").gameObject.SetActive(false);
		} else {
            rt.Find("ImageBg/Text").gameObject.SetActive(true);
            rt.Find("ImageBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_030"], entry.UseEssenceCount, entry.EssenceCount);
        }

		rt.Find ("TextResult").GetComponent<Text> ().text = Config.instance.Dic ["A19_TXT_052"];
		rt.Find ("Button/Text").GetComponent<Text> ().text = Config.instance.Dic ["A19_BTN_008"];

		Item item = Config.instance.ItemList.Find (delegate(Item b) {
			return b.ItemId == entry.ItemId;
		});

		// The entry's reward item is looked up by entry.ItemId and drawn as a props child of this
		// cell.
		InstantiateProps_Monster(item, entry.Count, rt, entry.Owned);

		// Received entries also lose the get button and show the result text.
		if (entry.Received == true) {
			rt.Find ("Button").gameObject.SetActive (false);
			rt.Find ("TextResult").gameObject.SetActive (true);
		}

		rt.Find ("BackgroundIcon/ImageIcon").GetComponent<Button>().onClick.RemoveAllListeners();
		rt.Find ("BackgroundIcon/ImageIcon").GetComponent<Button>().onClick.AddListener (() => {
			OpenItemDetailPopup(entry.Item);
		});

		rt.Find ("Button").GetComponent<Button>().onClick.RemoveAllListeners();
		// Each lambda captures its own entry, so every cell's button acts on the entry it was
		// built for.
		rt.Find ("Button").GetComponent<Button>().onClick.AddListener (() => {
			GetThisIllust(entry);
		});
	}

	/// <summary>
	/// Builds the popup on first use and sets its fixed labels once. Each call fills the
	/// item-specific fields and shows the popup root. isOwn toggles ImageBelong; callers that omit
	/// it, like the monster icon, get it hidden.
	/// </summary>
	private void OpenItemDetailPopup(Item item, bool isOwn = false)
	{
		// Create Detail Popup
		if(m_trnfPopupDetail == null) {
			InstantiatePopup();

			m_trnfPopupDetail.Find ("List/Props0/Name").GetComponent<Text> ().text = Config.instance.Dic ["A19_TXT_033"];
			m_trnfPopupDetail.Find ("List/Props0/Value").GetComponent<Text> ().text = Config.instance.Dic ["A19_TXT_035"];
			m_trnfPopupDetail.Find ("List/Props1/Name").GetComponent<Text> ().text = Config.instance.Dic ["A19_TXT_034"];

			m_trnfPopupDetail.Find ("ButtonClose").GetComponent<Button> ().onClick.AddListener (() => {
				CloseMonsterDetailPopup ();
			});
		}

		m_trnfPopupDetail.Find ("TitleText").GetComponent<Text> ().text = item.Name;
		m_trnfPopupDetail.Find ("ImageIcon/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_items", "item_"+ item.ItemId);
		// The frame sprite uses the two-digit grade, so grade 3 gives "grd_03".
		m_trnfPopupDetail.Find ("ImageIcon/ImageFrame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_"+ item.Grade.ToString("D2"));
		m_trnfPopupDetail.Find ("List/Props1/Value").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A19_TXT_036"], item.CsRequiredHeroLevel);
		m_trnfPopupDetail.Find ("Text").GetComponent<Text> ().text = item.Description;
		m_trnfPopupDetail.parent.gameObject.SetActive (true);

		if (isOwn) {
			m_trnfPopupDetail.Find ("ImageIcon/ImageBelong").gameObject.SetActive (true);
		} else {
			m_trnfPopupDetail.Find ("ImageIcon/ImageBelong").gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Checks location first and then LastCompletedMainChapterId against
	/// EnterRequiredMainChapterId; failing either shows a toast and leaves this popup open. A
	/// matching monster of Type 1 on the entry's continent starts auto movement to its coordinates.
	/// Otherwise the dungeon popup opens, and both of these paths close this popup.
	/// </summary>
	private void GetThisIllust(EssenceExchangeRoundEntry entry) {
        PlayerLocation playerLocation = InGameController.Inst.Location;
		if (playerLocation != PlayerLocation.Town && playerLocation != PlayerLocation.Region)
        { 
			m_GameUI.DisplayToastMessage(Config.instance.Dic["A28_TXT_142"], 0, ToastPosition.Center);
			return;
		}

        Continent cont = Config.instance.ContinentList.Find(delegate (Continent c) {
            return c.ContinentId == entry.ContinentId;
        });

		if(Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId < cont.EnterRequiredMainChapterId) {
			m_GameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_050"], cont.EnterRequiredMainChapterId), 0, ToastPosition.Center);
			return;
		}

		ContinentMonster cMonster = cont.ContinentMonsterList.Find (delegate (ContinentMonster a) {
			return a.MonsterCharacterId == entry.MonsterCharacterId && a.Type == 1;
		});
		
		if (cMonster != null) {
			Vector3 vecMonster = new Vector3 (cMonster.XPosition, cMonster.YPosition, cMonster.ZPosition);
            CPlayerObject player = InGameController.Inst.FindPlayer();
            player.playerControl.StopAuto(false);
			player.playerControl.AutoMoveTarget(entry.ContinentId, vecMonster, 3f, false);
			Config.instance.SelectedPlayCharacter.IsAutoMovingByIllust = true;
		}
		else {
			m_GameUI.OpenDungeonPopup();
		}

		m_GameUI.OnCloseExchangeEssencePopup ();
	}

	/// <summary>
	/// Placed at (160, 55, 0) inside the monster cell, with nNum shown as the count. The click
	/// listener is added to a fresh object, so no listener removal is needed.
	/// </summary>
	private void InstantiateProps_Monster(Item item, int nNum, Transform ParentObj, bool isOwn)
	{
		GameObject objMonsterProps = GameObject.Instantiate<GameObject> (Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "Props_Monster_EssenceExchange"));
		RectTransform rt = objMonsterProps.GetComponent<RectTransform> ();
		
		rt.SetParent (ParentObj);
		rt.name = "Props";
		rt.anchoredPosition3D = new Vector3 (160, 55, 0);
		rt.localScale = new Vector3 (1, 1, 1);
		rt.localEulerAngles = new Vector3 (0, 0, 0);
		
		rt.Find ("Image/Item").gameObject.SetActive (true);
		rt.Find ("Image/Item").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_items", "item_" + item.ItemId);
		rt.Find ("Image/frame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_" + item.Grade.ToString ("D2"));

		rt.Find ("Image/Text").gameObject.SetActive (true);
		rt.Find ("Image/Text").GetComponent<Text>().text = nNum.ToString();
		
		rt.Find ("Image/Name").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A19_TXT_055"], item.Name);
		rt.Find ("Image").GetComponent<Button> ().onClick.AddListener (() => {
			OpenItemDetailPopup(item, isOwn);
		});
		if (isOwn) {
			rt.Find ("Image/ImageBelong").gameObject.SetActive (true);
		} else {
			rt.Find ("Image/ImageBelong").gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// The reward slots are fixed children of the list, not created here. Hiding their parts and
	/// clearing listeners leaves slots that get no entry in this round blank and inert.
	/// </summary>
	private void ClearRoundRewards() {
		for (int i = 0; i < m_trnfRewardList.childCount; i++) {
			m_trnfRewardList.GetChild (i).Find ("TextCount").gameObject.SetActive (false);
			m_trnfRewardList.GetChild (i).Find ("ImageItem").gameObject.SetActive (false);
			m_trnfRewardList.GetChild (i).Find ("ImageBelong").gameObject.SetActive (false);
			m_trnfRewardList.GetChild (i).GetComponent<Button> ().onClick.RemoveAllListeners ();
		}
	}

	/// <summary>
	/// EntryNo is 1-based and slot names are 0-based, so EntryNo 1 fills "Item0" and EntryNo 3
	/// fills "Item2". The frame grade comes from the ItemList entry with the same id.
	/// </summary>
	private void InstantiateRoundRewards(int nEntryNo, int nItemId, int nItemCount, bool bIsOwn) {
		int nIdx = nEntryNo - 1;

		m_trnfRewardList.Find ("Item" + nIdx + "/ImageItem").gameObject.SetActive (true);
		m_trnfRewardList.Find ("Item" + nIdx + "/ImageItem").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_items", "item_" + nItemId.ToString("00"));
		m_trnfRewardList.Find ("Item" + nIdx + "/ImageFrame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_" + Config.instance.ItemList.Find(a=> a.ItemId == nItemId).Grade.ToString("D2"));
		m_trnfRewardList.Find ("Item" + nIdx + "/TextCount").gameObject.SetActive (true);
		m_trnfRewardList.Find ("Item" + nIdx + "/TextCount").GetComponent<Text> ().text = nItemCount.ToString ();
		if (bIsOwn) {
			m_trnfRewardList.Find ("Item" + nIdx + "/ImageBelong").gameObject.SetActive (true);
		} else {
			m_trnfRewardList.Find ("Item" + nIdx + "/ImageBelong").gameObject.SetActive (false);
		}
		Button btnRewardItem = m_trnfRewardList.Find ("Item" + nIdx).GetComponent <Button> ();
		btnRewardItem.onClick.RemoveAllListeners ();
		// Captures nItemId and bIsOwn, so each slot opens the detail of its own item.
		btnRewardItem.onClick.AddListener (() => {
			OpenItemDetailPopup(Config.instance.ItemList.Find(a=> a.ItemId == nItemId), bIsOwn);
		});
		
	}

	/// <summary>
	/// Hides the detail view, shows the grid, restores the close button to closing the whole popup,
	/// and lets UpdateContinent reset the selection and refresh every tile.
	/// </summary>
	private void CloseDetailed()
	{
		m_trnfDisplayExchangeEssenceDetail.gameObject.SetActive(false);
		m_trnfDisplayExchangeEssence.gameObject.SetActive(true);

		m_trnfBg.Find ("ButtonClose").GetComponent<Button> ().onClick.RemoveAllListeners ();
		m_trnfBg.Find ("ButtonClose").GetComponent<Button> ().onClick.AddListener (() => {
			m_GameUI.OnCloseExchangeEssencePopup();
		});

		UpdateContinent ();
	}

	/// <summary>
	/// Turns the old page's toggle off and the new one on; the same page is ignored. Moving from
	/// page 0 to page 2 switches Toggle0 off and Toggle2 on.
	/// </summary>
	private void ContinentPageChange(int nPageNum)
	{
		if (m_nConPage != nPageNum) {
			m_trnfDisplayExchangeEssence.Find ("Pages/Toggle" + m_nConPage).GetComponent<Toggle> ().isOn = false;
			m_nConPage = nPageNum;
			m_trnfDisplayExchangeEssence.Find ("Pages/Toggle" + m_nConPage).GetComponent<Toggle> ().isOn = true;
		}
	}

	/// <summary>
	/// m_trnfPopupDetail holds the PopupBackground child, while its parent, renamed DetailPopup,
	/// goes under m_trnfPopup and is stretched by zero offsets. A click on that root's Button
	/// closes the popup.
	/// </summary>
	private void InstantiatePopup() {
		RectTransform rt;
		m_trnfPopupDetail = GameObject.Instantiate<GameObject> (Config.instance.LoadBundleAsset<GameObject> ("gui_illustrated", "DetailPopup")).transform.Find ("PopupBackground");
		rt = m_trnfPopupDetail.parent.GetComponent<RectTransform>();
		rt.name = "DetailPopup";
		rt.SetParent (m_trnfPopup);
		rt.anchoredPosition3D = new Vector3 (0, 40, 0);
		rt.offsetMin = new Vector2(0, 0);
		rt.offsetMax = new Vector2 (0, 0);
		rt.localScale = new Vector3 (1, 1, 1);
		rt.localEulerAngles = new Vector3 (0, 0, 0);

		rt.GetComponent<Button> ().onClick.AddListener (() => {
			if(m_trnfPopupDetail != null) {
				CloseMonsterDetailPopup();
			}
		});
	}

	private void CloseMonsterDetailPopup() {
		m_trnfPopupDetail.parent.gameObject.SetActive (false);
	}

	/// <summary>
	/// Clears the selection and rewrites each tile's progress text and notice mark; returns early
	/// if the grid was never built.
	/// </summary>
	public void UpdateContinent()
	{
		m_nContinentId = 0;
		m_Continent = null;

		if(m_trnfDisplayExchangeEssence == null)
			return;
		
		Transform trnfGrid = m_trnfDisplayExchangeEssence.Find ("Scroll View/List");
        
		List<Continent> list = Config.instance.ContinentList.FindAll(delegate (Continent a){
			return a.ContinentId != 0;
        });

        list = list.FindAll(delegate (Continent a)
        {
            return (a.ContinentId != 0 && a.ContinentId != 8);
        });

        foreach (Continent cont in list)
        {
            Transform trnfCont = null;

            if (cont.ContinentId != 0)
            {
                // Reproduces InstantiateConGrid's placement when the list holds ids 1, 2, 3 and so
                // on in order with 8 removed. Ids below 10 sit at position id minus 1 and ids from
                // 10 at id minus 2, so id 7 lands in Grid2 and id 11, at position 9, in Grid3.
                trnfCont = trnfGrid.Find("Grid" + (((cont.ContinentId >= 10 ? cont.ContinentId - 2 : cont.ContinentId - 1)) / 3)).Find("Continent" + cont.ContinentId);

                EssenceExchangeRound essenceExchangeRound = cont.GetCurrentEssenceExchangeRound();

                // Same zero-progress text as InstantiateContinent, with the notice mark hidden,
                // then the next continent.
                if (essenceExchangeRound == null)
                {
                    trnfCont.Find("Image/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_044"], 0, cont.EssenceExchangeRoundList.Count)
                    + " (" + string.Format(Config.instance.Dic["A19_TXT_045"] + ")", 0, cont.EssenceExchangeRoundList[0].EssenceExchangeRoundEntryList.Count);
                    trnfCont.Find("ImageRedIcon").GetComponent<Image>().enabled = false;
                    continue;
                }

                trnfCont.Find("Image/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A19_TXT_044"], essenceExchangeRound.Round, cont.EssenceExchangeRoundList.Count)
                + " (" + string.Format(Config.instance.Dic["A19_TXT_045"] + ")", GetActiveMonsterEssence(cont.ContinentId, essenceExchangeRound), essenceExchangeRound.EssenceExchangeRoundEntryList.Count);

                if (essenceExchangeRound.IsNoticeMark() == true)
                {
                    trnfCont.Find("ImageRedIcon").GetComponent<Image>().enabled = true;
                }
                else
                {
                    trnfCont.Find("ImageRedIcon").GetComponent<Image>().enabled = false;
                }
            }
		}

	}

	/// <summary>
	/// Redraws the detail view from the continent's current round. Unlike OpenDetailed, it re-reads
	/// the round and rewires the send button, so the view follows round changes. It needs
	/// m_Continent set and the detail view built.
	/// </summary>
	public void UpdateDetail()
	{
		m_CurrentRound = m_Continent.GetCurrentEssenceExchangeRound ();

		m_trnfDisplayExchangeEssenceDetail.Find ("Display0/Illustrated/ImageTitle/Text").GetComponent<Text> ().text = m_Continent.Name;
		m_trnfDisplayExchangeEssenceDetail.Find ("Display0/Illustrated/ImageContIco").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_illustrated", "img_illustrated_"+ m_nContinentId.ToString("00"));

		if (m_CurrentRound.Received == true) {
			m_trnfDisplayExchangeEssenceDetail.Find ("Display0/ButtonSend/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A19_BTN_016"]);
			m_trnfDisplayExchangeEssenceDetail.Find ("Display0/ButtonSend").GetComponent<Button> ().onClick.RemoveAllListeners ();
			m_trnfDisplayExchangeEssenceDetail.Find ("Display0/ButtonSend").GetComponent<Button> ().onClick.AddListener (() => {
				OpenPopupConfirm (CONFIRMPOPUP.NEXT_ROUND);
			});
			
			if (m_CurrentRound.Round == 5) {
				m_trnfDisplayExchangeEssenceDetail.Find ("Display0/ButtonSend").gameObject.SetActive (false);
			} else {
				m_trnfDisplayExchangeEssenceDetail.Find ("Display0/ButtonSend").gameObject.SetActive (true);
			}
		} else {
			// Switched back on here because an earlier round 5 state may have hidden it.
			m_trnfDisplayExchangeEssenceDetail.Find ("Display0/ButtonSend").gameObject.SetActive (true);
			
			m_trnfDisplayExchangeEssenceDetail.Find ("Display0/ButtonSend/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A19_BTN_015"]);
			m_trnfDisplayExchangeEssenceDetail.Find ("Display0/ButtonSend").GetComponent<Button> ().onClick.RemoveAllListeners ();
			m_trnfDisplayExchangeEssenceDetail.Find ("Display0/ButtonSend").GetComponent<Button> ().onClick.AddListener (() => {
				OpenPopupConfirm (CONFIRMPOPUP.NONE);
			});

		}
		m_trnfDisplayExchangeEssenceDetail.Find ("Display0/Illustrated/TextCount").GetComponent<Text> ().text = 
			string.Format(Config.instance.Dic["A19_TXT_045"], GetActiveMonsterEssence(m_nContinentId, m_CurrentRound), m_CurrentRound.EssenceExchangeRoundEntryList.Count);
		m_trnfDisplayExchangeEssenceDetail.Find ("Display1/Scroll View/Scrollbar").GetComponent<Scrollbar> ().value = 1;
        m_trnfDisplayExchangeEssenceDetail.Find("Display0/Exp/Text").GetComponent<Text>().text = m_CurrentRound.Exp.ToString("###,###,###");

        // Existing entries go first, then the coroutine adds the refreshed round's entries over
        // the next frames.
        DestroyMonster ();

		StartCoroutine (InstantiateRewardAndMonster());
		
		m_trnfDisplayExchangeEssenceDetail.Find ("Display0/Image/Text").GetComponent<Text> ().text = string.Format(Config.instance.Dic["A19_TXT_049"], m_CurrentRound.Round);
		
		ClearRoundRewards();
		
		for(int i=0; i<m_CurrentRound.EssenceExchangeRoundRewardEntryList.Count; i++) {
			InstantiateRoundRewards (m_CurrentRound.EssenceExchangeRoundRewardEntryList [i].EntryNo, m_CurrentRound.EssenceExchangeRoundRewardEntryList [i].ItemId, m_CurrentRound.EssenceExchangeRoundRewardEntryList [i].Count, m_CurrentRound.EssenceExchangeRoundRewardEntryList [i].Owned);
		}
		
		if (m_CurrentRound.IsNoticeMark () == true) {
			m_trnfDisplayExchangeEssenceDetail.Find ("Button/Image").gameObject.SetActive (true);
		} else {
			m_trnfDisplayExchangeEssenceDetail.Find ("Button/Image").gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Shows the toast only when every entry of m_CurrentRound is Received, returning at the first
	/// one that is not; an empty entry list also shows it.
	/// </summary>
	public void ToastStageFinish()
	{
		for (int i = 0; i < m_CurrentRound.EssenceExchangeRoundEntryList.Count; i++) {
			if(m_CurrentRound.EssenceExchangeRoundEntryList[i].Received == false)
			{
				return;
			}
		}

		m_GameUI.DisplayToastMessage(Config.instance.Dic["A19_TXT_039"], 1, ToastPosition.Center);
	}

	/// <summary>
	/// m_nContinentId is still 0 here, so InstantiateMenu builds the continent grid.
	/// </summary>
	private void Awake()
	{
		m_GameUI = GameObject.Find ("GameUI").GetComponent<GameUI> ();

		m_trnfBg = transform.Find ("PopupBackground");
		m_trnfPopup = transform.Find ("Popup");

		InitString ();
		InstantiateMenu ();
	}

	/// <summary>
	/// Runs only in the detail view, where m_Continent is set. EssenceExchangeTurnRemainingTime is
	/// compared with Time.realtimeSinceStartup, so it works as an end time on that clock. For
	/// example, 3725 seconds left shows 1 hour, 2 minutes and 5 seconds.
	/// </summary>
	private void Update()
	{
		if (m_Continent != null) {
			m_nRemainTime = (int)(m_Continent.EssenceExchangeTurnRemainingTime - Time.realtimeSinceStartup);

			if(m_nRemainTime < 0) {
				m_nRemainTime = 0;
			}

			int hour = m_nRemainTime / 3600;
			int min = (m_nRemainTime % 3600) / 60;
			int sec = (m_nRemainTime % 3600) % 60;

			if(m_trnfDisplayExchangeEssenceDetail != null) {
				m_trnfDisplayExchangeEssenceDetail.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A19_TXT_046"] + string.Format(Config.instance.Dic["A19_TXT_047"], hour, min, sec);
			}
		}
	}

	/// <summary>
	/// Removes the page change handler that InstantiateMenu added to the continent ScrollSnap.
	/// </summary>
	private void OnDestroy()
	{
		m_scrollSnapCont.onPageChange -= ContinentPageChange;
	}
}
