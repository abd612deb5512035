/*
 * Wires the exchange shop popup's purchase, register and cancel buttons, fills inventory slot
 * visuals for gear, items and pets, and converts server search results into the product
 * dictionary. The info register button stores the chosen product type in m_productType. The
 * product register button reads that field later, at click time, to choose its validation and the
 * popup to close. Search goes out through SendSearchMarketProducts using the filter and sort
 * fields. The reply comes back through UpdateSearchMarketProducts, which rebuilds
 * m_marketProductDic and the page counter. The colour helpers map small numeric colour types to
 * rich-text tags, hex strings or Color32 values for display.
 */
using ClientCommon;
using ClientCommon.PacketData;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;
using Random = UnityEngine.Random;

public partial class PopupExchangeShopControl : MonoBehaviour
{
    /// <summary>
    /// Binds the purchase button found under trnf. On click, the buy request is sent first and then
    /// the popup for the given product type is closed. Gold shares the item popup's close call.
    /// </summary>
    private void BringUpPurchaseButton(Transform trnf, ProductType productType)
    {
        var trnfBtn = trnf.Find("ButtonSection/ButtonPurchase");

        // The handler captures productType when it is bound, so each binding closes the popup that
        // matches the product shown when the button was set up.
        trnfBtn.GetComponent<Button>().onClick.AddListener(delegate
        {
            SendBuyMarketProduct();

            switch (productType)
            {
                case ProductType.Gear:
                    CloseGearPopup();
                    break;
                case ProductType.Item:
                    CloseItemPopup();
                    break;
                case ProductType.Gold:
                    CloseItemPopup();
                    break;
                case ProductType.Undefined:
                    CloseUndefinedPopup();
                    break;
                case ProductType.Pet:
                    ClosePetInfoPopup();
                    break;
            }
        });

        // Type 1 attaches the button click sound. InsertSoundEvent replaces any earlier triggers
        // on this object, so rebinding does not stack sounds.
        InsertSoundEvent(trnfBtn, 1);
        trnfBtn.gameObject.gameObject.SetActive(true);
    }

    /// <summary>
    /// Binds the register button on an inventory info popup. The click records the product type and
    /// opens the register popup with the selected slot's item or pet.
    /// </summary>
    private void BringUpInfoRegisterButton(Transform trnf, ProductType productType)
    {
        var trnfBtn = trnf.Find("ButtonSection/ButtonRegister");

        trnfBtn.GetComponent<Button>().onClick.AddListener(delegate
        {
            // Stored before the popup opens because BringUpProductRegisterButton's handler reads
            // m_productType when its own button is clicked. For Gold, the click only stores the
            // type, since no case below matches it.
            m_productType = productType;

            switch (productType)
            {
                case ProductType.Gear:
                case ProductType.Item:
                case ProductType.Undefined:
                    // Gear, item and undefined products all come from m_invenSlot. Pets come from
                    // m_petInvenSlot.
                    OpenRegisterPopup(m_invenSlot.SlotItem);
                    break;
                case ProductType.Pet:
                    OpenRegisterPopup(m_petInvenSlot.HeroPet);
                    break;
            }
        });

        InsertSoundEvent(trnfBtn, 1);
        trnfBtn.gameObject.gameObject.SetActive(true);
    }

