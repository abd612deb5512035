/*
 * Fills the character popup's stat page and inventory page from character data, and keeps both up
 * to date while the popup is open. The stat page reads m_character. Pending stat points sit in
 * four steppers: ResetStat zeroes them and restores the remaining pool, and OnDistributeStat or
 * OnChangeStat pass the values on to ChangeStats. The inventory page reads
 * Config.instance.SelectedPlayCharacter. It shows equipped gear, loads item pages through
 * coroutines and hooks the ScrollSnap page event. Update redraws HP potion cooldown overlays each
 * frame, and about once a second it checks the free slot extension and whether the pattern has
 * expired. Every widget is reached by a hierarchy path under m_trnfBg, so renaming a child makes
 * Find return null.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using RTLService;
using UnityEngine.UI.Extensions;
using LitJson;
using DG.Tweening;

public partial class PopupCharacterControl : MonoBehaviour {

    /// <summary>
    /// Writes the character's totals into the attribute panel. Every row except max FP goes through
    /// Config.FormatAttributeValue with a fixed integer code for that row. Max FP uses plain
    /// thousands grouping, so 12345 shows as "12,345".
    /// </summary>
    public void DisplayStatCharacterAttributes()
    {
        Transform trnf = m_trnfBg.Find("Display0/DisplayAttr/ImageBackground");
        trnf.Find("TextMaxHP/Image/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(5, m_character.TotalMaxHp);
        trnf.Find("TextMaxFP/Image/Text").GetComponent<Text>().text = m_character.MaxFp.ToString("#,##0");
        trnf.Find("TextPhyAtk/Image/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(7, m_character.TotalPhysicalOffense);
        trnf.Find("TextMgcAtk/Image/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(8, m_character.TotalMagicalOffense);
        trnf.Find("TextPhyDef/Image/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(9, m_character.TotalPhysicalDefense);
        trnf.Find("TextMgcDef/Image/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(10, m_character.TotalMagicalDefense);
        trnf.Find("TextHit/Image/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(11, m_character.TotalAccuracy);
        trnf.Find("TextEvasion/Image/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(12, m_character.TotalDodge);
        trnf.Find("TextCritical/Image/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(13, m_character.TotalCritical);
        trnf.Find("TextBlock/Image/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(14, m_character.TotalBlock);
        trnf.Find("TextAtkSpd/Image/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(15, m_character.TotalAttackSpeed);
    }

    /// <summary>
    /// Handler for the auto-distribution toggle. Its two branches set the same label and stepper
    /// visibility as DisplayStatCharacterStats, so change both together. Turning it on also calls
    /// ResetStat, so any points already placed on the hidden steppers are thrown away rather than
    /// left pending.
    /// </summary>
    public void OnValueChangedAutoDist(Toggle toggle)
    {
        Transform trnfDispStat = m_trnfBg.Find("Display0/DisplayStat/ImageBackground");
        Text txtOnOff = toggle.transform.Find("Label").GetComponent<Text>();
        if (toggle.isOn) {
            txtOnOff.text = Config.instance.Dic["A03_BTN_007"];
            trnfDispStat.Find("ImageStrength/Stepper").gameObject.SetActive(false);
            trnfDispStat.Find("ImageAgility/Stepper").gameObject.SetActive(false);
            trnfDispStat.Find("ImageStemina/Stepper").gameObject.SetActive(false);
            trnfDispStat.Find("ImageIntelligence/Stepper").gameObject.SetActive(false);

            ResetStat();
        }
        else {
            txtOnOff.text = Config.instance.Dic["A03_BTN_010"];
            trnfDispStat.Find("ImageStrength/Stepper").gameObject.SetActive(true);
            trnfDispStat.Find("ImageAgility/Stepper").gameObject.SetActive(true);
            trnfDispStat.Find("ImageStemina/Stepper").gameObject.SetActive(true);
            trnfDispStat.Find("ImageIntelligence/Stepper").gameObject.SetActive(true);
        }
        // Reports the new state only after the UI has been updated, whichever branch ran.
        ChangeAutoDistribute(toggle.isOn);
    }

    public void DisplayStatCharacterStats()
    {
        Transform trnfDispStat = m_trnfBg.Find("Display0/DisplayStat/ImageBackground");
        // In Unity, assigning isOn raises the toggle's onValueChanged event when the value
        // actually changes.
        trnfDispStat.Find("ImageRemainStat/Toggle").GetComponent<Toggle>().isOn = m_character.StatAutoDistribution;
        if (m_character.StatAutoDistribution) {
            trnfDispStat.Find("ImageRemainStat/Toggle/Label").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_007"];
            trnfDispStat.Find("ImageStrength/Stepper").gameObject.SetActive(false);
            trnfDispStat.Find("ImageAgility/Stepper").gameObject.SetActive(false);
            trnfDispStat.Find("ImageStemina/Stepper").gameObject.SetActive(false);
            trnfDispStat.Find("ImageIntelligence/Stepper").gameObject.SetActive(false);
        }
        else {
            trnfDispStat.Find("ImageRemainStat/Toggle/Label").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_010"];
            trnfDispStat.Find("ImageStrength/Stepper").gameObject.SetActive(true);
            trnfDispStat.Find("ImageAgility/Stepper").gameObject.SetActive(true);
            trnfDispStat.Find("ImageStemina/Stepper").gameObject.SetActive(true);
            trnfDispStat.Find("ImageIntelligence/Stepper").gameObject.SetActive(true);
        }

        // nStrength is reused as scratch for all four stats. The second number shown is Strength +
        // nStrength, which equals CharacterStrength - EquipmentStrength - StatStrength. For
        // example, 130, 30, 40 and 50 give nStrength 10 and a shown value of 60.
        int nStrength = m_character.CharacterStrength - m_character.EquipmentStrength - m_character.StatStrength - m_character.Strength;
        trnfDispStat.Find("ImageStrength/TextStat").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_028"], m_character.StatStrength.ToString("#,##0"), (m_character.Strength + nStrength).ToString("#,##0"));
        nStrength = m_character.CharacterAgility - m_character.EquipmentAgility - m_character.StatAgility - m_character.Agility;
        trnfDispStat.Find("ImageAgility/TextStat").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_028"], m_character.StatAgility.ToString("#,##0"), (m_character.Agility + nStrength).ToString("#,##0"));
        nStrength = m_character.CharacterStamina - m_character.EquipmentStamina - m_character.StatStamina - m_character.Stamina;
        trnfDispStat.Find("ImageStemina/TextStat").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_028"], m_character.StatStamina.ToString("#,##0"), (m_character.Stamina + nStrength).ToString("#,##0"));
        nStrength = m_character.CharacterIntelligence - m_character.EquipmentIntelligence - m_character.StatIntelligence - m_character.Intelligence;
        trnfDispStat.Find("ImageIntelligence/TextStat").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_028"], m_character.StatIntelligence.ToString("#,##0"), (m_character.Intelligence + nStrength).ToString("#,##0"));

        // Runs last, so each full refresh starts with all steppers at zero and the pool equal to
        // StatPoint.
        ResetStat();
    }

    // 호출시 모든 스탯Stepper의 Value가 0으로 리셋됨. 
    private void ResetStat()
    {
        // The pool is restored from StatPoint before the steppers are cleared, so the
        // remaining-points display is correct once they read zero.
        m_nRemainStat = m_character.StatPoint;
        UpdateRemainStat();
        // Four steppers are fixed here. Their order (strength, agility, stamina, intelligence)
        // must match the argument order that OnDistributeStat passes to ChangeStats.
        for (int i = 0; i < 4; ++i)
        {
            m_stepperCtrls[i].Value = 0;
        }
    }

    /// <summary>
    /// Makes sure the popup controller exists first. The reset dialog opens only when StatPoint
    /// differs from the value GetInitStatPoint reports. If they are equal, any open dialog is
    /// closed.
    /// </summary>
    public void OpenInitiateStat()
    {
        InstantiatePopCharcPopupCtrl(false);
        if (m_character.StatPoint != m_popCharcPopupCtrl.GetInitStatPoint())
            m_popCharcPopupCtrl.OpenInitStat();
        else if (m_popCharcPopupCtrl != null)
            m_popCharcPopupCtrl.CloseInitStat();
    }

    /// <summary>
    /// Forwards to InitiateStats, which does the actual reset.
    /// </summary>
    void OnInitStats()
    {
        InitiateStats();
    }

    /// <summary>
    /// A recommendation needs at least one unspent point. With zero or fewer, a message is shown
    /// and any open recommendation dialog is closed.
    /// </summary>
    public void OpenRecommendStat()
    {
        InstantiatePopCharcPopupCtrl(false);
        if (m_character.StatPoint > 0)
            m_popCharcPopupCtrl.OpenRecommendStat();
        else
        {
            DisplayMessage(Config.instance.Dic["A03_TXT_358"]);
            if (m_popCharcPopupCtrl != null)
                m_popCharcPopupCtrl.CloseRecommendStat();
        }
    }

    /// <summary>
    /// Commits whatever the four steppers currently hold.
    /// </summary>
    public void OnDistributeStat() //일반 분배
    {
        ChangeStats(m_stepperCtrls[0].Value, m_stepperCtrls[1].Value, m_stepperCtrls[2].Value, m_stepperCtrls[3].Value);
    }

    /// <summary>
    /// Commits values chosen by the caller and skips the steppers entirely. The stepper UI is not
    /// touched here.
    /// </summary>
    public void OnChangeStat(int nStrength, int nAgility, int nStemian, int nIntelligence) //제안된 비용으로 분배
    {
        ChangeStats(nStrength, nAgility, nStemian, nIntelligence);
    }

    /// <summary>
    /// Puts the reset and recommend buttons back and discards pending stepper values. Nothing is
    /// sent to ChangeStats.
    /// </summary>
    public void OnCancelStat()
    {
        SetStatInitButton(true);
        ResetStat();
    }

    /// <summary>
    /// The two button pairs are mutually exclusive. True shows reset and recommend and hides
    /// confirm and cancel. False does the opposite, for when a distribution is pending.
    /// </summary>
    public void SetStatInitButton(bool bVisible)
    {
        Transform trnfDispStat = m_trnfBg.Find("Display0/DisplayStat");
        trnfDispStat.Find("ButtonInitStat").gameObject.SetActive(bVisible);
        trnfDispStat.Find("ButtonRcmdStat").gameObject.SetActive(bVisible);
        trnfDispStat.Find("ButtonConfirm").gameObject.SetActive(!bVisible);
        trnfDispStat.Find("ButtonCancel").gameObject.SetActive(!bVisible);
    }

    public void UpdateStatAutoDistribution()
    {
    }

    /// <summary>
    /// Refresh after stats change. DisplayStatCharacterStats also resets the steppers, then the
    /// buttons return to their idle pair and the battle power label on the stat page is rewritten.
    /// </summary>
    public void UpdateStats()
    {
        DisplayStatCharacterStats();
        SetStatInitButton(true);
        m_trnfBg.Find("Display0/ImageCenterBackground/ImageBattlePoint/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_002"], m_character.BattlePower);
    }

    /// <summary>
    /// The cooldown block runs every frame. The pattern and slot-extension block below is throttled
    /// to about once per second.
    /// </summary>
    void Update() {


        // Overlays are drawn only while m_nDv is 1 and HpCoolTime is not negative. Otherwise the
        // else branch clears them.
        if (m_nDv == 1 && HpCoolTime >= 0)
        {
            if (m_hpList.Count == 0)
            {
                // The potion list is cached. It is queried only when empty: inventory entries with
                // slot item type 2 whose item has ItemType 1. An empty result is queried again on
                // the next frame.
                m_hpList = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(a => a.SlotItemType == 2 && ((HeroItem)a.SlotItem).Item.ItemType == 1);
            }

            for (int i = 0; i < m_hpList.Count; ++i)
            {
                // Each grid holds 20 slots, so slot 45 is found in Grid2 as InvenItem045.
                Transform trnfGrid = m_trnfBg.Find("Display1/ImageInventory/List/Grid" + (m_hpList[i].SlotNo / 20));
                Transform trnfInvenItem = trnfGrid.Find("InvenItem" + m_hpList[i].SlotNo.ToString("000"));

                if (trnfInvenItem != null)
                {
                    if (HpCoolTime > 0)
                    {
                        // The fill is the fraction of the cooldown left. The text adds 1 before
                        // truncating, so 2.3 seconds shows "3" and 0.5 shows "1".
                        trnfInvenItem.Find("CoolTime").GetComponent<Image>().fillAmount = HpCoolTime / Config.instance.GameConfig.ManualHpPotionCoolTime;
                        trnfInvenItem.Find("CoolTime/Text").GetComponent<Text>().text = ((int)(HpCoolTime + 1)).ToString();
                        trnfInvenItem.Find("CoolTime").gameObject.SetActive(true);
                    }
                    else
                    {
                        // At exactly zero the overlay is cleared and hidden, while the potion list
                        // is kept.
                        trnfInvenItem.Find("CoolTime").GetComponent<Image>().fillAmount = 0f;
                        trnfInvenItem.Find("CoolTime/Text").GetComponent<Text>().text = string.Empty;
                        trnfInvenItem.Find("CoolTime").gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            // Leaving the cooldown state clears every cached slot's overlay, then empties the list
            // so the next cooldown queries the inventory again.
            for (int i = 0; i < m_hpList.Count; ++i)
            {
                Transform trnfGrid = m_trnfBg.Find("Display1/ImageInventory/List/Grid" + (m_hpList[i].SlotNo / 20));
                Transform trnfInvenItem = trnfGrid.Find("InvenItem" + m_hpList[i].SlotNo.ToString("000"));
                if (trnfInvenItem != null) {
                    trnfInvenItem.Find("CoolTime").GetComponent<Image>().fillAmount = 0f;
                    trnfInvenItem.Find("CoolTime/Text").GetComponent<Text>().text = string.Empty;
                    trnfInvenItem.Find("CoolTime").gameObject.SetActive(false);
                }
            }

            m_hpList.Clear();
        }

        // m_fTime is set to the current time after each pass, so this block runs at most about
        // once a second.
        if (m_fTime + 1f < Time.time)
        {
            CheckFreeExtendSlot();
            m_fTime = Time.time;

            if (Config.instance.SelectedPlayCharacter.PatternId > 0)
            {
                // PatternEndTime is compared against realtimeSinceStartup, so it is on the same
                // real-time clock and not game time.
                if (Config.instance.SelectedPlayCharacter.PatternEndTime > Time.realtimeSinceStartup)
                {
                    Transform trnfPattern = m_trnfBg.Find("Display1/ImageCenterBackground/Inventory/Equipments/Pattern");
                    if (trnfPattern != null)
                    {
                        trnfPattern.Find("Text").GetComponent<Text>().text = FormatTime(Config.instance.SelectedPlayCharacter.PatternEndTime - Time.realtimeSinceStartup);
                    }
                }
                else
                {
                    // On expiry the pattern is cleared locally and the slot is redrawn as empty.
                    Config.instance.SelectedPlayCharacter.PatternId = 0;
                    UpdatePatternScroll();
                }
            }
            else
            {
                // -1 marks an empty slot that has already been redrawn. Without it,
                // UpdatePatternScroll would run every second after a pattern ends.
                if (Config.instance.SelectedPlayCharacter.PatternEndTime != -1)
                {
                    UpdatePatternScroll();
                    Config.instance.SelectedPlayCharacter.PatternEndTime = -1;
                }
            }
        }
    }

    /// <summary>
    /// Shows a notice mark on the next locked inventory slot once enough login time has built up to
    /// unlock it for free, and removes the mark otherwise. It stops at once when the slot count is
    /// at its maximum.
    /// </summary>
    void CheckFreeExtendSlot()
    {
        if (Config.instance.SelectedPlayCharacter.InventorySlotCount == Config.instance.GameConfig.InventorySlotMaxCount)
            return;

        // Stored extension time plus the real seconds since the character's RealtimeSinceStartup
        // snapshot, truncated to whole seconds.
        int nExtendDuration = (int)(Config.instance.SelectedPlayCharacter.InventoryExtendLoginDuration + (Time.realtimeSinceStartup - (float)Config.instance.SelectedPlayCharacter.RealtimeSinceStartup));

        int nRequiredTime = 0;
        int nSlotInterval = 0;
        int nDv = 0;

        // The recipe whose SlotNo equals the current slot count describes the next slot to unlock.
        InventorySlotExtendRecipe recipe = Config.instance.InventorySlotExtendRecipeList.Find(a => a.SlotNo == Config.instance.SelectedPlayCharacter.InventorySlotCount);

        // 최초 폭팔구간, 다음 슬롯는 보상이 적기에 남은 시간을 계산 하는 법이 다름.
        if(Config.instance.SelectedPlayCharacter.InventorySlotCount == 50)
        {
            nRequiredTime = recipe.RequiredTime;
            nSlotInterval = recipe.UnOwnDia;
        }
        else
        {
            InventorySlotExtendRecipe prevrecipe = Config.instance.InventorySlotExtendRecipeList.Find(a => a.SlotNo == Config.instance.SelectedPlayCharacter.InventorySlotCount - 1);
            nRequiredTime = recipe.RequiredTime - prevrecipe.RequiredTime;
            nSlotInterval = recipe.UnOwnDia - prevrecipe.UnOwnDia;
        }
        // Integer division comes before the multiply. With nRequiredTime 600 and nSlotInterval 10,
        // nDuration is 300. An nExtendDuration of 200 then leaves nTime 400, and ceil(400/300)*5
        // gives nDv 10.
        int nDuration = (nRequiredTime / nSlotInterval) * 5;
        int nTime = nRequiredTime - nExtendDuration;
        if (nTime > 0)
        {
            // Only whether nDv is zero matters below. It is zero exactly when the accumulated time
            // has reached nRequiredTime.
            nDv = (int)Mathf.Ceil(nTime * 1f / nDuration) * 5;
        }
        else
            nDv = 0;

        // The slot numbered by the current count is found with the same grid-of-20 layout used for
        // potions.
        Transform trnfGrid = m_trnfBg.Find("Display1/ImageInventory/List/Grid" + (Config.instance.SelectedPlayCharacter.InventorySlotCount / 20));
        if (trnfGrid != null)
        {
            Transform trnfInvenItem = trnfGrid.Find("InvenItem" + Config.instance.SelectedPlayCharacter.InventorySlotCount.ToString("000"));
            if (trnfInvenItem != null)
            {
                Transform trnfEquipment = trnfInvenItem.Find("ImageEquipment");
                if (nDv == 0)
                {
                    // This runs every second, so the childCount check keeps a second mark from
                    // being added.
                    if (trnfEquipment.childCount == 0)
                    {
                        Transform trnfAddItemToSlotMark = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "NoticeMark").transform;
                        Transform trnfInstance = Instantiate(trnfAddItemToSlotMark, trnfEquipment.position, Quaternion.identity);
                        RectTransform rtrnfInstance = trnfInstance.GetComponent<RectTransform>();
                        // SetParent keeps the world transform by default, so position, scale and
                        // rotation are reset to sit centered in the slot.
                        rtrnfInstance.SetParent(trnfEquipment);
                        rtrnfInstance.anchoredPosition3D = new Vector3(0, 0, 0);
                        rtrnfInstance.localScale = new Vector3(1f, 1f, 1f);
                        rtrnfInstance.localEulerAngles = new Vector3(0f, 0f, 0f);
                    }
                }
                else
                {
                    if (trnfEquipment.childCount > 0)
                    {
                        // Removes the first child only, which is the single mark added above.
                        Destroy(trnfEquipment.GetChild(0).gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Order of steps: switch panels, draw equipped gear and labels, then start page loading and
    /// show the currency values.
    /// </summary>
    public void DisplayInventory()
    {
        SetInventoryVisible(true);
        DisplayCharacterEquipments();
        DisplayItemList();
    }

    /// <summary>
    /// The inventory and disassemble panels are mutually exclusive. The character model's first
    /// child is shown only with the inventory.
    /// </summary>
    void SetInventoryVisible(bool bVisible)
    {
        m_trnfBg.Find("Display1/ImageCenterBackground/Inventory").gameObject.SetActive(bVisible);
        m_trnfBg.Find("Display1/Inventory").gameObject.SetActive(bVisible);
        m_trnfBg.Find("Display1/ImageCenterBackground/Disassemble").gameObject.SetActive(!bVisible);
        m_trnfBg.Find("Display1/Disassemble").gameObject.SetActive(!bVisible);
        UpdateDisassembleMagicPowder();
        m_trnfMdl.GetChild(0).gameObject.SetActive(bVisible);
    }

    void DisplayCharacterEquipments()
    {
        Character character = Config.instance.SelectedPlayCharacter;

        // The model is built in a coroutine, so it may appear after the labels below are already
        // set.
        StartCoroutine(StartDisplayCharacterModel(0.11f, 22f, -0.26f));
        m_trnfBg.Find("Display1/ImageCenterBackground/Inventory/ImageCharacterName/Text").GetComponent<Text>().text
            = string.Format(Config.instance.Dic["A03_TXT_029"], character.TotalLevel, RTL.Convert(character.Name, RTL.NumberFormat.Keep, false));
        m_trnfBg.Find("Display1/ImageCenterBackground/Inventory/ImageBattlePoint/Text").GetComponent<Text>().text
            = string.Format(Config.instance.Dic["A03_TXT_030"], character.BattlePower);

        // Display equipments
        Transform trnfEquiment = m_trnfBg.Find("Display1/ImageCenterBackground/Inventory/Equipments");
        // All eleven slots are hidden first, so a slot emptied since the last refresh does not
        // keep showing old gear.
        for (int i = 0; i < 11; ++i)
        {
            trnfEquiment.Find("Eqmt" + (i + 1).ToString("00") + "/InvenItem").gameObject.SetActive(false);
        }

        for (int i = 0; i < character.EquippedHeroGearList.Count; ++i)
        {
            EquippedHeroGear equippedHeroGear = character.EquippedHeroGearList[i];
            // SlotId picks the container by two-digit name, for example 3 becomes Eqmt03.
            // ClickEquippedSlot reads that suffix back.
            Transform trnfEquipment = trnfEquiment.Find("Eqmt" + equippedHeroGear.SlotId.ToString("00") + "/InvenItem");
            trnfEquipment.gameObject.SetActive(true);
            DisplayHeroGear(trnfEquipment, equippedHeroGear.HeroGear, false);
            Button button = trnfEquipment.GetComponent<Button>();
            // Listeners are cleared before they are added, so repeated refreshes do not stack
            // click handlers.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(ClickEquippedSlot);
            button.onClick.AddListener(PlayButtonSound);
        }
        
        UpdatePatternScroll();

        Transform trnfSub = m_trnfBg.Find("Display1/ImageCenterBackground/Inventory/BottomButtons");
        trnfSub.Find("ButtonEnchant/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_BTN_022"], Config.instance.SelectedPlayCharacter.EnchantBuffID);
        trnfSub.Find("ButtonRare/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_BTN_023"], Config.instance.SelectedPlayCharacter.GradeBuffID);
        trnfSub.Find("ButtonAchieve/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_BTN_024"], character.AchieveId);
        trnfSub.Find("ButtonHonor/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_BTN_025"], character.FameId);

        CheckRareSetOptionNotification();
        CheckEnchantSetOptionNotification();
    }

    /// <summary>
    /// Rewrites only the inventory page's battle power. UpdateStats writes the stat page's label
    /// instead.
    /// </summary>
    public void Display1BattlePoint()
    {
        m_trnfBg.Find("Display1/ImageCenterBackground/Inventory/ImageBattlePoint/Text").GetComponent<Text>().text
            = string.Format(Config.instance.Dic["A03_TXT_030"], Config.instance.SelectedPlayCharacter.BattlePower);
    }

    /// <summary>
    /// A smaller refresh than DisplayCharacterEquipments: only the enchant and grade buff labels
    /// and their set-option notifications.
    /// </summary>
    public void UpdateGearBuff()
    {
        Transform trnfSub = m_trnfBg.Find("Display1/ImageCenterBackground/Inventory/BottomButtons");
        trnfSub.Find("ButtonEnchant/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_BTN_022"], Config.instance.SelectedPlayCharacter.EnchantBuffID);
        trnfSub.Find("ButtonRare/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_BTN_023"], Config.instance.SelectedPlayCharacter.GradeBuffID);
        CheckRareSetOptionNotification();
        CheckEnchantSetOptionNotification();
    }

    /// <summary>
    /// Draws the pattern slot. With PatternId 0 it shows the placeholder image and the grd_01
    /// frame. Otherwise it loads sprites by number, so pattern 12 uses "pattern_0012" and grade 3
    /// uses "grd_03", and shows the remaining time. Update calls this again when the pattern
    /// expires.
    /// </summary>
    public void UpdatePatternScroll()
    {
        Transform trnfPattern = m_trnfBg.Find("Display1/ImageCenterBackground/Inventory/Equipments/Pattern");

        if (trnfPattern != null)
        {
            if (Config.instance.SelectedPlayCharacter.PatternId == 0)
            {
                trnfPattern.Find("Image").gameObject.SetActive(true);
                trnfPattern.Find("ImagePattern").gameObject.SetActive(false);
                trnfPattern.Find("Text").gameObject.SetActive(false);
                trnfPattern.Find("ImageFrame").GetComponent<Image>().sprite = 
                    Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            }
            else
            {
                // Assumes PatternList holds an entry for the current id, because pattern.Grade is
                // read unchecked.
                Pattern pattern = Config.instance.PatternList.Find(a => a.PatternId == Config.instance.SelectedPlayCharacter.PatternId);
                trnfPattern.Find("Image").gameObject.SetActive(false);
                trnfPattern.Find("ImagePattern").GetComponent<Image>().sprite =
                    Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "pattern_" + Config.instance.SelectedPlayCharacter.PatternId.ToString("0000"));
                trnfPattern.Find("ImageFrame").GetComponent<Image>().sprite =
                    Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + pattern.Grade.ToString("00"));

                trnfPattern.Find("ImagePattern").gameObject.SetActive(true);
                trnfPattern.Find("Text").gameObject.SetActive(true);
                trnfPattern.Find("Text").GetComponent<Text>().text
                    = FormatTime(Config.instance.SelectedPlayCharacter.PatternEndTime - Time.realtimeSinceStartup);

                Button button = trnfPattern.Find("ImagePattern").GetComponent<Button>();
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(DisplayPattern);
            }
        }
    }

    /// <summary>
    /// Click handler for the pattern image. It makes sure the popup controller exists, then opens
    /// pattern info.
    /// </summary>
    void DisplayPattern()
    {
        Debug.Log("DisplayPattern");
        InstantiatePopCharcPopupCtrl(false);
        m_popCharcPopupCtrl.OpenPatternInfo();
    }

    void ClickEquippedSlot()
    {
        // The clicked button's parent is an Eqmt container, and its last two characters give the
        // slot id: "Eqmt07" becomes 7. This works only if the container names end in two digits.
        int nSlotId = int.Parse(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.name.Substring(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.name.Length - 2));
        Debug.Log(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.name + " : " + nSlotId);

        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.SlotId == nSlotId);
        InstantiatePopCharcPopupCtrl(false);
        // If nothing is equipped in that slot any more, an open gear info panel is closed.
        if (equippedHeroGear != null)
        {
            m_popCharcPopupCtrl.OpenEquippedHeroGearInfo(equippedHeroGear);
        }
        else if (m_popCharcPopupCtrl != null)
        {
            m_popCharcPopupCtrl.CloseHeroGearInfo();
        }
    }

    /// <summary>
    /// ScrollSnap page handler. The same page is ignored. Otherwise the page toggle is synced and
    /// that page is loaded. Pages below 3 also preload the next two, so page 1 loads pages 1, 2 and
    /// 3, while page 3 or higher loads only itself.
    /// </summary>
    void OnInventoryPageChange(int nPage)
    {
        if (m_nPage != nPage)
        {
            m_trnfBg.Find("Display1/Pages/Toggle" + nPage).GetComponent<Toggle>().isOn = true;
            m_nPage = nPage;
            StartCoroutine(StartSetPage(nPage));
            if (nPage < 3)
            {
                StartCoroutine(StartSetPage(nPage + 1));
                StartCoroutine(StartSetPage(nPage + 2));
            }
        }
    }

    void DisplayItemList()
    {
        // Loads the current page only. Neighboring pages are loaded later by
        // OnInventoryPageChange.
        StartCoroutine(StartSetPage(m_nPage));

        m_trnfBg.Find("Display1/Pages/Toggle" + m_nPage).GetComponent<Toggle>().isOn = true;

        m_scrollSnap = m_trnfBg.Find("Display1/ImageInventory").GetComponent<ScrollSnap>();
        // Each call adds another subscription to onPageChange.
        m_scrollSnap.onPageChange += OnInventoryPageChange;

        UpdateResources();
    }

    

    /// <summary>
    /// Writes the character's gold, owned gold, dia and owned dia, each with thousands grouping.
    /// </summary>
    public void UpdateResources()
    {
        m_trnfBg.Find("Display1/Inventory/ImageGold/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Gold.ToString("#,##0");
        m_trnfBg.Find("Display1/Inventory/ImageBelongGold/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.OwnGold.ToString("#,##0");
        m_trnfBg.Find("Display1/Inventory/ImageDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Dia.ToString("#,##0");
        m_trnfBg.Find("Display1/Inventory/ImageBelongDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.OwnDia.ToString("#,##0");
    }
}
