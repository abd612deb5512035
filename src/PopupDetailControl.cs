/*
 * Fills and drives a player-detail popup for another hero. SettingInfo writes that hero's labels,
 * lays gear icons into slot buttons, wires the Friend and Block buttons, and spawns a 3D model
 * under a dedicated camera. Clicking a filled gear slot hides that camera and opens a shared
 * gear-info popup, which OpenGearPopup creates on first use and rebuilds for each item;
 * CloseGearPopup destroys the generated rows and shows the camera again. Social buttons only check
 * local limits and party state, then raise events or toasts for subscribers. Awake must run before
 * SettingInfo because every lookup starts from the background transform it caches, and child paths
 * must match the prefab hierarchy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The prefab under this object must contain PopupBackground with CharacterBox and Section0 to
/// Section2. The gear-info and alert pop-ups are created later as direct children of this
/// transform, next to PopupBackground.
/// </summary>
public class PopupDetailControl : MonoBehaviour
{
    /// <summary>
    /// Root for every section lookup. It is cached once in Awake and never reassigned.
    /// </summary>
    private Transform m_trnfBg;
    /// <summary>
    /// The hero last passed to SettingInfo. Later click handlers read it for whisper, party invite,
    /// friend toasts and alert text, so they assume SettingInfo has already run.
    /// </summary>
    private AccountHero m_accountHero;
    private Transform m_trnfCharacterBox;
    /// <summary>
    /// Holds the loaded prefab asset, not a scene instance. CreateInfoOpt clones it for each
    /// generated option row.
    /// </summary>
    private Transform m_trnfTextOpt;
    /// <summary>
    /// The currently spawned character model. CreateModel destroys it before spawning a
    /// replacement, so only one model sits under the character box.
    /// </summary>
    private Transform m_trnfModel;

    /// <summary>
    /// Raised by the Friend button with type 1 and by the Block button with type 2, together with
    /// the shown hero's id and name.
    /// </summary>
    public delegate void SendFriendAddDelegate(int nAccountHeroId, int nType, string sName);
    public event SendFriendAddDelegate SendFriendAddEvent;
    /// <summary>
    /// Raised with the shown hero's id once SendPartyInvite's local party checks pass.
    /// </summary>
    public delegate void SendPartyInviteDelegate(int nAccountHeroId);
    public event SendPartyInviteDelegate SendPartyInviteEvent;
    public delegate void GoWhisperDelegate(string sName);
    public event GoWhisperDelegate GoWhisperEvent;
    public delegate void OpenPlayerTradingDelegate();
    /// <summary>
    /// This is a plain delegate field rather than an event, so other code can also assign or invoke
    /// it directly. The Exchange button calls it through OpenPlayerTrading.
    /// </summary>
    public OpenPlayerTradingDelegate OpenPlayerTradingEvent;
    /// <summary>
    /// Every toast in this class passes type 0 and ToastPosition.Center.
    /// </summary>
    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);
    public event ToastingDelegate ToastingEvent;
    public delegate void PlaySoundDelegate(string sSound);
    /// <summary>
    /// Receives a sound key: button clicks pass BTN and toggle clicks pass CHK.
    /// </summary>
    public event PlaySoundDelegate PlaySound;

    /// <summary>
    /// Relation of the shown hero to the local player. It comes from SettingInfo and is overwritten
    /// by UpdateFriendAdd. The Friend button treats 1 as already set, and the Block button treats 2
    /// the same way.
    /// </summary>
    private int m_nFriendType = 0;
    /// <summary>
    /// Set once the gear-info popup exists, so OpenGearPopup builds the popup and its fixed strings
    /// only on first use.
    /// </summary>
    private bool m_bCreateInfo = false;
    /// <summary>
    /// The same lazy-creation flag for the alert popup that the exchange and duel requests share.
    /// </summary>
    private bool m_bCreateAlert = false;

    /// <summary>
    /// The order matters: InitString and InitButton both search under m_trnfBg, which InitTransform
    /// assigns first.
    /// </summary>
    private void Awake()
    {
        InitTransform();
        InitString();
        InitButton();
    }

    private void InitTransform()
    {
        m_trnfBg = this.transform.Find("PopupBackground");
        m_trnfCharacterBox = m_trnfBg.Find("CharacterBox");
        // Only the loaded asset's transform is kept here; nothing is instantiated until
        // CreateInfoOpt runs.
        m_trnfTextOpt = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;
    }

    private void InitString()
    {
        // Sets the static captions once. Per-hero values go into the nested Text children during
        // SettingInfo.
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A22_NAME_001"];

        Transform trnfSection = m_trnfBg.Find("Section1");
        trnfSection.Find("Info/TextName").GetComponent<Text>().text = Config.instance.Dic["A22_TXT_003"];
        trnfSection.Find("Info/TextJob").GetComponent<Text>().text = Config.instance.Dic["A22_TXT_004"];
        trnfSection.Find("Info/TextLevel").GetComponent<Text>().text = Config.instance.Dic["A22_TXT_005"];
        trnfSection.Find("Info/TextGuild").GetComponent<Text>().text = Config.instance.Dic["A22_TXT_006"];
        trnfSection.Find("TextVIP").GetComponent<Text>().text = Config.instance.Dic["A22_TXT_007"];

        trnfSection = m_trnfBg.Find("Section2");
        trnfSection.Find("ButtonFriend/Text").GetComponent<Text>().text = Config.instance.Dic["A22_BTN_005"];
        trnfSection.Find("ButtonBlock/Text").GetComponent<Text>().text = Config.instance.Dic["A22_BTN_006"];
        trnfSection.Find("ButtonWhisper/Text").GetComponent<Text>().text = Config.instance.Dic["A22_BTN_007"];
        trnfSection.Find("ButtonParty/Text").GetComponent<Text>().text = Config.instance.Dic["A22_BTN_008"];
        trnfSection.Find("ButtonExchange/Text").GetComponent<Text>().text = Config.instance.Dic["A22_BTN_009"];
        trnfSection.Find("ButtonDuel/Text").GetComponent<Text>().text = Config.instance.Dic["A22_BTN_010"];
    }

    /// <summary>
    /// Each button drops its listeners before new ones are added, so running this again would not
    /// double the handlers.
    /// </summary>
    private void InitButton()
    {
        Transform trnfSection = m_trnfBg.Find("Section2");
        trnfSection.Find("ButtonWhisper").GetComponent<Button>().onClick.RemoveAllListeners();
        // A whisper click reinstalls the click-sound trigger on the button itself, then the second
        // listener raises GoWhisperEvent with the stored hero name.
        trnfSection.Find("ButtonWhisper").GetComponent<Button>().onClick.AddListener(() =>
        {
            InsertSoundEvent(trnfSection.Find("ButtonWhisper"), 1);
        });
        trnfSection.Find("ButtonWhisper").GetComponent<Button>().onClick.AddListener(GoWhisper);

        trnfSection.Find("ButtonParty").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfSection.Find("ButtonParty").GetComponent<Button>().onClick.AddListener(() => { SendPartyInvite(); });

        trnfSection.Find("ButtonDuel").GetComponent<Button>().onClick.RemoveAllListeners();
        // Duel only shows a toast with the A02_TXT_061 text and opens nothing else.
        trnfSection.Find("ButtonDuel").GetComponent<Button>().onClick.AddListener(() => { ToastingEvent(Config.instance.Dic["A02_TXT_061"], 0, ToastPosition.Center); });
        // Click sounds go through each button's EventTrigger, separately from its onClick
        // listeners.
        InsertSoundEvent(trnfSection.Find("ButtonParty"), 1);
        InsertSoundEvent(trnfSection.Find("ButtonDuel"), 1);

        trnfSection.Find("ButtonExchange").GetComponent<Button>().onClick.RemoveAllListeners();
        // Exchange forwards to OpenPlayerTradingEvent with no local checks.
        trnfSection.Find("ButtonExchange").GetComponent<Button>().onClick.AddListener(() => { OpenPlayerTrading(); });
        InsertSoundEvent(trnfSection.Find("ButtonExchange"), 1);
    }

    /// <summary>
    /// Call this after Awake for each hero shown. The Friend and Block handlers capture
    /// nFriendCount and nBlockCount as they are at this call. In contrast, m_nFriendType is read at
    /// click time and can change through UpdateFriendAdd.
    /// </summary>
    public void SettingInfo(AccountHero accountHero, int nVIP, int nBattlePower, HeroGear[] heroGearArray, int nFriendType, int nFriendCount, int nBlockCount, int nEnemyCount)
    {
        m_accountHero = accountHero;
        m_nFriendType = nFriendType;

        Transform trnfSection = m_trnfBg.Find("Section0");
        // In Arabic the name goes through RTLService conversion before formatting. Other languages
        // use the name unchanged; the level is formatted the same way in both cases.
        if (Config.instance.Language == "ar")
        {
            trnfSection.Find("ImageBanner/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A22_TXT_001"], accountHero.TotalLevel, RTLService.RTL.Convert(accountHero.Name, RTLService.RTL.NumberFormat.Arabic));
        }
        else
        {
            trnfSection.Find("ImageBanner/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A22_TXT_001"], accountHero.TotalLevel, accountHero.Name);
        }
        trnfSection.Find("ImageBPBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A22_TXT_002"], nBattlePower);
        // The enchant and grade values are set ids returned by the two buff searches below, or 0
        // when no configured set matches.
        trnfSection.Find("BottomGroup/ImageEnchantBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A22_BTN_001"], GetEquippedHeroEnchantBuff(heroGearArray));
        trnfSection.Find("BottomGroup/ImageGradeBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A22_BTN_002"], GetEquippedHeroGearGradeBuff(heroGearArray));
        // Achievement and fame ids are passed to their format strings as raw numbers.
        trnfSection.Find("BottomGroup/ImageAchievementBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A22_BTN_003"], accountHero.AchieveId);
        trnfSection.Find("BottomGroup/ImageHonorBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A22_BTN_004"], accountHero.FameId);

        Transform trnfButtonGear;
        // Tracks slot ids already filled in this pass, so a second gear in slot 2 or 4 can spill
        // into the next slot.
        List<int> listSlotId = new List<int>();
        listSlotId.Clear();
        // First resets every slot to empty and non-clickable. Slots with no gear in this hero's
        // array then stay blank, even if the popup showed a different hero before. Each child is
        // optional, hence the null checks.
        for (int index = 0; index < trnfSection.Find("Gears").childCount; index++)
        {
            Transform trnfSlot = trnfSection.Find("Gears").GetChild(index);
            if (trnfSlot.Find("TextTier") != null)
            {
                trnfSlot.Find("TextTier").gameObject.SetActive(false);
            }
            Button buttonSlot = trnfSlot.GetComponent<Button>();
            if (buttonSlot != null)
            {
                buttonSlot.onClick.RemoveAllListeners();
                buttonSlot.interactable = false;
            }
            if (trnfSlot.Find("ImageGear") != null)
            {
                trnfSlot.Find("ImageGear").gameObject.SetActive(false);
            }
            if (trnfSlot.Find("ImageBless") != null)
            {
                trnfSlot.Find("ImageBless").gameObject.SetActive(false);
            }
            if (trnfSlot.Find("TextValue") != null)
            {
                trnfSlot.Find("TextValue").gameObject.SetActive(false);
            }
            if (trnfSlot.Find("ImageOwn") != null)
            {
                trnfSlot.Find("ImageOwn").gameObject.SetActive(false);
            }
        }

        // Fills one slot button per gear in array order, and makes only those buttons
        // interactable.
        for (int index = 0; index < heroGearArray.Length; index++)
        {
            var slotID = heroGearArray[index].EquippedSlotId;
            // Slots 2 and 4 may each appear twice; the second occurrence moves up by one. For
            // example, two gears with EquippedSlotId 4 go to ButtonGear4 and then ButtonGear5.
            if (slotID == 2 || slotID == 4)
            {
                if (listSlotId.Contains(slotID))
                {
                    slotID++;
                }
            }

            // The button is found by name, so each resulting slot id needs a matching child; slot
            // 3, for example, needs Gears/ButtonGear3.
            trnfButtonGear = trnfSection.Find("Gears/ButtonGear" + slotID);
            AssembleGear(trnfButtonGear, heroGearArray[index]);
            listSlotId.Add(slotID);
            // A for loop shares one index variable across iterations, so the lambda below captures
            // this per-iteration copy. Capturing index directly would make every slot read
            // heroGearArray[heroGearArray.Length] when clicked.
            int tmpIndex = index;

            trnfButtonGear.GetComponent<Button>().onClick.RemoveAllListeners();
            trnfButtonGear.GetComponent<Button>().onClick.AddListener(() =>
            {
                // Hides the model camera before the info popup opens. CloseGearPopup turns it back
                // on through RevivalCamera.
                SleepCamera();
                OpenGearPopup(heroGearArray[tmpIndex]);
            });
            InsertSoundEvent(trnfButtonGear, 1);
            trnfButtonGear.GetComponent<Button>().interactable = true;
        }

        trnfSection = m_trnfBg.Find("Section1");
        // Unlike the banner, this name always goes through RTL conversion, whatever the language.
        trnfSection.Find("Info/TextName/Text").GetComponent<Text>().text = RTLService.RTL.Convert(accountHero.Name, RTLService.RTL.NumberFormat.Arabic);
        // The job text is the Name of the first default character whose CharacterId equals the
        // hero's HeroId; such an entry must exist.
        trnfSection.Find("Info/TextJob/Text").GetComponent<Text>().text = Config.instance.DefaultCharacterList.Find(item => item.CharacterId == accountHero.HeroId).Name;
        trnfSection.Find("Info/TextLevel/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A22_TXT_008"], accountHero.TotalLevel);
        if (Config.instance.Language == "ar")
        {
            trnfSection.Find("Info/TextGuild/Text").GetComponent<Text>().text = RTLService.RTL.Convert(accountHero.GuildName, RTLService.RTL.NumberFormat.Arabic);
        }
        else
        {
            trnfSection.Find("Info/TextGuild/Text").GetComponent<Text>().text = accountHero.GuildName;
        }
        // The VIP level comes straight from the argument, not from the hero object.
        trnfSection.Find("TextVIP/Text").GetComponent<Text>().text = nVIP.ToString();

        trnfSection = m_trnfBg.Find("Section2");
        trnfSection.Find("ButtonFriend").GetComponent<Button>().onClick.RemoveAllListeners();
        // Checks run in order. An existing friend (type 1) gets one toast, reaching MaxFriendCount
        // gets another, and otherwise a type-1 request is raised. For example, with MaxFriendCount
        // 50 and nFriendCount 50 the limit toast shows.
        trnfSection.Find("ButtonFriend").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (m_nFriendType == 1)
            {
                ToastingEvent(string.Format(Config.instance.Dic["A22_TXT_021"], m_accountHero.Name), 0, ToastPosition.Center);
            }
            else if (nFriendCount >= Config.instance.GameConfig.MaxFriendCount)
            {
                ToastingEvent(string.Format(Config.instance.Dic["A22_TXT_022"], m_accountHero.Name), 0, ToastPosition.Center);
            }
            else
            {
                SendFriendAdd(accountHero.AccountHeroId, 1, accountHero.Name);
            }
        });
        trnfSection.Find("ButtonBlock").GetComponent<Button>().onClick.RemoveAllListeners();
        // Mirrors the Friend button for blocking: type 2 means already blocked,
        // MaxBlockFriendCount is the cap, and a request is raised with type 2.
        trnfSection.Find("ButtonBlock").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (m_nFriendType == 2)
            {
                ToastingEvent(string.Format(Config.instance.Dic["A22_TXT_024"], m_accountHero.Name), 0, ToastPosition.Center);
            }
            else if (nBlockCount >= Config.instance.GameConfig.MaxBlockFriendCount)
            {
                ToastingEvent(string.Format(Config.instance.Dic["A22_TXT_025"], m_accountHero.Name), 0, ToastPosition.Center);
            }
            else
            {
                SendFriendAdd(accountHero.AccountHeroId, 2, accountHero.Name);
            }
        });
        InsertSoundEvent(trnfSection.Find("ButtonFriend"), 1);
        InsertSoundEvent(trnfSection.Find("ButtonBlock"), 1);

        // The camera is set up before the model spawns at local x -5.75, turned 180 degrees around
        // y.
        InitModelCamera();
        CreateModel(accountHero.HeroId, new Vector3(-5.75f, 0f, 0f), new Vector3(0f, 180f, 0f), heroGearArray, accountHero.CostumeId, accountHero.CostumeVisible, accountHero.MountTier);
    }

    /// <summary>
    /// The viewport rect starts at 17% of the screen width and 10% of its height at full size, so
    /// it extends past the right and top edges. An orthographic size of 2 gives a visible
    /// half-height of 2 world units.
    /// </summary>
    private void InitModelCamera()
    {
        Camera m_Camera = m_trnfCharacterBox.Find("Camera").GetComponent<Camera>();
        m_Camera.transform.localPosition = new Vector3(-3.55f, 1.2f, -10f);
        m_Camera.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        m_Camera.rect = new Rect(0.17f, 0.1f, 1f, 1f);
        m_Camera.orthographicSize = 2f;
        // The character box is activated here, so the model becomes visible only once SettingInfo
        // runs.
        m_trnfCharacterBox.gameObject.SetActive(true);
    }

    private void CreateModel(int nCharacterId, Vector3 position, Vector3 rotation, HeroGear[] heroGearArray, int nCostumeId, bool bCostumeVisiable, int nMountTier)
    {
        // The prefab path pads the parent hero id to two digits; for example, parent id 3 loads
        // Characters/Player03.
        Transform prefab = Resources.Load<Transform>("Characters/Player" + Config.instance.GetParentHeroId(nCharacterId).ToString("D2"));
        if (m_trnfModel != null)
        {
            // Unity defers Destroy to the end of the frame, so the old model can still exist for
            // the rest of this frame alongside the new one.
            Destroy(m_trnfModel.gameObject);
        }
        Transform selectCharacter = Transform.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        m_trnfModel = selectCharacter;
        // SetParent keeps the world transform by default, which is why the local rotation,
        // position and scale are assigned after parenting.
        selectCharacter.transform.SetParent(m_trnfCharacterBox);
        selectCharacter.localEulerAngles = rotation;
        selectCharacter.localPosition = position;
        selectCharacter.localScale = new Vector3(1f, 1f, 1f);
        // The character prefab must carry a SwitchEquipment component, since every call below goes
        // through it.
        SwitchEquipment switchEquipment = selectCharacter.GetComponent<SwitchEquipment>();
        // The mount state is set first with false and the hero's mount tier, before any costume or
        // gear is applied.
        switchEquipment.SetBroom(false, nMountTier);

        // With a visible costume, only slots 6 and 7 are applied through ChangeWeapon, then the
        // costume is put on. Otherwise the model is initialised, any costume is removed, and every
        // gear slot is applied with its enchant level.
        if (nCostumeId > 0 && bCostumeVisiable)
        {
            switchEquipment.SetCharacterIdx(nCharacterId);
            ChangeWeapon(switchEquipment, heroGearArray);
            switchEquipment.SetCostume(nCostumeId);
        }
        else
        {
            switchEquipment.Init(nCharacterId);
            switchEquipment.RemoveCostume();
            for (int index = 0; index < heroGearArray.Length; index++)
            {
                switchEquipment.ChangeEquipment(heroGearArray[index].EquippedSlotId, heroGearArray[index].GearId, heroGearArray[index].EnchantLevel);
            }
        }
    }

    /// <summary>
    /// Only the camera object is toggled; the model stays in the scene.
    /// </summary>
    private void SleepCamera()
    {
        m_trnfCharacterBox.Find("Camera").gameObject.SetActive(false);
    }

    /// <summary>
    /// Public so outer code can restore the model view as well; CloseGearPopup and both alert close
    /// paths call it.
    /// </summary>
    public void RevivalCamera()
    {
        m_trnfCharacterBox.Find("Camera").gameObject.SetActive(true);
    }

    /// <summary>
    /// The popup is created as a direct child of this transform. Its name is reset because
    /// Instantiate appends (Clone), and every later lookup uses the path PopupInfo/...
    /// </summary>
    private void CreateGearPopup()
    {
        RectTransform m_rect = Transform.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_detail", "PopupInfo").transform).GetComponent<RectTransform>();
        m_rect.name = "PopupInfo";
        m_rect.SetParent(this.transform);
        m_rect.anchoredPosition3D = Vector3.zero;
        m_rect.localScale = Vector3.one;
        // Zero offsets make the rect match its anchors inside this transform.
        m_rect.offsetMin = Vector2.zero;
        m_rect.offsetMax = Vector2.zero;

        m_bCreateInfo = true;
    }

    /// <summary>
    /// Runs once, right after CreateGearPopup, and fills the fixed headers; OpenGearPopup writes
    /// only the item-dependent text.
    /// </summary>
    private void InitGearPopupString()
    {
        Transform trnfSection = base.transform.Find("PopupInfo/ImageEquipmentInfo");
        Transform trnfButton = trnfSection.Find("Sections");
        trnfButton.Find("ItemSection/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_050"];                               //전투력
        trnfButton.Find("QualificationSection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_279"];                    //이하는 충족해야영
        trnfButton.Find("QualificationSection/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];                              //전직
        trnfButton.Find("QualificationSection/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];                              //Lvl
        trnfButton.Find("OptionSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];                                  //옵션
        trnfButton.Find("DisassembleSection/TextDisassemble").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_053"];                        //분해시
        trnfSection = base.transform.Find("PopupInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
        trnfSection.Find("TextOptionChange").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_076"];                                         //착용시 변화량
        trnfSection.Find("TextOptionRare").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];                                           //희귀 옵션
        trnfSection.Find("TextOptionRare/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_178"];                                    //없음
        trnfSection.Find("TextOptionElement/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_179"];                                 //없음
        trnfSection.Find("TextOptionBless").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_173"];                                          //축복 옵션
    }

    /// <summary>
    /// Rebuilds the whole info popup for one gear on each opening. Requirement colours and the
    /// comparison block use the local SelectedPlayCharacter, not the inspected hero. Rows made with
    /// CreateInfoOpt accumulate under their headers until CloseGearPopup destroys them.
    /// </summary>
    private void OpenGearPopup(HeroGear heroGear)
    {
        if (!m_bCreateInfo)
        {
            CreateGearPopup();
            InitGearPopupString();
        }

        Transform trnfPopupInfo = base.transform.Find("PopupInfo");
        Transform trnfOptions = base.transform.Find("PopupInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
        Transform trnfInfo = base.transform.Find("PopupInfo/ImageEquipmentInfo");
        // This counter is reused by several blocks below, and each block resets it to its own
        // starting value.
        int nLine = 1;
        // A single dictionary is cleared and refilled for the base, comparison, rare and bless
        // blocks.
        Dictionary<Attribute, float> dicOpt = new Dictionary<Attribute, float>();
        string sColor = "FFFFFF";

        trnfInfo.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;                                                                    //주항목

        Transform trnfSection = trnfInfo.Find("Sections/ItemSection");
        // The frame sprite name pads the grade to two digits, so grade 3 gives grd_03; the icon
        // uses the raw gear id.
        trnfSection.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2"));
        trnfSection.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
        SetTierTextColor(trnfSection.Find("Item/TextCount"), heroGear);

        // The blessed overlay uses the opt_ sprite for the grade and shows only when GetIsBlessed
        // is true.
        if (GetIsBlessed(heroGear))
        {
            trnfSection.Find("Item/ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("D2"));
            trnfSection.Find("Item/ImageOption").gameObject.SetActive(true);
        }
        else
        {
            trnfSection.Find("Item/ImageOption").gameObject.SetActive(false);
        }

        trnfSection.Find("Item/ImageEquipment").gameObject.SetActive(true);
        // The ownership mark follows heroGear.Owned on every opening.
        trnfSection.Find("Item/ImageBelong").gameObject.SetActive(heroGear.Owned);

        trnfSection.Find("TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString();                                        //전투력
        // A gear missing from GearList skips the tier line entirely.
        Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
        if (gear != null)
        {
            // Ultimate gear shows the item colour and grade name only; other gear also shows its
            // tier number.
            if (gear.IsUltimateGear == true)
            {
                trnfSection.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);                             //티어 갯수
            }
            else
            {
                trnfSection.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);                             //티어 갯수
            }
        }
        // Integer division groups gear types by hundreds, so types 100 to 199 get the hand and
        // weapon lines. For example, 105 / 100 is 1, while 205 / 100 is 2 and hides them.
        if (heroGear.GearType / 100 == 1)                                                                                                           //무기의 경우
        {
            // TwoHand picks between the A03_TXT_206 and A03_TXT_205 texts.
            trnfSection.Find("TextHand").GetComponent<Text>().text = heroGear.TwoHand ? Config.instance.Dic["A03_TXT_206"] : Config.instance.Dic["A03_TXT_205"];
            trnfSection.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
            trnfSection.Find("TextHand").gameObject.SetActive(true);
            trnfSection.Find("TextWeapon").gameObject.SetActive(true);
            trnfSection.Find("Image").gameObject.SetActive(true);
        }
        else
        {
            trnfSection.Find("TextHand").gameObject.SetActive(false);
            trnfSection.Find("TextWeapon").gameObject.SetActive(false);
            trnfSection.Find("Image").gameObject.SetActive(false);
        }

        trnfSection = trnfInfo.Find("Sections/QualificationSection");                                                                               //오른쪽 스탯 전부
        // The class requirement uses colour type 1 when CheckCharacterType is true and 8
        // otherwise, on both the label and its value.
        if (heroGear.CheckCharacterType == true)
        {
            trnfSection.Find("TextJob").GetComponent<Text>().color = GetColor32(1);
            trnfSection.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(1);
        }
        else
        {
            trnfSection.Find("TextJob").GetComponent<Text>().color = GetColor32(8);
            trnfSection.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(8);
        }

        trnfSection.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;                                                        //전직
        // The level turns to colour 8 only when the requirement exceeds the local character's
        // TotalLevel; an equal level counts as met.
        if (heroGear.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
        {
            trnfSection.Find("TextLvl").GetComponent<Text>().color = GetColor32(8);
            trnfSection.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
        }
        else
        {
            trnfSection.Find("TextLvl").GetComponent<Text>().color = GetColor32(1);
            trnfSection.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
        }

        trnfSection.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], heroGear.RequiredHeroLevel.ToString());    //Lvl

        // nLine counts the stat requirement rows already filled. The first positive requirement,
        // checked in the order strength, agility, intelligence, stamina, goes into TextStat1 and
        // the next into TextStat2. Both rows are hidden first, so gear without stat requirements
        // shows neither.
        nLine = 0;                                                                                                                                  //스텟
        trnfSection.Find("TextStat1").gameObject.SetActive(false);
        trnfSection.Find("TextStat2").gameObject.SetActive(false);
        if (heroGear.RequiredStrength > 0)
        {
            sColor = "FFFFFF";
            // The colour switches to FF0000 when the local character's stat is below the
            // requirement, for example 30 required against 25. Equal values keep FFFFFF.
            if (heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength)
            {
                sColor = "FF0000";
            }
            if (nLine == 0)
            {
                // The label format gets the colour and the attribute name. GetAttrName receives 1
                // here, and 2, 3 and 4 in the following blocks.
                trnfSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(1));
                trnfSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStrength);
                trnfSection.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(1));
                trnfSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStrength);
                trnfSection.Find("TextStat2").gameObject.SetActive(true);
            }
            nLine++;
        }
        // Same pattern for agility, using GetAttrName(2).
        if (heroGear.RequiredAgility > 0)
        {
            sColor = "FFFFFF";
            if (heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility)
            {
                sColor = "FF0000";
            }
            if (nLine == 0)
            {
                trnfSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(2));
                trnfSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredAgility);
                trnfSection.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(2));
                trnfSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredAgility);
                trnfSection.Find("TextStat2").gameObject.SetActive(true);
            }
            nLine++;
        }
        // Same pattern for intelligence, using GetAttrName(3).
        if (heroGear.RequiredIntelligence > 0)
        {
            sColor = "FFFFFF";
            if (heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence)
            {
                sColor = "FF0000";
            }
            if (nLine == 0)
            {
                trnfSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(3));
                trnfSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredIntelligence);
                trnfSection.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(3));
                trnfSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredIntelligence);
                trnfSection.Find("TextStat2").gameObject.SetActive(true);
            }
            nLine++;
        }
        // Same pattern for stamina, using GetAttrName(4).
        if (heroGear.RequiredStamina > 0)
        {
            sColor = "FFFFFF";
            if (heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina)
            {
                sColor = "FF0000";
            }
            if (nLine == 0)
            {
                trnfSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(4));
                trnfSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStamina);
                trnfSection.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(4));
                trnfSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStamina);
                trnfSection.Find("TextStat2").gameObject.SetActive(true);
            }
        }

        trnfSection = trnfInfo.Find("Sections/OptionSection");                                                                                      //기본 옵션
        nLine = 1;                                                                                                                                  //기본 옵션 라인
        // Base stats come from the gear's own values, not its Total values, unlike the comparison
        // block.
        dicOpt.Clear();
        dicOpt.Add(Attribute.Strength, heroGear.Strength);
        dicOpt.Add(Attribute.Agility, heroGear.Agility);
        dicOpt.Add(Attribute.Intelligence, heroGear.Intelligence);
        dicOpt.Add(Attribute.Stamina, heroGear.Stamina);
        dicOpt.Add(Attribute.MaxHp, heroGear.MaxHp);
        dicOpt.Add(Attribute.MaxMp, heroGear.MaxMp);
        dicOpt.Add(Attribute.PhysicalOffense, heroGear.PhysicalOffense);
        dicOpt.Add(Attribute.MagicalOffense, heroGear.MagicalOffense);
        dicOpt.Add(Attribute.PhysicalDefense, heroGear.PhysicalDefense);
        dicOpt.Add(Attribute.MagicalDefense, heroGear.MagicalDefense);
        dicOpt.Add(Attribute.Accuracy, heroGear.Accuracy);
        dicOpt.Add(Attribute.Dodge, heroGear.Dodge);
        dicOpt.Add(Attribute.Critical, heroGear.Critical);
        dicOpt.Add(Attribute.Block, heroGear.Block);
        dicOpt.Add(Attribute.AttackSpeed, heroGear.AttackSpeed);
        dicOpt.Add(Attribute.MoveSpeed, heroGear.MoveSpeed);
        dicOpt.Add(Attribute.PhysicalOffenseAmp, heroGear.PhysicalOffenseAmp);
        dicOpt.Add(Attribute.MagicalOffenseAmp, heroGear.MagicalOffenseAmp);
        dicOpt.Add(Attribute.PhysicalDefenseAmp, heroGear.PhysicalDefenseAmp);
        dicOpt.Add(Attribute.MagicalDefenseAmp, heroGear.MagicalDefenseAmp);
        dicOpt.Add(Attribute.HpAmp, heroGear.HpAmp);

        // Hides TextOpt1 to TextOpt3; the index runs from 1 to 3 because the loop stops before 4.
        for (int index = 1; index < 4; index++)
        {
            trnfSection.Find("TextOpt" + index).gameObject.SetActive(false);
        }

        // Fills a row for each of up to three entries with a positive value, in the dictionary's
        // enumeration order. Zero or negative base stats are skipped, and positive entries past
        // the third are not shown.
        foreach (var item in dicOpt)
        {
            if (item.Value > 0)
            {
                AssembleInfoOpt(trnfSection.Find("TextOpt" + nLine), (int)item.Key, item.Value);
                trnfSection.Find("TextOpt" + nLine).gameObject.SetActive(true);
                nLine++;
                if (nLine >= 4)
                {
                    break;
                }
            }
        }
        // Ultimate gear appends the rate from GetUltimateNormalEnchantRate to the option header
        // through the A03_TXT_496 format.
        if (heroGear.Gear.IsUltimateGear == true)
        {
            trnfSection.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());
        }
        else
        {
            trnfSection.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
        }

        trnfSection = trnfInfo.Find("Sections/DisassembleSection");
        // The custom format adds group separators: 1234567 becomes 1,234,567, and 0 becomes 0
        // because of the final 0 placeholder.
        trnfSection.Find("TextDisassemble/Text").GetComponent<Text>().text = heroGear.MagicPowderCount.ToString("#,###,##0");

        // The comparison is against the local character's gear in the same slot id, not against
        // the inspected hero's own equipment.
        HeroGear equippedGear = null;                                                                                                               //착용 전 장비와 비교
        // The same search runs twice, once as a test and once to read its HeroGear.
        if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(eg => eg.SlotId == heroGear.EquippedSlotId) != null)
        {
            equippedGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(eg => eg.SlotId == heroGear.EquippedSlotId).HeroGear;
        }

        // Each difference is this gear's total minus the equipped gear's total. Positive rows use
        // colour 6, negative rows use colour 8, and a difference of zero adds no row.
        if (equippedGear != null)
        {
            dicOpt.Clear();
            dicOpt.Add(Attribute.Strength, (heroGear.TotalStrength - equippedGear.TotalStrength));
            dicOpt.Add(Attribute.Agility, (heroGear.TotalAgility - equippedGear.TotalAgility));
            dicOpt.Add(Attribute.Intelligence, (heroGear.TotalIntelligence - equippedGear.TotalIntelligence));
            dicOpt.Add(Attribute.Stamina, (heroGear.TotalStamina - equippedGear.TotalStamina));
            dicOpt.Add(Attribute.MaxHp, heroGear.TotalMaxHp - equippedGear.TotalMaxHp);
            dicOpt.Add(Attribute.MaxMp, heroGear.TotalMaxMp - equippedGear.TotalMaxMp);
            dicOpt.Add(Attribute.PhysicalOffense, heroGear.TotalPhysicalOffense - equippedGear.TotalPhysicalOffense);
            dicOpt.Add(Attribute.MagicalOffense, heroGear.TotalMagicalOffense - equippedGear.TotalMagicalOffense);
            dicOpt.Add(Attribute.PhysicalDefense, heroGear.TotalPhysicalDefense - equippedGear.TotalPhysicalDefense);
            dicOpt.Add(Attribute.MagicalDefense, heroGear.TotalMagicalDefense - equippedGear.TotalMagicalDefense);
            dicOpt.Add(Attribute.Accuracy, heroGear.TotalAccuracy - equippedGear.TotalAccuracy);
            dicOpt.Add(Attribute.Dodge, heroGear.TotalDodge - equippedGear.TotalDodge);
            dicOpt.Add(Attribute.Critical, heroGear.TotalCritical - equippedGear.TotalCritical);
            dicOpt.Add(Attribute.Block, heroGear.TotalBlock - equippedGear.TotalBlock);
            dicOpt.Add(Attribute.AttackSpeed, heroGear.TotalAttackSpeed - equippedGear.TotalAttackSpeed);
            dicOpt.Add(Attribute.MoveSpeed, heroGear.TotalMoveSpeed - equippedGear.TotalMoveSpeed);
            // Amp differences are multiplied by 10000 before formatting; for example, 0.015 minus
            // 0.01 gives 0.005, which is passed on as 50.
            dicOpt.Add(Attribute.PhysicalOffenseAmp, (heroGear.TotalPhysicalOffenseAmp - equippedGear.TotalPhysicalOffenseAmp) * 10000f);
            dicOpt.Add(Attribute.MagicalOffenseAmp, (heroGear.TotalMagicalOffenseAmp - equippedGear.TotalMagicalOffenseAmp) * 10000f);
            dicOpt.Add(Attribute.HpAmp, (heroGear.TotalHpAmp - equippedGear.TotalHpAmp) * 10000f);
            dicOpt.Add(Attribute.MpAmp, (heroGear.TotalMpAmp - equippedGear.TotalMpAmp) * 10000f);
            dicOpt.Add(Attribute.HpPerSecond, heroGear.TotalHpPerSecond - equippedGear.TotalHpPerSecond);
            dicOpt.Add(Attribute.MpPerSecond, heroGear.TotalMpPerSecond - equippedGear.TotalMpPerSecond);
            dicOpt.Add(Attribute.HpPerHit, heroGear.TotalHpPerHit - equippedGear.TotalHpPerHit);
            dicOpt.Add(Attribute.MpPerHit, heroGear.TotalMpPerHit - equippedGear.TotalMpPerHit);
            dicOpt.Add(Attribute.AddDamage, heroGear.TotalAddDamage - equippedGear.TotalAddDamage);
            dicOpt.Add(Attribute.DamageReduction, heroGear.TotalDamageReduction - equippedGear.TotalDamageReduction);
            dicOpt.Add(Attribute.DamageReflex, heroGear.TotalOptDamageReflex - equippedGear.TotalOptDamageReflex);
            dicOpt.Add(Attribute.AllStat, heroGear.TotalAllStat - equippedGear.TotalAllStat);

            foreach (var item in dicOpt)
            {
                if (item.Value > 0)
                {
                    // Each non-zero difference becomes a new cloned row under TextOptionChange,
                    // named after its attribute id.
                    CreateInfoOpt(trnfOptions.Find("TextOptionChange"), (int)item.Key, item.Value, 6);
                }
                else if (item.Value < 0)
                {
                    CreateInfoOpt(trnfOptions.Find("TextOptionChange"), (int)item.Key, item.Value, 8);
                }
            }
            trnfOptions.Find("TextOptionChange").gameObject.SetActive(true);
            trnfOptions.Find("ImageSplit1").gameObject.SetActive(true);
        }
        else
        {
            // With no gear in that slot, the whole comparison block and its divider are hidden.
            trnfOptions.Find("TextOptionChange").gameObject.SetActive(false);
            trnfOptions.Find("ImageSplit1").gameObject.SetActive(false);
        }

        // Rare options exist only above grade 1; grade 1 simply shows the TextNo placeholder.
        if (heroGear.Grade > 1)                                                                                                                     //희귀 옵션
        {
            nLine = 0;                                                                                                                              //희귀 옵션 라인
            dicOpt.Clear();
            dicOpt.Add(Attribute.Strength, heroGear.OptStrength);
            dicOpt.Add(Attribute.Agility, heroGear.OptAgility);
            dicOpt.Add(Attribute.Intelligence, heroGear.OptIntelligence);
            dicOpt.Add(Attribute.Stamina, heroGear.OptStamina);
            dicOpt.Add(Attribute.MaxHp, heroGear.OptMaxHp);
            dicOpt.Add(Attribute.MaxMp, heroGear.OptMaxMp);
            dicOpt.Add(Attribute.PhysicalOffense, heroGear.OptPhysicalOffense);
            dicOpt.Add(Attribute.MagicalOffense, heroGear.OptMagicalOffense);
            dicOpt.Add(Attribute.PhysicalDefense, heroGear.OptPhysicalDefense);
            dicOpt.Add(Attribute.MagicalDefense, heroGear.OptMagicalDefense);
            dicOpt.Add(Attribute.Accuracy, heroGear.OptAccuracy);
            dicOpt.Add(Attribute.Dodge, heroGear.OptDodge);
            dicOpt.Add(Attribute.Critical, heroGear.OptCritical);
            dicOpt.Add(Attribute.Block, heroGear.OptBlock);
            dicOpt.Add(Attribute.AttackSpeed, heroGear.OptAttackSpeed);
            dicOpt.Add(Attribute.MoveSpeed, heroGear.OptMoveSpeed);
            dicOpt.Add(Attribute.PhysicalOffenseAmp, (heroGear.OptPhysicalOffenseAmp));
            dicOpt.Add(Attribute.MagicalOffenseAmp, (heroGear.OptMagicalOffenseAmp));
            dicOpt.Add(Attribute.HpAmp, (heroGear.OptHpAmp));
            dicOpt.Add(Attribute.MpAmp, (heroGear.OptMpAmp));
            dicOpt.Add(Attribute.HpPerSecond, heroGear.OptHpPerSecond);
            dicOpt.Add(Attribute.MpPerSecond, heroGear.OptMpPerSecond);
            dicOpt.Add(Attribute.HpPerHit, heroGear.OptHpPerHit);
            dicOpt.Add(Attribute.MpPerHit, heroGear.OptMpPerHit);
            dicOpt.Add(Attribute.AddDamage, heroGear.OptAddDamage);
            dicOpt.Add(Attribute.DamageReduction, heroGear.OptDamageReduction);
            dicOpt.Add(Attribute.DamageReflex, heroGear.OptDamageReflex);
            dicOpt.Add(Attribute.AllStat, heroGear.OptAllStat);

            // Every positive rare option becomes a new row under TextOptionRare, with no three-row
            // limit as in the base block. nLine counts the rows so that TextNo can be hidden once
            // any row exists.
            foreach (var item in dicOpt)
            {
                if (item.Value > 0)
                {
                    CreateInfoOpt(trnfOptions.Find("TextOptionRare"), (int)item.Key, item.Value);
                    nLine++;
                }
            }

            if (nLine > 0)
            {
                trnfOptions.Find("TextOptionRare/TextNo").gameObject.SetActive(false);
            }
            else
            {
                trnfOptions.Find("TextOptionRare/TextNo").gameObject.SetActive(true);
            }
        }
        else
        {
            trnfOptions.Find("TextOptionRare/TextNo").gameObject.SetActive(true);
        }

        Transform trnf = trnfOptions.Find("TextOptionElement");
        if (heroGear.attrEnchantEnabled)
        {
            // The maximum level comes from this grade's entry in GradeList; the grade must exist
            // there.
            int nMaxEnchantLevel = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;
            trnf.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, nMaxEnchantLevel);
            trnf.gameObject.SetActive(true);
            trnfOptions.Find("ImageSplit2").gameObject.SetActive(true);

            // Level 0 shows the TextNo placeholder and hides both attribute rows.
            if (heroGear.AttrEnchantLevel == 0)
            {
                trnf.Find("TextNo").gameObject.SetActive(true);
                for (int i = 0; i < 2; i++)
                {
                    trnf.Find("TextAttr" + i).gameObject.SetActive(false);
                }
            }
            else
            {
                trnf.Find("TextNo").gameObject.SetActive(false);
                List<GearAttrEnchantLevelAttr> listAttr = heroGear.GetGearAttrEnchantLevelAttrList();
                // There are at most two attribute rows, TextAttr0 and TextAttr1. Entries beyond
                // two are not shown, and a row without an entry is hidden.
                for (int i = 0; i < 2; i++)
                {
                    if (i < listAttr.Count)
                    {
                        Transform trnfTextAttr = trnf.Find("TextAttr" + i);
                        trnfTextAttr.gameObject.SetActive(true);
                        trnfTextAttr.GetComponent<Text>().text = Config.instance.GetAttrName(listAttr[i].AttrId);
                        // The icon suffix is the gear type's material item id modulo 100; for
                        // example, 4012 gives elem_12.
                        trnfTextAttr.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + Config.instance.GearTypeList.Find(a => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100);
                        trnfTextAttr.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(listAttr[i].AttrId, listAttr[i].Value));
                    }
                    else
                    {
                        trnf.Find("TextAttr" + i).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            trnf.gameObject.SetActive(false);
            trnfOptions.Find("ImageSplit2").gameObject.SetActive(false);
        }

        trnf = trnfOptions.Find("TextOptionPiercing");
        var grade = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade);
        // Both the gear and its grade must allow runes, and the grade must be present in
        // GradeList.
        if (heroGear.RuneEnchantEnabled && grade.RuneEnchantEnabled)
        {
            trnf.gameObject.SetActive(true);
            trnfOptions.Find("ImageSplit3").gameObject.SetActive(true);

            trnf.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];

            // Rune slots come from GearTypeRuneList filtered by gear type, one TextP child per
            // entry in list order.
            List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll(a => a.GearType == heroGear.GearType);

            trnfOptions.Find("ImageSplit3").gameObject.SetActive(true);
            trnf.gameObject.SetActive(true);

            for (int i = 0; i < listRune.Count; i++)
            {
                Transform trnfChild = trnf.Find("TextP" + i);
                trnfChild.gameObject.SetActive(true);
                // If the hero has a rune with this RuneId, its attribute and value are shown.
                // Otherwise the base rune's attribute appears with a value of 0.
                var heroGearRune = heroGear.HeroGearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                if (heroGearRune != null)
                {
                    trnfChild.GetComponent<Text>().text = Config.instance.GetAttrName(heroGearRune.AttrId);
                    GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == heroGearRune.RuneId);
                    trnfChild.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + (gearRune.MaterialItemId % 100));
                    trnfChild.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(heroGearRune.AttrId, heroGearRune.Value);

                    // The max text comes from the enchant setting matching gear id, grade and rune
                    // id. A missing setting, or a MaxValue of 0 or less, uses the A05_TXT_236 text
                    // instead.
                    GearRuneEnchantSetting rEnchant = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == heroGearRune.RuneId);
                    if (rEnchant != null)
                    {
                        trnfChild.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(heroGearRune.AttrId, rEnchant.MaxValue));
                        if (rEnchant.MaxValue <= 0)
                        {
                            trnfChild.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                    }
                    else
                    {
                        trnfChild.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
                else
                {
                    GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                    trnfChild.GetComponent<Text>().text = Config.instance.GetAttrName(gearRune.AttrId);
                    trnfChild.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + (gearRune.MaterialItemId % 100));
                    trnfChild.Find("Text").GetComponent<Text>().text = "0";

                    GearRuneEnchantSetting rEnchant = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[i].RuneId);
                    if (rEnchant != null)
                    {
                        trnfChild.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gearRune.AttrId, rEnchant.MaxValue));
                        if (rEnchant.MaxValue <= 0)
                        {
                            trnfChild.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                    }
                    else
                    {
                        trnfChild.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
            }
            // Hides the remaining TextP children, counting up from listRune.Count until a name is
            // not found. For example, with 2 runes and children TextP0 to TextP3, TextP2 and
            // TextP3 are hidden.
            for (int i = listRune.Count; trnf.Find("TextP" + i) != null; i++)
            {
                trnf.Find("TextP" + i).gameObject.SetActive(false);
            }
        }
        else
        {
            trnf.gameObject.SetActive(false);
            trnfOptions.Find("ImageSplit3").gameObject.SetActive(false);
        }

        // Only strength, agility, intelligence, stamina and critical carry bless values.
        dicOpt.Clear();                                                                                                                             //축복 옵션
        dicOpt.Add(Attribute.Strength, (heroGear.BlessStrength));
        dicOpt.Add(Attribute.Agility, (heroGear.BlessAgility));
        dicOpt.Add(Attribute.Intelligence, (heroGear.BlessIntelligence));
        dicOpt.Add(Attribute.Stamina, (heroGear.BlessStamina));
        dicOpt.Add(Attribute.Critical, (heroGear.BlessCritical));

        // Blessed means the five bless stats sum above zero; see GetIsBlessed.
        if (GetIsBlessed(heroGear))
        {
            foreach (var item in dicOpt)
            {
                if (item.Value > 0)
                {
                    // Positive bless values are written with AssembleInfoOpt into the one existing
                    // TextBless row under the header; no rows are cloned here.
                    AssembleInfoOpt(trnfOptions.Find("TextOptionBless/TextBless"), (int)item.Key, item.Value);
                }
            }
            trnfOptions.Find("TextOptionBless").gameObject.SetActive(true);
            trnfOptions.Find("ImageSplit4").gameObject.SetActive(true);
        }
        else
        {
            trnfOptions.Find("TextOptionBless").gameObject.SetActive(false);
            trnfOptions.Find("ImageSplit4").gameObject.SetActive(false);
        }

        trnf = trnfOptions.Find("TextOptionUltimate");
        // Collects type 4 entries for this gear at its current awakening level.
        List<UltimateAwakeLevelAttr> ultimateAwakeLevelAttrList = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4);
        // The block is hidden for non-ultimate gear or when no matching entries exist.
        if (heroGear.Gear.IsUltimateGear == false || ultimateAwakeLevelAttrList == null || ultimateAwakeLevelAttrList.Count == 0)
        {
            trnf.gameObject.SetActive(false);
            trnfOptions.Find("ImageSplit5").gameObject.SetActive(false);
        }
        else
        {
            trnf.gameObject.SetActive(true);
            trnfOptions.Find("ImageSplit5").gameObject.SetActive(true);
            trnf.Find("Button").gameObject.SetActive(false);
            // An awakening level above 0 puts the formatted level text in front of the header
            // text.
            if (heroGear.AwakeningLevel > 0)
            {
                trnf.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
            }
            else
            {
                trnf.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_450"];
            }

            // Sorted by ascending AttrId so rows keep a fixed attribute order; for example, ids 7,
            // 3 and 5 display as 3, 5 and 7.
            ultimateAwakeLevelAttrList.Sort((a, b) =>
            {
                if (a.AttrId > b.AttrId)
                {
                    return 1;
                }
                else if (a.AttrId < b.AttrId)
                {
                    return -1;
                }
                return 0;
            });

            // Every child is turned off first, including the Button hidden above. Then only the
            // first Count children are turned on and filled by index.
            for (int i = 0; i < trnf.childCount; i++)
            {
                trnf.GetChild(i).gameObject.SetActive(false);
            }

            for (int i = 0; i < ultimateAwakeLevelAttrList.Count; i++)
            {
                Transform trnfChild = trnf.GetChild(i);
                if (trnfChild == null)
                {
                    continue;
                }
                trnfChild.gameObject.SetActive(true);
                trnfChild.GetComponent<Text>().text = Config.instance.GetAttrName(ultimateAwakeLevelAttrList[i].AttrId);
                trnfChild.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName(ultimateAwakeLevelAttrList[i].AttrId);
                // The value is the gear's current ultimate option for that attribute, and the max
                // line shows the configured AttrMaxValue.
                trnfChild.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(ultimateAwakeLevelAttrList[i].AttrId, heroGear.GetUltimateOption(ultimateAwakeLevelAttrList[i].AttrId));
                trnfChild.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(ultimateAwakeLevelAttrList[i].AttrId, ultimateAwakeLevelAttrList[i].AttrMaxValue));
            }
        }

        trnf = trnfOptions.Find("TextOptionGem");
        // Same selection as above, but for type 5 entries, which feed the gem section.
        ultimateAwakeLevelAttrList = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5);
        if (heroGear.Gear.IsUltimateGear == false || ultimateAwakeLevelAttrList == null || ultimateAwakeLevelAttrList.Count == 0)
        {
            trnf.gameObject.SetActive(false);
            trnfOptions.Find("ImageSplit6").gameObject.SetActive(false);
        }
        else
        {
            trnf.gameObject.SetActive(true);
            trnfOptions.Find("ImageSplit6").gameObject.SetActive(true);
            trnf.Find("Button").gameObject.SetActive(false);
            if (heroGear.AwakeningLevel > 0)
            {
                trnf.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
            }
            else
            {
                trnf.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_451"];
            }

            ultimateAwakeLevelAttrList.Sort((a, b) =>
            {
                if (a.AttrId > b.AttrId)
                {
                    return 1;
                }
                else if (a.AttrId < b.AttrId)
                {
                    return -1;
                }
                return 0;
            });

            // Gem rows are found by the names TextP0, TextP1 and so on rather than by child index,
            // and they are filled without changing their visibility.
            for (int i = 0; i < ultimateAwakeLevelAttrList.Count; i++)
            {
                Transform trnfChild = trnf.Find("TextP" + i);
                trnfChild.GetComponent<Text>().text = Config.instance.GetAttrName(ultimateAwakeLevelAttrList[i].AttrId);
                trnfChild.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(ultimateAwakeLevelAttrList[i].AttrId, heroGear.GetGemOption(ultimateAwakeLevelAttrList[i].AttrId));
                trnfChild.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(ultimateAwakeLevelAttrList[i].AttrId, ultimateAwakeLevelAttrList[i].AttrMaxValue));
            }
        }

        // The root and both panels are shown only after every section has been filled.
        base.transform.Find("PopupInfo").gameObject.SetActive(true);
        base.transform.Find("PopupInfo/ImageEquipmentOptions").gameObject.SetActive(true);
        base.transform.Find("PopupInfo/ImageEquipmentInfo").gameObject.SetActive(true);

        // The close listener is replaced on each opening because it captures this call's
        // trnfPopupInfo. It also calls PlaySound directly, besides the trigger sound set below.
        trnfInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            CloseGearPopup(trnfPopupInfo);
            PlaySound("BTN");
        });
        InsertSoundEvent(trnfInfo.Find("ButtonClose"), 1);
    }

    /// <summary>
    /// Generated rows must be destroyed here because OpenGearPopup adds new ones on every opening.
    /// </summary>
    private void CloseGearPopup(Transform trnf)
    {
        Transform trnfContents;
        trnfContents = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");
        // Destroy only takes effect after the current frame's update, so childCount and GetChild
        // stay stable while this loop runs.
        for (int index = 0; index < trnfContents.childCount; index++)
        {
            GameObject.Destroy(trnfContents.GetChild(index).gameObject);
        }
        trnfContents = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");
        for (int index = 0; index < trnfContents.childCount; index++)
        {
            // Keeps the prefab's own Button and TextNo children under TextOptionRare and destroys
            // every generated row.
            if (trnfContents.GetChild(index).name == "Button" || trnfContents.GetChild(index).name == "TextNo")
            {
                continue;
            }
            GameObject.Destroy(trnfContents.GetChild(index).gameObject);
        }
        // A value of 1 is the top of the vertical scroll range, so the next opening starts at the
        // top.
        trnf.Find("ImageEquipmentOptions/Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;

        trnf.gameObject.SetActive(false);
        trnf.Find("ImageEquipmentOptions").gameObject.SetActive(false);
        trnf.Find("ImageEquipmentInfo").gameObject.SetActive(false);

        // Pairs with the SleepCamera call made when the gear slot was clicked.
        RevivalCamera();
    }

    /// <summary>
    /// Writes into an existing row rather than creating one. It shows the absolute value, so a
    /// negative input prints without its sign.
    /// </summary>
    private void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue)
    {
        trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
        trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
    }

    /// <summary>
    /// Positive and negative values pick different format keys, each with the hex from GetHaxColor.
    /// A value of exactly 0 leaves the value text as it was.
    /// </summary>
    private void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue, int nColor)
    {
        trnfOpt.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
        if (nOptValue > 0)
        {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
        else if (nOptValue < 0)
        {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
    }

    /// <summary>
    /// Clones the TextOpt prefab under the given header and names the row TextOpt plus the
    /// attribute id. CloseGearPopup removes generated rows without relying on these names.
    /// </summary>
    private void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue)
    {
        Transform trnfInfoOPT = GameObject.Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
        RectTransform m_rect = trnfInfoOPT.GetComponent<RectTransform>();
        m_rect.SetParent(trnfParent);
        m_rect.name = "TextOpt" + nAttributeId;
        m_rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        // Both offsets are set to (0,1) after parenting, so they are relative to the new parent.
        m_rect.offsetMax = new Vector2(0f, 1f);
        m_rect.offsetMin = new Vector2(0f, 1f);
        m_rect.localScale = new Vector3(1f, 1f, 1f);
        m_rect.localEulerAngles = new Vector3(0f, 0f, 0f);

        trnfInfoOPT.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
        trnfInfoOPT.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
    }

    /// <summary>
    /// The colour type sets both the name tag, through CoverColorToString, and the value hex,
    /// through GetHaxColor. The comparison block passes 6 or 8, which both helpers handle.
    /// </summary>
    private void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue, int nColor)
    {
        Transform trnfInfoOPT = GameObject.Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
        RectTransform m_rect = trnfInfoOPT.GetComponent<RectTransform>();
        m_rect.SetParent(trnfParent);
        m_rect.name = "TextOpt" + nAttributeId;
        m_rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        m_rect.offsetMax = new Vector2(0f, 1f);
        m_rect.offsetMin = new Vector2(0f, 1f);
        m_rect.localScale = new Vector3(1f, 1f, 1f);
        m_rect.localEulerAngles = new Vector3(0f, 0f, 0f);

        trnfInfoOPT.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
        if (nOptValue > 0)
        {
            trnfInfoOPT.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
        else if (nOptValue < 0)
        {
            trnfInfoOPT.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
    }

    /// <summary>
    /// Built the same way as the gear popup; the name is reset so lookups through
    /// PopupAlert/PopupBackground work.
    /// </summary>
    private void CreateAlertPopup()
    {
        RectTransform m_rect = Transform.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_detail", "PopupAlert").transform).GetComponent<RectTransform>();
        m_rect.name = "PopupAlert";
        m_rect.SetParent(this.transform);
        m_rect.anchoredPosition3D = Vector3.zero;
        m_rect.localScale = Vector3.one;
        m_rect.offsetMin = Vector2.zero;
        m_rect.offsetMax = Vector2.zero;

        m_bCreateAlert = true;
    }

    private void InitAlertPopupString()
    {
        Transform trnf = this.transform.Find("PopupAlert/PopupBackground");
        trnf.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A22_NAME_003"];                                               //알림
        trnf.Find("ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A22_BTN_013"];                                              //취소
    }

    /// <summary>
    /// Shows the shared alert with the stored hero's name and starts a 10-second countdown. Button
    /// listeners are added on every opening and removed by CloseExchangeRequestPopup.
    /// </summary>
    private void OpenExchangeRequestPopup()
    {
        if (!m_bCreateAlert)
        {
            CreateAlertPopup();
            InitAlertPopupString();
        }
        Transform trnf = this.transform.Find("PopupAlert/PopupBackground");
        trnf.Find("Display/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A22_TXT_012"], m_accountHero.Name) + "\n" + Config.instance.Dic["A22_TXT_013"];
        // Starting the coroutine by method name lets StopCoroutine("ICountDown") stop it later; a
        // coroutine started from an IEnumerator object cannot be stopped by its name.
        StartCoroutine("ICountDown", trnf.Find("Display/Text/ImageTime/TextCount"));

        trnf.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => { CloseExchangeRequestPopup(); });
        trnf.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(() => { CancelExchangeRequestPopup(); });
        InsertSoundEvent(trnf.Find("ButtonClose"), 1);
        InsertSoundEvent(trnf.Find("ButtonCancel"), 1);
        // The background's parent is the PopupAlert root, so activating it shows the whole alert.
        trnf.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Stops the countdown and clears both button listeners so the next opening does not stack
    /// handlers. It then hides the alert and restores the model camera.
    /// </summary>
    private void CloseExchangeRequestPopup()
    {
        Transform trnf = this.transform.Find("PopupAlert/PopupBackground");
        StopCoroutine("ICountDown");
        trnf.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnf.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        trnf.parent.gameObject.SetActive(false);
        RevivalCamera();
    }

    /// <summary>
    /// Cancel ends in the same close path.
    /// </summary>
    private void CancelExchangeRequestPopup()
    {
        Transform trnf = this.transform.Find("PopupAlert/PopupBackground");
        CloseExchangeRequestPopup();
    }

    /// <summary>
    /// Follows the same flow as the exchange request, with its own text keys and close handlers.
    /// </summary>
    private void OpenDuelRequestPopup()
    {
        if (!m_bCreateAlert)
        {
            CreateAlertPopup();
            InitAlertPopupString();
        }
        Transform trnf = this.transform.Find("PopupAlert/PopupBackground");
        trnf.Find("Display/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A22_TXT_031"], m_accountHero.Name) + "\n" + Config.instance.Dic["A22_TXT_032"];
        StartCoroutine("ICountDown", trnf.Find("Display/Text/ImageTime/TextCount"));

        trnf.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => { CloseDuelRequestPopup(); });
        trnf.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(() => { CancelDuelRequestPopup(); });
        InsertSoundEvent(trnf.Find("ButtonClose"), 1);
        InsertSoundEvent(trnf.Find("ButtonCancel"), 1);
        trnf.parent.gameObject.SetActive(true);
    }

    private void CloseDuelRequestPopup()
    {
        Transform trnf = this.transform.Find("PopupAlert/PopupBackground");
        StopCoroutine("ICountDown");
        trnf.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnf.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        trnf.parent.gameObject.SetActive(false);
        RevivalCamera();
    }

    private void CancelDuelRequestPopup()
    {
        Transform trnf = this.transform.Find("PopupAlert/PopupBackground");
        CloseDuelRequestPopup();
    }

    /// <summary>
    /// Counts down from 10 to 0 inclusive, one second per step. The text shows 11 values over about
    /// 11 seconds, and then CancelExchangeRequestPopup closes the alert.
    /// </summary>
    private IEnumerator ICountDown(Transform trnfText)
    {
        for (int i = 10; i >= 0; i--)
        {
            trnfText.GetComponent<Text>().text = string.Format(Config.instance.Dic["A22_TXT_014"], i);
            yield return new WaitForSeconds(1f);
        }
        CancelExchangeRequestPopup();
    }

    /// <summary>
    /// Returns the SetId of the first set in EquippedGearEnchantSetList that at least Count gears
    /// reach, either by enchant level or by awakening level; it returns 0 if none does. List order
    /// decides which set wins when several match. For example, a set needing level 10 on 6 gears
    /// matches five gears enchanted to 10 or more plus one awakened to 10.
    /// </summary>
    public int GetEquippedHeroEnchantBuff(HeroGear[] heroGears)
    {
        for (int index = 0; index < Config.instance.EquippedGearEnchantSetList.Count; index++)
        {
            int nEnchantFitCount = 0;

            for (int j = 0; j < heroGears.Length; j++)
            {
                if (heroGears[j].EnchantLevel >= Config.instance.EquippedGearEnchantSetList[index].EnchantLevel
                    || heroGears[j].AwakeningLevel >= Config.instance.EquippedGearEnchantSetList[index].EnchantLevel)
                {
                    nEnchantFitCount++;
                }
            }
            if (nEnchantFitCount >= Config.instance.EquippedGearEnchantSetList[index].Count)
            {
                return Config.instance.EquippedGearEnchantSetList[index].SetId;
            }
        }
        return 0;
    }

    /// <summary>
    /// Uses the same first-match search over EquippedGearGradeSetList. A gear counts when its Grade
    /// is at least the set's Grade, and, for sets flagged Blessed, its IsBlessed is also true. For
    /// example, a grade-4 Blessed set with Count 3 matches three blessed grade-5 gears but not
    /// three unblessed ones.
    /// </summary>
    public int GetEquippedHeroGearGradeBuff(HeroGear[] heroGears)
    {
        for (int index = 0; index < Config.instance.EquippedGearGradeSetList.Count; index++)
        {
            int nEquippedGearGradeFitCount = 0;

            for (int j = 0; j < heroGears.Length; j++)
            {
                if (heroGears[j].Grade >= Config.instance.EquippedGearGradeSetList[index].Grade)
                {
                    if (Config.instance.EquippedGearGradeSetList[index].Blessed)
                    {
                        if (heroGears[j].IsBlessed)
                        {
                            nEquippedGearGradeFitCount++;
                        }
                    }
                    else
                    {
                        nEquippedGearGradeFitCount++;
                    }
                }
            }
            if (nEquippedGearGradeFitCount >= Config.instance.EquippedGearGradeSetList[index].Count)
            {
                return Config.instance.EquippedGearGradeSetList[index].SetId;
            }
        }
        return 0;
    }

    /// <summary>
    /// Fills one slot button. The slot needs ImageFrame, ImageGear, ImageBless, TextValue and
    /// ImageOwn children; TextTier is optional because SetTierTextColor accepts null.
    /// </summary>
    private void AssembleGear(Transform trnfGearSlot, HeroGear heroGear)
    {
        trnfGearSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2"));
        trnfGearSlot.Find("ImageGear").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
        // The gear icon is forced to 130 by 131 regardless of the prefab's size.
        trnfGearSlot.Find("ImageGear").GetComponent<RectTransform>().sizeDelta = new Vector2(130, 131);
        trnfGearSlot.Find("ImageGear").gameObject.SetActive(true);
        if (GetIsBlessed(heroGear))
        {
            trnfGearSlot.Find("ImageBless").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("D2"));
            trnfGearSlot.Find("ImageBless").gameObject.SetActive(true);
        }
        else
        {
            trnfGearSlot.Find("ImageBless").gameObject.SetActive(false);
        }

        // The level badge appears only when EnchantAwakeningLevel is above 0; otherwise its text
        // is cleared and hidden.
        if (heroGear.EnchantAwakeningLevel > 0)
        {
            trnfGearSlot.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
            trnfGearSlot.Find("TextValue").gameObject.SetActive(true);
        }
        else
        {
            trnfGearSlot.Find("TextValue").GetComponent<Text>().text = string.Empty;
            trnfGearSlot.Find("TextValue").gameObject.SetActive(false);
        }

        if (heroGear.Owned)
        {
            trnfGearSlot.Find("ImageOwn").gameObject.SetActive(true);
        }
        else
        {
            trnfGearSlot.Find("ImageOwn").gameObject.SetActive(false);
        }

        SetTierTextColor(trnfGearSlot.Find("TextTier"), heroGear);
    }


    /// <summary>
    /// Invokes the event directly, so a subscriber must be attached before Whisper is clicked.
    /// </summary>
    private void GoWhisper() { GoWhisperEvent(m_accountHero.Name); }

    /// <summary>
    /// True whenever the local character has a party object, regardless of its members.
    /// </summary>
    private bool AlreadyHaveParty()
    {
        if (Config.instance.SelectedPlayCharacter.MyParty != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Requires MyParty to be non-null, which SendPartyInvite checks first. The party is full once
    /// MemberCount reaches PartyMemberMaxCount, for example 4 of 4.
    /// </summary>
    private bool FullPartyMember()
    {
        if (Config.instance.SelectedPlayCharacter.MyParty.MemberCount >= Config.instance.GameConfig.PartyMemberMaxCount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Searches the local party's members for the given account hero id.
    /// </summary>
    private bool ContainedMember(int nAccountHeroId)
    {
        if (Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Find(member => member.AccountHeroId == nAccountHeroId) != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares the party's LeaderId with the local character's CharacterAccountId.
    /// </summary>
    private bool CheckLeaderSelf()
    {
        if (Config.instance.SelectedPlayCharacter.MyParty.LeaderId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A gear counts as blessed when the five bless stats sum above zero; for example, 0, 0, 3, 0
    /// and 0 count. Values that cancel out to zero or less count as not blessed.
    /// </summary>
    private bool GetIsBlessed(HeroGear heroGear)
    {
        if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStrength + heroGear.BlessStamina + heroGear.BlessCritical > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A null transform is ignored, which lets AssembleGear pass a missing TextTier. Unknown or
    /// ultimate gear gets empty text, and the object's active state is left as it was. Otherwise
    /// the tier text is written in white with a dark outline and the object is activated.
    /// </summary>
    private void SetTierTextColor(Transform trText, HeroGear heroGear)
    {
        if (trText == null)
        {
            return;
        }

        var gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);

        if (gear == null || gear.IsUltimateGear == true)
        {
            trText.GetComponent<Text>().text = string.Empty;
            return;
        }

        Text text = trText.GetComponent<Text>();
        text.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
        text.color = new Color32(255, 255, 255, 255);
        // An outline is added on first use, and its settings are written on every call, so a
        // prefab outline with different values is overridden too.
        Outline outline = trText.GetComponent<Outline>();
        if (outline == null)
        {
            outline = trText.gameObject.AddComponent<Outline>();
            outline.effectColor = new Color32(44, 40, 37, 255);
            outline.effectDistance = new Vector2(1, -1);
            outline.useGraphicAlpha = true;
        }
        outline.effectColor = new Color32(44, 40, 37, 255);
        outline.effectDistance = new Vector2(1, -1);
        outline.useGraphicAlpha = true;

        trText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Wraps text in a Unity rich-text colour tag for types 1, 4, 5, 6, 8, 9, 10 and 17. Any other
    /// type returns an empty string and drops the content. For example, type 6 wraps the text in a
    /// tag holding 74E521FF.
    /// </summary>
    private string CoverColorToString(int nColorType, string sContents)
    {
        string sResult = string.Empty;

        switch (nColorType)
        {
            case 1:
                sResult = "<color=#FFFFFFFF>" + sContents + "</color>";

                break;
            case 4:
                sResult = "<color=#DBA771FF>" + sContents + "</color>";

                break;
            case 5:
                sResult = "<color=#FFD52CFF>" + sContents + "</color>";

                break;
            case 6:
                sResult = "<color=#74E521FF>" + sContents + "</color>";

                break;
            case 8:
                sResult = "<color=#FF0000FF>" + sContents + "</color>";

                break;
            case 9:
                sResult = "<color=#10D5FFFF>" + sContents + "</color>";

                break;
            case 10:
                sResult = "<color=#FF7200FF>" + sContents + "</color>";

                break;
            case 17:
                sResult = "<color=#FF64B8FF>" + sContents + "</color>";

                break;
        }

        return sResult;
    }

    /// <summary>
    /// Only types 4, 6 and 8 return a value, matching the hex that CoverColorToString uses for
    /// those types; every other type gives an empty string.
    /// </summary>
    private string GetHaxColor(int nColorType)
    {
        string sResult = string.Empty;

        switch (nColorType)
        {
            case 4:
                sResult = "DBA771FF";

                break;
            case 6:
                sResult = "74E521FF";

                break;
            case 8:
                sResult = "FF0000FF";

                break;
        }

        return sResult;
    }

    /// <summary>
    /// Uses the same palette as CoverColorToString, plus type 7. Unlisted types fall back to opaque
    /// white, the same as type 1.
    /// </summary>
    private Color32 GetColor32(int nColorType)
    {
        Color32 color = new Color32(255, 255, 255, 255);

        switch (nColorType)
        {
            case 1:
                color = new Color32((byte)(255), (byte)(255), (byte)(255), (byte)(255));

                break;
            case 4:
                color = new Color32((byte)(219), (byte)(167), (byte)(113), (byte)(255));

                break;
            case 5:
                color = new Color32((byte)(255), (byte)(213), (byte)(44), (byte)(255));

                break;
            case 6:
                color = new Color32((byte)(116), (byte)(229), (byte)(33), (byte)(255));

                break;
            case 7:
                color = new Color32((byte)(252), (byte)(41), (byte)(255), (byte)(255));

                break;
            case 8:
                color = new Color32((byte)(255), (byte)(0), (byte)(0), (byte)(255));

                break;
            case 9:
                color = new Color32((byte)(16), (byte)(213), (byte)(255), (byte)(255));

                break;
            case 10:
                color = new Color32((byte)(255), (byte)(114), (byte)(0), (byte)(255));

                break;
            case 17:
                color = new Color32((byte)(255), (byte)(100), (byte)(184), (byte)(255));

                break;
        }

        return color;
    }

    /// <summary>
    /// The transform must carry an EventTrigger. Its trigger list is cleared before the add, so
    /// repeated calls leave exactly one PointerClick entry and drop any other trigger on that
    /// object. Type 1 plays the button sound, type 2 the toggle sound, and any other type adds an
    /// entry with no listener.
    /// </summary>
    private void InsertSoundEvent(Transform trnf, int nType)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.callback.RemoveAllListeners();
        entry.eventID = EventTriggerType.PointerClick;

        switch (nType)
        {
            case 1:
                entry.callback.AddListener((data) => { PlayButtonSound((BaseEventData)data); });
                break;
            case 2:
                entry.callback.AddListener((data) => { PlayToggleSound((BaseEventData)data); });
                break;
        }

        trnf.GetComponent<EventTrigger>().triggers.Clear();
        trnf.GetComponent<EventTrigger>().triggers.Add(entry);
    }

    /// <summary>
    /// Plays only when PlaySound has a subscriber.
    /// </summary>
    private void PlayButtonSound(BaseEventData data) { if (PlaySound != null) { PlaySound("BTN"); } }
    private void PlayToggleSound(BaseEventData data) { PlaySound("CHK"); }

    private void SendFriendAdd(int nAccountHeroId, int nType, string sName) { SendFriendAddEvent(nAccountHeroId, nType, sName); }

    /// <summary>
    /// Without a party, the invite is raised straight away. With a party, three checks run in
    /// order, and the first failing one shows a toast and stops: party full, local character not
    /// the leader, target already a member.
    /// </summary>
    private void SendPartyInvite()
    {
        if (Config.instance.SelectedPlayCharacter.MyParty != null)
        {
            if (FullPartyMember())
            {
                ToastingEvent(Config.instance.Dic["A17_TXT_048"], 0, ToastPosition.Center);
                return;
            }
            if (!CheckLeaderSelf())
            {
                ToastingEvent(Config.instance.Dic["A17_TXT_059"], 0, ToastPosition.Center);
                return;
            }
            if (ContainedMember(m_accountHero.AccountHeroId))
            {
                ToastingEvent(Config.instance.Dic["A17_TXT_064"], 0, ToastPosition.Center);
                return;
            }
        }

        SendPartyInviteEvent(m_accountHero.AccountHeroId);
    }

    private void OpenPlayerTrading() { OpenPlayerTradingEvent(); }

    /// <summary>
    /// Takes only the first entry's Type, so the array must hold at least one friend. The Friend
    /// and Block buttons read the new value on their next click.
    /// </summary>
    public void UpdateFriendAdd(Friend[] friends)
    {
        m_nFriendType = friends[0].Type;
    }

    /// <summary>
    /// Shows the invite confirmation toast and changes no state.
    /// </summary>
    public void UpdatePartyInvite()
    {
        ToastingEvent(Config.instance.Dic["A17_TXT_041"], 0, ToastPosition.Center);
    }

    /// <summary>
    /// Applies only gear in slots 6 and 7 from the array. If no gear is in slot 6, that slot is set
    /// to gear id 0 with enchant 0; slot 7 gets no such fallback. A later gear with the same slot
    /// is applied after an earlier one.
    /// </summary>
    public void ChangeWeapon(SwitchEquipment switchEquipment, HeroGear[] heroGear)
    {
        HeroGear gear = null;
        bool bChangedWeapon = false;
        for (int i = 0; i < heroGear.Length; i++)
        {
            gear = heroGear[i];
            if (gear.EquippedSlotId == 6)
            {
                switchEquipment.ChangeEquipment(gear.EquippedSlotId, gear.GearId, gear.EnchantLevel);
                bChangedWeapon = true;
            }
            if (gear.EquippedSlotId == 7)
            {
                switchEquipment.ChangeEquipment(gear.EquippedSlotId, gear.GearId, gear.EnchantLevel);
            }
        }
        if (!bChangedWeapon)
        {
            switchEquipment.ChangeEquipment(6, 0, 0);
        }
    }
}
