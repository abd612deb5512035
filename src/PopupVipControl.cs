/*
 * Drives a VIP popup with four tabs. The tab toggles under PopupBackground pick one of Display0 to
 * Display3, and each display is instantiated from the gui_vip asset bundle the first time it is
 * needed. After that, its InitDisplay method refreshes it on every selection. Display0 holds a
 * progress gauge, twelve level toggles and the reward and privilege panel for the chosen level;
 * Display1 is a per-level comparison table filled over several frames by a coroutine; Display2 has
 * two service buttons; Display3 has the gauge plus one buff card per level. Data comes from
 * Config.instance, and claims, the warehouse, the shop, toasts and market requests go through the
 * GameUI component. Item and pet detail popups are created on first use and then only shown or
 * hidden, and click sounds are raised through the PlaySound event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// Expects a child PopupBackground holding Toggles/Toggle0 to Toggle3 and a Displays container.
/// Every other node is reached by path string, so renaming a node in a prefab makes the matching
/// Find return null, and the next member access on it throws.
/// </summary>
public class PopupVipControl : MonoBehaviour 
{
	public delegate void PlaySoundDelegate (string sSnd);
	/// <summary>
	/// Raised with "BTN" for button clicks and "CHK" for the toggle sound. OnPlaySound,
	/// PlayButtonSound and PlayToggleSound invoke it without a null check, so a subscriber must be
	/// attached before any click reaches them; otherwise invoking the empty event throws a
	/// NullReferenceException.
	/// </summary>
	public event PlaySoundDelegate PlaySound;

	/// <summary>
	/// Found by GameObject name in Awake. The popup routes server requests, other popups and toast
	/// messages through this component.
	/// </summary>
	private GameUI _gameUI;
	private Transform m_trnfBg;
	/// <summary>
	/// Item detail popup. It starts as the PopupItemInfo child when the prefab has one, and stays
	/// null otherwise until DisplayItemInfo creates it through OnCreatePopupEquipmentInfo.
	/// </summary>
	private Transform m_trnfEqmt;
	/// <summary>
	/// Captured once in Awake. OnGetVipItem and DisplayItemInfo read this reference, while the
	/// gauges, level checks and pet popup read Config.instance.SelectedPlayCharacter afresh. The
	/// two agree only while the selected character is not replaced after Awake.
	/// </summary>
	private Character m_character;

	/// <summary>
	/// Twenty-two localized buff names, read by position rather than by key. OnSettingVipPrivilege
	/// uses fixed indices such as 6, 7, 8, 9, 13, 14, 20 and 21, and CreateDisplay1Items uses
	/// indices 0 to 19 as row titles, so reordering the array in Awake changes every one of those
	/// texts.
	/// </summary>
	private string[] m_arrVipBuffName;
	/// <summary>
	/// Index into VIPLevelList of the level picked in Display0; the level number is this index plus
	/// one, which is what OnGetVipItem sends. It stays 0 until OnSettingVipPrivilege first runs.
	/// </summary>
	private int m_nSelectedVip;

	/// <summary>
	/// Set once the pet popup has been instantiated and labelled, so OpenPetInfoPopup builds it at
	/// most once per component.
	/// </summary>
	private bool m_bCreatePetInfo = false;

	/// <summary>
	/// Caches scene references, builds the buff name table, labels the tabs and wires their
	/// toggles. No display is built here: the first one appears when a tab toggle turns on or when
	/// DisplayPrivilege is called.
	/// </summary>
	void Awake ()
	{
		// GameObject.Find looks only at active objects by name. If no active GameUI exists it
		// returns null, and GetComponent then throws.
		_gameUI = GameObject.Find ("GameUI").GetComponent<GameUI> ();
		m_character = Config.instance.SelectedPlayCharacter;
		m_trnfBg = transform.Find ("PopupBackground");
		m_trnfEqmt = transform.Find ("PopupItemInfo");
        m_arrVipBuffName = new string[]{ Config.instance.Dic ["A23_TXT_036"], Config.instance.Dic ["A23_TXT_037"], Config.instance.Dic ["A23_TXT_038"], Config.instance.Dic ["A23_TXT_069"], Config.instance.Dic ["A23_TXT_039"],
			Config.instance.Dic ["A23_TXT_040"], Config.instance.Dic ["A23_TXT_041"], Config.instance.Dic ["A23_TXT_042"], Config.instance.Dic ["A23_TXT_043"], Config.instance.Dic ["A23_TXT_044"],
			Config.instance.Dic ["A23_TXT_045"], Config.instance.Dic ["A23_TXT_046"], Config.instance.Dic ["A23_TXT_047"], Config.instance.Dic ["A23_TXT_048"], Config.instance.Dic ["A23_TXT_049"],
			Config.instance.Dic ["A23_TXT_050"], Config.instance.Dic ["A23_TXT_051"], Config.instance.Dic ["A23_TXT_052"], Config.instance.Dic ["A23_TXT_053"], Config.instance.Dic ["A23_TXT_054"],
			Config.instance.Dic ["A23_TXT_060"], Config.instance.Dic["A23_TXT_063"]};
		
		// Labels come first, then listeners. OnSettingToggle removes the listeners it finds before
		// adding its own, so running it again does not stack handlers.
		InitString ();
		OnSettingToggle ();
	}

	/// <summary>
	/// Public entry point that opens the first tab. The handler is also called directly, because
	/// setting isOn to a value it already holds raises no onValueChanged event. When the value does
	/// change, the listener runs as well, and the handler simply runs twice; the second run finds
	/// Display0 already present and only refreshes it.
	/// </summary>
	public void DisplayPrivilege()
	{
		Toggle toggle = m_trnfBg.Find ("Toggles/Toggle0").GetComponent<Toggle> ();
		toggle.isOn = true;
		OnValueChangedLeftLeftMenu (toggle);
	}

	/// <summary>
	/// Labels the title and the four tab toggles; each path must exist under PopupBackground, or
	/// the Find returns null and the text assignment throws.
	/// </summary>
	private void InitString()
	{
		m_trnfBg.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A23_NAME_001"];
		m_trnfBg.Find ("Toggles/Toggle0/Label").GetComponent<Text> ().text = Config.instance.Dic ["A23_BTN_001"];
		m_trnfBg.Find ("Toggles/Toggle1/Label").GetComponent<Text> ().text = Config.instance.Dic ["A23_BTN_002"];	
        m_trnfBg.Find ("Toggles/Toggle2/Label").GetComponent<Text> ().text = Config.instance.Dic ["A23_BTN_003"];
		m_trnfBg.Find ("Toggles/Toggle3/Label").GetComponent<Text> ().text = Config.instance.Dic ["A23_BTN_004"];
	}

	/// <summary>
	/// Refreshes Display0's texts and gauge on every visit. It expects Display0 to exist already,
	/// which OnValueChangedLeftLeftMenu ensures by creating the display before calling this method.
	/// </summary>
	private void InitDisplay0()
	{
        Transform trnfDis0 = m_trnfBg.Find ("Displays/Display0");
        trnfDis0.Find ("ImageTop/ImageVipGauge/ButtonCharge/Text").GetComponent<Text> ().text = Config.instance.Dic ["A23_BTN_006"];

        // Twelve level toggles, Toggle0 to Toggle11, are labelled with level ii + 1, so Toggle3
        // shows level 4. OnValueChangedVipToggle and OnSettingVipPrivilege rely on the same
        // index-to-level offset.
        for (int ii = 0; ii < 12; ++ii)
            trnfDis0.Find ("ImageBottomLeft/Scroll View/Viewport/Content/Toggle" + ii + "/Label").GetComponent<Text> ().text = string.Format(Config.instance.Dic ["A23_BTN_005"], (ii + 1) );

        trnfDis0.Find ("ImageBottomRight/ImageVipGiftPack/ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A23_TXT_005"];
        trnfDis0.Find ("ImageBottomRight/ImageVipGiftPack/ButtonGetItem/Text").GetComponent<Text> ().text = Config.instance.Dic ["A23_BTN_007"];
        trnfDis0.Find ("ImageBottomRight/ImageVipGiftPack/ImageComplete/Text").GetComponent<Text> ().text = Config.instance.Dic ["A23_TXT_070"];
        trnfDis0.Find ("ImageTop/ImageVipLevel/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A23_TXT_001"], Config.instance.SelectedPlayCharacter.VIPLevel);


        // Level 12 is treated as the top level. Below it, the gauge measures progress toward the
        // next level; at 12 or above, the gauge is full and the explanation text is replaced.
        if(Config.instance.SelectedPlayCharacter.VIPLevel < 12)
        {
            // List.Find returns null when no entry has the next level, and the following line then
            // throws. VIPLevelList therefore needs entries for levels 1 to 12 whenever a character
            // below 12 opens this tab.
            VIPLevel first = Config.instance.VIPLevelList.Find(delegate(VIPLevel a) { return a.VipLevel == Config.instance.SelectedPlayCharacter.VIPLevel + 1; });
            // Remaining points are the next level's cumulative requirement minus the character's
            // points. For example, with 1,500 points and a requirement of 2,000, the first format
            // receives 500 and the second receives the next level number.
            trnfDis0.Find ("ImageTop/ImageVipGauge/ImageVipExplain/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A23_TXT_003"], first.RequiredTotalVipPoint - Config.instance.SelectedPlayCharacter.VIPPoint) 
                                                                                                        + string.Format(Config.instance.Dic["A23_TXT_004"], Config.instance.SelectedPlayCharacter.VIPLevel + 1);
            trnfDis0.Find ("ImageTop/ImageVipGauge/ImageGaugeBg/Text").GetComponent<Text> ().text = string.Format(Config.instance.Dic ["A23_TXT_002"], Config.instance.SelectedPlayCharacter.VIPPoint, Config.instance.VIPLevelList.Find(delegate(VIPLevel a) { return a.VipLevel == Config.instance.SelectedPlayCharacter.VIPLevel + 1; }).RequiredTotalVipPoint);
            // Gauge fill is the ratio of current points to the required total, so the example
            // gives 1500 / 2000 = 0.75. The float casts keep the division from truncating to 0
            // when both values are integers.
            trnfDis0.Find ("ImageTop/ImageVipGauge/ImageGaugeBg").GetComponent<Slider> ().value = (float) Config.instance.SelectedPlayCharacter.VIPPoint / (float) first.RequiredTotalVipPoint;
        }
        else
        {
            trnfDis0.Find ("ImageTop/ImageVipGauge/ImageVipExplain/Text").GetComponent<Text>().text = Config.instance.Dic["A23_TXT_059"];
            trnfDis0.Find ("ImageTop/ImageVipGauge/ImageGaugeBg/Text").GetComponent<Text> ().text = string.Empty;
            trnfDis0.Find ("ImageTop/ImageVipGauge/ImageGaugeBg").GetComponent<Slider> ().value = 1f;
        }
    }

	private void InitDisplay1()
	{
        Transform trnfDis1 = m_trnfBg.Find ("Displays/Display1");
        trnfDis1.Find ("ImageVipTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A23_TXT_009"];

        Transform content = trnfDis1.Find ("ImageVipDetail/Scroll View/Viewport/Content");
		// Rows are created before the coroutine's first yield. A second call while the columns are
		// still being filled therefore already sees children and does not start another coroutine.
		// Later visits also skip the build, and an empty VIPLevelList builds nothing.
		if (Config.instance.VIPLevelList.Count != 0 && content.childCount == 0) 
            StartCoroutine (CreateDisplay1Items ());
    }

	/// <summary>
	/// Only labels are set here; the two buttons get their listeners once in OnCreateDisplay.
	/// </summary>
	private void InitDisplay2()
	{
		m_trnfBg.Find ("Displays/Display2/ImageWarehouse/ButtonOpenWarehouse/Text").GetComponent<Text>().text = Config.instance.Dic["A23_BTN_008"];
        m_trnfBg.Find ("Displays/Display2/ImagePotionShop/ButtonOpenShop/Text").GetComponent<Text>().text = Config.instance.Dic["A23_BTN_011"];

        m_trnfBg.Find ("Displays/Display2/ImageWarehouse/Text0").GetComponent<Text> ().text = Config.instance.Dic ["A23_TXT_019"];
        m_trnfBg.Find ("Displays/Display2/ImageWarehouse/Text1").GetComponent<Text> ().text = Config.instance.Dic ["A23_TXT_020"];
        m_trnfBg.Find ("Displays/Display2/ImagePotionShop/Text0").GetComponent<Text> ().text = Config.instance.Dic ["A23_TXT_065"];
        m_trnfBg.Find ("Displays/Display2/ImagePotionShop/Text1").GetComponent<Text> ().text = Config.instance.Dic ["A23_TXT_066"];
    }

	/// <summary>
	/// Refreshes Display3 with the same gauge as Display0, a buff card list built on the first
	/// visit, and dimming that is recomputed on every visit so it follows the character's current
	/// level.
	/// </summary>
	private void InitDisplay3()
	{
        Transform trnfDis3 = m_trnfBg.Find ("Displays/Display3");

        trnfDis3.Find ("ImageTop/ImageVipLevel/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A23_TXT_001"], Config.instance.SelectedPlayCharacter.VIPLevel);
        if(Config.instance.SelectedPlayCharacter.VIPLevel < 12)
        {
            // Same next-level lookup as in Display0, with the same need for a VIPLevelList entry
            // one level above the character's.
            VIPLevel first = Config.instance.VIPLevelList.Find(delegate(VIPLevel a) { return a.VipLevel == Config.instance.SelectedPlayCharacter.VIPLevel + 1; });
            // As in Display0, this line passes the next tier's required total minus the current
            // points into A23_TXT_003.
            trnfDis3.Find ("ImageTop/ImageVipGauge/ImageVipExplain/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A23_TXT_003"], first.RequiredTotalVipPoint - Config.instance.SelectedPlayCharacter.VIPPoint) 
                                                                                                      + string.Format(Config.instance.Dic["A23_TXT_004"], Config.instance.SelectedPlayCharacter.VIPLevel + 1);
            trnfDis3.Find ("ImageTop/ImageVipGauge/ImageGaugeBg/Text").GetComponent<Text> ().text = string.Format(Config.instance.Dic ["A23_TXT_002"], Config.instance.SelectedPlayCharacter.VIPPoint, first.RequiredTotalVipPoint);
            trnfDis3.Find ("ImageTop/ImageVipGauge/ImageGaugeBg").GetComponent<Slider> ().value = (float) Config.instance.SelectedPlayCharacter.VIPPoint /( float) first.RequiredTotalVipPoint;
        }
        else
        {
            trnfDis3.Find ("ImageTop/ImageVipGauge/ImageVipExplain/Text").GetComponent<Text>().text = Config.instance.Dic["A23_TXT_059"];
            trnfDis3.Find ("ImageTop/ImageVipGauge/ImageGaugeBg/Text").GetComponent<Text> ().text = string.Empty;
            trnfDis3.Find ("ImageTop/ImageVipGauge/ImageGaugeBg").GetComponent<Slider> ().value = 1f;
        }


        trnfDis3.Find("ImageTop/ImageVipGauge/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A23_BTN_010"];

        Transform content = trnfDis3.Find ("ImageBottom/Scroll View/Viewport/Content");

		// Cards are built only while the content is empty, so they are instantiated on the first
		// visit and reused afterwards.
		if (content.childCount == 0) 
        {
			for (int ii = 0; ii < Config.instance.VIPLevelList.Count; ++ii) 
            {
				// Instantiating the prefab's transform clones its whole GameObject. The clone is
				// named item{ii} right after parenting, so the Find calls below can reach its
				// attribute slots by path through content.
				Transform trnf = Instantiate<Transform> (Config.instance.LoadBundleAsset<GameObject> ("gui_vip", "ImageVipBuff").transform);
				// SetParent without a second argument keeps the world position, so the anchored
				// position and scale are reset afterwards to seat the card in the scroll content.
				trnf.SetParent (content);
                trnf.name = "item" + ii;
            
				RectTransform tempRect = trnf.GetComponent<RectTransform> ();
                tempRect.anchoredPosition3D = Vector3.zero;
                tempRect.localScale = new Vector3 (1f, 1f, 1f);

                trnf.Find ("ImageTitle/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A23_TXT_028"], Config.instance.VIPLevelList [ii].VipLevel);

                // One Attr slot is filled per buff of this level. The card prefab must have at
                // least as many TextAttr/Attr children as the longest buff list, or Find returns
                // null and the text assignment throws.
                for (int jj = 0; jj < Config.instance.VIPLevelList [ii].VipLevelBuffList.Count; ++jj) 
                {
					// The buff title comes from AttrList by id. An AttrId with no AttrList entry
					// makes Find return null, and reading Name then throws.
					string sTitle = Config.instance.AttrList.Find (delegate(Attr a) {
						return a.AttrId == Config.instance.VIPLevelList [ii].VipLevelBuffList [jj].AttrId;
					}).Name;
					content.Find ("item" + ii + "/TextAttr/Attr" + jj + "/TextTitle").GetComponent<Text> ().text = sTitle;
					content.Find ("item" + ii + "/TextAttr/Attr" + jj + "/TextValue").GetComponent<Text> ().text = Config.instance.FormatAttributeValue (Config.instance.VIPLevelList [ii].VipLevelBuffList [jj].AttrId, Config.instance.VIPLevelList [ii].VipLevelBuffList [jj].Value); 
                }
			}
		}

        // Card ii is matched to VIPLevelList[ii], which relies on the cards having been built in
        // list order. For example, at VIP level 4, cards whose VipLevel is 5 or higher get
        // ImageDim shown, and cards for levels 4 and below have it hidden.
        for (int ii = 0; ii < content.childCount; ++ii) 
        {
			if (Config.instance.VIPLevelList [ii].VipLevel > Config.instance.SelectedPlayCharacter.VIPLevel) 
				content.Find ("item" + ii + "/ImageDim").gameObject.SetActive (true);
            else
				content.Find ("item" + ii + "/ImageDim").gameObject.SetActive (false);
        }
    }
	
	/***************************************************************************
	* UI Structure methods
	***************************************************************************/
	// List of OnValueChange, OnClick Setting
	private void OnSettingToggle()
	{
		// ii holds the child count and jj walks from 0 to count minus 1. The toggles must be named
		// Toggle0, Toggle1 and so on without gaps, because each one is found by that name.
		for (int ii = m_trnfBg.Find ("Toggles").childCount, jj = 0; jj < ii; ++jj) 
		{
			Toggle toggle = m_trnfBg.Find ("Toggles/Toggle" + jj).GetComponent<Toggle> ();
			toggle.onValueChanged.RemoveAllListeners ();
			// toggle is declared inside the loop body, so each listener captures its own Toggle.
			// The bool argument is ignored, and the handler reads isOn itself.
			toggle.onValueChanged.AddListener (delegate(bool value) {
				OnValueChangedLeftLeftMenu (toggle);
			});

			// Type 1 attaches the "BTN" sound to pointer clicks on the tab toggle.
			InsertSoundEvent (toggle.transform, 1);
		}
	}

	/// <summary>
	/// Instantiates Display{n} from the gui_vip bundle under Displays and wires its controls. It
	/// runs only when OnValueChangedLeftLeftMenu finds no Display{n}, so listeners are attached
	/// once per display; Display1 has no case and gets none.
	/// </summary>
	private void OnCreateDisplay(int nDisplayNum)
	{
		Transform content = m_trnfBg.Find ("Displays");
		Transform display = Instantiate<GameObject> (Config.instance.LoadBundleAsset<GameObject> ("gui_vip", "Display" + nDisplayNum)).transform;
		display.SetParent (content);
		display.name = "Display" + nDisplayNum;

		// As with the buff cards, SetParent keeps the world position, so the anchored position and
		// scale are reset to fit the parent.
		RectTransform tempRect = display.GetComponent<RectTransform> ();
		tempRect.anchoredPosition3D = Vector3.zero;
		tempRect.localScale = new Vector3 (1f, 1f, 1f);

		switch (nDisplayNum) 
        {
		case 0:
            Transform content0 = display.Find ("ImageBottomLeft/Scroll View/Viewport/Content");

            for (int ii = 0; ii < content0.childCount; ++ii) 
            {
                Toggle toggleSub = content0.Find ("Toggle" + ii).GetComponent<Toggle> ();
                toggleSub.onValueChanged.RemoveAllListeners ();
                toggleSub.onValueChanged.AddListener (delegate(bool value) {
                    OnValueChangedVipToggle (toggleSub);
                });
                // Putting every level toggle in the content's ToggleGroup lets one level be
                // selected at a time. Turning one on turns the previous one off, and both changes
                // fire OnValueChangedVipToggle.
                toggleSub.group = content0.GetComponent<ToggleGroup>();
            }

            display.Find ("ImageBottomRight/ImageVipGiftPack/ButtonGetItem").GetComponent<Button> ().onClick.RemoveAllListeners ();
            // UnityEvent listeners run in the order they were added, so the click sound plays
            // before OnGetVipItem. RemoveAllListeners above clears only listeners added from
            // script, not persistent ones saved in the prefab.
            display.Find("ImageBottomRight/ImageVipGiftPack/ButtonGetItem").GetComponent<Button> ().onClick.AddListener (delegate() { OnPlaySound("BTN"); });
            display.Find("ImageBottomRight/ImageVipGiftPack/ButtonGetItem").GetComponent<Button> ().onClick.AddListener (OnGetVipItem);

            display.Find ("ImageTop/ImageVipGauge/ButtonCharge").GetComponent<Button> ().onClick.RemoveAllListeners ();
            display.Find ("ImageTop/ImageVipGauge/ButtonCharge").GetComponent<Button> ().onClick.AddListener (delegate() { OnPlaySound("BTN"); });
            display.Find ("ImageTop/ImageVipGauge/ButtonCharge").GetComponent<Button> ().onClick.AddListener (DisplayChargeDia);

            // The lookup goes through m_trnfBg, which finds the clone only because it was already
            // renamed to Display0. Turning Toggle0 on, if it was off, fires
            // OnValueChangedVipToggle and fills the reward panel for level 1 before InitDisplay0
            // runs.
            m_trnfBg.Find ("Displays/Display0/ImageBottomLeft/Scroll View/Viewport/Content/Toggle0").GetComponent<Toggle> ().isOn = true;

          break;
		case 2:
			display.Find ("ImageWarehouse/ButtonOpenWarehouse").GetComponent<Button> ().onClick.RemoveAllListeners ();
            display.Find ("ImageWarehouse/ButtonOpenWarehouse").GetComponent<Button> ().onClick.AddListener (delegate() { OnPlaySound("BTN"); });
            display.Find ("ImageWarehouse/ButtonOpenWarehouse").GetComponent<Button> ().onClick.AddListener (DisplayWearhouse);
            display.Find ("ImagePotionShop/ButtonOpenShop").GetComponent<Button> ().onClick.RemoveAllListeners ();
            display.Find ("ImagePotionShop/ButtonOpenShop").GetComponent<Button> ().onClick.AddListener (delegate() { OnPlaySound("BTN"); });
            display.Find ("ImagePotionShop/ButtonOpenShop").GetComponent<Button> ().onClick.AddListener (DisplayShop);
          break;
		case 3:
			display.Find ("ImageTop/ImageVipGauge/Button").GetComponent<Button> ().onClick.RemoveAllListeners ();
            display.Find ("ImageTop/ImageVipGauge/Button").GetComponent<Button> ().onClick.AddListener (delegate() { OnPlaySound("BTN"); });
            display.Find ("ImageTop/ImageVipGauge/Button").GetComponent<Button> ().onClick.AddListener (DisplayChargeDia);
          break;
		}
	}

	/***************************************************************************
	 * Call by OnClick, OnValueChange, Etc
	 ***************************************************************************/
	public void OnValueChangedLeftLeftMenu(Toggle toggle)
	{
		// The display number is taken from the last character of the toggle name, so Toggle0 to
		// Toggle3 map to 0 to 3. A name that does not end in a digit makes int.Parse throw.
		int nDisplayNum = 0;
		Text tempText = toggle.transform.Find ("Label").GetComponent<Text> ();
        nDisplayNum = int.Parse (toggle.name.Substring (toggle.name.Length - 1));

		// A toggle that turns on gets a larger, darker, outlined label. The else branch restores
		// the smaller, lighter style without the outline when it turns off.
		if (toggle.isOn) 
        {
			tempText.fontSize = 32;
            tempText.resizeTextMaxSize = 32;
            tempText.color = new Color32 (109, 60, 30, 255);
			tempText.transform.GetComponent<Outline> ().enabled = true;
			// After this loop, only the chosen display is active among Display0 to Display3. The
			// chosen one is shown or created, and the other three are hidden if they exist.
			for (int ii = 0; ii < 4; ++ii) 
            {
                if( ii == nDisplayNum )
                {
                    Transform display = m_trnfBg.Find ("Displays/Display" + ii);
                    if (display != null) 
                        display.gameObject.SetActive (true);
                    else
                        OnCreateDisplay (ii);
                }
                else
                {
                    Transform display = m_trnfBg.Find ("Displays/Display" + ii);
                    if (display != null) 
                        display.gameObject.SetActive (false);
                }
			}

			// Initialisation comes after the create step, so each InitDisplay method can find its
			// Display{n} by path. It runs on every selection, refreshing values such as the VIP
			// level and points.
			switch (nDisplayNum) 
            {
			case 0:
				InitDisplay0 ();
				break;
			case 1:
				InitDisplay1 ();
				break;
			case 2:
				InitDisplay2 ();
				break;
			case 3:
				InitDisplay3 ();
				break;
			}
		} 
        else
        {
            tempText.fontSize = 30;
            tempText.resizeTextMaxSize = 30;
            tempText.color = new Color32 (219, 167, 113, 255);
			tempText.transform.GetComponent<Outline> ().enabled = false;
		}
	}

    /// <summary>
    /// Handler for Display0's level toggles. It styles the label like the tab toggles, without the
    /// font size change, and on turning on shows that level's rewards and privileges.
    /// </summary>
    public void OnValueChangedVipToggle(Toggle toggle)
    {
        int nIndex = 0;
        Text tempText = toggle.transform.Find ("Label").GetComponent<Text> ();
        // TryParse leaves nIndex at 0 when the name is not "Toggle" followed by a number. The loop
        // below calls OnSettingVipPrivilege only for an index from 0 to 11, so a toggle numbered
        // 12 or higher changes only its label style.
        int.TryParse (toggle.name.Replace ("Toggle", string.Empty), out nIndex);
        
        if (toggle.isOn) 
        {
            tempText.color = new Color32 (109, 60, 30, 255);
            tempText.transform.GetComponent<Outline> ().enabled = true;
            for (int ii = 0; ii < 12; ++ii) 
            {
                if( ii == nIndex )
                    OnSettingVipPrivilege( ii );
            }
        }
        else
        {
            tempText.color = new Color32 (219, 167, 113, 255);
            tempText.transform.GetComponent<Outline> ().enabled = false;
        }
    }
    
    /// <summary>
    /// Opens GameUI's market popup with argument 8 first, then asks GameUI to close this VIP popup.
    /// </summary>
    public void DisplayChargeDia()
    {
        _gameUI.OpenLuxuryMarketPopup (8);

		_gameUI.CloseVipPopup ();
    }

	/// <summary>
	/// Opens the remote warehouse when the character's level reaches the lowest level that enables
	/// it; otherwise a toast shows that level.
	/// </summary>
	public void DisplayWearhouse()
	{
		// Find returns the first entry in list order with the warehouse enabled, so the list is
		// expected to be ordered by level. If no entry enables it, Find returns null and reading
		// VipLevel throws.
		int nMinLevelForWareHouse = Config.instance.VIPLevelList.Find (match => match.RemoteWarehouseEnabled == true).VipLevel;

		// Example: if level 3 is the first with the warehouse, a character at level 3 or above
		// opens it, and a level 2 character sees a toast carrying 3.
		if (Config.instance.SelectedPlayCharacter.VIPLevel >= nMinLevelForWareHouse)
			_gameUI.OpenWarehousePopup ();
		else
			_gameUI.DisplayToastMessage (string.Format(Config.instance.Dic ["A23_TXT_023"], nMinLevelForWareHouse), 0, ToastPosition.Center);
	}

    public void DisplayShop()
    {
        // Level 0 is excluded before the lookup, so the Find runs only for a nonzero level and
        // needs an entry for that level. When the current level has the remote potion shop, a
        // request is sent through GameUI with argument 2.
        if( Config.instance.SelectedPlayCharacter.VIPLevel != 0 && Config.instance.VIPLevelList.Find(delegate(VIPLevel a) { return a.VipLevel == Config.instance.SelectedPlayCharacter.VIPLevel; }).RemotePotionShopEnabled)
            _gameUI.SendVarietyMarketLimitedProduct ( 2 );
        else
        {
            // Otherwise the message depends on location. In town, a toast names the lowest level
            // whose entry enables the shop; elsewhere, GameUI shows its VIP alert.
            if( InGameController.Inst.Location == PlayerLocation.Town )
            {
                // ii runs from 1 to VIPLevelList.Count − 1, and the first enabling level found is
                // reported. If none in that range enables the shop, no toast appears. Each ii
                // needs a matching entry, or Find returns null and the property read throws.
                for (int ii = 1; ii < Config.instance.VIPLevelList.Count; ++ii) {
                    if (Config.instance.VIPLevelList.Find (delegate(VIPLevel a) {
                        return a.VipLevel == ii;
                    }).RemotePotionShopEnabled) {
                        _gameUI.DisplayToastMessage (string.Format (Config.instance.Dic ["A23_TXT_068"], ii), 1, ToastPosition.Center);
                        break;
                    }
                }
            }
            else
                _gameUI.openVIPPopupAlert ();
        }
    }

	public void OnGetVipItem()
	{
		// Free slots are total slots minus items held. For example, 30 slots and 28 items leave 2,
		// so a level with three rewards shows the inventory toast, while a level with two rewards
		// sends the claim.
		int nInventoryCapa = m_character.InventorySlotCount - m_character.InventoryList.Count;
		// The claim is sent with the level number, m_nSelectedVip + 1, not with the list index.
		if (Config.instance.VIPLevelList [m_nSelectedVip].VipLevelRewardList.Count <= nInventoryCapa) 
			_gameUI.SendAcquireVipLevelReward (m_nSelectedVip + 1);
		else
			_gameUI.DisplayToastMessage (Config.instance.Dic["A24_TXT_028"], 0, ToastPosition.Center);
	}

	/// <summary>
	/// Fills Display0's reward panel for list index nNum: up to three reward slots, two currency
	/// amounts, the claim button state, and three privilege icons with texts. It also records nNum
	/// as the selected level, which OnGetVipItem and UpdateAcquireVipReward read later.
	/// </summary>
	public void OnSettingVipPrivilege(int nNum)
	{
        Transform trnfPrivilege = m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageItems");
		m_nSelectedVip = nNum;
        // Slots item0 to item2 take rewards in list order. Slots past the end of the reward list
        // are emptied and lose their click listener, so a level with one reward shows only item0.
        for (int ii = 0; ii < 3; ++ii) 
        {
			if (ii < Config.instance.VIPLevelList [nNum].VipLevelRewardList.Count) 
			{
				// Type 1 is treated as an item, with a gui_items sprite from its ItemId. Any other
				// type takes PetId and a gui_pet sprite, but only type 2 gets a click handler.
				int nType = Config.instance.VIPLevelList[nNum].VipLevelRewardList[ii].Type;
                string sIndex = nType == 1? Config.instance.VIPLevelList[nNum].VipLevelRewardList[ii].ItemId.ToString() : Config.instance.VIPLevelList[nNum].VipLevelRewardList[ii].PetId.ToString();
				int nCount = Config.instance.VIPLevelList[nNum].VipLevelRewardList[ii].Count;
				// The click listener runs later, after the loop has moved on. Capturing ii would
				// read its final value 3 and index past the reward list, so the current value is
				// copied into temp, which is a fresh variable on each iteration.
				int temp = ii;
                trnfPrivilege.Find("item"+ii + "/ImageEquipment").GetComponent<Image>().sprite = nType == 1? Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + sIndex) : Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + sIndex);
                trnfPrivilege.Find("item"+ii + "/TextCount").GetComponent<Text>().text = nCount.ToString();
                trnfPrivilege.Find ("item"+ii).GetComponent<Button> ().onClick.RemoveAllListeners ();
                if( nType == 1 )
					trnfPrivilege.Find("item"+ii).GetComponent<Button>().onClick.AddListener(delegate() { DisplayItemInfo(Config.instance.VIPLevelList[nNum].VipLevelRewardList[temp]); });
                else if( nType == 2 )
                {
					// This Find runs immediately, so it reads the current ii. If no PetInstance
					// has the reward's PetInstanceId, the slot keeps its icon and count but gets
					// no click handler.
					var petIns = Config.instance.PetInstanceList.Find(delegate(PetInstance pi) { return pi.PetInstanceId == Config.instance.VIPLevelList[nNum].VipLevelRewardList[ii].PetInstanceId; });
					if( petIns != null )
					{
						int nPetId = 0;
						// sIndex holds PetId as text from above. It is parsed back to an int for
						// the HeroPet and stays 0 if parsing fails.
						int.TryParse (sIndex, out nPetId);

						// pet is declared inside the block, so each slot's listener opens the
						// popup for its own HeroPet.
						HeroPet pet = new HeroPet (petIns);
						pet.SetPetId (nPetId);
						trnfPrivilege.Find("item"+ii).GetComponent<Button>().onClick.AddListener(delegate() { OpenPetInfoPopup(pet); });
                    }
                }
                trnfPrivilege.Find("item"+ii + "/ImageEquipment").gameObject.SetActive (true);
				trnfPrivilege.Find("item"+ii + "/ImageBelong").gameObject.SetActive (true);
				// A count of 0 hides the count label while keeping the icon and the belong marker.
				trnfPrivilege.Find("item"+ii + "/TextCount").gameObject.SetActive (nCount > 0);
			} 
			else
			{
				trnfPrivilege.Find ("item" + ii).GetComponent<Button> ().onClick.RemoveAllListeners ();
				trnfPrivilege.Find("item"+ii + "/ImageEquipment").gameObject.SetActive (false);
				trnfPrivilege.Find("item"+ii + "/ImageBelong").gameObject.SetActive (false);
				trnfPrivilege.Find("item"+ii + "/TextCount").gameObject.SetActive (false);
			}
        }
		// Slots item3 and item4 show the level's two currency rewards on every call. The "#,##0"
		// format groups thousands, so 12345 is shown as 12,345 under a culture that uses commas.
		trnfPrivilege.Find ("item3/TextCount").GetComponent<Text> ().text = Config.instance.VIPLevelList [nNum].RewardStarEssence.ToString ("#,##0");
        trnfPrivilege.Find ("item4/TextCount").GetComponent<Text> ().text = Config.instance.VIPLevelList[nNum].RewardMagicPowder.ToString("#,##0");

		// A level that is no longer Rewardable shows the completed marker instead of the claim
		// button; otherwise the button is shown and the marker hidden.
		if (!Config.instance.VIPLevelList [nNum].Rewardable)
		{
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ButtonGetItem").gameObject.SetActive (false);
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageComplete").gameObject.SetActive (true);
		} 
		else 
		{
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ButtonGetItem").gameObject.SetActive (true);
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageComplete").gameObject.SetActive (false);
		}

        // Separately from that, the button is clickable only once the character has reached the
        // level. For example, selecting index 4, which is level 5, at VIP level 3 disables the
        // button and shows its child Image.
        if (Config.instance.SelectedPlayCharacter.VIPLevel >= nNum+1) 
        {
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ButtonGetItem").GetComponent<Button> ().interactable = true;
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ButtonGetItem/Image").gameObject.SetActive (false);
        }
        else 
        {
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ButtonGetItem").GetComponent<Button> ().interactable = false;
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ButtonGetItem/Image").gameObject.SetActive (true);
        }

        // Each index from 0 to 11 has a fixed set of three icons and buff names taken by position
        // from m_arrVipBuffName. Only the numbers appended to the names come from the level's
        // data. An index outside 0 to 11 leaves the three privilege slots as they were.
        switch (nNum) 
        {
        case 0:
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_01");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_08");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_03");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Text").GetComponent<Text> ().text = m_arrVipBuffName[0];
            // The enchant rate is divided by 100f before formatting, so a stored 250 appears as
            // 2.5.
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Text").GetComponent<Text> ().text = m_arrVipBuffName [6] + string.Format (Config.instance.Dic ["A23_TXT_056"], Config.instance.VIPLevelList [nNum].AdditionalEnchantSuccessRate/100f);
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Text").GetComponent<Text> ().text = m_arrVipBuffName [7] + string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList [nNum].ResurrectionCount.ToString ());
			break;
            
        case 1:
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_07");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_04");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_06");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Text").GetComponent<Text> ().text = m_arrVipBuffName[1];
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Text").GetComponent<Text> ().text = m_arrVipBuffName [11];
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Text").GetComponent<Text> ().text = m_arrVipBuffName [9] + string.Format (Config.instance.Dic ["A23_TXT_057"], Config.instance.VIPLevelList[nNum].AdditionalActivePoint.ToString());
			break;

        case 2:
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_04");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_04");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_05");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Text").GetComponent<Text> ().text = m_arrVipBuffName [13] + string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList [nNum].AdditionalTombEnterCount.ToString ());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Text").GetComponent<Text> ().text = m_arrVipBuffName [14] + string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList [nNum].AdditionalTradeShipEnterCount.ToString ());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Text").GetComponent<Text> ().text = m_arrVipBuffName [4];
			break;

        case 3:
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_08");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_09");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_10");
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Text").GetComponent<Text> ().text = m_arrVipBuffName[6] + string.Format (Config.instance.Dic ["A23_TXT_056"], (Config.instance.VIPLevelList [nNum].AdditionalEnchantSuccessRate/100f).ToString());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Text").GetComponent<Text> ().text = m_arrVipBuffName [8] + string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList [nNum].AdditionalUseGoldCount.ToString ());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Text").GetComponent<Text> ().text = m_arrVipBuffName [20];
            break;

        case 4:
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_04");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_06");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_vip", "ico_vipbuff_01");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Text").GetComponent<Text> ().text = m_arrVipBuffName[12];
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Text").GetComponent<Text> ().text = m_arrVipBuffName [9] + string.Format (Config.instance.Dic ["A23_TXT_057"], Config.instance.VIPLevelList[nNum].AdditionalActivePoint.ToString());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Text").GetComponent<Text> ().text = m_arrVipBuffName [21];
			break;

        case 5:
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_vip", "ico_vipbuff_04");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_04");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_03");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Text").GetComponent<Text> ().text = m_arrVipBuffName [13] + string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList[nNum].AdditionalTombEnterCount.ToString());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Text").GetComponent<Text> ().text = m_arrVipBuffName [14] + string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList[nNum].AdditionalTradeShipEnterCount.ToString());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Text").GetComponent<Text> ().text = m_arrVipBuffName [7] + string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList[nNum].ResurrectionCount.ToString());
            break;

        case 6:
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_vip", "ico_vipbuff_08");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_01");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_09");
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Text").GetComponent<Text> ().text = m_arrVipBuffName [6] + string.Format (Config.instance.Dic ["A23_TXT_056"], (Config.instance.VIPLevelList[nNum].AdditionalEnchantSuccessRate/100f).ToString());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Text").GetComponent<Text> ().text = m_arrVipBuffName [21];
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Text").GetComponent<Text> ().text = m_arrVipBuffName [8] + string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList[nNum].AdditionalUseGoldCount.ToString());
            break;

        case 7:
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_03");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_06");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_01");
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Text").GetComponent<Text> ().text = m_arrVipBuffName [7] + string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList[nNum].ResurrectionCount.ToString());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Text").GetComponent<Text> ().text = m_arrVipBuffName [9] + string.Format (Config.instance.Dic ["A23_TXT_057"], Config.instance.VIPLevelList[nNum].AdditionalActivePoint.ToString());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Text").GetComponent<Text> ().text = m_arrVipBuffName [21];
            break;

        case 8:
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_04");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_04");
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_10");
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Text").GetComponent<Text> ().text = m_arrVipBuffName [13] + string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList[nNum].AdditionalTombEnterCount.ToString());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Text").GetComponent<Text> ().text = m_arrVipBuffName [14] + string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList[nNum].AdditionalTradeShipEnterCount.ToString());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Text").GetComponent<Text> ().text = m_arrVipBuffName [20];
            break;

        case 9:
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_08");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_03");
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_06");
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Text").GetComponent<Text> ().text = m_arrVipBuffName [6] + string.Format (Config.instance.Dic ["A23_TXT_056"], (Config.instance.VIPLevelList[nNum].AdditionalEnchantSuccessRate/100f).ToString());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Text").GetComponent<Text> ().text = m_arrVipBuffName [7] + string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList[nNum].ResurrectionCount.ToString());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Text").GetComponent<Text> ().text = m_arrVipBuffName [9] + string.Format (Config.instance.Dic ["A23_TXT_057"], Config.instance.VIPLevelList[nNum].AdditionalActivePoint.ToString());
			break;

        case 10:
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_01");
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_09");
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_10");
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Text").GetComponent<Text> ().text = m_arrVipBuffName [21];
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Text").GetComponent<Text> ().text = m_arrVipBuffName [8] + string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList[nNum].AdditionalUseGoldCount.ToString());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Text").GetComponent<Text> ().text = m_arrVipBuffName [20];
            break;

        case 11:
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_08");
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_09");
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_vip", "ico_vipbuff_06");
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege0/Text").GetComponent<Text> ().text = m_arrVipBuffName [6] + string.Format (Config.instance.Dic ["A23_TXT_056"], (Config.instance.VIPLevelList[nNum].AdditionalEnchantSuccessRate/100f).ToString());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege1/Text").GetComponent<Text> ().text = m_arrVipBuffName [8] + string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList[nNum].AdditionalUseGoldCount.ToString());
			m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageVipPrivilege/ImagePrivilege2/Text").GetComponent<Text> ().text = m_arrVipBuffName [9] + string.Format (Config.instance.Dic ["A23_TXT_057"], Config.instance.VIPLevelList[nNum].AdditionalActivePoint.ToString());
            break;
        }
    }

    /// <summary>
    /// Refreshes Display0 after a claim for m_nSelectedVip. It hides the claim button once the
    /// level is no longer Rewardable, then shows one toast per reward naming the item or pet and
    /// its count. It never shows the button again; that is left to OnSettingVipPrivilege.
    /// </summary>
    public void UpdateAcquireVipReward()
    {
        if (!Config.instance.VIPLevelList [m_nSelectedVip].Rewardable)
		{
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ButtonGetItem").gameObject.SetActive (false);
            m_trnfBg.Find ("Displays/Display0/ImageBottomRight/ImageVipGiftPack/ImageComplete").gameObject.SetActive (true);
        }

        for (int ii = 0; ii < Config.instance.VIPLevelList [m_nSelectedVip].VipLevelRewardList.Count; ++ii) 
        {
            VipLevelReward rewardItem = Config.instance.VIPLevelList [m_nSelectedVip].VipLevelRewardList [ii];
            // Names come from ItemList for type 1 and PetList for type 2, and other types produce
            // no toast. A reward whose id has no entry makes Find return null, and reading its
            // name throws.
            if( rewardItem.Type == 1 )
            {
                Item itemTemp = Config.instance.ItemList.Find(delegate(Item a) { return a.ItemId == rewardItem.ItemId; });
                _gameUI.DisplayToastMessage (string.Format(Config.instance.Dic["A21_TXT_030"], itemTemp.Name, rewardItem.Count ), 0, ToastPosition.Center);
            }
            else if( rewardItem.Type == 2 )
            {
                string sPetName = Config.instance.PetList.Find(delegate(Pet p) { return p.PetId == rewardItem.PetId; }).Name;
                _gameUI.DisplayToastMessage (string.Format(Config.instance.Dic["A21_TXT_030"], sPetName, rewardItem.Count ), 0, ToastPosition.Center);
            }
        }
    }

    /***************************************************************************
      * Item Info
      ***************************************************************************/
    private void OnCreatePopupEquipmentInfo()
	{
		// Instantiates the item detail popup from the gui_vip bundle and stores it in m_trnfEqmt,
		// so later DisplayItemInfo calls reuse it.
		m_trnfEqmt = Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_vip", "PopupItemInfo")).transform;
		m_trnfEqmt.name = "PopupEquipmentInfo";

		RectTransform tempRect = m_trnfEqmt.GetComponent<RectTransform>(); 
		tempRect.SetParent(transform);
        tempRect.anchoredPosition3D = new Vector3 (1f, 1f, 1f);
        // Zero offsets make the popup's edges coincide with its anchors, covering the anchor area
        // of this transform. Setting them also replaces the anchored position assigned just
        // before.
        tempRect.offsetMax = new Vector2 (0f, 0f);
        tempRect.offsetMin = new Vector2 (0f, 0f);
		tempRect.localScale = new Vector3(1f, 1f, 1f);
		tempRect.localEulerAngles = new Vector3(0f, 0f, 0f);

		m_trnfEqmt.gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows details for a type 1 reward. It reuses or creates the popup and rebinds its close
	/// button, then fills the name, description, icon, type, fixed job texts, level requirement and
	/// count.
	/// </summary>
	private void DisplayItemInfo(VipLevelReward rewardItem)
    {
		if( m_trnfEqmt != null)
			m_trnfEqmt.gameObject.SetActive(true);
		else
            OnCreatePopupEquipmentInfo ();

        Transform content = m_trnfEqmt.Find("ImageItemInfo");

        content.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        content.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(CloseItemInfo);

        // The reward's ItemId must exist in ItemList, or Find returns null and the next line
        // throws.
        Item itemTemp = Config.instance.ItemList.Find(delegate(Item a) { return a.ItemId == rewardItem.ItemId; });

        content.Find("ItemName").GetComponent<Text>().text = itemTemp.Name;
        content.Find("TextDescription").GetComponent<Text>().text = itemTemp.Description;

        content.Find("Item/ImageEquipment").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_items", "item_" + rewardItem.ItemId);
        content.Find("Item/ImageBelong").gameObject.SetActive(true);

        content.Find("Item/TextType").GetComponent<Text>().text = itemTemp.ItemTypeName;
        content.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"];
        content.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
        // CsRequiredHeroLevel is checked for null before the cast, so an item without a
        // requirement takes the plain branch. For example, a requirement of 40 with TotalLevel 35
        // wraps the label and value in the A03_TXT_211 format with the colour string FF0000; at 40
        // or above, the plain texts are used.
        if(itemTemp.CsRequiredHeroLevel != null && m_character.TotalLevel < (int)itemTemp.CsRequiredHeroLevel)
        {
            string sColor = "FF0000";
            content.Find("Item/TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, Config.instance.Dic["A03_TXT_186"]);
            content.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format (Config.instance.Dic["A03_TXT_211"], sColor, string.Format(Config.instance.Dic["A03_TXT_059"], itemTemp.CsRequiredHeroLevel));
        }
        else
        {
            content.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
            content.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], itemTemp.CsRequiredHeroLevel);
        }

        // The count label is shown only for a positive count.
        if (rewardItem.Count > 0)
        {
            content.Find("Item/TextCount").gameObject.SetActive(true);
	        content.Find("Item/TextCount").GetComponent<Text>().text = rewardItem.Count.ToString();
        }
        else
            content.Find("Item/TextCount").gameObject.SetActive (false);
	}

	/// <summary>
	/// Hides rather than destroys, so the next DisplayItemInfo reuses the same popup.
	/// </summary>
	private void CloseItemInfo()
	{
		m_trnfEqmt.gameObject.SetActive(false);
	}

	/***************************************************************************
	* Coroutine Methods
	***************************************************************************/

    public IEnumerator CreateDisplay1Items()
    {
        Transform trnfParent = m_trnfBg.Find ("Displays/Display1/ImageVipDetail/Scroll View/Viewport/Content");
        for (int ii = 0; ii < 20; ++ii) 
        {
			// Indices 5, 18 and 19 get no row, so no item5, item18 or item19 exists, and the
			// column code below does not touch those names.
			if (ii == 5 || ii == 18 || ii == 19)
				continue;
            Transform trnf = Instantiate<GameObject> (Config.instance.LoadBundleAsset<GameObject> ("gui_vip", "ImageDetailAttr")).transform;
            trnf.SetParent (trnfParent);
            trnf.name = "item" + ii;

            RectTransform tempRect = trnf.GetComponent<RectTransform> ();
            tempRect.anchoredPosition3D = Vector3.zero;
            tempRect.localScale = new Vector3 (1f, 1f, 1f);

            // Row titles come from m_arrVipBuffName at the same index, which needs at least 20
            // entries; Awake supplies 22.
            trnfParent.Find ("item" + ii + "/TextTitle").GetComponent<Text> ().text = m_arrVipBuffName[ii];
        }
        
        // Column ii is filled from VIPLevelList[ii], so the list needs at least twelve entries.
        // Both the header text and the item0 row show that entry's level number.
        for( int ii = 0; ii < 12; ++ii )
        {
			m_trnfBg.Find ("Displays/Display1/ImageVipTitle/ImageAttr/TextAttr" + ii).GetComponent<Text>().text = string.Format(Config.instance.Dic ["A23_TXT_001"], Config.instance.VIPLevelList[ii].VipLevel);
			trnfParent.Find ("item0/ImageDetailAttr/ImageVip" + ii + "/TextValue").gameObject.SetActive (true);
			trnfParent.Find ("item0/ImageDetailAttr/ImageVip" + ii + "/TextValue").GetComponent<Text> ().text = string.Format(Config.instance.Dic ["A23_TXT_055"], Config.instance.VIPLevelList[ii].VipLevel);
			// Yes/no rows activate only the matching ImageCheck or ImageUnCheck; the other image
			// keeps the state the prefab gave it. Each row is filled only once, on fresh clones.
			if (Config.instance.VIPLevelList [ii].TeleportEnabled)
				trnfParent.Find ("item1/ImageDetailAttr/ImageVip" + ii + "/ImageCheck").gameObject.SetActive (true);
			else
				trnfParent.Find ("item1/ImageDetailAttr/ImageVip" + ii + "/ImageUnCheck").gameObject.SetActive (true);
			if (Config.instance.VIPLevelList [ii].RemoteWarehouseEnabled)
				trnfParent.Find ("item2/ImageDetailAttr/ImageVip" + ii + "/ImageCheck").gameObject.SetActive (true);
			else
				trnfParent.Find ("item2/ImageDetailAttr/ImageVip" + ii + "/ImageUnCheck").gameObject.SetActive (true);
            if (Config.instance.VIPLevelList [ii].RemotePotionShopEnabled)
                trnfParent.Find ("item3/ImageDetailAttr/ImageVip" + ii + "/ImageCheck").gameObject.SetActive (true);
            else
                trnfParent.Find ("item3/ImageDetailAttr/ImageVip" + ii + "/ImageUnCheck").gameObject.SetActive (true);
			if (Config.instance.VIPLevelList [ii].DailyQuestCompleteEnabled)
				trnfParent.Find ("item4/ImageDetailAttr/ImageVip" + ii + "/ImageCheck").gameObject.SetActive (true);
			else
				trnfParent.Find ("item4/ImageDetailAttr/ImageVip" + ii + "/ImageUnCheck").gameObject.SetActive (true);

			trnfParent.Find ("item6/ImageDetailAttr/ImageVip" + ii + "/TextValue").gameObject.SetActive (true);
			// The enchant rate is shown divided by 100, matching the privilege texts in Display0.
			trnfParent.Find ("item6/ImageDetailAttr/ImageVip" + ii + "/TextValue").GetComponent<Text> ().text = string.Format(Config.instance.Dic ["A23_TXT_056"], (Config.instance.VIPLevelList [ii].AdditionalEnchantSuccessRate/100f).ToString());
			trnfParent.Find ("item7/ImageDetailAttr/ImageVip" + ii + "/TextValue").gameObject.SetActive (true);
			trnfParent.Find ("item7/ImageDetailAttr/ImageVip" + ii + "/TextValue").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList [ii].ResurrectionCount);
			trnfParent.Find ("item8/ImageDetailAttr/ImageVip" + ii + "/TextValue").gameObject.SetActive (true);
			trnfParent.Find ("item8/ImageDetailAttr/ImageVip" + ii + "/TextValue").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList [ii].AdditionalUseGoldCount);
			trnfParent.Find ("item9/ImageDetailAttr/ImageVip" + ii + "/TextValue").gameObject.SetActive (true);
			trnfParent.Find ("item9/ImageDetailAttr/ImageVip" + ii + "/TextValue").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A23_TXT_057"], Config.instance.VIPLevelList [ii].AdditionalActivePoint);
			trnfParent.Find ("item10/ImageDetailAttr/ImageVip" + ii + "/TextValue").gameObject.SetActive (true);
			trnfParent.Find ("item10/ImageDetailAttr/ImageVip" + ii + "/TextValue").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList [ii].FieldOfHonorBuyLimitCount);
			if (Config.instance.VIPLevelList [ii].Training2xExpEnabled)
				trnfParent.Find ("item11/ImageDetailAttr/ImageVip" + ii + "/ImageCheck").gameObject.SetActive (true);
			else
				trnfParent.Find ("item11/ImageDetailAttr/ImageVip" + ii + "/ImageUnCheck").gameObject.SetActive (true);
			if (Config.instance.VIPLevelList [ii].Training4xExpEnabled)
				trnfParent.Find ("item12/ImageDetailAttr/ImageVip" + ii + "/ImageCheck").gameObject.SetActive (true);
			else
				trnfParent.Find ("item12/ImageDetailAttr/ImageVip" + ii + "/ImageUnCheck").gameObject.SetActive (true);
			trnfParent.Find ("item13/ImageDetailAttr/ImageVip" + ii + "/TextValue").gameObject.SetActive (true);
			trnfParent.Find ("item13/ImageDetailAttr/ImageVip" + ii + "/TextValue").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList [ii].AdditionalTombEnterCount);
			trnfParent.Find ("item14/ImageDetailAttr/ImageVip" + ii + "/TextValue").gameObject.SetActive (true);
			trnfParent.Find ("item14/ImageDetailAttr/ImageVip" + ii + "/TextValue").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList [ii].AdditionalTradeShipEnterCount);
            trnfParent.Find ("item15/ImageDetailAttr/ImageVip" + ii + "/TextValue").gameObject.SetActive (true);
            trnfParent.Find ("item15/ImageDetailAttr/ImageVip" + ii + "/TextValue").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList [ii].AdditionalExchangeDiaCount);
            trnfParent.Find ("item16/ImageDetailAttr/ImageVip" + ii + "/TextValue").gameObject.SetActive (true);
            trnfParent.Find ("item16/ImageDetailAttr/ImageVip" + ii + "/TextValue").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList [ii].AdditionalExchangeOwnGoldCount);
            trnfParent.Find ("item17/ImageDetailAttr/ImageVip" + ii + "/TextValue").gameObject.SetActive (true);
            trnfParent.Find ("item17/ImageDetailAttr/ImageVip" + ii + "/TextValue").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A23_TXT_058"], Config.instance.VIPLevelList [ii].AdditionalExchangeOwnDiaCount);
            // Yielding null resumes on the next frame, which spreads the twelve columns over
            // twelve frames instead of filling them all at once.
            yield return null;           	
		}
    }

    /// <summary>
    /// Forwards the name to PlaySound. The button listeners set up in OnCreateDisplay call it with
    /// "BTN" ahead of their action.
    /// </summary>
    public void OnPlaySound(string sSnd)
    {
        PlaySound (sSnd);
    }
    
    /// <summary>
    /// Attaches a pointer-click sound to trnf through an EventTrigger: type 1 plays "BTN", type 2
    /// plays "CHK", and any other type adds an entry with no listener. The trigger is added if
    /// missing and its entries are cleared, so calling this again replaces the click sound instead
    /// of adding a second one, and any other trigger entries on that object are removed too.
    /// </summary>
    private void InsertSoundEvent(Transform trnf, int nType)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry ();
        entry.callback.RemoveAllListeners ();
        entry.eventID = EventTriggerType.PointerClick;
        switch (nType) 
        {
        case 1:
            entry.callback.AddListener (PlayButtonSound);
            break;
        case 2:
            entry.callback.AddListener (PlayToggleSound);
            break;
        }
        EventTrigger trigger = trnf.GetComponent<EventTrigger> ();
        if (trigger == null)
            trigger = trnf.gameObject.AddComponent<EventTrigger> ();
        trigger.triggers.Clear ();
        trigger.triggers.Add (entry);
    }
    
    private void PlayButtonSound (BaseEventData data)
    {
        PlaySound ("BTN");
    }
    
    private void PlayToggleSound (BaseEventData data)
    {
        PlaySound ("CHK");
    }

	/// <summary>
	/// Instantiates the pet popup under this transform. It is named PopupPetInfo so that
	/// InitPetInfoPopup, OpenPetInfoPopup and ClosePetInfoPopup can find it, and zero offsets fit
	/// it to its anchors.
	/// </summary>
	private void CreatePeyInfoPopup()
	{
		RectTransform prefab = GameObject.Instantiate<GameObject>( Config.instance.LoadBundleAsset<GameObject>("gui_vip", "PopupPetInfo") ).GetComponent<RectTransform>();
		prefab.name = "PopupPetInfo";
		prefab.SetParent (transform);
		prefab.anchoredPosition3D = Vector3.zero;
		prefab.localScale = Vector3.one;
		prefab.offsetMin = Vector2.zero;
		prefab.offsetMax = Vector2.zero;
	}

	/// <summary>
	/// Sets the pet popup's fixed labels and wires its close button with a click sound, once, right
	/// after creation. The per-pet values are written by OpenPetInfoPopup on each opening.
	/// </summary>
	private void InitPetInfoPopup()
	{
		Transform BasicOption = transform.Find("PopupPetInfo/BasicOption");
		Transform AdditionalOption = transform.Find("PopupPetInfo/AdditionalOption");

		BasicOption.Find ("Sections/PetSection/TextBP").GetComponent<Text> ().text = Config.instance.Dic ["A31_TXT_020"];
		BasicOption.Find("Sections/QualificationSection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_022"];
		BasicOption.Find("Sections/QualificationSection/TextJob").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_023"];
		BasicOption.Find("Sections/QualificationSection/TextLevel").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_024"];
		BasicOption.Find("Sections/QualificationSection/TextJob/TextValue").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_025"];
		BasicOption.Find("Sections/OptionSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
		BasicOption.Find("Sections/PriceSection/TextPrice").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_027"];
		AdditionalOption.Find("RaritySection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];

		BasicOption.Find ("ButtonClose").GetComponent<Button> ().onClick.RemoveAllListeners ();
		BasicOption.Find ("ButtonClose").GetComponent<Button> ().onClick.AddListener (ClosePetInfoPopup);
		InsertSoundEvent (BasicOption.Find ("ButtonClose"), 1);
	}

	/// <summary>
	/// Builds the popup on first use, then writes the pet's name, grade colour, frame, icon, level,
	/// battle power, type and required level. It lists the base and additional attributes and
	/// activates the popup last.
	/// </summary>
	private void OpenPetInfoPopup(HeroPet heroPet)
	{
		//!! Always Attached PopupPetInfo
		if( !m_bCreatePetInfo )
		{
			CreatePeyInfoPopup ();
			InitPetInfoPopup ();
			m_bCreatePetInfo = true;
		}

		Transform BasicOption = transform.Find("PopupPetInfo/BasicOption");
		Transform AdditionalOption = transform.Find("PopupPetInfo/AdditionalOption");

		Dictionary<Attribute, float> dicAttributes = new Dictionary<Attribute, float>();
		Dictionary<Attribute, float>.Enumerator enumerator;
		int nCount = 0;

		BasicOption.Find ("TextName").GetComponent<Text> ().text = heroPet.Pet.Name;
		BasicOption.Find ("TextName").GetComponent<Text> ().color = ColorUtility.GetGradeColor32 (heroPet.Pet.PhaseId + 1);
		// The frame sprite name uses PhaseId + 1 padded to two digits, so PhaseId 2 loads grd_03
		// from gui_equipments. The name colour uses the same PhaseId + 1.
		BasicOption.Find ("Sections/PetSection/Slot/ImageFrame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_" + (heroPet.Pet.PhaseId + 1).ToString ("D2"));
		BasicOption.Find ("Sections/PetSection/Slot/ImagePet").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + heroPet.PetId);
		BasicOption.Find ("Sections/PetSection/Slot/ImagePet").gameObject.SetActive (true);
		BasicOption.Find ("Sections/PetSection/Slot/TextLevel").GetComponent<Text> ().text = string.Format(Config.instance.Dic["A31_TXT_014"], heroPet.Level);
		BasicOption.Find ("Sections/PetSection/TextBP/TextValue").GetComponent<Text>().text = heroPet.BattlePower.ToString("#,###,##0");
		BasicOption.Find ("Sections/PetSection/TextGrade").GetComponent<Text>().text = heroPet.Pet.TypeName;
		BasicOption.Find ("Sections/QualificationSection/TextLevel/TextValue").GetComponent<Text>().text = heroPet.Pet.RequiredHeroLevel.ToString();
		// The required level is coloured with one palette entry when it exceeds the selected
		// character's TotalLevel and with another otherwise.
		BasicOption.Find ("Sections/QualificationSection/TextLevel/TextValue").GetComponent<Text>().color = heroPet.Pet.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel ? ColorUtility.GetColor32(8) : ColorUtility.GetColor32(1);

		nCount = 0;
		dicAttributes.Clear ();
		// Base stats come from the pet's level data. HpAmp is divided by 100, so a stored 150 is
		// passed to the A03_TXT_203 format as 1.5, while the other values are shown with thousands
		// grouping.
		dicAttributes.Add (Attribute.PhysicalOffense, heroPet.PetLevel.PhysicalOffense);
		dicAttributes.Add (Attribute.MagicalOffense, heroPet.PetLevel.MagicalOffense);
		dicAttributes.Add (Attribute.PhysicalDefense, heroPet.PetLevel.PhysicalDefense);
		dicAttributes.Add (Attribute.MagicalDefense, heroPet.PetLevel.MagicalDefense);
		dicAttributes.Add (Attribute.Accuracy, heroPet.PetLevel.Accuracy);
		dicAttributes.Add (Attribute.MaxHp, heroPet.PetLevel.MaxHp);
		dicAttributes.Add (Attribute.Dodge, heroPet.PetLevel.Dodge);
		dicAttributes.Add (Attribute.AddDamage, heroPet.PetLevel.AddDamage);
		dicAttributes.Add (Attribute.HpPerHit, heroPet.PetLevel.HpPerHit);
		dicAttributes.Add (Attribute.HpAmp, heroPet.PetLevel.HpAmp / 100f);
		dicAttributes.Add (Attribute.MoveSpeed, heroPet.PetLevel.MoveSpeed);
		Transform baseOption = BasicOption.Find("Sections/OptionSection");
		enumerator = dicAttributes.GetEnumerator ();
		// The option section holds two children besides the TextOption0, TextOption1 and later
		// rows, one of them the TextOption header labelled in InitPetInfoPopup, so the row count
		// is childCount minus 2.
		int nTotalCount = baseOption.childCount - 2;
		// Rows are packed: only a positive value takes a row and advances nCount, so a zero stat
		// leaves no gap. For example, with PhysicalOffense 0 and MagicalOffense 120,
		// MagicalOffense fills TextOption0. Iteration stops once every row is used.
		while (enumerator.MoveNext()) 
		{
			KeyValuePair<Attribute, float> temp = enumerator.Current;
			if (nCount >= nTotalCount)
				break;
			// The row is hidden before the check. If the value is not positive it stays hidden,
			// and the next positive value reuses the same index.
			baseOption.Find ("TextOption" + nCount).gameObject.SetActive (false);
			if (temp.Value > 0)
			{
				if (temp.Key == Attribute.HpAmp) 
					baseOption.Find ("TextOption" + nCount + "/TextValue").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_203"], temp.Value);
				else
					baseOption.Find ("TextOption" + nCount + "/TextValue").GetComponent<Text> ().text = temp.Value.ToString("#,###,##0");
				baseOption.Find ("TextOption" + nCount).GetComponent<Text>().text = Config.instance.GetAttrName((int)temp.Key);
				baseOption.Find ("TextOption" + nCount).gameObject.SetActive (true);
				nCount++;
			}
		}
		// Rows after the last filled one are hidden, so values from a previously shown pet do not
		// remain visible.
		if(nCount < nTotalCount)
		{
			for (int ii = nCount; ii < nTotalCount; ++ii)
			{
				baseOption.Find ("TextOption" + ii).gameObject.SetActive (false);
			}
		}
		BasicOption.Find ("Sections/PriceSection/TextPrice/TextValue").GetComponent<Text>().text = heroPet.PetLevel.DisassembleHeart.ToString("#,###,##0");

		nCount = 0;
		dicAttributes.Clear ();
		// Additional options are packed into RaritySection rows the same way. HpAmp and the four
		// Amp stats are divided by 100 and shown through the A03_TXT_203 format.
		dicAttributes.Add (Attribute.DamageReflex, heroPet.OptDamageReflex);
		dicAttributes.Add (Attribute.HpPerHit, heroPet.OptHpPerHit);
		dicAttributes.Add (Attribute.DamageReduction, heroPet.OptDamageReduction);
		dicAttributes.Add (Attribute.HpAmp, heroPet.OptHpAmp / 100f);
		dicAttributes.Add (Attribute.Dodge, heroPet.OptDodge);
		dicAttributes.Add (Attribute.AddDamage, heroPet.OptAddDamage);
		dicAttributes.Add (Attribute.Critical, heroPet.OptCritical);
		dicAttributes.Add (Attribute.MaxHp, heroPet.OptMaxHp);
		dicAttributes.Add (Attribute.Accuracy, heroPet.OptAccuracy);
		dicAttributes.Add (Attribute.PhysicalOffenseAmp, heroPet.OptPhysicalOffenseAmp / 100f);
		dicAttributes.Add (Attribute.MagicalOffenseAmp, heroPet.OptMagicalOffenseAmp / 100f);
		dicAttributes.Add (Attribute.PhysicalDefenseAmp, heroPet.OptPhysicalDefenseAmp / 100f);
		dicAttributes.Add (Attribute.MagicalDefenseAmp, heroPet.OptMagicalDefenseAmp / 100f);
		Transform optOption = AdditionalOption.Find("RaritySection");
		enumerator = dicAttributes.GetEnumerator ();
		// RaritySection also holds two children that are not rows, one of them the
		// TextQualification header labelled in InitPetInfoPopup.
		nTotalCount = optOption.childCount - 2;
		while (enumerator.MoveNext()) 
		{
			KeyValuePair<Attribute, float> temp = enumerator.Current;
			if (nCount >= nTotalCount)
				break;
			optOption.Find ("TextOption" + nCount).gameObject.SetActive (false);
			if (temp.Value > 0)
			{
				if (temp.Key == Attribute.HpAmp || temp.Key == Attribute.PhysicalOffenseAmp || temp.Key == Attribute.MagicalOffenseAmp || temp.Key == Attribute.PhysicalDefenseAmp || temp.Key == Attribute.MagicalDefenseAmp) 
					optOption.Find ("TextOption" + nCount + "/TextValue").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_203"], temp.Value);
				else
					optOption.Find ("TextOption" + nCount + "/TextValue").GetComponent<Text> ().text = temp.Value.ToString("#,###,##0");
				optOption.Find ("TextOption" + nCount).GetComponent<Text>().text = Config.instance.GetAttrName((int)temp.Key);
				optOption.Find ("TextOption" + nCount).gameObject.SetActive (true);
				nCount++;
			}
		}
		if(nCount < nTotalCount)
		{
			for (int ii = nCount; ii < nTotalCount; ++ii)
			{
				optOption.Find ("TextOption" + ii).gameObject.SetActive (false);
			}
		}

		// The popup is activated only after all of its texts are set.
		transform.Find ("PopupPetInfo").gameObject.SetActive (true);
	}

	/// <summary>
	/// Hides without destroying, so m_bCreatePetInfo stays true and the next opening reuses the
	/// same popup.
	/// </summary>
	private void ClosePetInfoPopup()
	{
		transform.Find ("PopupPetInfo").gameObject.SetActive (false);
	}
}
