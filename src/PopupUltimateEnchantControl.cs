/*
 * Runs the gear compose popup: Awake starts a coroutine that loads display prefabs from asset
 * bundles over several frames, and the Init methods fill localized text and wire toggles and
 * buttons to events the owner subscribes to. The help popup is built the first time it is asked
 * for and reused after that. InitComposeBotSlot shows up to three assistant-item toggles for the
 * selected gear's tier recipe. Turning one on stores its id and calls UpdateAddValue, which
 * combines recipe success rates with the item's bonus and picks a protection recipe from the
 * resulting fail rate. Rates are in units where 10000 means 100 percent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class PopupUltimateEnchantControl : MonoBehaviour
{
    /// <summary>
    /// Starts true and is rewritten on every protection-slot refresh: false when the player owns
    /// fewer protection items than the chosen protection recipe requires.
    /// </summary>
    bool isAvailableProtectionItem = true;
    /// <summary>
    /// ShortCutRefineryEvent and ToastingEvent are invoked without a null check in this code, so a
    /// subscriber must be attached before the buttons or the assistant toggles are used.
    /// </summary>
    public event SendUltimateComposeGearDelegate SendUltimateComposeGearEvent;
    public event CreateInfoPopupDelegate CreateInfoPopupEvent;
    public event CreateAlertPopupDelegate CreateAlertPopupEvent;
    public event OpenGetWayDelegate OpenGetWayEvent;
    public event ToastingDelegate ToastingEvent;
    public event PlaySoundDelegate PlaySound;
    public event UpdateBattlePowerDelegate UpdateBattlePowerEvent;
    public event ShortCutRefineryDelegate ShortCutRefineryEvent;
    public event ShortCutRefineryDetailDelegate ShortCutRefineryDetailEvent;
    public event SetPopupPageDelegate SetPopupPageEvent;
    public event IsMenuActivate IsMenuActivateEvent;
    public event GoUltimateRefineryDelegate GoUltimateRefinery;

    HeroGear tempHeroGear;
    HeroGear tempSubGear1;
    HeroGear tempSubGear2;

    int tempIdx;
    int tempIdx2;

    int TempAssistantItemId;
    bool SuccessRateExcess;

    Transform trnfHelp;
    const int MIN_TIER = 6;
    Transform m_trnfRefinery;

    HeroGear m_selectedGear;
    HeroGear m_previewGear;
    HeroGear m_subGear1;
    HeroGear m_subGear2;
    int m_nSelectedItemIndex;
    int m_nRequireResourceCount1;
    int m_nRequireResourceCount2;
    long m_nRequireWealth;
    int m_nOwnResourceCount1;
    int m_nOwnResourceCount2;
    long m_nOwnWealth;
    int m_nOwnAssistantItem;
    int m_nUnownResourceCount1;
    int m_nUnownResourceCount2;
    long m_nUnownWealth;
    int m_nUnownAssistantItem;
    int m_nResourceId1;
    int m_nResourceId2;
    int m_nCurBattlePoint;
    /// <summary>
    /// Sizes both m_objDisplay and m_trnfDisplay, and bounds the prefab load loop in LoadResource.
    /// </summary>
    const int k_nDisplayCount = 1;
    RectTransform m_trnfSelectMark;
    GameObject m_objRefineryItem;
    Transform m_trnfRightDisplay;
    RectTransform m_trnfNowBoard;
    int m_nInventoryIndex;
    int m_nFilterPhase;
    bool m_bIsDirect;
    int blessChackCount;
    bool isProtectionUse;
    bool tempisProtection;
    Toggle m_toggleUseOwned;
    bool m_bUseOwned;
    bool m_bShortageResource1;
    bool m_bShortageResource2;
    bool m_bShortageWealth;
    int m_nAlertCode;
    Transform m_trnfTextOpt;
    HeroGear m_SelectGear;
    bool m_bAutoFusion = true;
    GameObject[] m_objDisplay = new GameObject[k_nDisplayCount];
    /// <summary>
    /// Indexes m_trnfDisplay; at its initial -1, any slot or label refresh throws until a display
    /// index is assigned.
    /// </summary>
    int m_nDisplayIndex = -1;
    List<HeroGear> m_invenGearList = new List<HeroGear>();
    List<HeroGear> m_equippedGearList = new List<HeroGear>();
    List<HeroGear> m_nowGearList = new List<HeroGear>();
    List<int> m_nAlertCodeList = new List<int>();

    void Awake()
    {
        // The prefabs are not ready when Awake returns; the coroutine finishes at least two frames
        // later.
        StartCoroutine(LoadResource());
        // Needs an active object named GameUI in the scene, or GetComponent is called on null.
        m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
    }

    void Update()
    {
        // Escape is only polled on Android, where the back button reports as Escape; GetKey stays
        // true while it is held, which is harmless because hiding is idempotent.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (true == Input.GetKey(KeyCode.Escape))
            {
                // trnfHelp is only set once CreateSelectElementPopup has built the help popup.
                if (null == trnfHelp)
                {
                    return;
                }
                if (true == trnfHelp.gameObject.activeSelf)
                {
                    trnfHelp.gameObject.SetActive(false);
                }
            }
        }
    }

    void InitTransform()
    {
        // Assumes this object sits two levels below the refinery root.
        m_trnfRefinery = transform.parent.parent;
        m_trnfRightDisplay = transform.Find("RightDisplay");
        m_trnfSelectMark = m_trnfRightDisplay.Find("ImageSelect").GetComponent<RectTransform>();
        // Holds the transform of the bundle prefab asset itself, not of a scene instance.
        m_trnfTextOpt = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;
    }

    void InitString()
    {
        Transform trnfToggles = transform.Find("Toggles");
        trnfToggles.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_453"];
    }

    private void InitToggle()
    {
        Transform trnf = transform.Find("Toggles");
        // Each toggle forwards its index to the on or off handler, so both directions of a change
        // reach this class.
        trnf.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
        {
            if (value == true)
            {
                OnChangeLeftToggleValue(0);
            }
            else
            {
                OffChangeLeftToggleValue(0);
            }
        });
        InsertSoundEvent(trnf.Find("Toggle0"), 1);

        trnf.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
        {
            if (value == true)
            {
                OnChangeLeftToggleValue(1);
            }
            else
            {
                OffChangeLeftToggleValue(1);
            }
        });
        InsertSoundEvent(trnf.Find("Toggle1"), 1);

		// Toggle1 keeps its listener but is hidden, so only Toggle0 can be used.
		trnf.Find ("Toggle1").gameObject.SetActive (false);
    }

    private void InitButton()
    {
        Transform trnf = transform.Find("Toggles");

        trnf.Find("Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_454"];
        trnf.Find("Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_455"];
        trnf.Find("Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_456"];

        trnf.Find("Button3/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_457"];
        trnf.Find("Button4/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_458"];

        // Each button forwards a fixed code unchanged to ShortCutRefineryEvent; the receiver
        // decides what the code opens.
        trnf.Find("Button0").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShortCutRefineryEvent(21);
        });

        trnf.Find("Button1").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShortCutRefineryEvent(22);            
        });

        trnf.Find("Button2").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShortCutRefineryEvent(23);
        });

        trnf.Find("Button3").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShortCutRefineryEvent(31);
        });

        trnf.Find("Button4").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShortCutRefineryEvent(32);
        });
    }

    IEnumerator LoadResource()
    {
        // Defers loading by one frame, then loads one display prefab per frame to spread the
        // bundle work.
        yield return null;

        for (int i = 0; i < k_nDisplayCount; i++)
        {
            m_objDisplay[i] = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "UltimateEnchantDisplay" + i);
            yield return null;
        }

        // Loaded last, so m_objRefineryItem stays null until every display prefab has loaded.
        m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
    }

    private void CreateSelectElementPopup()
    {
        // Unity's bool test is also false for a destroyed object, so a destroyed popup is built
        // again.
        if (popupHelp)
        {
            return;
        }

        popupHelp = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "HelpPopup")).transform;
        popupHelp.name = "HelpPopup";
        popupHelp.SetParent(transform);
        popupHelp.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        popupHelp.GetComponent<Transform>().localScale = Vector3.one;
        // Overrides the zero anchored position set above; only this local offset decides where the
        // popup appears.
        popupHelp.transform.localPosition = new Vector3(-256f, 291f, 0);

        // Stored so Update can hide the popup on Escape.
        trnfHelp = popupHelp;

        // Must run after the name and parent are set above, because InitComposeHelp finds the
        // popup by the path HelpPopup under this transform.
        InitComposeHelp();
        
    }

    Transform popupHelp;

    private void InitComposeHelp()
    {
        // This local shadows the field of the same name; the close listener below captures the
        // local.
        Transform trnfHelp = transform.Find("HelpPopup");

        trnfHelp.Find("TopText/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_225"];
        trnfHelp.Find("TopText/TextLeft").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_227"];
        trnfHelp.Find("TopText/TextRight").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_229"];

        trnfHelp.Find("BottomText/TextLeft").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_228"];
        trnfHelp.Find("BottomText/TextRight").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_230"];

        // Config rates are stored in hundredths of a percent, so a value of 1500 prints as 15.
        trnfHelp.Find("CenterLeftText/Text0").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_237"], (Config.instance.GameConfig.GearComposeBlessRate1 * 0.01f));
        trnfHelp.Find("CenterLeftText/Text1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_237"], (Config.instance.GameConfig.GearComposeBlessRate2 * 0.01f));
        trnfHelp.Find("CenterLeftText/Text2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_237"], (Config.instance.GameConfig.GearComposeBlessRate3 * 0.01f));

        // Takes the first three items of this type in ItemList order; fewer than three matches
        // makes the indexing below throw.
        List<Item> itemList = Config.instance.ItemList.FindAll(a => a.ItemType == 54);
        trnfHelp.Find("CenterRightText/Text0").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_237"], (itemList[0].Value1 * 0.01f));
        trnfHelp.Find("CenterRightText/Text1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_237"], (itemList[1].Value1 * 0.01f));
        trnfHelp.Find("CenterRightText/Text2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_237"], (itemList[2].Value1 * 0.01f));

        trnfHelp.Find("Item/Image0").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_50001");
        trnfHelp.Find("Item/Image1").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_50002");
        trnfHelp.Find("Item/Image2").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_50003");

        // Clearing first keeps a repeated init from stacking close handlers.
        trnfHelp.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfHelp.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate()
        {
            trnfHelp.gameObject.SetActive(false);
        });
    }

    Transform[] m_trnfDisplay = new Transform[k_nDisplayCount];
    GameUI m_gameUI;

    int BlessedScrollCount;
    int SuccessRate;
    private void InitComposeBotSlot()
    {
        if (null == m_selectedGear)
        {
            return;
        }
        // The recipe is matched on the selected gear's tier alone; its three assist ids decide
        // which toggles appear.
        UltimateGearComposeRecipe recipe = Config.instance.UltimateGearComposeRecipeList.Find(item => item.Tier == m_selectedGear.Tier);
        // 축복권 사용 불가 SLOT
        m_trnfDisplay[m_nDisplayIndex].Find("TextBackground/TextNotUseBlessScroll").gameObject.SetActive(false);
        m_trnfDisplay[m_nDisplayIndex].Find("SlotBlessed").gameObject.SetActive(true);
        Transform trnfBlessScrollSlot = transform.Find("LeftDisplay/Display0/SlotBlessed");
      
        // Ids with no matching Item are dropped, so the list holds zero to three entries.
        List<Item> itemList = new List<Item>();
        Item tempItem = Config.instance.ItemList.Find(a => a.ItemId == recipe.Assist1ItemId);
        if (tempItem != null)
        {
            itemList.Add(tempItem);
        }
        tempItem = Config.instance.ItemList.Find(a => a.ItemId == recipe.Assist2ItemId);
        if (tempItem != null)
        {
            itemList.Add(tempItem);
        }
        tempItem = Config.instance.ItemList.Find(a => a.ItemId == recipe.Assist3ItemId);
        if (tempItem != null)
        {
            itemList.Add(tempItem);
        }

        // Sorting by ascending ItemId makes Toggle0 always hold the lowest id, whatever order the
        // recipe lists them in.
        itemList.Sort((a, b) =>
        {
            if (a.ItemId > b.ItemId)
            {
                return 1;
            }
            if (a.ItemId < b.ItemId)
            {
                return -1;
            }
            return 0;
        });

        // Resets every child first so slots beyond the item count stay hidden and unchecked;
        // turning off a checked toggle here also runs its current listener's off branch.
        for (int i = 0; i < trnfBlessScrollSlot.childCount; i++)
        {
            trnfBlessScrollSlot.GetChild(i).gameObject.SetActive(false);
            trnfBlessScrollSlot.GetChild(i).GetComponent<Toggle>().isOn = false;
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            trnfBlessScrollSlot.Find("Toggle" + i).gameObject.SetActive(true);
            // Copied per iteration so each listener closure captures its own index instead of the
            // shared loop variable.
            int index = i;
            trnfBlessScrollSlot.Find("Toggle" + i + "/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + itemList[i].ItemId);
            trnfBlessScrollSlot.Find("Toggle" + i + "/TextName").GetComponent<Text>().text = itemList[index].Name;
            trnfBlessScrollSlot.Find("Toggle" + i + "/Label").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_235"], Config.instance.SelectedPlayCharacter.GetItemCount(itemList[i].ItemId));
            trnfBlessScrollSlot.Find("Toggle" + i + "/Background/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + itemList[i].Grade.ToString("D2"));
            // Clears any previous assistant choice and shows a zero bonus until a toggle is turned
            // on again.
            TempAssistantItemId = 0;
            trnfBlessScrollSlot.parent.Find("ImageBotRightBg/TextAddValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_027"], 0);

            Toggle toggle = trnfBlessScrollSlot.Find("Toggle" + i).GetComponent<Toggle>();
            // Re-enables a toggle that an earlier call disabled for lack of items, so it can be
            // used again.
            if (toggle.enabled != true)
            {
                toggle.enabled = true;
                toggle.transform.Find("Background/Checkmark").GetComponent<Image>().enabled = true;
            }
            // Forcing isOn false before the listener swap below means the new handler starts from
            // an unchecked state.
            toggle.isOn = false;

            // With none owned the toggle is disabled and its checkmark hidden, and its listeners
            // are left as they were.
            if (Config.instance.SelectedPlayCharacter.GetItemCount(itemList[i].ItemId) <= 0)
            {
                trnfBlessScrollSlot.Find("Toggle" + i + "/Label").GetComponent<Text>().color = new Color32(255, 0, 0, 255);
                toggle.enabled = false;
                toggle.transform.Find("Background/Checkmark").GetComponent<Image>().enabled = false;
            }
            else
            {
                // Dropping old handlers keeps repeated calls from stacking several handlers on the
                // same toggle.
                toggle.onValueChanged.RemoveAllListeners();
                toggle.onValueChanged.AddListener((ison) =>
                {
                    if (ison == true)
                    {
                        if (null == m_selectedGear)
                        {
                            ToastingEvent(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                            toggle.isOn = false;
                            return;
                        }
                        m_nOwnAssistantItem = CatchOwnedResourceCount(itemList[index].ItemId);
                        m_nUnownAssistantItem = CatchUnownedResourceCount(itemList[index].ItemId);

                        // Must be set before UpdateAddValue, which returns at once while the id is
                        // 0.
                        TempAssistantItemId = itemList[index].ItemId;

                        UpdateAddValue();
                    }
                    else
                    {
                        // The off branch works from the SuccessRate field as it stands and does
                        // not sum the gear recipes again.
                        trnfBlessScrollSlot.parent.Find("ImageBotRightBg/TextAddValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_027"], 0);
                        TempAssistantItemId = 0;
                        // For example, SuccessRate 7000 gives failrate 3000; a rate above 10000 is
                        // clamped so the lookup sees 0.
                        int failrate = 10000 - SuccessRate;
                        if (failrate < 0)
                        {
                            failrate = 0;
                        }
                        UltimateGearComposeProtectionRecipe findProtection = null;
                        // The first entry in list order whose FailRate is at or below the fail
                        // rate wins, so the list order decides which protection recipe applies.
                        for (int j = 0; j < Config.instance.UltimateGearComposeProtectionRecipeList.Count; j++)
                        {
                            if (failrate >= Config.instance.UltimateGearComposeProtectionRecipeList[j].FailRate)
                            {
                                findProtection = Config.instance.UltimateGearComposeProtectionRecipeList[j];
                                break;
                            }
                        }

                        Item equipItem = Config.instance.ItemList.Find(a => a.ItemId == findProtection.ProtectionItemId);
                        m_gameUI.ProtectionItemName = Config.instance.Dic[equipItem.NameKey];
                        m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + findProtection.ProtectionItemId);
                        m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/Text").GetComponent<Text>().text = Config.instance.Dic[equipItem.NameKey];
                        m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/Toggle/Label").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_501"], Config.instance.Dic[equipItem.NameKey]);

                        // At or above 10000 success is certain, so the label shows 0 required and
                        // SuccessRateExcess is set.
                        if (SuccessRate < 10000)
                        {
                            SuccessRateExcess = false;
                            m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/Label").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_500"], Config.instance.SelectedPlayCharacter.GetItemCount(findProtection.ProtectionItemId), findProtection.ProtectionItemCount);
                        }
                        else if (SuccessRate >= 10000)
                        {
                            SuccessRateExcess = true;
                            m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/Label").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_500"], Config.instance.SelectedPlayCharacter.GetItemCount(findProtection.ProtectionItemId), 0);
                        }
                        // Availability is still judged against the recipe's full
                        // ProtectionItemCount, even when the label shows 0 required.
                        if (Config.instance.SelectedPlayCharacter.GetItemCount(findProtection.ProtectionItemId) < findProtection.ProtectionItemCount)
                        {
                            isAvailableProtectionItem = false;
                            m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/Label").GetComponent<Text>().color = new Color32(255, 0, 0, 255);
                        }
                        else
                        {
                            isAvailableProtectionItem = true;
                            m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/Label").GetComponent<Text>().color = new Color32(255, 255, 255, 255);
                        }
                    }
                });
            }
        }
    }

    /// <summary>
    /// Recomputes the bonus text and the protection slot for the assistant item in
    /// TempAssistantItemId, from every gear currently set; it mirrors the off branch in
    /// InitComposeBotSlot but uses the boosted rate.
    /// </summary>
    private void UpdateAddValue()
    {
        // Without a chosen assistant item the bonus text and protection slot keep their current
        // values.
        if (TempAssistantItemId == 0) return;
        // This accumulates the success rate of each non-null gear's tier recipe;
        // the fail value is derived from it further down.
        int totalSuccessRate = 0;
        if (null != m_selectedGear)
        {
            // Each gear adds the success rate of the recipe for its own tier, so two sub-gears of
            // the same tier count that recipe twice.
            totalSuccessRate += Config.instance.UltimateGearComposeRecipeList.Find(gear => gear.Tier == m_selectedGear.Tier).SuccessRate;
        }
        if (null != m_subGear1)
        {
            totalSuccessRate += Config.instance.UltimateGearComposeRecipeList.Find(gear => gear.Tier == m_subGear1.Tier).SuccessRate;
        }
        if (null != m_subGear2)
        {
            totalSuccessRate += Config.instance.UltimateGearComposeRecipeList.Find(gear => gear.Tier == m_subGear2.Tier).SuccessRate;
        }

        // Value1 acts as a multiplier on the summed rate, where 10000 stands for doubling it.
        Item item = Config.instance.ItemList.Find(i => i.ItemId == TempAssistantItemId);

        // 축복 스크롤 텍스트 
        m_trnfDisplay[m_nDisplayIndex].Find("ImageBotRightBg/TextAddValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_027"], (totalSuccessRate * item.Value1 * 1e-06f).ToString());

        // For example, a total of 3000 with Value1 2000 adds 600, so failValue is 10000 - 3000 -
        // 600 = 6400 and the bonus text above shows 3000 * 2000 * 1e-6 = 6 percent.
        float failValue = 10000 - totalSuccessRate - totalSuccessRate * item.Value1 * 0.0001f;
        // A boosted rate above 10000 would make the fail value negative; clamping to 0 keeps the
        // threshold lookup meaningful.
        if (failValue < 0f)
        {
            failValue = 0f;
        }
        UltimateGearComposeProtectionRecipe findProtection = null;
        // Same first-match rule as the off branch: list order decides which protection recipe
        // applies.
        for (int i = 0; i < Config.instance.UltimateGearComposeProtectionRecipeList.Count; i++)
        {
            if (failValue >= Config.instance.UltimateGearComposeProtectionRecipeList[i].FailRate)
            {
                findProtection = Config.instance.UltimateGearComposeProtectionRecipeList[i];
                break;
            }
        }

        Item equipItem = Config.instance.ItemList.Find(a => a.ItemId == findProtection.ProtectionItemId);
        // Keeps m_gameUI.ProtectionItemName in step with the slot text set just below.
        m_gameUI.ProtectionItemName = Config.instance.Dic[equipItem.NameKey];
        m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + findProtection.ProtectionItemId);
        m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/Text").GetComponent<Text>().text = Config.instance.Dic[equipItem.NameKey];
        m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/Toggle/Label").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_501"], Config.instance.Dic[equipItem.NameKey]);

        // 성공률과 보유 수량
        if ((totalSuccessRate + totalSuccessRate * item.Value1 * 0.0001f) < 10000f)
        {
            SuccessRateExcess = false;
            // The boosted rate is below certainty, so the label shows owned versus required
            // protection items.
            m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/Label").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_500"],
            Config.instance.SelectedPlayCharacter.GetItemCount(findProtection.ProtectionItemId), findProtection.ProtectionItemCount);
        }
        else
            if ((totalSuccessRate + totalSuccessRate * item.Value1 * 0.0001f) >= 10000f)
        {
            // The boosted rate reaches 10000, so the label shows 0 required; SuccessRateExcess
            // records this.
            SuccessRateExcess = true;
            m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/Label").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_500"],
            Config.instance.SelectedPlayCharacter.GetItemCount(findProtection.ProtectionItemId), 0);
        }


        // Red text and a false flag mark a shortfall against the recipe's required count, checked
        // regardless of SuccessRateExcess.
        if (Config.instance.SelectedPlayCharacter.GetItemCount(findProtection.ProtectionItemId) < findProtection.ProtectionItemCount)
        {
            isAvailableProtectionItem = false;
            m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/Label").GetComponent<Text>().color = new Color32(255, 0, 0, 255);
        }
        else
        {
            isAvailableProtectionItem = true;
            m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/Label").GetComponent<Text>().color = new Color32(255, 255, 255, 255);
        }
    }
}
