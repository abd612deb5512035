/*
 * Drives a tabbed event popup with eight displays, each picked by a toggle named Toggle0 to
 * Toggle7, whose number is the index into every per-display array here. Init has to run first: it
 * finds the popup background, preloads the display prefabs, builds and orders the toggles, and
 * turns on the first active one, which reaches ChangeDisplay through OnToggleValueChanged.
 * ChangeDisplay instantiates a display on its first visit and fills it once; later visits only
 * re-check button states for the displays that have a refresh branch. Server work goes out through
 * public events, and results come back through the public Receive and Update methods.
 * _selectedIndex acts as a lock: a reward request sets it and the matching Receive method clears
 * it, and while it is set, toggle changes and further reward clicks are refused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Expects a child named PopupBackground that holds a Toggles container. Every display, and the
/// item info popup, is parented under that background.
/// </summary>
public class PopupSpecialEventControl : MonoBehaviour
{
    /// <summary>
    /// States that UpdateButton maps onto each row's button set. Interactable and Receive both show
    /// Button_Receive, but only Receive leaves it clickable.
    /// </summary>
    private enum ButtonType
    {
        None,
        Deadline,
        Fail,
        Get,
        Interactable,
        Purchase,
        Rank,
        Receive
    }
    /// <summary>
    /// Chooses the rich-text color tag that GetTextColor wraps around a message. Warning marks an
    /// unmet level requirement in the item info popup.
    /// </summary>
    private enum ColorType
    {
        Normal,
        Magic,
        Rare,
        Unique,
        Warning
    }
    /// <summary>
    /// Sets the length of _displayNames, the per-display arrays, the toggles InitDisplay creates,
    /// and the cases 0 to 7 in ChangeDisplay. All of these have to agree with this count.
    /// </summary>
    private int _displayCount = 8;
    /// <summary>
    /// Prefabs loaded once by LoadResources, one per display index. ChangeDisplay loads a prefab by
    /// name again if its slot is still null.
    /// </summary>
    private GameObject[] _displayAssets;
    /// <summary>
    /// Instantiated display roots, null until a display is first shown. UpdateTime and the null
    /// checks in ChangeDisplay rely on that null.
    /// </summary>
    private Transform[] _displayObjects;
    /// <summary>
    /// The toggle last accepted by OnToggleValueChanged. It is switched back on whenever a toggle
    /// change arrives while a reward request is pending.
    /// </summary>
    private Toggle _beforeSelectedToggle;
    private Transform _popupBackground;
    private Transform _popupItemInfo;
    private Transform _popupPetInfo;
    private Transform _toggles;
    /// <summary>
    /// Per display, whether the one-time fill in ChangeDisplay has already run. Once it is true,
    /// later visits take the refresh branches instead.
    /// </summary>
    private bool[] _isInit;
    /// <summary>
    /// Starts at -1 so the first toggle selection never matches the current index and is never
    /// ignored as a repeat.
    /// </summary>
    private int _currentDisplayIndex;
    /// <summary>
    /// -1 when idle. Otherwise it holds the row index of the reward request in flight, which the
    /// Receive methods pass to UpdateButton before resetting it to -1.
    /// </summary>
    private int _selectedIndex;
    /// <summary>
    /// Prefab names per display index, also used as the instance names. Indices 1, 5 and 6 share
    /// one name, so they instantiate the same prefab and differ only in the event data
    /// ChangeDisplay binds to them.
    /// </summary>
    private readonly string[] _displayNames = new string[] { "FirstPay_Display", "LevelUpPackage_Display", 
                                                             "DungeonMaster_Display", "NewYear_Display",
                                                             "Package_Display", "LevelUpPackage_Display",
                                                             "LevelUpPackage_Display",
                                                             "Starter_PackageDisplay" };

    /// <summary>
    /// Product list handed in through UpdatePackageProductList. The package display's toggles, buy
    /// button and navigation all index into it.
    /// </summary>
    private List<PackageProduct> m_PackageProductList;
    /// <summary>
    /// Index of the chosen package product. UpdatePackageProductList sets -1 for an empty list and
    /// 0 when the stored index is out of range; next and previous wrap around the list.
    /// </summary>
    private int m_nSelectedPackageProduct;

    /// <summary>
    /// Handle of the running dungeon timer. ChangeDisplay starts the timer only while this is null,
    /// and the timer sets it back to null when it ends.
    /// </summary>
    private Coroutine m_DungeonMasterCoroutine;
    private Coroutine m_CostumePieceEventCoroutine;

    /// <summary>
    /// Two-button confirmation raised by SendRewardReceive. The first action sends the request and
    /// the second is null.
    /// </summary>
    public event ConfirmDelegate Confirm;
    public delegate void ConfirmDelegate(string message, string buttonText1, string buttonText2, UnityAction unityAction1, UnityAction unityAction2);

    /// <summary>
    /// Asks the owner to open another popup. The first-charge purchase button passes 8 as the type.
    /// </summary>
    public event OpenPopupDelegate OpenLuxuryMarketPopup;
    public delegate void OpenPopupDelegate(int type);

    public event ClosePopupDelegate CloseSpecialEventPopup;
    public delegate void ClosePopupDelegate();

    /// <summary>
    /// Counts down by one second per yield and writes the remaining time: days go into the first
    /// localized format, and hours, minutes and seconds into the second. For example, 1 day 2 h 3 m
    /// 4 s gives Days 1, Hours 2, Minutes 3, Seconds 4.
    /// </summary>
    private IEnumerator ChangeRemainingTime(Text text, TimeSpan time)
    {
        var delay = new WaitForSeconds(1f);

        // The text is written before each wait, so a span of 2 s shows 2, 1 and then 0. The loop
        // ends once the span drops below zero, so a span that starts negative is still written
        // once.
        do
        {
            text.text = string.Format(Config.instance.Dic["A35_TXT_036"], time.Days) + ' ' +
                        string.Format(Config.instance.Dic["A35_TXT_037"], time.Hours,
                                                                          time.Minutes,
                                                                          time.Seconds);

            yield return delay;
            time = time.Subtract(TimeSpan.FromSeconds(1d));
        } while (time.TotalSeconds >= 0);
    }

    /// <summary>
    /// Wraps the message in a Unity rich-text color tag picked by colorType. A value outside the
    /// enum returns an empty string, so the message is dropped rather than shown uncolored.
    /// </summary>
    private string GetTextColor(ColorType colorType, string message)
    {
        switch (colorType)
        {
            case ColorType.Normal:
                return "<color=#FFFFFFFF>" + message + "</color>";
            case ColorType.Magic:
                return "<color=#74E521FF>" + message + "</color>";
            case ColorType.Rare:
                return "<color=#10D5FFFF>" + message + "</color>";
            case ColorType.Unique:
                return "<color=#FC29FFFF>" + message + "</color>";
            case ColorType.Warning:
                return "<color=#FF0000FF>" + message + "</color>";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Order matters here. InitVariables finds the background and allocates _isInit; LoadResources
    /// allocates _displayObjects, which UpdateTime reads; InitDisplay creates the toggles that
    /// SetToggle(0) turns on. Turning that toggle on opens the first display through
    /// OnToggleValueChanged. The placement and the track event go through Config after the popup is
    /// built.
    /// </summary>
    public void Init()
    {
        InitVariables();
        LoadResources();
        InitDisplay();
        SetToggle(0);
        Config.instance.ShowTapjoyPlacement(Config.instance.PlacementEvent);

        // Started only after LoadResources, because the loop indexes _displayObjects every frame.
        StartCoroutine(UpdateTime());

        Config.instance.SendTrackEvent("IAP_Open", null);

    }

    /// <summary>
    /// Runs every frame until the behaviour is destroyed and rewrites the ribbon countdown of
    /// level-up displays 1, 5 and 6 while they are shown. The stored remaining times are compared
    /// with Time.realtimeSinceStartup, so they act as deadlines on that clock.
    /// </summary>
    private IEnumerator UpdateTime()
    {
        while (true)
        {
            TimeSpan time;

            if (_displayObjects[1] != null && _displayObjects[1].gameObject.activeSelf)
            {
                // Remaining seconds are the deadline minus the current realtime, clamped at 0. For
                // example, a deadline of 5000 at realtime 1400 gives 3600 s, shown as 0 days and
                // 1:0:0, and a past deadline shows all zeros.
                time = TimeSpan.FromSeconds(Mathf.Max(Config.instance.LevelUpPackageEvent.LevelUpPackageRemainingTime - Time.realtimeSinceStartup, 0));
                _displayObjects[1].Find("Background/Frame/Ribbon/Description").GetComponent<Text>().text = string.Format(Config.instance.Dic["A35_TXT_036"], time.Days) + ' ' + string.Format(Config.instance.Dic["A35_TXT_037"], time.Hours, time.Minutes, time.Seconds);
            }
            if (_displayObjects[5] != null && _displayObjects[5].gameObject.activeSelf)
            {
                time = TimeSpan.FromSeconds(Mathf.Max(Config.instance.LevelUpPackageEvent2.LevelUpPackage2RemainingTime - Time.realtimeSinceStartup, 0));
                _displayObjects[5].Find("Background/Frame/Ribbon/Description").GetComponent<Text>().text = string.Format(Config.instance.Dic["A35_TXT_036"], time.Days) + ' ' + string.Format(Config.instance.Dic["A35_TXT_037"], time.Hours, time.Minutes, time.Seconds);
            }
            if (_displayObjects[6] != null && _displayObjects[6].gameObject.activeSelf)
            {
                time = TimeSpan.FromSeconds(Mathf.Max(Config.instance.LevelUpPackageEvent3.LevelUpPackage3RemainingTime - Time.realtimeSinceStartup, 0));
                _displayObjects[6].Find("Background/Frame/Ribbon/Description").GetComponent<Text>().text = string.Format(Config.instance.Dic["A35_TXT_036"], time.Days) + ' ' + string.Format(Config.instance.Dic["A35_TXT_037"], time.Hours, time.Minutes, time.Seconds);
            }

            // Yields one frame, so the text follows the clock without its own timer.
            yield return null;
        }
    }

    private void OnDestroy()
    {
        // Ends UpdateTime and the two event timers, which would otherwise keep touching destroyed
        // UI.
        StopAllCoroutines();
    }

    /// <summary>
    /// Re-runs ChangeDisplay for the current display. Because _isInit is already set, only the
    /// refresh branch for that index runs, and displays 2, 3 and 7 are just shown again.
    /// </summary>
    public void UpdateDisplay()
    {
        ChangeDisplay();
    }

    /// <summary>
    /// Hides every display, creates the current one if needed, fills it on the first visit or
    /// refreshes it on later ones, and then activates it. It needs _currentDisplayIndex to be in 0
    /// to 7, which OnToggleValueChanged guarantees before calling.
    /// </summary>
    private void ChangeDisplay()
    {
        // Takes the preloaded prefab. If preloading left the slot null, the prefab is loaded by
        // name below.
        var displayAsset = _displayAssets[_currentDisplayIndex];

        // Hides all instantiated displays first, so only the current one ends up active.
        for (int count = 0; count < _displayCount; count++)
        {
            if (_displayObjects[count] != null)
            {
                _displayObjects[count].gameObject.SetActive(false);
            }
        }

        // First visit: the instance is parented under the popup background. Anchored position and
        // scale are reset because SetParent keeps world position by default, which would leave the
        // scale and offset from the canvas.
        if (_displayObjects[_currentDisplayIndex] == null)
        {
            if (displayAsset == null)
            {
                displayAsset = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", _displayNames[_currentDisplayIndex]);
            }

            _displayObjects[_currentDisplayIndex] = Instantiate(displayAsset).transform;
            _displayObjects[_currentDisplayIndex].SetParent(_popupBackground);
            _displayObjects[_currentDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            _displayObjects[_currentDisplayIndex].name = _displayNames[_currentDisplayIndex];
            var displayRectTransform = _displayObjects[_currentDisplayIndex].GetComponent<RectTransform>();
            displayRectTransform.anchoredPosition3D = Vector3.zero;
            displayRectTransform.localScale = Vector3.one;
        }

        // One-time fill. Each case builds its rows from Config data and wires buttons. _isInit is
        // set only after the switch completes.
        if (!_isInit[_currentDisplayIndex])
        {
            switch (_currentDisplayIndex)
            {
                // First-charge display: a fixed banner, three state buttons of which exactly one
                // is shown, and one row per reward.
                case 0:
                    Button purchaseButton = null;
                    Button receiveButton = null;
                    var itemAsset = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "FirstPay_Item");
                    var background = _displayObjects[_currentDisplayIndex].Find("Background");
                    Transform getButton = null;
                    Image bannerImage = background.Find("Banner").GetComponent<Image>();

                    if (bannerImage != null)
                    {
                        Config.instance.SetImage(bannerImage, "img_banner_10");
                    }

                    getButton = background.Find("Frame/Buttons/Button_Get");
                    purchaseButton = background.Find("Frame/Buttons/Button_Purchase").GetComponent<Button>();
                    receiveButton = background.Find("Frame/Buttons/Button_Receive").GetComponent<Button>();
                    // Listeners are cleared before adding, so rebuilding a button never stacks a
                    // second handler on it.
                    purchaseButton.GetComponent<Button>().onClick.RemoveAllListeners();
                    receiveButton.GetComponent<Button>().onClick.RemoveAllListeners();

                    // Opens the market with type 8 first and then closes this popup.
                    purchaseButton.GetComponent<Button>().onClick.AddListener(delegate ()
                    {
                        OpenLuxuryMarketPopup(8);
                        CloseSpecialEventPopup();
                    });

                    // Sends the first-charge receive directly with entry id -1. It does not pass
                    // through SendRewardReceive, so _selectedIndex stays -1 for this request.
                    receiveButton.GetComponent<Button>().onClick.AddListener(delegate ()
                    {
                        SendFirstChargeEventRewardReceive(-1);
                    });
                    background.Find("Frame/Buttons/Button_Get/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_054"];
                    background.Find("Frame/Buttons/Button_Purchase/Text").GetComponent<Text>().text = Config.instance.Dic["A35_BTN_009"];
                    background.Find("Frame/Buttons/Button_Receive/Text").GetComponent<Text>().text = Config.instance.Dic["A35_BTN_010"];
                    background.Find("Frame/Ribbon/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_055"];
                    background.Find("Frame/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_056"];

                    // Hides every button under Frame/Buttons. UpdateButton then turns on exactly
                    // one of Get, Purchase or Receive.
                    for (int count = 0; count < background.Find("Frame/Buttons").childCount; count++)
                    {
                        background.Find("Frame/Buttons").GetChild(count).gameObject.SetActive(false);
                    }

                    // Accomplished and received shows Get. Accomplished but not received shows
                    // Receive. Not accomplished shows Purchase.
                    if (Config.instance.FirstChargeEvent.FirstChargeEventAccomplished)
                    {
                        if (Config.instance.FirstChargeEvent.FirstChargeEventRewardReceived)
                        {
                            UpdateButton(ButtonType.Get, -1);
                        }
                        else
                        {
                            UpdateButton(ButtonType.Receive, -1);
                        }
                    }
                    else
                    {
                        UpdateButton(ButtonType.Purchase, -1);
                    }

                    // Rewards are looked up by RewardNo count + 1, so rows follow RewardNo 1 to N
                    // rather than list order. Every number in that range has to exist, because
                    // Find returns null for a missing one.
                    for (int count = 0; count < Config.instance.FirstChargeEvent.FirstChargeEventRewardList.Count; count++)
                    {
                        var reward = Config.instance.FirstChargeEvent.FirstChargeEventRewardList.Find(delegate (FirstChargeEventReward match)
                        {
                            return match.RewardNo == count + 1;
                        }
                        );

                        var itemRectTransform = Instantiate(itemAsset).transform;
                        itemRectTransform.SetParent(background.Find("Frame/ItemList"));

                        // Type 1 is an item reward. Any other type is treated as a pet, looked up
                        // by PetId.
                        if (reward.Type == 1)
                        {
                            var item = Config.instance.ItemList.Find(delegate (Item match)
                            {
                                return match.ItemId == reward.ItemId;
                            }
                            );

                            itemRectTransform.Find("FrameBG").GetComponent<Button>().onClick.RemoveAllListeners();

                            itemRectTransform.Find("FrameBG").GetComponent<Button>().onClick.AddListener(delegate ()
                            {
                                // Passing no pet instance id leaves the default -1, which makes
                                // CreateInfoPopup build the item popup.
                                CreateInfoPopup(item.ItemId);
                            });

                            itemRectTransform.Find("Item").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
                            itemRectTransform.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A35_TXT_057"], item.Name, reward.ItemCount);
                        }
                        else
                        {
                            var pet = Config.instance.PetList.Find(delegate (Pet match)
                            {
                                return match.PetId == reward.PetId;
                            }
                            );

                            itemRectTransform.Find("FrameBG").GetComponent<Button>().onClick.RemoveAllListeners();

                            itemRectTransform.Find("FrameBG").GetComponent<Button>().onClick.AddListener(delegate ()
                            {
                                // Passing the reward's pet instance id selects the pet branch of
                                // CreateInfoPopup, which reads that instance's attributes.
                                CreateInfoPopup(pet.PetId, reward.PetInstanceId);
                            });

                            itemRectTransform.Find("Frame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_shop", "frm_eqmout_04");
                            itemRectTransform.Find("Item").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + pet.PetId);
                            itemRectTransform.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A35_TXT_057"], pet.Name, 1);
                        }
                        
                        itemRectTransform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                        itemRectTransform.localScale = Vector3.one;
                        // Names the row Item plus its index.
                        itemRectTransform.name = "Item" + count;
                    }

                    break;
                // Level-up package display bound to purchase product Type 3 and the first level-up
                // event. Rows are named Item plus their index so UpdateButton and the refresh
                // branch can find them by path.
                case 1:
                    var item01Asset = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "LevelUpPackage_Item");
                    var background01 = _displayObjects[_currentDisplayIndex].Find("Background");
					PurchaseProduct purchaseproduct = Config.instance.PurchaseProductList.Find(id => id.Type == 3);
					background01.Find("Banner/Button").GetComponent<Button>().onClick.RemoveAllListeners();

					// The banner button gets a purchase handler only when the product is saleable.
					// Otherwise its listeners stay cleared, so clicking it does nothing.
					if ( purchaseproduct.Saleable )
					{
						background01.Find("Banner/Button").GetComponent<Button>().onClick.AddListener(delegate() { 
							SendPurchaseProductBegin(purchaseproduct.ProductId, purchaseproduct.InAppProductId, 1);
						});
					}					

                    var bannmerImage = background01.Find("Banner").GetComponent<Image>(); 
					if (bannmerImage != null) 
					{ 
						Config.instance.SetImage(bannmerImage, purchaseproduct.ImgFileName); 
					}

					// A saleable product shows its price string; otherwise the banner button shows
					// a localized label.
					if ( purchaseproduct.Saleable )
					{
						background01.Find("Banner/Button/Text").GetComponent<Text>().text = purchaseproduct.PriceString;
					}
					else
					{
						background01.Find("Banner/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_066"];
					}

                    background01.Find("Frame/Ribbon/Title").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_035"];

                    // Entries are looked up by EntryId count + 1, so row Item0 holds EntryId 1 and
                    // so on. Every id from 1 to the list count has to exist.
                    for (int count = 0; count < Config.instance.LevelUpPackageEvent.LevelUpPackageEventEntryList.Count; count++)
                    {
                        var entry = Config.instance.LevelUpPackageEvent.LevelUpPackageEventEntryList.Find(delegate (LevelUpPackageEventEntry match)
                        {
                            return match.EntryId == count + 1;
                        }
                        );

                        var itemRectTransform = Instantiate(item01Asset).transform;
                        // The for-loop variable is one variable shared by every iteration, so a
                        // lambda capturing count would read its final value. The per-iteration
                        // copy keeps each row's own index.
                        var selectedIndex = count;
                        itemRectTransform.SetParent(background01.Find("Frame/Scroll View/Viewport/Content"));
                        itemRectTransform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                        itemRectTransform.localScale = Vector3.one;
                        itemRectTransform.name = "Item" + count;
						itemRectTransform.Find("Description/Item/Buttons/Button_Receive").GetComponent<Button>().onClick.RemoveAllListeners();
						itemRectTransform.Find("Description/Item/Buttons/Button_Receive").GetComponent<Button>().onClick.AddListener(delegate() { SendRewardReceive(SendLevelUpPackageEventRewardReceive, entry.EntryId, selectedIndex); }); 
						// Exactly one of the two currency icons is shown: Diamond when MoneyType
						// is 1, OwnDiamond otherwise.
						itemRectTransform.Find("Description/Item/Diamond").gameObject.SetActive(entry.MoneyType == 1);
						itemRectTransform.Find("Description/Item/OwnDiamond").gameObject.SetActive((entry.MoneyType == 1)==false);

						// The first row gets a fixed title. Every other row formats its required
						// hero level into the title.
						if (count == 0)
                        {
                            itemRectTransform.Find("Title/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_038"];
                        }
                        else
                        {
                            itemRectTransform.Find("Title/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A35_TXT_039"], entry.RequiredHeroLevel);
                        }

                        itemRectTransform.Find("Description/Item/Buttons/Button_Fail/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_033"];
                        itemRectTransform.Find("Description/Item/Buttons/Button_Get/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_032"];
                        itemRectTransform.Find("Description/Item/Buttons/Button_Deadline/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_034"];
                        itemRectTransform.Find("Description/Item/Buttons/Button_Receive/Text").GetComponent<Text>().text = Config.instance.Dic["A35_BTN_007"];
                        itemRectTransform.Find("Description/Item/Text").GetComponent<Text>().text = String.Format(Config.instance.Dic["A35_TXT_044"], (    entry.MoneyType == 1 ? Config.instance.Dic["A26_NAME_006"] : Config.instance.Dic["A26_NAME_005"]), entry.Amount);

                        // Hides every button in the row before UpdateButton shows the one for its
                        // state.
                        for (int sub = 0; sub < itemRectTransform.Find("Description/Item/Buttons").childCount; sub++)
                        {
                            itemRectTransform.Find("Description/Item/Buttons").GetChild(sub).gameObject.SetActive(false);
                        }

						// Checked in order: level too low gives Fail, already rewarded gives Get,
						// deadline passed gives Interactable (visible but not clickable), and
						// everything else gives Receive. For example, a rewarded entry above the
						// player's level still shows Fail, because the level check comes first.
						if ( Config.instance.SelectedPlayCharacter.TotalLevel < entry.RequiredHeroLevel)
						{
							UpdateButton(ButtonType.Fail, count);
						}
						else if (entry.IsRewarded)
						{
							UpdateButton(ButtonType.Get, count);
						}
						else if (Config.instance.LevelUpPackageEvent.LevelUpPackageRemainingTime - Time.realtimeSinceStartup < 0)
						{
							UpdateButton(ButtonType.Interactable, count);
						}
						else
						{
							UpdateButton(ButtonType.Receive, count);
						}
                    }

					// For a saleable product, the banner button is visible only when it has not
					// been bought (BuyCount 0) and the level-up deadline has passed. A product
					// that is not saleable keeps its label button visible.
					if ( purchaseproduct.Saleable )
					{
						background01.Find("Banner/Button").gameObject.SetActive( purchaseproduct.BuyCount == 0 && (Config.instance.LevelUpPackageEvent.LevelUpPackageRemainingTime - Time.realtimeSinceStartup) < 0 );
					}
					else
					{
						background01.Find("Banner/Button").gameObject.SetActive( true );
					}
                    break;
                // Dungeon display: a banner, a ribbon with the clear count, the end-time watcher,
                // and one row per entry unlocked by clear count.
                case 2:
                    var item02Asset = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "DungeonMaster_Item");
                    var background02 = _displayObjects[_currentDisplayIndex].Find("Background");
                    Image banner02Image = background02.Find("Banner").GetComponent<Image>();

                    if (banner02Image != null)
                    {
                        Config.instance.SetImage(banner02Image, "img_banner_14");
                    }

                    background02.Find("Frame/Ribbon/Title").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_013"];
                    background02.Find("Frame/Ribbon/Description").GetComponent<Text>().text = string.Format(Config.instance.Dic["A35_TXT_014"], Config.instance.DungeonKingEvent.DungeonKingEventClearCount);

                    // Starts the end-time watcher at most once while its handle is non-null.
                    if (m_DungeonMasterCoroutine == null)
                    {
                        m_DungeonMasterCoroutine = StartCoroutine(DungeonMasterTimer());
                    }

                    for (int count = 0; count < Config.instance.DungeonKingEvent.DungeonKingEventEntryList.Count; count++)
                    {
                        var entry = Config.instance.DungeonKingEvent.DungeonKingEventEntryList.Find(delegate (DungeonKingEventEntry match)
                        {
                            return match.EntryId == count + 1;
                        }
                        );

                        // Each entry's reward item is looked up by ItemId for the sprite, the name
                        // and the info popup.
                        var item = Config.instance.ItemList.Find(delegate (Item match)
                        {
                            return match.ItemId == entry.ItemId;
                        }
                        );

                        var itemRectTransform = Instantiate(item02Asset).transform;
                        var selectedIndex = count;
                        itemRectTransform.SetParent(background02.Find("Frame/Scroll View/Viewport/Content"));
                        itemRectTransform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                        itemRectTransform.localScale = Vector3.one;
                        itemRectTransform.name = "Item" + count;
                        itemRectTransform.Find("Description/Item/Buttons/Button_Receive").GetComponent<Button>().onClick.RemoveAllListeners();
                        itemRectTransform.Find("Description/Item/FrameBG").GetComponent<Button>().onClick.RemoveAllListeners();

                        itemRectTransform.Find("Description/Item/Buttons/Button_Receive").GetComponent<Button>().onClick.AddListener(delegate ()
                        {
                            SendRewardReceive(SendDungeonKingEventRewardReceive, entry.EntryId, selectedIndex);
                        }
                        );

                        itemRectTransform.Find("Description/Item/FrameBG").GetComponent<Button>().onClick.AddListener(delegate ()
                        {
                            CreateInfoPopup(item.ItemId);
                        });

                        itemRectTransform.Find("Title/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A35_TXT_015"], entry.RequiredClearCount);

                        itemRectTransform.Find("Description/Item/Item").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
                        // Fixes the item icon at 114 by 114, whatever the sprite's native size.
                        itemRectTransform.Find("Description/Item/Item").GetComponent<RectTransform>().sizeDelta = 114 * Vector2.one;
                        itemRectTransform.Find("Description/Item/Text").GetComponent<Text>().text = item.Name + ' ' + string.Format(Config.instance.Dic["A35_TXT_025"], entry.ItemCount);

                        itemRectTransform.Find("Description/Item/Buttons/Button_Get/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_010"];
                        itemRectTransform.Find("Description/Item/Buttons/Button_Fail/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_011"];
                        itemRectTransform.Find("Description/Item/Buttons/Button_Rank/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_012"];
                        itemRectTransform.Find("Description/Item/Buttons/Button_Receive/Text").GetComponent<Text>().text = Config.instance.Dic["A35_BTN_004"];

                        for (int sub = 0; sub < itemRectTransform.Find("Description/Item/Buttons").childCount; sub++)
                        {
                            itemRectTransform.Find("Description/Item/Buttons").GetChild(sub).gameObject.SetActive(false);
                        }

                        // A clear count below the requirement gives Fail, a rewarded entry gives
                        // Get, and otherwise Receive.
                        if (Config.instance.DungeonKingEvent.DungeonKingEventClearCount < entry.RequiredClearCount)
                        {
                            UpdateButton(ButtonType.Fail, count);
                        }
                        else if (entry.IsRewarded)
                        {
                            UpdateButton(ButtonType.Get, count);
                        }
                        else
                        {
                            UpdateButton(ButtonType.Receive, count);
                        }
                    }
                    // For any service code other than JP, an extra last row is added and named
                    // Item plus the entry count. That name lets UpdateButton(Rank, count) find it,
                    // and since UpdateButton sets each of the four buttons, only Rank stays
                    // active. It has no receive listener.
                    if (Config.instance.ServiceCode != EnServiceCode.JP)
                    {
						var itemRectTransformLast = Instantiate(item02Asset).transform;
						itemRectTransformLast.SetParent(background02.Find("Frame/Scroll View/Viewport/Content"));
						itemRectTransformLast.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
						itemRectTransformLast.localScale = Vector3.one;
						itemRectTransformLast.name = "Item" + Config.instance.DungeonKingEvent.DungeonKingEventEntryList.Count;

						itemRectTransformLast.Find("Title/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_019"];
						itemRectTransformLast.Find("Description/Item/Item").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_dia_01");
						// The diamond icon uses its native sprite size instead of the fixed 114
						// square used for the item rows.
						itemRectTransformLast.Find("Description/Item/Item").GetComponent<Image>().SetNativeSize();
						itemRectTransformLast.Find("Description/Item/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_024"] + ' ' + Config.instance.Dic["A35_TXT_029"];

						itemRectTransformLast.Find("Description/Item/Buttons/Button_Get/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_010"];
						itemRectTransformLast.Find("Description/Item/Buttons/Button_Fail/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_011"];
						itemRectTransformLast.Find("Description/Item/Buttons/Button_Rank/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_012"];
						itemRectTransformLast.Find("Description/Item/Buttons/Button_Receive/Text").GetComponent<Text>().text = Config.instance.Dic["A35_BTN_004"];

						itemRectTransformLast.Find("Description/Item/Soulbound").gameObject.SetActive(false);

						UpdateButton(ButtonType.Rank, Config.instance.DungeonKingEvent.DungeonKingEventEntryList.Count);
                    }

                    break;
                // Lucky-bag display. Rows come from the reward entry list in list order, and the
                // receive buttons are always active; UpdateButton decides whether each one is
                // clickable.
                case 3:
                    var item03Asset = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "NewYear_Item");
                    var background03 = _displayObjects[_currentDisplayIndex].Find("Background");
					Image banner03Image = _displayObjects[_currentDisplayIndex].Find("Background/Banner").GetComponent<Image>();

					if ( banner03Image != null )
					{
						Config.instance.SetImage(banner03Image, Config.instance.LuckyBagEvent.ImageFileName);
					}

					int itemCount = Config.instance.SelectedPlayCharacter.GetItemCount(Config.instance.LuckyBagEvent.LuckyBagItemId);
					// The ribbon title is the name of the item counted as the lucky bag, so that
					// item has to exist in ItemList.
					background03.Find("Frame/Ribbon/Title").GetComponent<Text>().text = Config.instance.ItemList.Find(item => item.ItemId == Config.instance.LuckyBagEvent.LuckyBagItemId).Name.ToString();
					
					if ( m_CostumePieceEventCoroutine == null )
					{
						m_CostumePieceEventCoroutine = StartCoroutine(CostumePieceEventTimer());
					}

					// Rows are built by list position here, but UpdateButton later pairs row Item
					// plus entryIndex with EntryId entryIndex + 1. The two agree only when the
					// list is ordered by EntryId starting at 1.
					for (int entryIndex = 0; entryIndex < Config.instance.LuckyBagEvent.LuckyBagEventRewardEntryList.Count; entryIndex++)
                    {						
						// A Text is created in code for each row to show the reward count over the
						// AfterItem image. Its raycastTarget is turned off so it does not catch
						// clicks meant for the frame buttons.
						GameObject textCountGameObject = new GameObject();						
						Item item = null;
						var entry = Config.instance.LuckyBagEvent.LuckyBagEventRewardEntryList[entryIndex];
						Text itemCountText = null;

                        var itemRectTransform = Instantiate(item03Asset).transform;
                        var selectedIndex = entryIndex;

						item = Config.instance.ItemList.Find(match => match.ItemId == entry.ItemId);										
						itemCountText = textCountGameObject.AddComponent<UnityEngine.UI.Text>();
						textCountGameObject.transform.SetParent(itemRectTransform.Find("Description/Item/AfterItem"));

						itemRectTransform.SetParent(background03.Find("Frame/Scroll View/Viewport/Content"));
						textCountGameObject.GetComponent<RectTransform>().anchoredPosition3D = Vector3.one;
						// The Vector3 converts to a 100 by 100 sizeDelta, because
						// RectTransform.sizeDelta is a Vector2.
						textCountGameObject.GetComponent<RectTransform>().sizeDelta = 100 * Vector3.one;
						textCountGameObject.transform.localScale = Vector3.one;
						textCountGameObject.name = "ItemCount";

						itemCountText.alignment = TextAnchor.LowerRight;
						itemCountText.color = Color.white;
						itemCountText.font = itemRectTransform.Find("Description/Item/Text").GetComponent<Text>().font;
						itemCountText.fontSize = 26;
						itemCountText.raycastTarget = false;
						// The "#" format prints nothing for zero, so a count of 0 leaves the label
						// empty, while 5 shows "5".
						itemCountText.text = entry.ItemCount.ToString("#");

                        itemRectTransform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                        itemRectTransform.localScale = Vector3.one;
                        itemRectTransform.name = "Item" + entryIndex;
                        itemRectTransform.Find("Description/Item/AfterFrameBG").GetComponent<Button>().onClick.RemoveAllListeners();
						itemRectTransform.Find("Description/Item/BeforeFrameBG").GetComponent<Button>().onClick.RemoveAllListeners();
						itemRectTransform.Find("Description/Item/Buttons/Button_Receive").GetComponent<Button>().onClick.RemoveAllListeners();

                        itemRectTransform.Find("Description/Item/AfterFrameBG").GetComponent<Button>().onClick.AddListener(delegate ()
                        {
							// The item can be null when no ItemList entry matches. In that case 0
							// is passed, and CreateInfoPopup returns at once for 0.
							CreateInfoPopup(item == null ? 0 : item.ItemId);
                        });

						// The before slot always describes the lucky-bag item itself.
						itemRectTransform.Find("Description/Item/BeforeFrameBG").GetComponent<Button>().onClick.AddListener(delegate ()
						{
							CreateInfoPopup(Config.instance.LuckyBagEvent.LuckyBagItemId);
						});

						itemRectTransform.Find("Description/Item/Buttons/Button_Receive").GetComponent<Button>().onClick.AddListener(delegate ()
                        {
                            SendRewardReceive(SendLuckyBagEventRewardReceive, entry.EntryId, selectedIndex);
                        }
                        );

						// Type 1 shows the reward item's sprite and name. Any other type shows a
						// fixed lucky-bag icon at 95 by 95 and a localized buff text.
						if (entry.Type == 1)
						{
							itemRectTransform.Find("Description/Item/AfterItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
							itemRectTransform.Find("Description/Item/AfterItem").GetComponent<RectTransform>().sizeDelta = 114 * Vector2.one;
							itemRectTransform.Find("Description/Item/Text").GetComponent<Text>().text = item.Name;
						}
						else
						{
							itemRectTransform.Find("Description/Item/AfterItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", "ico_luckyBags_01");
							itemRectTransform.Find("Description/Item/AfterItem").GetComponent<RectTransform>().sizeDelta = 95 * Vector2.one;
							itemRectTransform.Find("Description/Item/Text").GetComponent<Text>().text = Config.instance.Dic["BUFF_TXT_21_01"];
						}						

						itemRectTransform.Find("Title/Text").GetComponent<Text>().text = String.Format(Config.instance.Dic["A35_TXT_003"], entry.RequiredLuckyBagCount);

						itemRectTransform.Find("Description/Item/BeforeItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + Config.instance.LuckyBagEvent.LuckyBagItemId);
						itemRectTransform.Find("Description/Item/BeforeItem").GetComponent<RectTransform>().sizeDelta = 114 * Vector2.one;		

						itemRectTransform.Find("Description/Item/Buttons/Button_Receive/Text").GetComponent<Text>().text = Config.instance.Dic["A35_BTN_002"];
						itemRectTransform.Find("Description/Item/Buttons/Button_Receive").gameObject.SetActive(true);
                    }

					// The type and index are ignored for this display: UpdateButton's case 3
					// re-evaluates every row and the held count.
					UpdateButton(ButtonType.Purchase, -1);
                    break;
                // Package display. Its own inner toggles stay hidden until
                // UpdatePackageProductList receives the list that SendPackageProductList asks for.
                case 4:
                    var background04 = _displayObjects[_currentDisplayIndex].Find("Background");
                    background04.Find("Toggles").gameObject.SetActive(false);

                    Button button = background04.Find("Button").GetComponent<Button>();
                    button.transform.gameObject.SetActive(true);
                    button.onClick.RemoveAllListeners();
                    // Buy, previous and next are wired to methods that index m_PackageProductList,
                    // which is supplied later.
                    button.onClick.AddListener(BuyPackageProduct);

                    button = background04.Find("ButtonPrev").GetComponent<Button>();
                    button.onClick.RemoveAllListeners();
                    button.onClick.AddListener(DisplayPackagePrev);

                    button = background04.Find("ButtonNext").GetComponent<Button>();
                    button.onClick.RemoveAllListeners();
                    button.onClick.AddListener(DisplayPackageNext);

                    UpdateTogglesMark();

                    // Raises the request event. Like the other events here, it is invoked without
                    // a null check, so it needs a subscriber before Init runs.
                    SendPackageProductList();
                    break;
                // Same layout as display 1, bound to product Type 4 and the second level-up event,
                // with a different row prefab that can show one bonus item.
                case 5:
                    var item05Asset = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "LevelUpPackage_Item2");
                    var background05 = _displayObjects[_currentDisplayIndex].Find("Background");
					PurchaseProduct purchaseproduct2 = Config.instance.PurchaseProductList.Find(id => id.Type == 4);
					background05.Find("Banner/Button").GetComponent<Button>().onClick.RemoveAllListeners();

					if ( purchaseproduct2.Saleable )
					{
						background05.Find("Banner/Button").GetComponent<Button>().onClick.AddListener(delegate() { 
							SendPurchaseProductBegin(purchaseproduct2.ProductId, purchaseproduct2.InAppProductId, 1);
						});
					}					

                    var banner05Image = background05.Find("Banner").GetComponent<Image>(); 
					if (banner05Image != null) 
					{ 
						Config.instance.SetImage(banner05Image, purchaseproduct2.ImgFileName); 
					}

					if ( purchaseproduct2.Saleable )
					{
						background05.Find("Banner/Button/Text").GetComponent<Text>().text = purchaseproduct2.PriceString;
					}
					else
					{
						background05.Find("Banner/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_066"];
					}

                    background05.Find("Frame/Ribbon/Title").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_035"];

                    for (int count = 0; count < Config.instance.LevelUpPackageEvent2.LevelUpPackageEvent2EntryList.Count; count++)
                    {
                        var entry = Config.instance.LevelUpPackageEvent2.LevelUpPackageEvent2EntryList.Find(delegate (LevelUpPackageEvent2Entry match)
                        {
                            return match.EntryId == count + 1;
                        }
                        );

                        var itemRectTransform = Instantiate(item05Asset).transform;
                        var selectedIndex = count;
                        itemRectTransform.SetParent(background05.Find("Frame/Scroll View/Viewport/Content"));
                        itemRectTransform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                        itemRectTransform.localScale = Vector3.one;
                        itemRectTransform.name = "Item" + count;
						
						// An ItemID of 0 means no bonus item, so the plus sign and the item slot
						// are hidden.
						if ( entry.ItemID == 0 )
						{
							itemRectTransform.Find("Description/Item/ImagePlus").gameObject.SetActive(false);
							itemRectTransform.Find("Description/Item/Item").gameObject.SetActive(false);
						}
						else
						{
							Item item = Config.instance.ItemList.Find(it => it.ItemId == entry.ItemID);

							if ( item != null )
							{
								// The grade selects a frame sprite with a two-digit suffix, so
								// Grade 3 loads grd_03.
								itemRectTransform.Find("Description/Item/Item/Frame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2")); 
								itemRectTransform.Find("Description/Item/Item/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
								itemRectTransform.Find("Description/Item/Item/Text").GetComponent<Text>().text = entry.ItemCount.ToString();
								itemRectTransform.Find("Description/Item/ImagePlus").gameObject.SetActive(true);
								itemRectTransform.Find("Description/Item/Item").gameObject.SetActive(true);

								int? requiredHeroLevel = item.CsRequiredHeroLevel;

								// A lock overlay appears only when the item has a required level
								// above the character's total level. Items with no requirement
								// never get the lock.
								if ( requiredHeroLevel.HasValue && requiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel )
								{
									itemRectTransform.Find("Description/Item/Item/Lock").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "frm_itemlock_01"); 
									itemRectTransform.Find("Description/Item/Item/Lock").gameObject.SetActive(true);
								}
								else
								{
									itemRectTransform.Find("Description/Item/Item/Lock").gameObject.SetActive(false);
								}
							}
							else
							{
								Debug.LogError("item is null");
							}
						}

						// 버튼 변경
						itemRectTransform.Find("Description/Item/Buttons/Button_Receive").GetComponent<Button>().onClick.RemoveAllListeners();
						itemRectTransform.Find("Description/Item/Buttons/Button_Receive").GetComponent<Button>().onClick.AddListener(delegate() { SendRewardReceive(SendLevelUpPackageEvent2RewardReceive, entry.EntryId, selectedIndex); }); 
						itemRectTransform.Find("Description/Item/Diamond").gameObject.SetActive(entry.MoneyType == 1);
						itemRectTransform.Find("Description/Item/OwnDiamond").gameObject.SetActive((entry.MoneyType == 1)==false);

						if (count == 0)
                        {
                            itemRectTransform.Find("Title/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_038"];
                        }
                        else
                        {
                            itemRectTransform.Find("Title/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A35_TXT_039"], entry.RequiredHeroLevel);
                        }

                        itemRectTransform.Find("Description/Item/Buttons/Button_Fail/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_033"];
                        itemRectTransform.Find("Description/Item/Buttons/Button_Get/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_032"];
                        itemRectTransform.Find("Description/Item/Buttons/Button_Deadline/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_034"];
                        itemRectTransform.Find("Description/Item/Buttons/Button_Receive/Text").GetComponent<Text>().text = Config.instance.Dic["A35_BTN_007"];
                        itemRectTransform.Find("Description/Item/Text").GetComponent<Text>().text = String.Format(Config.instance.Dic["A35_TXT_044"], (    entry.MoneyType == 1 ? Config.instance.Dic["A26_NAME_006"] : Config.instance.Dic["A26_NAME_005"]), entry.Amount);

                        for (int sub = 0; sub < itemRectTransform.Find("Description/Item/Buttons").childCount; sub++)
                        {
                            itemRectTransform.Find("Description/Item/Buttons").GetChild(sub).gameObject.SetActive(false);
                        }

						// Uses the same state order as display 1, measured against the second
						// event's deadline.
						if ( Config.instance.SelectedPlayCharacter.TotalLevel < entry.RequiredHeroLevel)
						{
							UpdateButton(ButtonType.Fail, count);
						}
						else if (entry.IsRewarded)
						{
							UpdateButton(ButtonType.Get, count);
						}
						else if (Config.instance.LevelUpPackageEvent2.LevelUpPackage2RemainingTime - Time.realtimeSinceStartup < 0)
						{
							UpdateButton(ButtonType.Interactable, count);
						}
						else
						{
							UpdateButton(ButtonType.Receive, count);
						}
                    }

					// Banner visibility follows the display 1 rule, using product Type 4 and the
					// second deadline.
					if ( purchaseproduct2.Saleable )
					{
						background05.Find("Banner/Button").gameObject.SetActive( purchaseproduct2.BuyCount == 0 && (Config.instance.LevelUpPackageEvent2.LevelUpPackage2RemainingTime - Time.realtimeSinceStartup) < 0 );
					}
					else
					{
						background05.Find("Banner/Button").gameObject.SetActive( true );
					}
                    break;
                // Same as display 1, bound to product Type 5 and the third level-up event. It
                // reuses display 1's row prefab.
                case 6:
                    var item06Asset = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "LevelUpPackage_Item");
                    var background06 = _displayObjects[_currentDisplayIndex].Find("Background");
					PurchaseProduct purchaseproduct3 = Config.instance.PurchaseProductList.Find(id => id.Type == 5);
					background06.Find("Banner/Button").GetComponent<Button>().onClick.RemoveAllListeners();

					if ( purchaseproduct3.Saleable )
					{
						background06.Find("Banner/Button").GetComponent<Button>().onClick.AddListener(delegate() { 
							SendPurchaseProductBegin(purchaseproduct3.ProductId, purchaseproduct3.InAppProductId, 1);
						});
					}					

                    var banner06Image = background06.Find("Banner").GetComponent<Image>(); 
					if (banner06Image != null) 
					{ 
						Config.instance.SetImage(banner06Image, purchaseproduct3.ImgFileName); 
					}

					if ( purchaseproduct3.Saleable )
					{
						background06.Find("Banner/Button/Text").GetComponent<Text>().text = purchaseproduct3.PriceString;
					}
					else
					{
						background06.Find("Banner/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_066"];
					}

                    background06.Find("Frame/Ribbon/Title").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_035"];

                    for (int count = 0; count < Config.instance.LevelUpPackageEvent3.LevelUpPackageEvent3EntryList.Count; count++)
                    {
                        var entry = Config.instance.LevelUpPackageEvent3.LevelUpPackageEvent3EntryList.Find(delegate (LevelUpPackageEvent3Entry match)
                        {
                            return match.EntryId == count + 1;
                        }
                        );

                        var itemRectTransform = Instantiate(item06Asset).transform;
                        var selectedIndex = count;
                        itemRectTransform.SetParent(background06.Find("Frame/Scroll View/Viewport/Content"));
                        itemRectTransform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                        itemRectTransform.localScale = Vector3.one;
                        itemRectTransform.name = "Item" + count;
						itemRectTransform.Find("Description/Item/Buttons/Button_Receive").GetComponent<Button>().onClick.RemoveAllListeners();
						itemRectTransform.Find("Description/Item/Buttons/Button_Receive").GetComponent<Button>().onClick.AddListener(delegate() { SendRewardReceive(SendLevelUpPackageEvent3RewardReceive, entry.EntryId, selectedIndex); }); 
						itemRectTransform.Find("Description/Item/Diamond").gameObject.SetActive(entry.MoneyType == 1);
						itemRectTransform.Find("Description/Item/OwnDiamond").gameObject.SetActive((entry.MoneyType == 1)==false);

						if (count == 0)
                        {
                            itemRectTransform.Find("Title/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_038"];
                        }
                        else
                        {
                            itemRectTransform.Find("Title/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A35_TXT_039"], entry.RequiredHeroLevel);
                        }

                        itemRectTransform.Find("Description/Item/Buttons/Button_Fail/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_033"];
                        itemRectTransform.Find("Description/Item/Buttons/Button_Get/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_032"];
                        itemRectTransform.Find("Description/Item/Buttons/Button_Deadline/Text").GetComponent<Text>().text = Config.instance.Dic["A35_TXT_034"];
                        itemRectTransform.Find("Description/Item/Buttons/Button_Receive/Text").GetComponent<Text>().text = Config.instance.Dic["A35_BTN_007"];
                        itemRectTransform.Find("Description/Item/Text").GetComponent<Text>().text = String.Format(Config.instance.Dic["A35_TXT_044"], (    entry.MoneyType == 1 ? Config.instance.Dic["A26_NAME_006"] : Config.instance.Dic["A26_NAME_005"]), entry.Amount);

                        for (int sub = 0; sub < itemRectTransform.Find("Description/Item/Buttons").childCount; sub++)
                        {
                            itemRectTransform.Find("Description/Item/Buttons").GetChild(sub).gameObject.SetActive(false);
                        }

						// Uses the same state order as display 1, measured against the third
						// event's deadline.
						if ( Config.instance.SelectedPlayCharacter.TotalLevel < entry.RequiredHeroLevel)
						{
							UpdateButton(ButtonType.Fail, count);
						}
						else if (entry.IsRewarded)
						{
							UpdateButton(ButtonType.Get, count);
						}
						else if (Config.instance.LevelUpPackageEvent3.LevelUpPackage3RemainingTime - Time.realtimeSinceStartup < 0)
						{
							UpdateButton(ButtonType.Interactable, count);
                        }
						else
						{
							UpdateButton(ButtonType.Receive, count);
                        }
                    }
					
					if ( purchaseproduct3.Saleable )
					{
						background06.Find("Banner/Button").gameObject.SetActive( purchaseproduct3.BuyCount == 0 && (Config.instance.LevelUpPackageEvent3.LevelUpPackage3RemainingTime - Time.realtimeSinceStartup) < 0 );
					}
					else
					{
						background06.Find("Banner/Button").gameObject.SetActive( true );
					}
                    break;
                // Starter package display, bound to purchase product Type 7. It shows the product
                // image and price, and its button starts the purchase.
                case 7:
                    PurchaseProduct product = Config.instance.PurchaseProductList.Find(type => type.Type == 7);
                    Transform background07 = _displayObjects[_currentDisplayIndex].Find("Background");

                    Image bannerImage2 = background07.Find("Image").GetComponent<Image>();

                    if (bannerImage2 != null)
                    {
                        Config.instance.SetImage(bannerImage2, product.ImgFileName);
                    }

                    background07.Find("Button/Text").GetComponent<Text>().text = product.PriceString;
                    Button button2 = background07.Find("Button").GetComponent<Button>();
                    button2.transform.gameObject.SetActive(true);
                    button2.onClick.RemoveAllListeners();
                    button2.onClick.AddListener(PurchaseStarterPackage);
                    break;
            }

            // Marks the display filled, so later visits take the refresh branches below or nothing
            // at all.
            _isInit[_currentDisplayIndex] = true;
        }
        else if (_currentDisplayIndex == 0) 
        {
            var background01 = _displayObjects[_currentDisplayIndex].Find("Background");

            for (int count = 0; count < background01.Find("Frame/Buttons").childCount; count++)
            {
                background01.Find("Frame/Buttons").GetChild(count).gameObject.SetActive(false);
            }

            if (Config.instance.FirstChargeEvent.FirstChargeEventAccomplished)
            {
                if (Config.instance.FirstChargeEvent.FirstChargeEventRewardReceived)
                {
                    UpdateButton(ButtonType.Get, -1);
                }
                else
                {
                    UpdateButton(ButtonType.Receive, -1);
                }
            }
            else
            {
                UpdateButton(ButtonType.Purchase, -1);
            }
        }
        else if (_currentDisplayIndex == 4)
        {
            SendPackageProductList();
        }
        else if (_currentDisplayIndex == 1)
        {
            var background01 = _displayObjects[_currentDisplayIndex].Find("Background");
            var content01 = background01.Find("Frame/Scroll View/Viewport/Content");

            for (int count = 0; count < Config.instance.LevelUpPackageEvent.LevelUpPackageEventEntryList.Count; count++)
            {
                var entry = Config.instance.LevelUpPackageEvent.LevelUpPackageEventEntryList.Find(delegate (LevelUpPackageEventEntry match)
                {
                    return match.EntryId == count + 1;
                }
                );

                var itemRectTransform = content01.Find("Item" + count);

                for (int sub = 0; sub < itemRectTransform.Find("Description/Item/Buttons").childCount; sub++)
                {
                    itemRectTransform.Find("Description/Item/Buttons").GetChild(sub).gameObject.SetActive(false);
                }

				if ( Config.instance.SelectedPlayCharacter.TotalLevel < entry.RequiredHeroLevel)
				{
					UpdateButton(ButtonType.Fail, count);
				}
				else if (entry.IsRewarded)
				{
					UpdateButton(ButtonType.Get, count);
				}
				else if (Config.instance.LevelUpPackageEvent.LevelUpPackageRemainingTime - Time.realtimeSinceStartup < 0)
				{
					UpdateButton(ButtonType.Interactable, count);
				}
				else
				{
					UpdateButton(ButtonType.Receive, count);
				}
            }

			background01.Find("Banner/Button").gameObject.SetActive( (Config.instance.PurchaseProductList.Find(match => match.Type == 3)).BuyCount == 0 && (Config.instance.LevelUpPackageEvent.LevelUpPackageRemainingTime - Time.realtimeSinceStartup) < 0 );
        }
        else if (_currentDisplayIndex == 5)
        {
            var background = _displayObjects[_currentDisplayIndex].Find("Background");
            var content = background.Find("Frame/Scroll View/Viewport/Content");

            for (int count = 0; count < Config.instance.LevelUpPackageEvent2.LevelUpPackageEvent2EntryList.Count; count++)
            {
                var entry = Config.instance.LevelUpPackageEvent2.LevelUpPackageEvent2EntryList.Find(delegate (LevelUpPackageEvent2Entry match)
                {
                    return match.EntryId == count + 1;
                }
                );

                var itemRectTransform = content.Find("Item" + count);

                for (int sub = 0; sub < itemRectTransform.Find("Description/Item/Buttons").childCount; sub++)
                {
                    itemRectTransform.Find("Description/Item/Buttons").GetChild(sub).gameObject.SetActive(false);
                }

				if ( Config.instance.SelectedPlayCharacter.TotalLevel < entry.RequiredHeroLevel)
				{
					UpdateButton(ButtonType.Fail, count);
				}
				else if (entry.IsRewarded)
				{
					UpdateButton(ButtonType.Get, count);
				}
				else if (Config.instance.LevelUpPackageEvent2.LevelUpPackage2RemainingTime - Time.realtimeSinceStartup < 0)
				{
					UpdateButton(ButtonType.Interactable, count);
				}
				else
				{
					UpdateButton(ButtonType.Receive, count);
				}
            }

			background.Find("Banner/Button").gameObject.SetActive( (Config.instance.PurchaseProductList.Find(match => match.Type == 4)).BuyCount == 0 && (Config.instance.LevelUpPackageEvent2.LevelUpPackage2RemainingTime - Time.realtimeSinceStartup) < 0 );
        }
        else if (_currentDisplayIndex == 6)
        {
            var background = _displayObjects[_currentDisplayIndex].Find("Background");
            var content = background.Find("Frame/Scroll View/Viewport/Content");

            for (int count = 0; count < Config.instance.LevelUpPackageEvent3.LevelUpPackageEvent3EntryList.Count; count++)
            {
                var entry = Config.instance.LevelUpPackageEvent3.LevelUpPackageEvent3EntryList.Find(delegate (LevelUpPackageEvent3Entry match)
                {
                    return match.EntryId == count + 1;
                }
                );

                Transform itemRectTransform = content.Find("Item" + count);

                for (int sub = 0; sub < itemRectTransform.Find("Description/Item/Buttons").childCount; sub++)
                {
                    itemRectTransform.Find("Description/Item/Buttons").GetChild(sub).gameObject.SetActive(false);
                }

				if ( Config.instance.SelectedPlayCharacter.TotalLevel < entry.RequiredHeroLevel)
				{
					UpdateButton(ButtonType.Fail, count);
				}
				else if (entry.IsRewarded)
				{
					UpdateButton(ButtonType.Get, count);
				}
				else if (Config.instance.LevelUpPackageEvent3.LevelUpPackage3RemainingTime - Time.realtimeSinceStartup < 0)
				{
					UpdateButton(ButtonType.Interactable, count);
				}
				else
				{
					UpdateButton(ButtonType.Receive, count);
				}
            }

			background.Find("Banner/Button").gameObject.SetActive( (Config.instance.PurchaseProductList.Find(match => match.Type == 5)).BuyCount == 0 && (Config.instance.LevelUpPackageEvent3.LevelUpPackage3RemainingTime - Time.realtimeSinceStartup) < 0 );
        }

        // Only the current display is activated; the others stay hidden from the loop above.
        _displayObjects[_currentDisplayIndex].gameObject.SetActive(true);

        // If the starter package has already been bought, the first active toggle in sibling order
        // is switched on, which moves the view away from display 7.
        if (_currentDisplayIndex == 7)
        {
            if (Config.instance.PurchaseProductList.Find(type => type.Type == 7).BuyCount > 0)
            {
                for (int i = 0; i < _popupBackground.Find("Toggles").childCount; i++)
                {
                    if (_popupBackground.Find("Toggles").GetChild(i).gameObject.activeSelf)
                    {
                        _popupBackground.Find("Toggles").GetChild(i).GetComponent<Toggle>().isOn = true;
                        break;
                    }
                }
            }
        }


    }

    /// <summary>
    /// Starts the purchase with product type argument 1, as the level-up banners do; package
    /// products pass 2.
    /// </summary>
    private void PurchaseStarterPackage()
    {
        PurchaseProduct product = Config.instance.PurchaseProductList.Find(type => type.Type == 7);
        SendPurchaseProductBegin(product.ProductId, product.InAppProductId, 1);
    }

    /// <summary>
    /// Waits one frame, then compares the dungeon end time with server time on every frame. When
    /// the end is reached, it clears its handle and acts once: if Toggle2 is selected it raises an
    /// alert whose button calls CloseDungeonMasterEventDisplay, otherwise it just hides Toggle2.
    /// The break ends the coroutine.
    /// </summary>
    private IEnumerator DungeonMasterTimer()
    {
        while (true)
        {
            yield return null;

            if (Config.instance.DungeonKingEvent.EndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0)
            {
                StopCoroutine(m_DungeonMasterCoroutine);
                m_DungeonMasterCoroutine = null;

                Toggle toggle2 = _toggles.Find("Toggle2").GetComponent<Toggle>();
                Toggle toggle4 = _toggles.Find("Toggle4").GetComponent<Toggle>();

                if (toggle2 != null)
                {
                    if (toggle2.isOn)
                    {
                        AlertEvent(Config.instance.Dic["A35_TXT_069"], Config.instance.Dic["A04_BTN_016"],
                        delegate ()
                        {
                            CloseDungeonMasterEventDisplay();
                        }
                        );
                    }
                    else
                    {
                        toggle2.gameObject.SetActive(false);
                    }
                }

                break;
            }
        }
    }

	/// <summary>
	/// Same watcher for the lucky-bag reward end time. It hides Toggle3 directly, or alerts and
	/// calls CloseCostumePieceEventDisplay when Toggle3 is selected.
	/// </summary>
	private IEnumerator CostumePieceEventTimer()
	{
		while (true)
		{
			yield return null;

			if (Config.instance.LuckyBagEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0)
			{
				StopCoroutine(m_CostumePieceEventCoroutine);
				m_CostumePieceEventCoroutine = null;

				Toggle toggle3 = _toggles.Find("Toggle3").GetComponent<Toggle>();
				Toggle toggle4 = _toggles.Find("Toggle4").GetComponent<Toggle>();

				if (toggle3 != null)
				{
					if (toggle3.isOn)
					{
						AlertEvent(Config.instance.Dic["A35_TXT_069"], Config.instance.Dic["A04_BTN_016"],
							delegate ()
							{
								CloseCostumePieceEventDisplay();
							}
						);
					}
					else
					{
						toggle3.gameObject.SetActive(false);
					}
				}

				break;
			}
		}
	}

    /// <summary>
    /// Switches to Toggle4 first, the package display that InitDisplay always shows, and only then
    /// hides Toggle2. That way the hidden toggle is not left as the selected one. Turning Toggle4
    /// on reaches ChangeDisplay through OnToggleValueChanged.
    /// </summary>
    private void CloseDungeonMasterEventDisplay()
    {
        Transform toggleTransform2 = _toggles.Find("Toggle2");
        Toggle toggle4 = _toggles.Find("Toggle4").GetComponent<Toggle>();

        if (toggle4 != null)
        {
            toggle4.isOn = true;
        }

        if (toggleTransform2 != null)
        {
            toggleTransform2.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Same as CloseDungeonMasterEventDisplay, for Toggle3.
	/// </summary>
	private void CloseCostumePieceEventDisplay()
	{
		Transform toggleTransform2 = _toggles.Find("Toggle3");
		Toggle toggle4 = _toggles.Find("Toggle4").GetComponent<Toggle>();

		if (toggle4 != null)
		{
			toggle4.isOn = true;
		}

		if (toggleTransform2 != null)
		{
			toggleTransform2.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Called with the product list. The loop works on the package display's own inner toggles,
    /// named Toggle0 upward, not the popup's display toggles. It must run while display 4 is
    /// current, because it reads _displayObjects[_currentDisplayIndex].
    /// </summary>
    public void UpdatePackageProductList(List<PackageProduct> list)
    {
        m_PackageProductList = list;

        Transform background = _displayObjects[_currentDisplayIndex].Find("Background");
        Transform toggles = background.Find("Toggles");
        int nTotalCount = toggles.childCount;
        for(int i=0; i<nTotalCount; i++)
        {
            Toggle toggle = toggles.Find("Toggle" + i.ToString()).GetComponent<Toggle>();
            toggle.onValueChanged.RemoveAllListeners();
            // Each inner toggle re-renders the package when it changes and requests the list again
            // when it turns on. Unity's Toggle fires onValueChanged only on an actual change, so a
            // reply that keeps the same selection does not trigger another request.
            toggle.onValueChanged.AddListener(
                delegate(bool isOn)
                {
                    OnValueChangedPackage(toggle);
                    if(isOn) SendPackageProductList();
                });

            // Shows only as many toggles as there are products. For example, 3 products with 5
            // toggles show Toggle0 to Toggle2 and hide Toggle3 and Toggle4.
            if (i < m_PackageProductList.Count)
            {
                toggle.transform.gameObject.SetActive(true);
            }
            else
            {
                toggle.transform.gameObject.SetActive(false);
            }

            // An empty list sets the selection to -1. A stale index, such as 4 with 3 products, is
            // reset to 0.
            if (m_PackageProductList.Count == 0)
            {
                m_nSelectedPackageProduct = -1;
            }
            else if (m_nSelectedPackageProduct >= m_PackageProductList.Count || m_nSelectedPackageProduct < 0)
            {
                 m_nSelectedPackageProduct = 0;
            }

            if(i == m_nSelectedPackageProduct)
            {
                toggle.isOn = true;
            }
        }

        toggles.gameObject.SetActive(true);
        Button button = background.Find("Button").GetComponent<Button>();
        // With no products the buy button is hidden, which keeps BuyPackageProduct from indexing
        // an empty list.
        if (m_PackageProductList.Count == 0)
            button.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves to the next product, wrapping from the last back to 0. With 3 products: 0 to 1, 1 to
    /// 2, 2 to 0.
    /// </summary>
    private void DisplayPackageNext()
    {
        if (m_PackageProductList.Count == 0)
            return;

        m_nSelectedPackageProduct++;
        if(m_nSelectedPackageProduct >= m_PackageProductList.Count)
        {
            m_nSelectedPackageProduct = 0;
        }

        SetPackageItems(m_nSelectedPackageProduct);

        SendPackageProductList();
    }
    /// <summary>
    /// Moves to the previous product, wrapping from 0 to the last. With 3 products: 0 to 2.
    /// </summary>
    private void DisplayPackagePrev()
    {
        if (m_PackageProductList.Count == 0)
            return;

        m_nSelectedPackageProduct--;
        if(m_nSelectedPackageProduct < 0)
        {
            m_nSelectedPackageProduct = m_PackageProductList.Count - 1;
        }

        SetPackageItems(m_nSelectedPackageProduct);

        SendPackageProductList();
    }

    /// <summary>
    /// Turns on the inner toggle for nIdx. Its listener from UpdatePackageProductList then calls
    /// DisplayPackage.
    /// </summary>
    private void SetPackageItems(int nIdx)
    {
        Transform background = _displayObjects[_currentDisplayIndex].Find("Background");
        Transform toggles = background.Find("Toggles");
        Toggle toggle = toggles.Find("Toggle" + nIdx.ToString()).GetComponent<Toggle>();
        toggle.isOn = true;
    }

// Event
    public event AlertDelegate AlertEvent;
    /// <summary>
    /// Single-button alert raised by the event timers when an event ends while its display is
    /// selected.
    /// </summary>
    public delegate void AlertDelegate(string message, string buttonText, UnityAction unityAction);

    /// <summary>
    /// One request event per reward source, each taking the entry id. SendRewardReceive invokes
    /// them, and the result comes back through the matching Receive method.
    /// </summary>
    public event SendEventRewardReceiveDelegate SendLuckyBagEventRewardReceive;
    public event SendEventRewardReceiveDelegate SendDungeonKingEventRewardReceive;
    public event SendEventRewardReceiveDelegate SendLevelUpPackageEventRewardReceive;
    public event SendEventRewardReceiveDelegate SendLevelUpPackageEvent2RewardReceive;
    public event SendEventRewardReceiveDelegate SendLevelUpPackageEvent3RewardReceive;
    public event SendEventRewardReceiveDelegate SendFirstChargeEventRewardReceive;
    public delegate void SendEventRewardReceiveDelegate(int entryID);

    /// <summary>
    /// The third argument is 1 for single products (level-up banners and the starter package) and 2
    /// for package products.
    /// </summary>
    public event SendPurchaseProductBeginDelegate SendPurchaseProductBegin;
    public delegate void SendPurchaseProductBeginDelegate(int productID, int nInAppProductId, int productType);

    public event SendPackageProductListDelegate SendPackageProductList;
    public delegate void SendPackageProductListDelegate();

    /// <summary>
    /// Buys the selected package. It is reachable only while the button is shown, which
    /// UpdatePackageProductList limits to a non-empty list.
    /// </summary>
    private void BuyPackageProduct()
    {
        SendPurchaseProductBegin(m_PackageProductList[m_nSelectedPackageProduct].ProductId, m_PackageProductList[m_nSelectedPackageProduct].InAppProductId, 2);
    }

    /// <summary>
    /// Applies only when the given product is the selected one. It then adds one to its BuyCount,
    /// sets the buy button from Buyable, and returns the new count, for example 0 becoming 1. Any
    /// other product id returns -1 and changes nothing.
    /// </summary>
    public int UpdatePackageProductBuyCount(int productId)
    {
        if(m_PackageProductList[m_nSelectedPackageProduct].ProductId == productId)
        {
            m_PackageProductList[m_nSelectedPackageProduct].BuyCount++;

            Transform background = _displayObjects[_currentDisplayIndex].Find("Background");
            Button button = background.Find("Button").GetComponent<Button>();
            button.interactable = m_PackageProductList[m_nSelectedPackageProduct].Buyable;

            return m_PackageProductList[m_nSelectedPackageProduct].BuyCount;
        }

        return -1;
    }
    /// <summary>
    /// Returns the price string only for the selected product, and null for any other id.
    /// </summary>
    public string GetPackageProductPrice(int productId)
    {
        if (m_PackageProductList[m_nSelectedPackageProduct].ProductId == productId)
        {
            return m_PackageProductList[m_nSelectedPackageProduct].PriceString;
        }

        return null;
    }

    /// <summary>
    /// Selects the product with the given id. If none matches, the previous selection stays. It
    /// then turns on the matching inner toggle, whose listener shows the product.
    /// </summary>
    public void SetPackageToggle(int productId)
    {
        for (int i = 0; i < m_PackageProductList.Count; i++)
        {
            if (m_PackageProductList[i].ProductId == productId)
            {
                m_nSelectedPackageProduct = i;
                break;
            }
        }
        Transform background = _displayObjects[_currentDisplayIndex].Find("Background");
        Toggle toggle = background.Find("Toggles/Toggle" + m_nSelectedPackageProduct).GetComponent<Toggle>();
        toggle.isOn = true;

    }
    /// <summary>
    /// The index comes from the last character of the toggle's name, so names up to Toggle9 work
    /// ("Toggle3" gives 3). Selection swaps the label between the selected and unselected colors
    /// used by ChangeToggleLabel.
    /// </summary>
    private void OnValueChangedPackage(Toggle toggle)
    {
        int index = int.Parse(toggle.name.Substring(toggle.name.Length - 1));
        Text labelText = toggle.transform.Find("Label").GetComponent<Text>();

        if (toggle.isOn)
        {
            labelText.color = new Color32(0x6D, 0x3C, 0x1E, 0xFF);
            DisplayPackage(index);            
        }
        else
        {
            labelText.color = new Color32(0xDB, 0xA7, 0x71, 0xFF);
        }
  }

    /// <summary>
    /// Stores nIdx as the selection and shows that product's image, price and buyability. nIdx has
    /// to be inside the list.
    /// </summary>
    private void DisplayPackage(int nIdx)
    {
        m_nSelectedPackageProduct = nIdx;
        Transform background = _displayObjects[_currentDisplayIndex].Find("Background");

        Image image = background.Find("Image").GetComponent<Image>();
        if (image != null)
        {
            Config.instance.SetImage(image, m_PackageProductList[nIdx].ImageName);
        }

        Button button = background.Find("Button").GetComponent<Button>();
        button.interactable = m_PackageProductList[nIdx].Buyable;

        Text text = background.Find("Button/Text").GetComponent<Text>();
        text.text = m_PackageProductList[nIdx].PriceString;
    }
    /// <summary>
    /// Restyles all eight display toggles, hidden ones included: the selected one gets the selected
    /// color and its outline, the rest the unselected color without outline.
    /// </summary>
    private void ChangeToggleLabel()
    {
		for (int i = 0; i < _displayCount; i++)
		{
			Transform toggleTransform = _toggles.Find("Toggle" + i);
			
			Outline toggleOutline = toggleTransform.Find("Label").GetComponent<Outline>();
			Text toggleText = toggleTransform.Find("Label").GetComponent<Text>();    
			Toggle toggle = toggleTransform.GetComponent<Toggle>();
			
			if ( toggle.isOn )
			{
				toggleText.color = new Color32(0x6D, 0x3C, 0x1E, 0xFF);
				toggleOutline.enabled = true;
			}
			else
			{
				toggleText.color = new Color32(0xDB, 0xA7, 0x71, 0xFF);
				toggleOutline.enabled = false;
			}
		}
    }

// Create

    private void CreateInfoPopup(int ID, int petInstanceID = -1)
    {
        // Create과 Show의 구분이 구체적이지 않아서 리소스가 없는 경우에는 넘어가도록 처리한다.
        if ( ID == 0 )
        {
            return;
        }

        // A petInstanceID of -1, the default, builds the item popup. Any other value builds the
        // pet popup for that instance.
        if (petInstanceID == -1)
        {
            RectTransform _rect = null;
            Transform _popup = null;
            Item item = null;

            //Popup Item Valence
            {
                // A new item popup is instantiated on every call and stretched over the popup
                // background with zero offsets. Its close button destroys it through
                // DestroyInfoPopup.
                _popupItemInfo = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "PopupInfo")).transform;
                _popup = _popupItemInfo.Find("ImageItemInfo");

                _rect = _popupItemInfo.GetComponent<RectTransform>();

                _rect.SetParent(_popupBackground);
                _rect.name = "PopupInfo";
                _rect.anchoredPosition3D = new Vector3(0, 0, 0);

                _rect.offsetMax = new Vector2(0, 0);
                _rect.offsetMin = new Vector2(0, 0);

                _rect.localEulerAngles = new Vector3(0, 0, 0);
                _rect.localScale = new Vector3(1, 1, 1);

                _popup.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
                _popup.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];

                _popup.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
                _popup.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(DestroyInfoPopup);

                item = Config.instance.ItemList.Find(match => match.ItemId == ID);

                _popup.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
                // The item frame always uses grade 1, grd_01, whatever the item's grade.
                _popup.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + 1.ToString("D2"));
                
                _popup.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
                _popup.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;
                _popup.Find("ItemName").GetComponent<Text>().text = item.Name;

                _popup.Find("Item/ImageEquipment").gameObject.SetActive(true);

                int? requiredHeroLevel = item.CsRequiredHeroLevel;

                // If the required level exceeds the character's level, both lines use the Warning
                // color; otherwise Normal. A null requirement prints as an empty string, because
                // int?.ToString() returns "" when there is no value.
                if (requiredHeroLevel.HasValue && requiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
                {
                    _popup.Find("Item/TextLvl").GetComponent<Text>().text = GetTextColor(ColorType.Warning, Config.instance.Dic["A03_TXT_058"]);
                    _popup.Find("Item/TextLvl/Text").GetComponent<Text>().text = GetTextColor(ColorType.Warning, String.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel.ToString()));
                }
                else
                {
                    _popup.Find("Item/TextLvl").GetComponent<Text>().text = GetTextColor(ColorType.Normal, Config.instance.Dic["A03_TXT_058"]);
                    _popup.Find("Item/TextLvl/Text").GetComponent<Text>().text = GetTextColor(ColorType.Normal, String.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel.ToString()));
                }

                _popup.Find("TextDescription").GetComponent<Text>().text = item.Description;
            }
        }
        else
        {
            // The pet popup is created once under the Canvas2 object and reused afterwards. Each
            // call reactivates it and moves it to the last sibling so it draws above its siblings.
            Pet pet = Config.instance.PetList.Find(match => match.PetId == ID);
            PetInstance petInstance = Config.instance.PetInstanceList.Find(match => match.PetInstanceId == petInstanceID);

            //Popup Pet Valence Initiallization
            {
                if (_popupPetInfo == null)
                {
                    _popupPetInfo = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PopupPetInfo").transform);
                    _popupPetInfo.name = "PopupPetInfo";

                    RectTransform _rect = _popupPetInfo.GetComponent<RectTransform>();

                    _rect.SetParent(GameObject.Find("Canvas2").transform);
                    _rect.anchoredPosition3D = new Vector3(1, 1, 1);

                    _rect.offsetMax = new Vector2(0, 0);
                    _rect.offsetMin = new Vector2(0, 0);

                    _rect.localScale = new Vector3(1, 1, 1);
                    _rect.localEulerAngles = new Vector3(0, 0, 0);
                }

                _popupPetInfo.gameObject.SetActive(true);
                _popupPetInfo.SetAsLastSibling();

                Attribute[] attributes = null;
                Attribute[] attributes2 = null;
                PetLevel petLevel = null;

                Transform anotherParentTransform = _popupPetInfo.Find("AdditionalOption");
                Transform parentTransform = _popupPetInfo.Find("BasicOption");
                Transform parentAnotherOptionTransform = parentTransform.Find("Sections/OptionSection");
                Transform anotherParentOptionTransform = anotherParentTransform.Find("RaritySection");

                float[] options = null;
                float[] options2 = null;

                // Each attribute array pairs by position with a value array: the 13 instance
                // attributes with options2, and the 11 base stats with options. Reordering one
                // array without the other puts values under the wrong labels.
                attributes = new Attribute[13] { Attribute.DamageReflex, Attribute.HpPerHit, Attribute.DamageReduction, Attribute.HpAmp, Attribute.Dodge, Attribute.AddDamage, Attribute.Accuracy
                                               , Attribute.Critical, Attribute.MagicalDefenseAmp, Attribute.MagicalOffenseAmp, Attribute.MaxHp, Attribute.PhysicalDefenseAmp, Attribute.PhysicalOffenseAmp };

                attributes2 = new Attribute[11] { Attribute.PhysicalOffense, Attribute.MagicalOffense, Attribute.PhysicalDefense, Attribute.MagicalDefense, Attribute.Accuracy, Attribute.MoveSpeed
                                            , Attribute.AddDamage, Attribute.Dodge, Attribute.HpAmp, Attribute.HpPerHit, Attribute.MaxHp };

                // Base stats come from the first entry of the pet's level list, and the level
                // label and disassemble price use that same level.
                petLevel = pet.PetLevelList[0];

                // Each instance value is looked up by AttrId equal to the attribute's integer
                // value. A missing attribute gives 0, and InitPetOptions hides zero values.
                options2 = new float[13] {
                     petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.DamageReflex)) == null 
                     ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.DamageReflex)).Value,

                     petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.HpPerHit)) == null 
                     ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.HpPerHit)).Value,

                     petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.DamageReduction)) == null 
                     ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.DamageReduction)).Value,

                     petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.HpAmp)) == null 
                     ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.HpAmp)).Value,

                     petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.Dodge)) == null 
                     ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.Dodge)).Value,

                     petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.AddDamage)) == null 
                     ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.AddDamage)).Value,

                     petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.Accuracy)) == null 
                     ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.Accuracy)).Value,

                     petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.Critical)) == null 
                     ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.Critical)).Value,

                     petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.MagicalDefenseAmp)) == null 
                     ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.MagicalDefenseAmp)).Value,

                     petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.MagicalOffenseAmp)) == null 
                     ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.MagicalOffenseAmp)).Value,

                     petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.MaxHp)) == null 
                     ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.MaxHp)).Value,

                     petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.PhysicalDefenseAmp)) == null 
                     ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.PhysicalDefenseAmp)).Value,

                     petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.PhysicalOffenseAmp)) == null 
                     ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.PhysicalOffenseAmp)).Value};

                options = new float[11] {
                     petLevel.PhysicalOffense,
                     petLevel.MagicalOffense,
                     petLevel.PhysicalDefense,
                     petLevel.MagicalDefense,
                     petLevel.Accuracy,
                     petLevel.MoveSpeed,
                     petLevel.AddDamage,
                     petLevel.Dodge,
                     petLevel.HpAmp,
                     petLevel.HpPerHit,
                     petLevel.MaxHp
                };

                parentTransform.Find("Sections/PetSection/Slot/ImagePet").gameObject.SetActive(true);
                parentTransform.Find("Sections/PetSection/TextBP").gameObject.SetActive(false);

                anotherParentTransform.Find("RaritySection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];

                parentTransform.Find("Sections/ButtonSection/ButtonDisassemble/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_039"];
                parentTransform.Find("Sections/ButtonSection/ButtonEquip/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_038"];
                parentTransform.Find("Sections/OptionSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];

                parentTransform.Find("Sections/PetSection/Slot/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (pet.PhaseId + 1).ToString("D2"));
                parentTransform.Find("Sections/PetSection/Slot/ImagePet").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + petLevel.PetId);
                parentTransform.Find("Sections/PetSection/Slot/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], petLevel.Level);
                parentTransform.Find("Sections/PetSection/TextBP").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_181"];
                parentTransform.Find("Sections/PetSection/TextBP/TextValue").GetComponent<Text>().text = "0";
                parentTransform.Find("Sections/PetSection/TextGrade").GetComponent<Text>().text = pet.TypeName;
                parentTransform.Find("Sections/PriceSection/TextPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_053"];
                // The disassemble value is grouped with commas: 12345 shows "12,345", and 0 shows
                // "0" because of the final 0 placeholder.
                parentTransform.Find("Sections/PriceSection/TextPrice/TextValue").GetComponent<Text>().text = pet.PetLevelList.Find(a => a.Level == petLevel.Level).DisassembleHeart.ToString("#,###,##0");

                parentTransform.Find("Sections/QualificationSection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_279"];
                parentTransform.Find("Sections/QualificationSection/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_189"];
                parentTransform.Find("Sections/QualificationSection/TextLevel").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_190"];
                parentTransform.Find("Sections/QualificationSection/TextLevel/TextValue").GetComponent<Text>().text = pet.RequiredHeroLevel.ToString();
                parentTransform.Find("Sections/QualificationSection/TextJob/TextValue").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_025"];

                ColorType effect = ColorType.Normal;

                // The name color is keyed on PhaseId + 1: 1 is Magic, 2 is Rare, 3 is Unique,
                // anything else is Normal. For example, PhaseId 0 gives Magic, and the frame
                // sprite above becomes grd_01.
                switch (pet.PhaseId + 1)
                {
                    case 1:
                        effect = ColorType.Magic;
                        break;
                    case 2:
                        effect = ColorType.Rare;
                        break;
                    case 3:
                        effect = ColorType.Unique;
                        break;
                }

                parentTransform.Find("TextName").GetComponent<Text>().text = GetTextColor(effect, pet.Name);

                // Instance attributes go into the rarity section and base stats into the option
                // section.
                InitPetOptions(attributes, options2, anotherParentOptionTransform);
                InitPetOptions(attributes2, options, parentAnotherOptionTransform);

                Transform basicTransform = _popupPetInfo.Find("BasicOption");

                basicTransform.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
                // Closing only hides the pet popup so it can be reused. DestroyInfoPopup destroys
                // it instead.
                basicTransform.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    if (_popupPetInfo != null)
                    {
                        _popupPetInfo.gameObject.SetActive(false);
                    }
                });

                // Disassemble and equip are hidden, because the popup here only shows information.
                basicTransform.Find("Sections/ButtonSection/ButtonDisassemble").gameObject.SetActive(false);
                basicTransform.Find("Sections/ButtonSection/ButtonEquip").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Replaces the toggle's listeners with one that forwards every change, on or off, to
    /// OnToggleValueChanged. When the group switches selection, the old toggle's off event returns
    /// early there, because its index still equals _currentDisplayIndex.
    /// </summary>
    private void CreateToggleListener(string path)
    {
        Toggle toggle = _popupBackground.Find(path).GetComponent<Toggle>();
        toggle.onValueChanged.RemoveAllListeners();
        toggle.onValueChanged.AddListener(
            delegate (bool isOn)
            {
                OnToggleValueChanged(toggle, isOn);
            });
    }

// Destroy

    private void DestroyInfoPopup()
    {
        // Destroys whichever info popups exist. Unity treats a destroyed object as equal to null,
        // so the pet branch of CreateInfoPopup builds a new pet popup afterwards.
        if (_popupItemInfo != null)
        {
            Destroy(_popupItemInfo.gameObject);
        }
        if (_popupPetInfo != null)
        {
            Destroy(_popupPetInfo.gameObject);
        }
    }

// Init 

    private void InitDisplay()
    {
        // Creates eight toggles from one prefab, named Toggle0 to Toggle7 so OnToggleValueChanged
        // can parse the display index from the name.
        GameObject displayToggleArea = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "Toggle0");

        // Labels indexed by display number, matching _displayNames position for position.
        string[] displayName = new string[] { Config.instance.Dic["A35_BTN_008"], 
                                              Config.instance.Dic["A35_BTN_005"],
                                              Config.instance.Dic["A35_BTN_003"],
                                              Config.instance.Dic["A35_BTN_029"],
                                              Config.instance.Dic["A35_BTN_013"],
                                              Config.instance.Dic["A35_BTN_027"],
                                              Config.instance.Dic["A35_BTN_028"],
                                              Config.instance.Dic["A35_BTN_030"] };

        Transform toggles = _popupBackground.Find("Toggles");

        for (int count = 0; count < _displayCount; count++)
        {
            Transform toggleTransform = Instantiate(displayToggleArea).transform;

            RectTransform toggleListRectTransform = toggleTransform.GetComponent<RectTransform>();

            toggleTransform.SetParent(toggles);
            toggleTransform.name = "Toggle" + count;
            toggleListRectTransform.localScale = new Vector3(1, 1, 1);
            toggleListRectTransform.anchoredPosition3D = new Vector3(0, 0, 0);

            // Joins the ToggleGroup found on a parent. This works only after SetParent, so the two
            // steps cannot swap order.
            toggleTransform.GetComponent<Toggle>().group = toggleTransform.GetComponentInParent<ToggleGroup>();
        }
        
        // Each event in EventList moves its toggle to the end, so listed toggles end up in
        // EventList order after the unlisted ones. For example, ids 3 then 1 give the order 0, 1,
        // 3, 5, 6, 7, 4, 2. SetToggle(int) indexes this sibling order.
        for (int i = 0; i < Config.instance.EventList.Count; i++)
        {
            switch (Config.instance.EventList[i].EventId)
            {
                case 1:
                    toggles.Find("Toggle2").SetAsLastSibling();
                    break;
                case 2:
                    toggles.Find("Toggle3").SetAsLastSibling();
                    break;
                case 3:
                    toggles.Find("Toggle4").SetAsLastSibling();
                    break;
                case 4:
                    toggles.Find("Toggle1").SetAsLastSibling();
                    break;
                case 5:
                    toggles.Find("Toggle5").SetAsLastSibling();
                    break;
                case 6:
                    toggles.Find("Toggle6").SetAsLastSibling();
                    break;
                case 7:
                    toggles.Find("Toggle0").SetAsLastSibling();
                    break;
                case 8:
                    toggles.Find("Toggle7").SetAsLastSibling();
                    break;
            }
        }

        PurchaseProduct purc = null;


        // Every toggle gets its label and listener, then is shown only while its event is running:
        // start time no later than server time and end time after it. Display 4 is always shown,
        // displays 1, 5 and 6 also need Display, 7 also needs BuyCount 0, and 3 ends at
        // RewardEndTime.
        for (int count = 0; count < _displayCount; count++)
        {
            bool isOperating = false;

            _popupBackground.Find("Toggles/Toggle" + count + "/Label").GetComponent<Text>().text = displayName[count];

            CreateToggleListener("Toggles/Toggle" + count);
            switch (count)
            {
                case 0:
                    isOperating = Config.instance.FirstChargeEvent != null && Config.instance.FirstChargeEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 && Config.instance.FirstChargeEvent.EndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0;
                    break;
                case 1:
                    purc = Config.instance.PurchaseProductList.Find(type => type.Type == 3);
                    isOperating = purc != null && purc.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 && purc.EndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0 && purc.Display;
                    break;
                case 2:
                    isOperating = Config.instance.DungeonKingEvent != null && Config.instance.DungeonKingEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 && Config.instance.DungeonKingEvent.EndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0;
                    break;
                case 3:
                    isOperating = Config.instance.LuckyBagEvent != null && Config.instance.LuckyBagEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 && Config.instance.LuckyBagEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0;
                    break;
                case 4:
                    isOperating = true;
                    break;
                case 5:
                    purc = Config.instance.PurchaseProductList.Find(type => type.Type == 4);
                    isOperating = purc != null && purc.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 && purc.EndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0 && purc.Display;
                    break;
                case 6:
                    purc = Config.instance.PurchaseProductList.Find(type => type.Type == 5);
                    isOperating = purc != null && purc.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 && purc.EndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0 && purc.Display;
                    break;
                case 7:
                    purc = Config.instance.PurchaseProductList.Find(type => type.Type == 7);
                    isOperating = purc != null && purc.BuyCount == 0 && purc.Display && purc.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 && purc.EndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0;
                    break;
            }

            _popupBackground.Find("Toggles/Toggle" + count).gameObject.SetActive(isOperating);
        }
    }

    /// <summary>
    /// Hides the existing option rows, treating all but two children as rows named TextOption0
    /// upward, then shows one row per positive value. Missing rows are created from a prefab and
    /// named by attribute position. Values must have at least as many elements as attributes.
    /// </summary>
    private void InitPetOptions(Attribute[] attributes, float[] options, Transform parent)
    {
        for (int count = 0; count < parent.childCount - 2; count++)
        {
            parent.Find("TextOption" + count).gameObject.SetActive(false);
        }

        for (int count = 0; count < attributes.Length; count++)
        {
            // Zero or negative values are skipped, so their rows stay hidden.
            if (options[count] <= 0)
            {
                continue;
            }

            Transform tempTransform = parent.Find("TextOption" + count);
            String text = string.Empty;

            if (tempTransform == null)
            {
                GameObject tempGameObject = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt"));
                // Index 1 is the first child's RectTransform, because index 0 is the root's own.
                RectTransform tempRectTransform = tempGameObject.GetComponentsInChildren<RectTransform>()[1];

                tempGameObject.transform.parent = parent;
                tempGameObject.GetComponent<LayoutElement>().preferredWidth = 220;
                tempGameObject.GetComponent<LayoutElement>().preferredHeight = 40;

                tempGameObject.GetComponent<RectTransform>().pivot = Vector2.up;

                tempGameObject.layer = LayerMask.NameToLayer("UI");
                tempGameObject.name = "TextOption" + count;
                tempGameObject.transform.localPosition = Vector3.zero;
                tempGameObject.transform.localScale = Vector3.one;

                tempRectTransform.anchorMax = tempRectTransform.anchorMin = Vector2.right + 0.5f * Vector2.up;
                tempRectTransform.anchoredPosition = 20f * Vector2.right;
                tempRectTransform.gameObject.layer = LayerMask.NameToLayer("UI");
                tempRectTransform.sizeDelta = 50f * Vector2.up + 275f * Vector2.right;

                tempTransform = tempGameObject.transform;
            }

            // Amplification attributes are divided by 100 and passed to a localized format, so 250
            // becomes 2.5. All others use comma grouping, so 1500 shows "1,500".
            if (attributes[count] == Attribute.HpAmp || attributes[count] == Attribute.MagicalDefenseAmp || attributes[count] == Attribute.MagicalOffenseAmp || attributes[count] == Attribute.PhysicalDefenseAmp || attributes[count] == Attribute.PhysicalOffenseAmp)
            {
                text = string.Format(Config.instance.Dic["A03_TXT_203"], (options[count] / 100f).ToString());
            }
            else
            {
                text = options[count].ToString("#,###,##0");
            }

            tempTransform.GetComponent<Text>().text = Config.instance.GetAttrName(Convert.ToInt32(attributes[count]));
            // The label goes on the row's own Text and the value on the second Text under it.
            tempTransform.GetComponentsInChildren<Text>()[1].text = text;
            tempTransform.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fills an existing pet popup like the pet branch of CreateInfoPopup. The instance comes from
    /// the pick-pet product for this pet, so both that product and _popupPetInfo have to exist.
    /// Here the name color is keyed on PhaseId itself, so 1 is Magic, 2 is Rare and 3 is Unique.
    /// </summary>
    private void InitPetString(Pet pet)
    {
        Attribute[] attributes = null;
        Attribute[] attributes2 = null;
        PetLevel petLevel = null;

        Transform anotherParentTransform = _popupPetInfo.Find("AdditionalOption");
        Transform parentTransform = _popupPetInfo.Find("BasicOption");
        Transform parentAnotherOptionTransform = parentTransform.Find("Sections/OptionSection");
        Transform anotherParentOptionTransform = anotherParentTransform.Find("RaritySection");

        float[] options = null;
        float[] options2 = null;

        attributes = new Attribute[13] { Attribute.DamageReflex, Attribute.HpPerHit, Attribute.DamageReduction, Attribute.HpAmp, Attribute.Dodge, Attribute.AddDamage, Attribute.Accuracy
                                       , Attribute.Critical, Attribute.MagicalDefenseAmp, Attribute.MagicalOffenseAmp, Attribute.MaxHp, Attribute.PhysicalDefenseAmp, Attribute.PhysicalOffenseAmp };

        attributes2 = new Attribute[11] { Attribute.PhysicalOffense, Attribute.MagicalOffense, Attribute.PhysicalDefense, Attribute.MagicalDefense, Attribute.Accuracy, Attribute.MoveSpeed
                                    , Attribute.AddDamage, Attribute.Dodge, Attribute.HpAmp, Attribute.HpPerHit, Attribute.MaxHp };

        petLevel = pet.PetLevelList[0];

        PickPetAvailableProduct product = Config.instance.PickPetAvailableProductList.Find(match => match.PetId == pet.PetId);
        PetInstance petInstance = Config.instance.PetInstanceList.Find(match => match.PetInstanceId == product.PetInstanceId);

        options2 = new float[13] {
             petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.DamageReflex)) == null 
             ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.DamageReflex)).Value,

             petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.HpPerHit)) == null 
             ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.HpPerHit)).Value,

             petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.DamageReduction)) == null 
             ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.DamageReduction)).Value,

             petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.HpAmp)) == null 
             ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.HpAmp)).Value,

             petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.Dodge)) == null 
             ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.Dodge)).Value,

             petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.AddDamage)) == null 
             ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.AddDamage)).Value,

             petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.Accuracy)) == null 
             ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.Accuracy)).Value,

             petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.Critical)) == null 
             ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.Critical)).Value,

             petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.MagicalDefenseAmp)) == null 
             ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.MagicalDefenseAmp)).Value,

             petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.MagicalOffenseAmp)) == null 
             ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.MagicalOffenseAmp)).Value,

             petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.MaxHp)) == null 
             ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.MaxHp)).Value,

             petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.PhysicalDefenseAmp)) == null 
             ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.PhysicalDefenseAmp)).Value,

             petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.PhysicalOffenseAmp)) == null 
             ? 0 : petInstance.PetInstanceAttrList.Find(match => match.AttrId == Convert.ToInt32(Attribute.PhysicalOffenseAmp)).Value};

        options = new float[11] {
             petLevel.PhysicalOffense,
             petLevel.MagicalOffense,
             petLevel.PhysicalDefense,
             petLevel.MagicalDefense,
             petLevel.Accuracy,
             petLevel.MoveSpeed,
             petLevel.AddDamage,
             petLevel.Dodge,
             petLevel.HpAmp,
             petLevel.HpPerHit,
             petLevel.MaxHp
        };

        parentTransform.Find("Sections/PetSection/Slot/ImagePet").gameObject.SetActive(true);
        parentTransform.Find("Sections/PetSection/TextBP").gameObject.SetActive(false);

        anotherParentTransform.Find("RaritySection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];

        parentTransform.Find("Sections/ButtonSection/ButtonDisassemble/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_039"];
        parentTransform.Find("Sections/ButtonSection/ButtonEquip/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_038"];
        parentTransform.Find("Sections/OptionSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];

        parentTransform.Find("Sections/PetSection/Slot/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (pet.PhaseId + 1).ToString("D2"));
        parentTransform.Find("Sections/PetSection/Slot/ImagePet").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + petLevel.PetId);
        parentTransform.Find("Sections/PetSection/Slot/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], petLevel.Level);
        parentTransform.Find("Sections/PetSection/TextBP").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_181"];
        parentTransform.Find("Sections/PetSection/TextBP/TextValue").GetComponent<Text>().text = "0";
        parentTransform.Find("Sections/PetSection/TextGrade").GetComponent<Text>().text = pet.TypeName;
        parentTransform.Find("Sections/PriceSection/TextPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_053"];
        parentTransform.Find("Sections/PriceSection/TextPrice/TextValue").GetComponent<Text>().text = pet.PetLevelList.Find(a => a.Level == petLevel.Level).DisassembleHeart.ToString("#,###,##0");

        parentTransform.Find("Sections/QualificationSection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_279"];
        parentTransform.Find("Sections/QualificationSection/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_189"];
        parentTransform.Find("Sections/QualificationSection/TextLevel").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_190"];
        parentTransform.Find("Sections/QualificationSection/TextLevel/TextValue").GetComponent<Text>().text = pet.RequiredHeroLevel.ToString();
        parentTransform.Find("Sections/QualificationSection/TextJob/TextValue").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_025"];

        ColorType effect = ColorType.Normal;

        switch (pet.PhaseId)
        {
            case 1:
                effect = ColorType.Magic;
                break;
            case 2:
                effect = ColorType.Rare;
                break;
            case 3:
                effect = ColorType.Unique;
                break;
        }

        parentTransform.Find("TextName").GetComponent<Text>().text = GetTextColor(effect, pet.Name);

        InitPetOptions(attributes, options2, anotherParentOptionTransform);
        InitPetOptions(attributes2, options, parentAnotherOptionTransform);
    }

    /// <summary>
    /// Sets the -1 sentinels and caches the background and its toggle container, which every later
    /// step looks up through.
    /// </summary>
    private void InitVariables()
    {
        _currentDisplayIndex = -1;
        _isInit = new bool[_displayCount];
        _popupBackground = transform.Find("PopupBackground");
        _selectedIndex = -1;
        _toggles = _popupBackground.Find("Toggles");
    }

    /// <summary>
    /// Preloads one prefab per display and allocates the instance array, whose slots stay null
    /// until ChangeDisplay fills them.
    /// </summary>
    private void LoadResources()
    {
        _displayAssets = new GameObject[_displayCount];
        _displayObjects = new Transform[_displayCount];

        for (int count = 0; count < _displayCount; count++)
        {
            _displayAssets[count] = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", _displayNames[count]);
        }
    }

    /// <summary>
    /// Refuses any change while a reward request is pending by turning the previous toggle back on.
    /// Otherwise it parses the number after the six letters of "Toggle" ("Toggle3" gives 3),
    /// ignores the already current index, and switches the display. A name that does not parse is
    /// logged.
    /// </summary>
    private void OnToggleValueChanged(Toggle toggle, bool isOn)
    {
        if (_selectedIndex != -1)
        {
            _beforeSelectedToggle.isOn = true;
            return;
        }

        int parseInt;

        if (int.TryParse(toggle.name.Substring(6), out parseInt))
        {
            if (_currentDisplayIndex == parseInt)
            {
                return;
            }

            _beforeSelectedToggle = toggle;
            _currentDisplayIndex = parseInt;
            ChangeToggleLabel();
            ChangeDisplay();
        }
        else
        {
            Debug.LogError("PopupNewServerControl : OnToggleValueChanged");
        }
    }

    /// <summary>
    /// Ignored while another reward request is pending. The lock is set before the event is
    /// invoked, so the Receive method can read the row index.
    /// </summary>
    private void SendRewardReceive(SendEventRewardReceiveDelegate action, int entryID, int index)
    {
        if (_selectedIndex != -1)
        {
            return;
        }

		{
			// 달의 축복 팝업 갱신하기 이 팝업에서 보상을 받는 경우 + 달의 축복 아이템이 적용되어 있는 경우 경고 창을 띠어준다
			if ((Config.instance.SelectedPlayCharacter.FullMoonBuffId > 0) &&
				(action == SendLuckyBagEventRewardReceive) &&
				(entryID == 1))
			{
				// On this path the lock and the request wait for the first confirmation button.
				// Dismissing with the second button leaves nothing pending.
				Confirm(Config.instance.Dic["A35_TXT_066"], Config.instance.Dic["A03_BTN_011"], Config.instance.Dic["A03_BTN_012"], delegate ()
				{
					_selectedIndex = index;
					action(entryID);
				}
				, null
				);
			}
			else
			{
				_selectedIndex = index;
				action(entryID);
			}
		}
    }

    /// <summary>
    /// Finds the row named Item plus index. For index -1 no row matches, which only the
    /// first-charge, lucky-bag and package cases tolerate. The toggle badges are recomputed first
    /// on every call.
    /// </summary>
    private void UpdateButton(ButtonType type, int index)
    {
        Transform background = _displayObjects[_currentDisplayIndex].Find("Background");
        Transform specificContentTransform = background.Find("Frame/Scroll View/Viewport/Content/Item" + index);

		UpdateTogglesMark();

        switch (_currentDisplayIndex)
        {
            case 0:
                background.Find("Frame/Buttons/Button_Get").gameObject.SetActive(type == ButtonType.Get);
                background.Find("Frame/Buttons/Button_Purchase").gameObject.SetActive(type == ButtonType.Purchase);
                background.Find("Frame/Buttons/Button_Receive").gameObject.SetActive(type == ButtonType.Receive);
                break;
            case 1:
            case 5:
            case 6:
                // Receive makes the button clickable. Interactable shows the same button but not
                // clickable.
                specificContentTransform.Find("Description/Item/Buttons/Button_Receive").GetComponent<Button>().interactable = type == ButtonType.Receive; 
                specificContentTransform.Find("Description/Item/Buttons/Button_Deadline").gameObject.SetActive(type == ButtonType.Deadline);
                specificContentTransform.Find("Description/Item/Buttons/Button_Fail").gameObject.SetActive(type == ButtonType.Fail);
                specificContentTransform.Find("Description/Item/Buttons/Button_Get").gameObject.SetActive(type == ButtonType.Get);
                specificContentTransform.Find("Description/Item/Buttons/Button_Receive").gameObject.SetActive(type == ButtonType.Receive || type == ButtonType.Interactable);
                break;
            case 2:
                // Each of the four buttons is set on or off, so exactly the one matching type
                // stays active.
                specificContentTransform.Find("Description/Item/Buttons/Button_Fail").gameObject.SetActive(type == ButtonType.Fail);
                specificContentTransform.Find("Description/Item/Buttons/Button_Get").gameObject.SetActive(type == ButtonType.Get);
                specificContentTransform.Find("Description/Item/Buttons/Button_Rank").gameObject.SetActive(type == ButtonType.Rank);
                specificContentTransform.Find("Description/Item/Buttons/Button_Receive").gameObject.SetActive(type == ButtonType.Receive);
                break;
            case 3:
				// Ignores type and index and re-evaluates every lucky-bag row against the current
				// held count.
				int itemCount = Config.instance.SelectedPlayCharacter.GetItemCount(Config.instance.LuckyBagEvent.LuckyBagItemId);

				// 보유수량 업데이트
				background.Find("Frame/Ribbon/Description").GetComponent<Text>().text = String.Format(Config.instance.Dic["A35_TXT_007"], itemCount);

				// 각각의 보상 관련 버튼 처리 갱신
				for (int entryIndex = 0; entryIndex < Config.instance.LuckyBagEvent.LuckyBagEventRewardEntryList.Count; entryIndex++)
				{
					var luckyEntry = Config.instance.LuckyBagEvent.LuckyBagEventRewardEntryList.Find(delegate (LuckyBagEventRewardEntry match)
					{
						return match.EntryId == entryIndex + 1;
					}
					);

					// 교환 가능한 수량 처리
					if ( luckyEntry.ExchangeableCount == 0 )
					{
						// An ExchangeableCount of 0 means no cap, so only the held count has to
						// reach the requirement. With a cap, some exchanges must remain. For
						// example: requirement 10, held 12, cap 3, received 3 leaves 0 remaining,
						// so the button is disabled.
						background.Find("Frame/Scroll View/Viewport/Content/Item" + entryIndex + "/Description/Item/Buttons/Button_Receive").GetComponent<Button>().interactable = itemCount >= luckyEntry.RequiredLuckyBagCount;
					}
					else
					{
						background.Find("Frame/Scroll View/Viewport/Content/Item" + entryIndex + "/Description/Item/Buttons/Button_Receive").GetComponent<Button>().interactable = (itemCount >= luckyEntry.RequiredLuckyBagCount && ((luckyEntry.ExchangeableCount - luckyEntry.RewardCount) > 0));
					}

					// The remaining-count label appears only for capped entries. Its color
					// switches when the remaining count reaches zero.
					background.Find("Frame/Scroll View/Viewport/Content/Item" + entryIndex + "/Title/TextCount").gameObject.SetActive(luckyEntry.ExchangeableCount > 0);
					background.Find("Frame/Scroll View/Viewport/Content/Item" + entryIndex + "/Title/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A35_TXT_073"], (luckyEntry.ExchangeableCount - luckyEntry.RewardCount).ToString());
					background.Find("Frame/Scroll View/Viewport/Content/Item" + entryIndex + "/Title/TextCount").GetComponent<Text>().color = ((luckyEntry.ExchangeableCount - luckyEntry.RewardCount) > 0) ? new Color(255, 255, 255, 255) : new Color(255, 0, 0, 255);
				}
				
                break;
            case 4:
                break;
        }
    }

    /// <summary>
    /// Clears every toggle's notice mark, then sets one per source. Toggle0 is marked while the
    /// first-charge reward is unreceived. Toggles 1, 5 and 6 are marked before their deadline if
    /// any entry is reachable by level and not yet rewarded. Toggle2 is marked if any dungeon
    /// entry's clear count is met and not rewarded.
    /// </summary>
    private void UpdateTogglesMark()
    {
        Transform toggles = _popupBackground.Find("Toggles");

        for (int count = 0; count < toggles.childCount; count++)
        {
            toggles.Find("Toggle" + count.ToString() + "/ContentsNoticeMark").gameObject.SetActive(false);
        }

        if (Config.instance.FirstChargeEvent != null && !Config.instance.FirstChargeEvent.FirstChargeEventRewardReceived)
        {
            toggles.Find("Toggle0/ContentsNoticeMark").gameObject.SetActive(true);
        }

        if (Config.instance.LevelUpPackageEvent.LevelUpPackageRemainingTime - Time.realtimeSinceStartup > 0)
        {
            // Stops at the first qualifying entry, since one is enough to show the mark.
            for (int count = 0; count < Config.instance.LevelUpPackageEvent.LevelUpPackageEventEntryList.Count; count++)
            {
                LevelUpPackageEventEntry entry = Config.instance.LevelUpPackageEvent.LevelUpPackageEventEntryList.Find(match => match.EntryId == count + 1);

                if (Config.instance.SelectedPlayCharacter.TotalLevel >= entry.RequiredHeroLevel && !(entry.IsRewarded))
                {
                    toggles.Find("Toggle1/ContentsNoticeMark").gameObject.SetActive(true);

                    break;
                }
            }
        }

        if (Config.instance.LevelUpPackageEvent2.LevelUpPackage2RemainingTime - Time.realtimeSinceStartup > 0)
        {
            for (int count = 0; count < Config.instance.LevelUpPackageEvent2.LevelUpPackageEvent2EntryList.Count; count++)
            {
                LevelUpPackageEvent2Entry entry = Config.instance.LevelUpPackageEvent2.LevelUpPackageEvent2EntryList.Find(match => match.EntryId == count + 1);

                if (Config.instance.SelectedPlayCharacter.TotalLevel >= entry.RequiredHeroLevel && !(entry.IsRewarded))
                {
                    toggles.Find("Toggle5/ContentsNoticeMark").gameObject.SetActive(true);

                    break;
                }
            }
        }

        if (Config.instance.LevelUpPackageEvent3.LevelUpPackage3RemainingTime - Time.realtimeSinceStartup > 0)
        {
            for (int count = 0; count < Config.instance.LevelUpPackageEvent3.LevelUpPackageEvent3EntryList.Count; count++)
            {
                LevelUpPackageEvent3Entry entry = Config.instance.LevelUpPackageEvent3.LevelUpPackageEvent3EntryList.Find(match => match.EntryId == count + 1);

                if (Config.instance.SelectedPlayCharacter.TotalLevel >= entry.RequiredHeroLevel && !(entry.IsRewarded))
                {
                    toggles.Find("Toggle6/ContentsNoticeMark").gameObject.SetActive(true);

                    break;
                }
            }
        }

        // The null check sits in the loop condition, so a missing dungeon event runs the loop zero
        // times.
        for (int count = 0; Config.instance.DungeonKingEvent != null && count < Config.instance.DungeonKingEvent.DungeonKingEventEntryList.Count; count++)
        {
            DungeonKingEventEntry entry = Config.instance.DungeonKingEvent.DungeonKingEventEntryList.Find(match => match.EntryId == count + 1);

            if (Config.instance.DungeonKingEvent.DungeonKingEventClearCount >= entry.RequiredClearCount && !(entry.IsRewarded))
            {
                toggles.Find("Toggle2/ContentsNoticeMark").gameObject.SetActive(true);

                break;
            }
        }
    }

// Receive
    public void ReceiveFirstChargeEventRewardReceive(bool isSucceeded)
    {
        // UpdateButton acts on _currentDisplayIndex, so the Get state lands on the first-charge
        // buttons only while display 0 is current. The lock is cleared whether or not the request
        // succeeded.
        if (isSucceeded)
        {
            UpdateButton(ButtonType.Get, -1);
        }

        _selectedIndex = -1;
    }

    public void ReceiveLuckyBagEventRewardReceive(bool isSucceeded)
    {
        // On success the stored row index is used. For the lucky-bag display, UpdateButton
        // recounts every row anyway. The lock is cleared in both outcomes.
        if (isSucceeded)
        {
            UpdateButton(ButtonType.Get, _selectedIndex);
        }

        _selectedIndex = -1;
    }

    public void ReceiveDungeonKingEventRewardReceive(bool isSucceeded)
    {
        // On success the stored dungeon row switches to Get, and the lock is cleared in both
        // outcomes.
        if (isSucceeded)
        {
            UpdateButton(ButtonType.Get, _selectedIndex);
        }

        _selectedIndex = -1;
    }

    public void ReceiveLevelUpPackageEventRewardReceive(bool isSucceeded)
    {
        // On success the stored level-up row switches to Get, and the lock is cleared in both
        // outcomes.
        if (isSucceeded)
        {
            UpdateButton(ButtonType.Get, _selectedIndex);
        }

        _selectedIndex = -1;
    }

    public void ReceiveLuckyBagAcquired()
    {
    }

    public void ReceiveDungeonKingEventClearCountChanged()
    {
    }

    /// <summary>
    /// Indexes only active toggles, in sibling order after InitDisplay's reordering, so 0 is the
    /// first visible tab rather than Toggle0. An index past the visible count throws.
    /// </summary>
    public void SetToggle(int toggleIndex)
    {
        _popupBackground.Find("Toggles").GetComponentsInChildren<Toggle>(false)[toggleIndex].isOn = true;
    }

    /// <summary>
    /// Looks the toggle up by name, for example "Toggle4", whether or not earlier toggles are
    /// hidden.
    /// </summary>
    public void SetToggle(string toggleName)
    {
        _popupBackground.Find("Toggles/" + toggleName).GetComponent<Toggle>().isOn = true;
    }
}