    /// <summary>
    /// Binds the confirm button inside the register popup. On click, it validates the entered
    /// amounts, then sends the add request or shows a toast, and closes the related popups.
    /// </summary>
    private void BringUpProductRegisterButton(Transform trnf)
    {
        var trnfBtn = trnf.Find("ButtonSection/ButtonRegister");

        trnfBtn.GetComponent<Button>().onClick.AddListener(delegate
        {
            // Switches on m_productType as it is at click time, not at bind time, so it follows
            // the last info register click.
            switch (m_productType)
            {
                case ProductType.Gear:
                    // The register popup is closed before validation, so a rejected price still
                    // dismisses it. The toast replaces the request rather than reopening the form.
                    CloseRegisterPopup();

                    // A price of zero or less never reaches the server. For example, m_nPrice 0
                    // shows the A24_TXT_047 toast and skips SendAddMarketProduct.
                    if (m_nPrice <= 0)
                        ToastingEvent(Config.instance.Dic["A24_TXT_047"], 1, ToastPosition.Center);
                    else
                        SendAddMarketProduct();

                    // The gear info popup is closed whether the add was sent or rejected.
                    CloseGearPopup();
                    break;
                case ProductType.Item:
                    CloseRegisterPopup();

                    if (m_nPrice <= 0)
                        ToastingEvent(Config.instance.Dic["A24_TXT_047"], 1, ToastPosition.Center);
                    else
                        SendAddMarketProduct();

                    CloseItemPopup();
                    break;
                case ProductType.Gold:
                    // Gold registers from its own sell popup, so only that popup is closed and no
                    // info popup follows.
                    CloseGoldSellPopup();

                    // The gold amount is checked before the price. With m_nRegisterGold 0 and
                    // m_nPrice 0, only the gold toast (A24_TXT_046) appears.
                    if (m_nRegisterGold <= 0)
                        ToastingEvent(Config.instance.Dic["A24_TXT_046"], 1, ToastPosition.Center);
                    else if (m_nPrice <= 0)
                        ToastingEvent(Config.instance.Dic["A24_TXT_047"], 1, ToastPosition.Center);
                    else
                        SendAddMarketProduct();
                    break;
                case ProductType.Undefined:
                    CloseRegisterPopup();

                    if (m_nPrice <= 0)
                        ToastingEvent(Config.instance.Dic["A24_TXT_047"], 1, ToastPosition.Center);
                    else
                        SendAddMarketProduct();

                    CloseUndefinedPopup();
                    break;
                case ProductType.Pet:
                    CloseRegisterPopup();

                    if (m_nPrice <= 0)
                        ToastingEvent(Config.instance.Dic["A24_TXT_047"], 1, ToastPosition.Center);
                    else
                        SendAddMarketProduct();

                    ClosePetInfoPopup();
                    break;
            }
        });

        InsertSoundEvent(trnfBtn, 1);
        trnfBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Binds the cancel button on a listed product popup. It sends the cancel request and then
    /// closes the product popup for that type.
    /// </summary>
    private void BringUpCancelButton(Transform trnf, ProductType productType)
    {
        var trnfBtn = trnf.Find("ButtonSection/ButtonCancel");

        // Existing listeners are removed first, so rebinding the same button for another product
        // sends only one cancel request per click.
        trnfBtn.GetComponent<Button>().onClick.RemoveAllListeners();
        trnfBtn.GetComponent<Button>().onClick.AddListener(delegate
        {
            SendCancelMarketProduct();

            switch (productType)
            {
                case ProductType.Gear:
                case ProductType.Item:
                case ProductType.Undefined:
                case ProductType.Pet:
                    // Every non-gold type shares the single product popup. Gold has its own popup.
                    CloseProductPopup();
                    break;
                case ProductType.Gold:
                    CloseGoldProductPopup();
                    break;
            }
        });

        InsertSoundEvent(trnfBtn, 1);
        trnfBtn.gameObject.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills a price label for a payment type from 0 to 3, setting the caption text, the currency
    /// icon and the formatted amount. Any other nPayment leaves all three unchanged.
    /// </summary>
    private void SettingPriceSection(Transform trnfPrice, int nPayment, long lPrice)
    {
        switch (nPayment)
        {
            case 0:
                trnfPrice.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_053"];
                trnfPrice.Find("Text/Image").GetComponent<Image>().sprite =
                    Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_magic_01");
                // The format groups digits and always shows at least one digit. For example,
                // 1234567 becomes "1,234,567" with the current culture's separator, and 0 becomes
                // "0".
                trnfPrice.Find("Text").GetComponent<Text>().text = lPrice.ToString("#,###,##0");
                break;
            case 1:
                // Payment types 1 and 2 share the same caption key and differ only in the icon
                // sprite.
                trnfPrice.GetComponent<Text>().text = Config.instance.Dic["A24_TXT_061"];
                trnfPrice.Find("Text/Image").GetComponent<Image>().sprite =
                    Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_dia_01");
                trnfPrice.Find("Text").GetComponent<Text>().text = lPrice.ToString("#,###,##0");
                break;
            case 2:
                trnfPrice.GetComponent<Text>().text = Config.instance.Dic["A24_TXT_061"];
                trnfPrice.Find("Text/Image").GetComponent<Image>().sprite =
                    Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_gold_01");
                trnfPrice.Find("Text").GetComponent<Text>().text = lPrice.ToString("#,###,##0");
                break;
            case 3:
                trnfPrice.GetComponent<Text>().text = Config.instance.Dic["A31_TXT_027"];
                trnfPrice.Find("Text/Image").GetComponent<Image>().sprite =
                    Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_love_01");
                trnfPrice.Find("Text").GetComponent<Text>().text = lPrice.ToString("#,###,##0");
                break;
        }
    }

    /// <summary>
    /// Returns the name of the GameObject that the EventSystem currently has selected. It must run
    /// while the clicked object is still selected, because with no selection
    /// currentSelectedGameObject is null and reading .name throws.
    /// </summary>
    private string SearchProductNumber()
    {
        var sData = EventSystem.current.currentSelectedGameObject.name;

        return sData;
    }

    /// <summary>
    /// A gear counts as blessed when its five bless stats add up to more than zero. For example,
    /// BlessAgility 2 with the rest at 0 gives true.
    /// </summary>
    private bool GetIsBlessed(HeroGear heroGear)
    {
        if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStrength + heroGear.BlessStamina +
            heroGear.BlessCritical > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Checks whether the selected character could equip the gear with id nGearId. It tests the
    /// character restriction first, then the level and then the stat requirements, and any failed
    /// test clears the flag.
    /// </summary>
    private bool GetGearEquipable(int nGearId, bool equipRequirementIgnored)
    {
        var bGearEquipable = true;

        // Find returns null when nGearId is not in GearList, and the next line would then throw.
        var targetGear = Config.instance.GearList.Find(match => match.GearId == nGearId);

        // CharacterId 0 means the gear has no character restriction. Otherwise, it must match
        // either the playing character or its ParentHeroId.
        if (targetGear.CharacterId != 0 &&
            targetGear.CharacterId != Config.instance.SelectedPlayCharacter.CharacterId &&
            targetGear.CharacterId != Config.instance.SelectedPlayCharacter.ParentHeroId)
            bGearEquipable = false;

        // When equipRequirementIgnored is set, the method returns true here, so neither the
        // character check above nor the level and stat checks below affect the result.
        if (equipRequirementIgnored)
            return true;

        if (targetGear.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
            bGearEquipable = false;

        // A single stat below its requirement is enough to mark the gear as not equipable.
        if (targetGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength ||
            targetGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility ||
            targetGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence ||
            targetGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina)
            bGearEquipable = false;

        return bGearEquipable;
    }

    /// <summary>
    /// Draws one gear slot. Unidentified gear shows its icon with the base frame and the identity
    /// mark. Identified gear shows its grade frame, a bless effect, up or down arrows against the
    /// equipped gear, and lock and own markers. ImageLock is hidden in both cases.
    /// </summary>
    private void AssembleGear(HeroGear heroGear, Transform trnf)
    {
        // Unidentified gear never shows grade, effect, arrows or lock frame, so every
        // grade-dependent child is hidden here.
        if (!heroGear.Identified)
        {
            trnf.Find("ImageItem").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
            trnf.Find("ImageItem").gameObject.SetActive(true);

            trnf.Find("ImageFrame").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnf.Find("ImageEffect").gameObject.SetActive(false);
            trnf.Find("ImageUp").gameObject.SetActive(false);
            trnf.Find("ImageDown").gameObject.SetActive(false);
            trnf.Find("ImageLockFrame").gameObject.SetActive(false);

            if (heroGear.Owned)
            {
                trnf.Find("ImageOwn").gameObject.SetActive(true);
                // SetAsLastSibling moves a child to the end of its parent, and uGUI draws later
                // siblings on top. Moving ImageDim and then ImageFrame leaves the frame above the
                // dim overlay.
                trnf.Find("ImageDim").SetAsLastSibling(); // order temp
                trnf.Find("ImageFrame").SetAsLastSibling();
            }
            else
            {
                trnf.Find("ImageOwn").gameObject.SetActive(false);
                // Without ownership, the identity mark is raised instead, and the frame is again
                // moved last so it stays on top.
                trnf.Find("ImageIdentity").SetAsLastSibling(); // order temp
                trnf.Find("ImageFrame").SetAsLastSibling();
            }

            trnf.Find("ImageIdentity").gameObject.SetActive(true);
            trnf.Find("ImageDim").gameObject.SetActive(true);
            trnf.Find("TextCount").gameObject.SetActive(false);
        }
        else
        {
            trnf.Find("ImageItem").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
            trnf.Find("ImageItem").gameObject.SetActive(true);

            // The frame sprite comes from the grade padded to two digits. For example, Grade 3
            // loads "grd_03".
            trnf.Find("ImageFrame").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2"));

            // Blessed gear gets an option effect sprite of the same grade, such as "opt_03" for
            // Grade 3.
            if (GetIsBlessed(heroGear))
            {
                trnf.Find("ImageEffect").GetComponent<Image>().sprite =
                    Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("D2"));
                trnf.Find("ImageEffect").gameObject.SetActive(true);
            }
            else
            {
                trnf.Find("ImageEffect").gameObject.SetActive(false);
            }

            // Looks for an equipped gear in the same slot as this gear. An empty slot or equal
            // battle points hide both arrows.
            if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(item =>
                    item.SlotId == heroGear.EquippedSlotId) != null)
            {
                var getCurrentEquipGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList
                    .Find(item => item.SlotId == heroGear.EquippedSlotId).HeroGear;

                // A higher battle point than the currently equipped gear shows the up arrow. For
                // example, 1200 against an equipped 1000 shows ImageUp.
                if (getCurrentEquipGear.BattlePoint < heroGear.BattlePoint)
                {
                    trnf.Find("ImageUp").gameObject.SetActive(true);
                    trnf.Find("ImageDown").gameObject.SetActive(false);
                }
                else if (getCurrentEquipGear.BattlePoint > heroGear.BattlePoint)
                {
                    trnf.Find("ImageUp").gameObject.SetActive(false);
                    trnf.Find("ImageDown").gameObject.SetActive(true);
                }
                else
                {
                    trnf.Find("ImageUp").gameObject.SetActive(false);
                    trnf.Find("ImageDown").gameObject.SetActive(false);
                }
            }
            else
            {
                trnf.Find("ImageUp").gameObject.SetActive(false);
                trnf.Find("ImageDown").gameObject.SetActive(false);
            }

            // This calls the HeroGear's own GetGearEquipable, not this class's private overload.
            // Gear that cannot be equipped hides both arrows and shows the lock frame.
            if (!heroGear.GetGearEquipable())
            {
                trnf.Find("ImageUp").gameObject.SetActive(false);
                trnf.Find("ImageDown").gameObject.SetActive(false);
                trnf.Find("ImageLockFrame").gameObject.SetActive(true);
            }
            else
            {
                trnf.Find("ImageLockFrame").gameObject.SetActive(false);
            }

            // Owned gear shows the own mark and hides the lock frame, so it overrides the lock
            // frame set just above.
            if (heroGear.Owned)
            {
                trnf.Find("ImageOwn").gameObject.SetActive(true);
                trnf.Find("ImageDim").gameObject.SetActive(true);
                trnf.Find("ImageDim").SetAsLastSibling(); // order temp
                trnf.Find("ImageFrame").SetAsLastSibling();
                trnf.Find("ImageLockFrame").gameObject.SetActive(false);
            }
            else
            {
                trnf.Find("ImageOwn").gameObject.SetActive(false);
                trnf.Find("ImageDim").gameObject.SetActive(false);
            }

            trnf.Find("ImageIdentity").gameObject.SetActive(false);
            trnf.Find("ImageDim").gameObject.SetActive(false);

            // TextCount is not hidden here. SetTierTextColor receives it along with the gear.
            SetTierTextColor(trnf.Find("TextCount"), heroGear);
        }

        trnf.Find("ImageLock").gameObject.SetActive(false);
    }

    /// <summary>
    /// Draws one item slot with its icon, grade frame, own marker and the given stack count. The
    /// effect, arrows, identity and lock frame are always hidden.
    /// </summary>
    private void AssembleItem(HeroItem heroItem, Transform trnf, int nCount)
    {
        // The frame grade comes from the ItemList entry matching heroItem.ItemId. The skill book
        // test uses heroItem.Item.
        var targetItem = Config.instance.ItemList.Find(a => a.ItemId == heroItem.ItemId);

        // Skill books take their icon from the id rounded down to a multiple of k_nRowsPerPage
        // through integer division and multiplication. Every skill book inside one such block
        // therefore shares a sprite.
        if (heroItem.Item.ItemType == (int) ItemType.SkillBook)
            trnf.Find("ImageItem").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_items",
                    "item_" + ((int)(heroItem.ItemId / k_nRowsPerPage) * k_nRowsPerPage).ToString());
        else
            trnf.Find("ImageItem").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId);

        trnf.Find("ImageItem").gameObject.SetActive(true);

        trnf.Find("ImageFrame").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + targetItem.Grade.ToString("D2"));
        trnf.Find("ImageEffect").gameObject.SetActive(false);
        trnf.Find("ImageUp").gameObject.SetActive(false);
        trnf.Find("ImageDown").gameObject.SetActive(false);
        trnf.Find("ImageIdentity").gameObject.SetActive(false);
        trnf.Find("ImageLockFrame").gameObject.SetActive(false);

        if (heroItem.Owned)
        {
            trnf.Find("ImageOwn").gameObject.SetActive(true);
            trnf.Find("ImageDim").gameObject.SetActive(true);
            // Dim is raised and the frame is moved last, so the owned overlay sits under the
            // frame, as in AssembleGear.
            trnf.Find("ImageDim").SetAsLastSibling(); // order temp
            trnf.Find("ImageFrame").SetAsLastSibling();
        }
        else
        {
            trnf.Find("ImageOwn").gameObject.SetActive(false);
            trnf.Find("ImageDim").gameObject.SetActive(false);
        }

        // The count comes from the caller, not from heroItem.
        trnf.Find("TextCount").GetComponent<Text>().text = nCount.ToString();
        trnf.Find("TextCount").gameObject.SetActive(true);
    }

    /// <summary>
    /// Draws one pet slot with its pet image, a frame from its phase, a level text, the own marker
    /// and a lock frame when the character's level is too low.
    /// </summary>
    private void AssemblePet(HeroPet heroPet, Transform trnf)
    {
        trnf.Find("ImageItem").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + heroPet.PetId);
        trnf.Find("ImageItem").gameObject.SetActive(true);

        // The frame grade is PhaseId + 1. For example, PhaseId 0 loads "grd_01" and PhaseId 2
        // loads "grd_03".
        trnf.Find("ImageFrame").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroPet.Pet.PhaseId + 1).ToString("D2"));

        trnf.Find("TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], heroPet.Level);
        trnf.Find("TextLevel").gameObject.SetActive(true);

        trnf.Find("ImageOwn").gameObject.SetActive(heroPet.Owned);
        // The lock frame shows only when the pet's RequiredHeroLevel is above the character's
        // TotalLevel. For example, 50 against 40 shows it.
        trnf.Find("ImageLockFrame").gameObject.SetActive(heroPet.Pet.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel);

        trnf.Find("ImageEffect").gameObject.SetActive(false);
        trnf.Find("ImageLock").gameObject.SetActive(false);
        trnf.Find("ImageUp").gameObject.SetActive(false);
        trnf.Find("ImageDown").gameObject.SetActive(false);
        trnf.Find("TextCount").gameObject.SetActive(false);
        trnf.Find("ImageIdentity").gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns a slot to its empty look, with the base frame and every overlay hidden. This
    /// includes TextLevel, which only AssemblePet shows and the gear and item builders never hide,
    /// so a reused slot does not keep a stale pet level.
    /// </summary>
    private void RollBackInventorySlot(Transform trnf)
    {
        trnf.Find("ImageItem").gameObject.SetActive(false);
        trnf.Find("ImageFrame").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
        trnf.Find("ImageEffect").gameObject.SetActive(false);
        trnf.Find("ImageDim").gameObject.SetActive(false);
        trnf.Find("ImageUp").gameObject.SetActive(false);
        trnf.Find("ImageDown").gameObject.SetActive(false);
        trnf.Find("ImageIdentity").gameObject.SetActive(false);
        trnf.Find("ImageOwn").gameObject.SetActive(false);
        trnf.Find("TextCount").gameObject.SetActive(false);
        trnf.Find("TextLevel").gameObject.SetActive(false);
        trnf.Find("ImageLock").gameObject.SetActive(false);
        trnf.Find("ImageLockFrame").gameObject.SetActive(false);
    }

    /// <summary>
    /// Wraps sContents in a Unity rich-text colour tag for the colour types listed. For example,
    /// (5, "Sword") gives "&lt;color=#FFD52CFF&gt;Sword&lt;/color&gt;". Any other type, including
    /// 7, returns an empty string and drops the contents entirely.
    /// </summary>
    private string CoverColorToString(int nColorType, string sContents)
    {
        var sData = string.Empty;

        switch (nColorType)
        {
            case 1:
                sData = "<color=#FFFFFFFF>" + sContents + "</color>";
                break;
            case 4:
                sData = "<color=#DBA771FF>" + sContents + "</color>";
                break;
            case 5:
                sData = "<color=#FFD52CFF>" + sContents + "</color>";
                break;
            case 6:
                sData = "<color=#74E521FF>" + sContents + "</color>";
                break;
            case 8:
                sData = "<color=#FF0000FF>" + sContents + "</color>";
                break;
            case 9:
                sData = "<color=#10D5FFFF>" + sContents + "</color>";
                break;
            case 10:
                sData = "<color=#FF7200FF>" + sContents + "</color>";
                break;
            case 17:
                sData = "<color=#FF64B8FF>" + sContents + "</color>";
                break;
        }

        return sData;
    }

    /// <summary>
    /// Returns the bare RRGGBBAA hex string, without '#', for colour types 4, 6 and 8. Every other
    /// type gives an empty string.
    /// </summary>
    private string GetHaxColor(int nColorType)
    {
        var sData = string.Empty;

        switch (nColorType)
        {
            case 4:
                sData = "DBA771FF";
                break;
            case 6:
                sData = "74E521FF";
                break;
            case 8:
                sData = "FF0000FF";
                break;
        }

        return sData;
    }

    /// <summary>
    /// Maps a colour type to a Color32 whose RGB values match the hex strings used for the same
    /// type in CoverColorToString. Type 7 exists only here. Unknown types stay opaque white.
    /// </summary>
    private Color32 GetColor32(int nColorType)
    {
        var cData = new Color32(255, 255, 255, 255);

        switch (nColorType)
        {
            case 1:
                cData = new Color32(255, 255, 255, 255);
                break;
            case 4:
                cData = new Color32(219, 167, 113, 255);
                break;
            case 5:
                cData = new Color32(255, 213, 44, 255);
                break;
            case 6:
                cData = new Color32(116, 229, 33, 255);
                break;
            case 7:
                cData = new Color32(252, 41, 255, 255);
                break;
            case 8:
                cData = new Color32(255, 0, 0, 255);
                break;
            case 9:
                cData = new Color32(16, 213, 255, 255);
                break;
            case 10:
                cData = new Color32(255, 114, 0, 255);
                break;
            case 17:
                cData = new Color32(255, 100, 184, 255);
                break;
        }

        return cData;
    }

    /// <summary>
    /// Maps a grade to a colour type. Grades 0 and 1 and anything above 5 are white, grade 2 uses
    /// type 6, grade 3 uses type 9, grade 4 uses type 7 and grade 5 uses type 10. For example,
    /// grade 4 gives (252, 41, 255, 255).
    /// </summary>
    private Color32 GetColor32FromGrade(int nGrade)
    {
        Color32 cData;

        switch (nGrade)
        {
            case 0:
            case 1:
                cData = GetColor32(1);
                break;
            case 2:
                cData = GetColor32(6);
                break;
            case 3:
                cData = GetColor32(9);
                break;
            case 4:
                cData = GetColor32(7);
                break;
            case 5:
                cData = GetColor32(10);
                break;
            default:
                cData = GetColor32(1);
                break;
        }

        return cData;
    }

    /// <summary>
    /// Keeps the page toggles in step with the scroll snap. The toggle is written only when the
    /// page actually changes, so repeated snaps to the same page do not set isOn again.
    /// </summary>
    private void OnSettingScrollSnap(int nPage)
    {
        if (m_nNowPage != nPage)
        {
            m_trnfDisplay[1].Find("Inventory/Toggles/Toggle" + nPage).GetComponent<Toggle>().isOn = true;
            m_nNowPage = nPage;
        }
    }

    /// <summary>
    /// Attaches a click sound to trnf. It replaces every existing EventTrigger entry with a single
    /// PointerClick entry that plays the button sound (type 1) or the toggle sound (type 2). Any
    /// other nType leaves a silent entry.
    /// </summary>
    private void InsertSoundEvent(Transform trnf, int nType)
    {
        var eventTrigger = new EventTrigger.Entry();
        eventTrigger.callback.RemoveAllListeners();
        eventTrigger.eventID = EventTriggerType.PointerClick;

        switch (nType)
        {
            case 1:
                eventTrigger.callback.AddListener(PlayButtonSound);
                break;
            case 2:
                eventTrigger.callback.AddListener(PlayToggleSound);
                break;
        }

        var eTrigger = trnf.GetComponent<EventTrigger>();

        // An EventTrigger is added on first use, so later calls reuse the same component.
        if (eTrigger == null)
        {
            eTrigger = trnf.gameObject.AddComponent<EventTrigger>();
        }

        // Clearing before adding keeps exactly one entry, so binding the same button again never
        // plays the sound twice.
        eTrigger.triggers.Clear();
        eTrigger.triggers.Add(eventTrigger);
    }

    private void PlayButtonSound(BaseEventData data)
    {
        PlaySound("BTN");
    }

    private void PlayToggleSound(BaseEventData data)
    {
        PlaySound("CHK");
    }

    /// <summary>
    /// Removes all EventTrigger entries from trnf, silencing its click sound. It needs an
    /// EventTrigger already on trnf, as InsertSoundEvent adds one; otherwise GetComponent returns
    /// null and the call throws.
    /// </summary>
    private void SoundClear(Transform trnf)
    {
        var eventTrigger = new EventTrigger.Entry();
        eventTrigger.callback.RemoveAllListeners();
        eventTrigger.eventID = EventTriggerType.PointerClick;

        trnf.GetComponent<EventTrigger>().triggers.Clear();
    }

    /// <summary>
    /// Sends a search with the current sort flags, the three category levels, the page, the payment
    /// type, the grade and the search word. It does nothing while m_bBlockSend is set.
    /// </summary>
    public void SendSearchMarketProducts()
    {
        if (m_bBlockSend)
        {
            return;
        }

        // k_nRowsPerPage is passed as the page size, and UpdateSearchMarketProducts divides by the
        // same constant, so the sent page size and the computed page count stay consistent.
        SendSearchMarketProductsEvent(
            m_bNameAsc,
            m_bPriceAsc,
            m_bTierAsc,
            m_bPerPriceAsc,
            m_nCategoryId1,
            m_nCategoryId2,
            m_nCategoryId3,
            m_nPage,
            m_nPaymentType,
            k_nRowsPerPage,
            m_nSearchGrade,
            m_sSearchWord
        );
    }

    /// <summary>
    /// Handles a search reply. It passes the raw array to UpdatePurchaseProduct, rebuilds
    /// m_marketProductDic keyed by productId as a string, then updates the page number, the page
    /// count text and the scroll position.
    /// </summary>
    public void UpdateSearchMarketProducts(PDSearchMarketProductItem[] searchMarketProducts, int nTotalCount,
        int nPage)
    {
        // This runs before the dictionary is cleared, so any read of m_marketProductDic during
        // this call still sees the previous results.
        UpdatePurchaseProduct(searchMarketProducts);

        m_marketProductDic.Clear();
        // The Find lambdas capture i but run immediately inside the loop, so each one sees the
        // current index.
        for (int i = 0; i < searchMarketProducts.Length; i++)
        {
            MarketProduct marketProduct = new MarketProduct();
            switch (searchMarketProducts[i].type)
            {
                case (int) MarketProductType.Gear:
                    marketProduct.ProductId = searchMarketProducts[i].productId.ToString();
                    marketProduct.Type = searchMarketProducts[i].type;
                    if (searchMarketProducts[i].blessed == true)
                    {
                        // Blessed gear gets the A24_TXT_050 text and a space before the gear name.
                        marketProduct.Name = Config.instance.Dic["A24_TXT_050"] + " " +
                                            Config.instance.GearList.Find(gear => gear.GearId == searchMarketProducts[i].gearId).Name;
                    }
                    else
                    {
                        marketProduct.Name = Config.instance.GearList
                            .Find(gear => gear.GearId == searchMarketProducts[i].gearId).Name;
                    }

                    marketProduct.ItemId = searchMarketProducts[i].gearId;
                    marketProduct.Count = 1;
                    marketProduct.Payment = searchMarketProducts[i].paymentMoneyType;
                    marketProduct.Price = searchMarketProducts[i].price;
                    // Only gear records carry EquipRequirementIgnored. It matches the flag that
                    // GetGearEquipable accepts.
                    marketProduct.EquipRequirementIgnored = searchMarketProducts[i].equipRequirementIgnored;

                    // Dictionary.Add throws ArgumentException if the reply repeats a productId.
                    m_marketProductDic.Add(searchMarketProducts[i].productId.ToString(), marketProduct);
                    break;
                case (int) MarketProductType.Item:
                    marketProduct.ProductId = searchMarketProducts[i].productId.ToString();
                    marketProduct.Type = searchMarketProducts[i].type;
                    marketProduct.Name = Config.instance.ItemList
                        .Find(item => item.ItemId == searchMarketProducts[i].ItemId).Name;
                    marketProduct.ItemId = searchMarketProducts[i].ItemId;
                    marketProduct.Count = searchMarketProducts[i].Count;
                    marketProduct.Payment = searchMarketProducts[i].paymentMoneyType;
                    marketProduct.Price = searchMarketProducts[i].price;

                    m_marketProductDic.Add(searchMarketProducts[i].productId.ToString(), marketProduct);
                    break;
                case (int) MarketProductType.Gold:
                    marketProduct.ProductId = searchMarketProducts[i].productId.ToString();
                    marketProduct.Type = searchMarketProducts[i].type;
                    marketProduct.Name = Config.instance.Dic["A24_TXT_051"];
                    // For gold, Count holds unOwnGold and ItemId is left at its default.
                    marketProduct.Count = searchMarketProducts[i].unOwnGold;
                    marketProduct.Payment = searchMarketProducts[i].paymentMoneyType;
                    marketProduct.Price = searchMarketProducts[i].price;

                    m_marketProductDic.Add(searchMarketProducts[i].productId.ToString(), marketProduct);
                    break;
                case (int) MarketProductType.Pet:
                    marketProduct.ProductId = searchMarketProducts[i].productId.ToString();
                    marketProduct.Type = searchMarketProducts[i].type;
                    marketProduct.Name = Config.instance.PetList.Find(pet => pet.PetId == searchMarketProducts[i].petId).Name;
                    marketProduct.Count = 1;
                    marketProduct.Payment = searchMarketProducts[i].paymentMoneyType;
                    marketProduct.Price = searchMarketProducts[i].price;
                    marketProduct.PetId = searchMarketProducts[i].petId;
                    marketProduct.PetLevel = searchMarketProducts[i].petLevel;
                    marketProduct.PetGrade = searchMarketProducts[i].petGrade;
                    marketProduct.PetBattlePower = searchMarketProducts[i].petBattlePower;

                    m_marketProductDic.Add(searchMarketProducts[i].productId.ToString(), marketProduct);
                    break;
                // Unknown product types are skipped and never enter the dictionary.
                default:
                    break;
            }
        }
        
        m_nPage = nPage;

        // Rounds the page count up. With k_nRowsPerPage 10, for example, 25 products give 3 pages,
        // 20 give 2 and 0 give 0.
        if (nTotalCount % k_nRowsPerPage == 0)
            m_nMaxPage = nTotalCount / k_nRowsPerPage;
        else
            m_nMaxPage = nTotalCount / k_nRowsPerPage + 1;

        m_trnfDisplay[0].Find("ImagePageBg/TextPage").GetComponent<Text>().text =
            string.Format(Config.instance.Dic["A24_TXT_005"], m_nPage, m_nMaxPage);

        // Resets the list to its top, since in uGUI a verticalNormalizedPosition of 1 is the top.
        m_trnfDisplay[0].Find("ScrollView").GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
    }
}
