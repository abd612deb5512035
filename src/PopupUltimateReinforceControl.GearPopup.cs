/*
 * Fills and opens a gear detail popup for one hero gear, then wires its buttons. OpenGearPopup
 * reads the gear, its catalogue rows in Config.instance and the selected play character, and
 * writes the results into fixed child paths under m_trnfRefinery's PopupInfo. It works through the
 * header, the requirement, base option and disassemble sections, then the scrolling detail list:
 * comparison, rare options, attribute enchant, sockets, blessing, and the two ultimate lists. The
 * popup is shown only after every section is written, and the button handlers record the gear in
 * m_selectedGear only when they are clicked. bPreview decides whether the apply and shortcut
 * buttons are shown or hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using System;

public partial class PopupUltimateReinforceControl : MonoBehaviour
{
    /// <summary>
    /// Builds the whole popup for heroGear in one pass, and the same transforms are reused on every
    /// call. Each section therefore has to set its own visibility and text for the current gear, or
    /// values from the previously shown gear stay on screen. Every listener below captures this
    /// heroGear parameter, so a later click acts on the gear that was shown when the popup was
    /// opened.
    /// </summary>
    private void OpenGearPopup(HeroGear heroGear, bool bPreview)
    {
        // Runs before any field or transform is touched, so whatever it prepares is in place
        // before the sections are filled.
        CreateInfoPopupEvent();

        // Set as soon as the popup opens. This is a different field from m_selectedGear, which the
        // button handlers below assign only when clicked.
        m_SelectGear = heroGear;

        // Scrolling list on the detail side that holds the comparison, rare, attribute, socket,
        // bless and ultimate blocks; every later trnfRightContent lookup is relative to it.
        Transform trnfRightContent = m_trnfRefinery.Find("PopupInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
        // Fixed info panel that holds the header, requirement, option and disassemble sections,
        // plus the apply and close buttons.
        Transform trnfRightDisplay = m_trnfRefinery.Find("PopupInfo/ImageEquipmentInfo");
        // Counter reused by several sections with different starting values: 0 when counting
        // requirement slots or rare options, and 1 when it names the next TextOpt row.
        int iStatPos = 1;

        // Single scratch map reused four times, for base stats, comparison differences, rare
        // options and blessing stats. Each reuse clears it first, because Add throws on a key that
        // is already present.
        Dictionary<Attribute, Single> dicOption = new Dictionary<Attribute, Single>();

        // 우측 장비 정보 표시
        trnfRightDisplay.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;
        trnfRightDisplay.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;

        Transform trnfSection = trnfRightDisplay.Find("Sections/ItemSection");
        // Frame sprite name comes from the grade padded to two digits, so grade 3 loads "grd_03"
        // and grade 12 loads "grd_12".
        trnfSection.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2"));
        // Icon sprite name is the raw gear id appended to the prefix, without padding.
        trnfSection.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId.ToString());
        SetTierTextColor(trnfSection.Find("Item/TextCount"), heroGear);

        // Same check that later decides whether the blessing block in the detail list is shown, so
        // the header badge and that block appear together.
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
        trnfSection.Find("Item/ImageBelong").gameObject.SetActive(heroGear.Owned);
        trnfSection.Find("TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString();
        // Awakening label is shown only for a level above zero. Zero or a negative value hides it
        // instead of printing a zero.
        if (heroGear.EnchantAwakeningLevel > 0)
        {
            trnfSection.Find("Item/TextValue").gameObject.SetActive(true);
            trnfSection.Find("Item/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
        }
        else
        {
            trnfSection.Find("Item/TextValue").gameObject.SetActive(false);
        }

        // Catalogue lookup by gear id. When no row matches, Find returns null and TextTier keeps
        // whatever text it already had.
        Gear targetGear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
        if (targetGear != null)
        {
            // Ultimate gear uses a format without the tier argument, while other gear passes
            // color, tier and grade name.
            if (targetGear.IsUltimateGear)
                trnfSection.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
            else
                trnfSection.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
        }

        // Integer division picks the gear family from the hundreds digit: type 103 gives 1 and
        // takes this branch, type 205 gives 2 and hides the hand and weapon labels.
        if (heroGear.GearType / 100 == 1)   // weapon
        {
            // TwoHand chooses between two dictionary entries for the hand label.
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

        trnfSection = trnfRightDisplay.Find("Sections/QualificationSection");
        // Only the color changes with CheckCharacterType; the character name is written on the
        // next lines whichever way the check goes.
        if (heroGear.CheckCharacterType)
        {
            trnfSection.Find("TextJob").GetComponent<Text>().color = GetColor32(1);
            trnfSection.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(1);
        }
        else
        {
            trnfSection.Find("TextJob").GetComponent<Text>().color = GetColor32(8);
            trnfSection.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(8);
        }
        trnfSection.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;

        // Strictly greater, so an equal level counts as met. Required 60 against a total of 55
        // takes color 8; required 55 against 55 takes color 1.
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
        trnfSection.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], heroGear.RequiredHeroLevel.ToString());

        // Requirement slots start from zero and both are hidden first, so a gear with no stat
        // requirement shows neither row.
        iStatPos = 0;
        trnfSection.Find("TextStat1").gameObject.SetActive(false);
        trnfSection.Find("TextStat2").gameObject.SetActive(false);

        // Each of the four stat blocks follows the same rule: only a positive requirement is
        // shown. The first such requirement goes into TextStat1 and any later one writes into
        // TextStat2.
        if (heroGear.RequiredStrength > 0)
        {
            // Hex color handed to the format string: white when the character meets the
            // requirement, red when the requirement is higher than the character's stat.
            string strColor = "FFFFFF";
            if (heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength)
            {
                strColor = "FF0000";
            }
            // Slot choice. With requirements of 0 strength, 40 agility and 30 intelligence,
            // agility lands in TextStat1 and intelligence in TextStat2.
            if (iStatPos == 0)
            {
                trnfSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], strColor, Config.instance.GetAttrName((int)Attribute.Strength));
                trnfSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], strColor, heroGear.RequiredStrength);
                trnfSection.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], strColor, Config.instance.GetAttrName((int)Attribute.Strength));
                trnfSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], strColor, heroGear.RequiredStrength);
                trnfSection.Find("TextStat2").gameObject.SetActive(true);
            }
            iStatPos++;
        }

        if (heroGear.RequiredAgility > 0)
        {
            string strColor = "FFFFFF";
            if (heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility)
            {
                strColor = "FF0000";
            }
            if (iStatPos == 0)
            {
                trnfSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], strColor, Config.instance.GetAttrName((int)Attribute.Agility));
                trnfSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], strColor, heroGear.RequiredAgility);
                trnfSection.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], strColor, Config.instance.GetAttrName((int)Attribute.Agility));
                trnfSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], strColor, heroGear.RequiredAgility);
                trnfSection.Find("TextStat2").gameObject.SetActive(true);
            }
            iStatPos++;
        }

        if (heroGear.RequiredIntelligence > 0)
        {
            string strColor = "FFFFFF";
            if (heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence)
            {
                strColor = "FF0000";
            }
            if (iStatPos == 0)
            {
                trnfSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], strColor, Config.instance.GetAttrName((int)Attribute.Intelligence));
                trnfSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], strColor, heroGear.RequiredIntelligence);
                trnfSection.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], strColor, Config.instance.GetAttrName((int)Attribute.Intelligence));
                trnfSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], strColor, heroGear.RequiredIntelligence);
                trnfSection.Find("TextStat2").gameObject.SetActive(true);
            }
            iStatPos++;
        }

        if (heroGear.RequiredStamina > 0)
        {
            string strColor = "FFFFFF";
            if (heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina)
            {
                strColor = "FF0000";
            }
            if (iStatPos == 0)
            {
                trnfSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], strColor, Config.instance.GetAttrName((int)Attribute.Stamina));
                trnfSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], strColor, heroGear.RequiredStamina);
                trnfSection.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], strColor, Config.instance.GetAttrName((int)Attribute.Stamina));
                trnfSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], strColor, heroGear.RequiredStamina);
                trnfSection.Find("TextStat2").gameObject.SetActive(true);
            }
        }

        // Base option rows are named TextOpt1 to TextOpt3, so this counter starts at 1 rather than
        // 0.
        trnfSection = trnfRightDisplay.Find("Sections/OptionSection");
        iStatPos = 1;

        dicOption.Clear();
        dicOption.Add(Attribute.Strength, heroGear.Strength);
        dicOption.Add(Attribute.Agility, heroGear.Agility);
        dicOption.Add(Attribute.Intelligence, heroGear.Intelligence);
        dicOption.Add(Attribute.Stamina, heroGear.Stamina);
        dicOption.Add(Attribute.MaxHp, heroGear.MaxHp);
        dicOption.Add(Attribute.MaxMp, heroGear.MaxMp);
        dicOption.Add(Attribute.PhysicalOffense, heroGear.PhysicalOffense);
        dicOption.Add(Attribute.MagicalOffense, heroGear.MagicalOffense);
        dicOption.Add(Attribute.PhysicalDefense, heroGear.PhysicalDefense);
        dicOption.Add(Attribute.MagicalDefense, heroGear.MagicalDefense);
        dicOption.Add(Attribute.Accuracy, heroGear.Accuracy);
        dicOption.Add(Attribute.Dodge, heroGear.Dodge);
        dicOption.Add(Attribute.Critical, heroGear.Critical);
        dicOption.Add(Attribute.Block, heroGear.Block);
        dicOption.Add(Attribute.AttackSpeed, heroGear.AttackSpeed);
        dicOption.Add(Attribute.MoveSpeed, heroGear.MoveSpeed);
        dicOption.Add(Attribute.PhysicalOffenseAmp, heroGear.PhysicalOffenseAmp);
        dicOption.Add(Attribute.MagicalOffenseAmp, heroGear.MagicalOffenseAmp);
        dicOption.Add(Attribute.PhysicalDefenseAmp, heroGear.PhysicalDefenseAmp);
        dicOption.Add(Attribute.MagicalDefenseAmp, heroGear.MagicalDefenseAmp);
        dicOption.Add(Attribute.HpAmp, heroGear.HpAmp);

        // All three option rows are hidden before filling, so a gear with fewer positive stats
        // does not keep rows from the previous gear.
        for (int j = 1; j < 4; j++)
        {
            trnfSection.Find("TextOpt" + j).gameObject.SetActive(false);
        }
        // Only positive values get a row, and the loop stops once the third row is used. With
        // Strength 10, MaxHp 200, PhysicalOffense 30 and Critical 5, the first three filled rows
        // appear and the fourth value has no row.
        foreach (KeyValuePair<Attribute, Single> pairs in dicOption)
        {
            if (pairs.Value > 0)
            {
                AssembleInfoOpt(trnfSection.Find("TextOpt" + iStatPos), (int)pairs.Key, pairs.Value);
                trnfSection.Find("TextOpt" + iStatPos).gameObject.SetActive(true);
                iStatPos++;

                // iStatPos reaches 4 right after TextOpt3 is filled, which ends the loop.
                if (iStatPos >= 4)
                {
                    break;
                }
            }
        }

        // Ultimate gear adds a second formatted part to the heading, built from
        // GetUltimateNormalEnchantRate.
        if (heroGear.Gear.IsUltimateGear)
            trnfSection.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());   // "추가옵션"
        else
            trnfSection.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];   // "추가옵션"

        trnfSection = trnfRightDisplay.Find("Sections/DisassembleSection");
        // Custom numeric format with group separators and a trailing 0 digit, so 1234567 shows as
        // "1,234,567" and zero shows as "0" instead of an empty string.
        trnfSection.Find("TextDisassemble/Text").GetComponent<Text>().text = heroGear.MagicPowderCount.ToString("#,###,##0");

        // Stays null unless the selected character has gear equipped in the slot that heroGear
        // reports, which decides whether the comparison block is shown.
        HeroGear equipHeroGear = null;

        // Looks up the equipped entry by slot id. The same search runs again on the next line to
        // take its HeroGear.
        if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.SlotId == heroGear.EquippedSlotId) != null)
        {
            equipHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.SlotId == heroGear.EquippedSlotId).HeroGear;
        }

        // Comparison keys include attributes that the base option map above does not, such as
        // MpAmp, the per-second and per-hit values, AddDamage, DamageReduction, DamageReflex and
        // AllStat.
        if (equipHeroGear != null)
        {
            dicOption.Clear();
            // Each entry is heroGear's total minus the equipped gear's total, so a positive value
            // means this gear raises the stat. Strength 50 against 35 stores 15.
            dicOption.Add(Attribute.Strength, heroGear.TotalStrength - equipHeroGear.TotalStrength);
            dicOption.Add(Attribute.Agility, heroGear.TotalAgility - equipHeroGear.TotalAgility);
            dicOption.Add(Attribute.Intelligence, heroGear.TotalIntelligence - equipHeroGear.TotalIntelligence);
            dicOption.Add(Attribute.Stamina, heroGear.TotalStamina - equipHeroGear.TotalStamina);
            dicOption.Add(Attribute.MaxHp, heroGear.TotalMaxHp - equipHeroGear.TotalMaxHp);
            dicOption.Add(Attribute.MaxMp, heroGear.TotalMaxMp - equipHeroGear.TotalMaxMp);
            dicOption.Add(Attribute.PhysicalOffense, heroGear.TotalPhysicalOffense - equipHeroGear.TotalPhysicalOffense);
            dicOption.Add(Attribute.MagicalOffense, heroGear.TotalMagicalOffense - equipHeroGear.TotalMagicalOffense);
            dicOption.Add(Attribute.PhysicalDefense, heroGear.TotalPhysicalDefense - equipHeroGear.TotalPhysicalDefense);
            dicOption.Add(Attribute.MagicalDefense, heroGear.TotalMagicalDefense - equipHeroGear.TotalMagicalDefense);
            dicOption.Add(Attribute.Accuracy, heroGear.TotalAccuracy - equipHeroGear.TotalAccuracy);
            dicOption.Add(Attribute.Dodge, heroGear.TotalDodge - equipHeroGear.TotalDodge);
            dicOption.Add(Attribute.Critical, heroGear.TotalCritical - equipHeroGear.TotalCritical);
            dicOption.Add(Attribute.Block, heroGear.TotalBlock - equipHeroGear.TotalBlock);
            dicOption.Add(Attribute.AttackSpeed, heroGear.TotalAttackSpeed - equipHeroGear.TotalAttackSpeed);
            dicOption.Add(Attribute.MoveSpeed, heroGear.TotalMoveSpeed - equipHeroGear.TotalMoveSpeed);
            // The four amp differences are scaled by 10000 before display, so a difference of
            // 0.015 is stored as 150. The other differences are stored unscaled.
            dicOption.Add(Attribute.PhysicalOffenseAmp, (heroGear.TotalPhysicalOffenseAmp - equipHeroGear.TotalPhysicalOffenseAmp) * 10000f);
            dicOption.Add(Attribute.MagicalOffenseAmp, (heroGear.TotalMagicalOffenseAmp - equipHeroGear.TotalMagicalOffenseAmp) * 10000f);
            dicOption.Add(Attribute.HpAmp, (heroGear.TotalHpAmp - equipHeroGear.TotalHpAmp) * 10000f);
            dicOption.Add(Attribute.MpAmp, (heroGear.TotalMpAmp - equipHeroGear.TotalMpAmp) * 10000f);
            dicOption.Add(Attribute.HpPerSecond, heroGear.TotalHpPerSecond - equipHeroGear.TotalHpPerSecond);
            dicOption.Add(Attribute.MpPerSecond, heroGear.TotalMpPerSecond - equipHeroGear.TotalMpPerSecond);
            dicOption.Add(Attribute.HpPerHit, heroGear.TotalHpPerHit - equipHeroGear.TotalHpPerHit);
            dicOption.Add(Attribute.MpPerHit, heroGear.TotalMpPerHit - equipHeroGear.TotalMpPerHit);
            dicOption.Add(Attribute.AddDamage, heroGear.TotalAddDamage - equipHeroGear.TotalAddDamage);
            dicOption.Add(Attribute.DamageReduction, heroGear.TotalDamageReduction - equipHeroGear.TotalDamageReduction);
            dicOption.Add(Attribute.DamageReflex, heroGear.TotalOptDamageReflex - equipHeroGear.TotalOptDamageReflex);
            dicOption.Add(Attribute.AllStat, heroGear.TotalAllStat - equipHeroGear.TotalAllStat);
            // Zero differences are skipped. Gains and losses both go into TextOptionChange but
            // pass 6 or 8 as the last argument, so a loss of 20 MaxHp is listed with 8.
            foreach (KeyValuePair<Attribute, Single> pairs in dicOption)
            {
                if (pairs.Value > 0)
                {
                    CreateInfoOpt(trnfRightContent.Find("TextOptionChange"), (int)pairs.Key, pairs.Value, 6);
                }
                else if (pairs.Value < 0)
                {
                    CreateInfoOpt(trnfRightContent.Find("TextOptionChange"), (int)pairs.Key, pairs.Value, 8);
                }
            }
            // The comparison block and its separator are shown together, and hidden together in
            // the else branch when nothing is equipped in that slot.
            trnfRightContent.Find("TextOptionChange").gameObject.SetActive(true);
            trnfRightContent.Find("ImageSplit1").gameObject.SetActive(true);
        }
        else
        {
            trnfRightContent.Find("TextOptionChange").gameObject.SetActive(false);
            trnfRightContent.Find("ImageSplit1").gameObject.SetActive(false);
        }

        // Rare options are listed only for grades above 1. Grade 1 goes straight to the TextNo
        // message without reading any Opt values.
        if (heroGear.Grade > 1)
        {
            // Counts how many rare options were written, so the TextNo message can be switched on
            // only when the count stays zero.
            iStatPos = 0;
            dicOption.Clear();
            dicOption.Add(Attribute.Strength, heroGear.OptStrength);
            dicOption.Add(Attribute.Agility, heroGear.OptAgility);
            dicOption.Add(Attribute.Intelligence, heroGear.OptIntelligence);
            dicOption.Add(Attribute.Stamina, heroGear.OptStamina);
            dicOption.Add(Attribute.MaxHp, heroGear.OptMaxHp);
            dicOption.Add(Attribute.MaxMp, heroGear.OptMaxMp);
            dicOption.Add(Attribute.PhysicalOffense, heroGear.OptPhysicalOffense);
            dicOption.Add(Attribute.MagicalOffense, heroGear.OptMagicalOffense);
            dicOption.Add(Attribute.PhysicalDefense, heroGear.OptPhysicalDefense);
            dicOption.Add(Attribute.MagicalDefense, heroGear.OptMagicalDefense);
            dicOption.Add(Attribute.Accuracy, heroGear.OptAccuracy);
            dicOption.Add(Attribute.Dodge, heroGear.OptDodge);
            dicOption.Add(Attribute.Critical, heroGear.OptCritical);
            dicOption.Add(Attribute.Block, heroGear.OptBlock);
            dicOption.Add(Attribute.AttackSpeed, heroGear.OptAttackSpeed);
            dicOption.Add(Attribute.MoveSpeed, heroGear.OptMoveSpeed);
            dicOption.Add(Attribute.PhysicalOffenseAmp, heroGear.OptPhysicalOffenseAmp);
            dicOption.Add(Attribute.MagicalOffenseAmp, heroGear.OptMagicalOffenseAmp);
            dicOption.Add(Attribute.HpAmp, heroGear.OptHpAmp);
            dicOption.Add(Attribute.MpAmp, heroGear.OptMpAmp);
            dicOption.Add(Attribute.HpPerSecond, heroGear.OptHpPerSecond);
            dicOption.Add(Attribute.MpPerSecond, heroGear.OptMpPerSecond);
            dicOption.Add(Attribute.HpPerHit, heroGear.OptHpPerHit);
            dicOption.Add(Attribute.MpPerHit, heroGear.OptMpPerHit);
            dicOption.Add(Attribute.AddDamage, heroGear.OptAddDamage);
            dicOption.Add(Attribute.DamageReduction, heroGear.OptDamageReduction);
            dicOption.Add(Attribute.DamageReflex, heroGear.OptDamageReflex);
            dicOption.Add(Attribute.AllStat, heroGear.OptAllStat);
            // Every positive rare option is added; unlike the base option rows there is no cap on
            // how many are listed.
            foreach (KeyValuePair<Attribute, Single> pairs in dicOption)
            {
                if (pairs.Value > 0)
                {
                    CreateInfoOpt(trnfRightContent.Find("TextOptionRare"), (int)pairs.Key, pairs.Value);
                    iStatPos++;
                }
            }
            // For a gear above grade 1 whose Opt values are all zero, the count stays 0 and TextNo
            // is shown, the same as for grade 1.
            if (iStatPos > 0)
            {
                trnfRightContent.Find("TextOptionRare/TextNo").gameObject.SetActive(false);
            }
            else
            {
                trnfRightContent.Find("TextOptionRare/TextNo").gameObject.SetActive(true);
            }
        }
        else
        {
            trnfRightContent.Find("TextOptionRare/TextNo").gameObject.SetActive(true);
        }

        Transform trnfSectionOption = trnfRightContent.Find("TextOptionAttr");
        // When attribute enchanting is disabled, the whole block and its separator are hidden and
        // none of the lookups below run.
        if (heroGear.attrEnchantEnabled)
        {
            // Maximum level comes from the grade table row for heroGear.Grade. It is used for the
            // heading and for hiding the button at the cap.
            int maxAttrEnchantLevel = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;
            trnfSectionOption.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, maxAttrEnchantLevel);    // "속성강화"
            trnfSectionOption.Find("TextNo/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_179"];   // "No Attribute Enhanced"
            trnfSectionOption.gameObject.SetActive(true);
            trnfRightContent.Find("ImageSplit2").gameObject.SetActive(true);

            // At level 0 both attribute rows are hidden and only the TextNo line shows.
            if (heroGear.AttrEnchantLevel == 0)
            {
                trnfSectionOption.Find("TextNo").gameObject.SetActive(true);
                for (int i = 0; i < 2; i++)
                {
                    trnfSectionOption.Find("TextAttr" + i).gameObject.SetActive(false);
                }
            }
            else
            {
                trnfSectionOption.Find("TextNo").gameObject.SetActive(false);
                // At most two entries are shown, TextAttr0 and TextAttr1. Rows past the list's
                // length are hidden, so a one-entry list shows only TextAttr0.
                List<GearAttrEnchantLevelAttr> listAttrLevelAttr = heroGear.GetGearAttrEnchantLevelAttrList();
                for (int i = 0; i < 2; i++)
                {
                    if (i < listAttrLevelAttr.Count)
                    {
                        Transform trnfAttr = trnfSectionOption.Find("TextAttr" + i);
                        trnfAttr.gameObject.SetActive(true);
                        trnfAttr.GetComponent<Text>().text = Config.instance.GetAttrName(listAttrLevelAttr[i].AttrId);
                        // The icon suffix is the last two decimal digits of the gear type's
                        // enchant material id, so material id 30512 loads "elem_12".
                        trnfAttr.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + (Config.instance.GearTypeList.Find(a => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100));
                        trnfAttr.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(listAttrLevelAttr[i].AttrId, listAttrLevelAttr[i].Value));
                    }
                    else
                    {
                        trnfSectionOption.Find("TextAttr" + i).gameObject.SetActive(false);
                    }
                }
            }

            // The button is hidden once the current level reaches the grade's maximum. In the
            // non-preview branch below this button is set again from
            // heroGear.MaxGearAttrEnchantLevel, and that later setting is what stays.
            if (heroGear.AttrEnchantLevel >= maxAttrEnchantLevel)
            {
                trnfSectionOption.Find("Button").gameObject.SetActive(false);
            }
            else
            {
                trnfSectionOption.Find("Button").gameObject.SetActive(true);
            }
        }
        else
        {
            trnfSectionOption.gameObject.SetActive(false);
            trnfRightContent.Find("ImageSplit2").gameObject.SetActive(false);
        }

        Transform trnfSectionTransPiercing = trnfRightContent.Find("TextOptionPiercing");

        // The grade row is fetched once here and reused for the socket button near the end.
        Grade curGrade = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade);
        // Sockets are shown only when both the gear and its grade allow rune enchanting; either
        // flag being false hides the block.
        if (heroGear.RuneEnchantEnabled && curGrade.RuneEnchantEnabled)
        {
            trnfSectionTransPiercing.gameObject.SetActive(true);
            trnfRightContent.Find("ImageSplit3").gameObject.SetActive(true);
            trnfSectionTransPiercing.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];    // "보석구멍"
            // The catalogue decides how many sockets a gear type has. The hero's own rune list
            // only supplies values for sockets already filled.
            List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll(a => a.GearType == heroGear.GearType);
            trnfRightContent.Find("ImageSplit3").gameObject.SetActive(true);
            trnfSectionTransPiercing.gameObject.SetActive(true);
            // Hides unused socket rows, starting at index listRune.Count and going up until no
            // TextP row with that index exists. With two runes and rows TextP0 to TextP3, TextP2
            // and TextP3 are hidden.
            for (int i = listRune.Count; trnfSectionTransPiercing.Find("TextP" + i) != null; i++)
            {
                trnfSectionTransPiercing.Find("TextP" + i).gameObject.SetActive(false);
            }
            // Each socket row i matches catalogue rune i. The row must exist, because Find is not
            // null-checked here.
            for (int i = 0; i < listRune.Count; i++)
            {
                Transform trnfSocket = trnfSectionTransPiercing.Find("TextP" + i);
                trnfSocket.gameObject.SetActive(true);
                // A filled socket shows the hero's own rune attribute and value. An empty one
                // falls through to the else branch and shows the catalogue rune's attribute with a
                // value of "0".
                HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                if (heroGearRune != null)
                {
                    trnfSocket.GetComponent<Text>().text = Config.instance.GetAttrName(heroGearRune.AttrId);
                    GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == heroGearRune.RuneId);
                    // Socket icon suffix uses the last two digits of the rune's material item id,
                    // the same rule as the attribute enchant icon.
                    trnfSocket.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + (gearRune.MaterialItemId % 100));
                    trnfSocket.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(heroGearRune.AttrId, heroGearRune.Value);
                    // The cap comes from the setting row that matches gear id, grade and rune id.
                    // A missing row or a cap of zero or below shows the A05_TXT_236 text instead
                    // of a formatted maximum.
                    GearRuneEnchantSetting gearRuneEnchantSetting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == heroGearRune.RuneId);
                    if (gearRuneEnchantSetting != null)
                    {
                        trnfSocket.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(heroGearRune.AttrId, gearRuneEnchantSetting.MaxValue));
                        // Checked after the formatted cap is written, so a non-positive cap is
                        // replaced by the fallback text.
                        if (gearRuneEnchantSetting.MaxValue <= 0)
                        {
                            trnfSocket.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                    }
                    else
                    {
                        trnfSocket.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
                else
                {
                    // Empty socket: only the catalogue rune and the same setting lookup are used,
                    // keyed by the catalogue rune id because there is no hero rune to read.
                    GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                    trnfSocket.GetComponent<Text>().text = Config.instance.GetAttrName(gearRune.AttrId);
                    trnfSocket.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + (gearRune.MaterialItemId % 100));
                    trnfSocket.Find("Text").GetComponent<Text>().text = "0";
                    GearRuneEnchantSetting gearRuneEnchantSetting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[i].RuneId);
                    if (gearRuneEnchantSetting != null)
                    {
                        trnfSocket.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gearRune.AttrId, gearRuneEnchantSetting.MaxValue));
                        if (gearRuneEnchantSetting.MaxValue <= 0)
                        {
                            trnfSocket.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                    }
                    else
                    {
                        trnfSocket.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
            }
        }
        else
        {
            trnfSectionTransPiercing.gameObject.SetActive(false);
            trnfRightContent.Find("ImageSplit3").gameObject.SetActive(false);
        }

        // 축복
        dicOption.Clear();
        // Blessing covers only five attributes, and only positive values among them are added to
        // TextBless.
        dicOption.Add(Attribute.Strength, heroGear.BlessStrength);
        dicOption.Add(Attribute.Agility, heroGear.BlessAgility);
        dicOption.Add(Attribute.Intelligence, heroGear.BlessIntelligence);
        dicOption.Add(Attribute.Stamina, heroGear.BlessStamina);
        dicOption.Add(Attribute.Critical, heroGear.BlessCritical);
        // Same condition as the header badge near the top, so an unblessed gear hides both the
        // badge and this block.
        if (GetIsBlessed(heroGear))
        {
            foreach (KeyValuePair<Attribute, Single> pairs in dicOption)
            {
                if (pairs.Value > 0)
                {
                    AssembleInfoOpt(trnfRightContent.Find("TextOptionBless/TextBless"), (int)pairs.Key, pairs.Value);
                }
            }
            trnfRightContent.Find("TextOptionBless").gameObject.SetActive(true);
            trnfRightContent.Find("ImageSplit4").gameObject.SetActive(true);
        }
        else
        {
            trnfRightContent.Find("TextOptionBless").gameObject.SetActive(false);
            trnfRightContent.Find("ImageSplit4").gameObject.SetActive(false);
        }

        Transform trnfSocketUltimate = trnfRightContent.Find("TextOptionUltimate");
        // Clears the listeners from earlier openings before adding one. Without this, every open
        // would stack another handler and a single click would run OnGoUltimateRefinery once per
        // earlier opening.
        trnfSocketUltimate.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        // This listener is attached even when the block below ends up hidden. It runs only when
        // clicked, recording the gear and passing 1.
        trnfSocketUltimate.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_selectedGear = heroGear;

            OnGoUltimateRefinery(1);
        });

        // Rows of type 4 for this gear id at its current AwakeningLevel. The gem block below uses
        // the same filter with type 5.
        List<UltimateAwakeLevelAttr> listAttr = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4);
        // The block and its separator are hidden for gear that is not ultimate, or when no type 4
        // row matches.
        if (!heroGear.Gear.IsUltimateGear || listAttr == null || listAttr.Count == 0)
        {
            trnfSocketUltimate.gameObject.SetActive(false);
            trnfRightContent.Find("ImageSplit5").gameObject.SetActive(false);
        }
        else
        {
            trnfSocketUltimate.gameObject.SetActive(true);
            trnfRightContent.Find("ImageSplit5").gameObject.SetActive(true);
            trnfSocketUltimate.Find("Button").gameObject.SetActive(true);
            // Above level zero, the heading adds a formatted level prefix in front of the
            // A03_TXT_450 text; at zero only that text is shown.
            if (heroGear.AwakeningLevel > 0)
                trnfSocketUltimate.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
            else
                trnfSocketUltimate.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_450"];

            // Orders rows by ascending AttrId so each attribute keeps the same row from one
            // opening to the next. Equal ids compare as 0.
            listAttr.Sort(delegate (UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b)
            {
                if (a.AttrId > b.AttrId)
                    return 1;
                else if (a.AttrId < b.AttrId)
                    return -1;
                else
                    return 0;
            });

            // Hides every child of the block, including the button, so rows left over from a gear
            // with more attributes disappear. The button is then switched back on right after.
            for (int j = 0; j < trnfSocketUltimate.childCount; ++j)
            {
                trnfSocketUltimate.GetChild(j).gameObject.SetActive(false);
            }

            trnfSocketUltimate.Find("Button").gameObject.SetActive(true);

            // Row i is the block's i-th child in hierarchy order, so the attribute rows have to be
            // the leading children of TextOptionUltimate.
            for (int i = 0; i < listAttr.Count; ++i)
            {
                Transform trnfBaseAttr = trnfSocketUltimate.GetChild(i);
                if (trnfBaseAttr == null)
                    continue;

                trnfBaseAttr.gameObject.SetActive(true);
                trnfBaseAttr.GetComponent<Text>().text = Config.instance.GetAttrName(listAttr[i].AttrId);
                trnfBaseAttr.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName(listAttr[i].AttrId);
                // The current value comes from GetUltimateOption for the attribute, and the line
                // after shows the row's AttrMaxValue as the cap.
                trnfBaseAttr.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(listAttr[i].AttrId, heroGear.GetUltimateOption(listAttr[i].AttrId));
                trnfBaseAttr.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(listAttr[i].AttrId, listAttr[i].AttrMaxValue));
            }
        }

        Transform trnfSocketGem = trnfRightContent.Find("TextOptionGem");
        // Same listener reset as the ultimate block, but the click passes 2 to
        // OnGoUltimateRefinery.
        trnfSocketGem.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfSocketGem.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_selectedGear = heroGear;

            OnGoUltimateRefinery(2);
        });

        // Reuses listAttr for the type 5 rows at the same gear id and awakening level.
        listAttr = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5);
        if (!heroGear.Gear.IsUltimateGear || listAttr == null || listAttr.Count == 0)
        {
            trnfSocketGem.gameObject.SetActive(false);
            trnfRightContent.Find("ImageSplit6").gameObject.SetActive(false);
        }
        else
        {
            trnfSocketGem.gameObject.SetActive(true);
            trnfRightContent.Find("ImageSplit6").gameObject.SetActive(true);
            trnfSocketGem.Find("Button").gameObject.SetActive(true);
            // Heading built the same way as the ultimate block, with A03_TXT_451 as the text after
            // the optional level prefix.
            if (heroGear.AwakeningLevel > 0)
                trnfSocketGem.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
            else
                trnfSocketGem.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_451"];

            listAttr.Sort(delegate (UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b)
            {
                if (a.AttrId > b.AttrId)
                    return 1;
                else if (a.AttrId < b.AttrId)
                    return -1;
                else
                    return 0;
            });

            // Unlike the ultimate block, rows here are found by name as TextP0, TextP1 and so on,
            // and each value comes from GetGemOption.
            for (int i = 0; i < listAttr.Count; ++i)
            {
                Transform trnfSocket = trnfSocketGem.Find("TextP" + i);
                trnfSocket.GetComponent<Text>().text = Config.instance.GetAttrName(listAttr[i].AttrId);
                trnfSocket.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(listAttr[i].AttrId, heroGear.GetGemOption(listAttr[i].AttrId));
                trnfSocket.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(listAttr[i].AttrId, listAttr[i].AttrMaxValue));
            }
        }

        // 적용
        if (!bPreview)
        {
            // This runs only outside preview. Apply records the gear in m_selectedGear, runs
            // ActivateTabEvent and then closes PopupInfo, in that order.
            trnfRightDisplay.Find("Buttons/ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
            trnfRightDisplay.Find("Buttons/ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
            {
                m_selectedGear = heroGear;
                ActivateTabEvent();
                CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
            });
            // Sound hookup for the apply button, attached after its listener.
            InsertSoundEvent(trnfRightDisplay.Find("Buttons/ButtonApply"), 1);
            trnfRightDisplay.Find("Buttons/ButtonApply").gameObject.SetActive(true);
            // The rare option shortcut is offered only for grades below 5; grade 5 and above hide
            // the button.
            if (heroGear.Grade < 5)
            {
                trnfRightContent.Find("TextOptionRare/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                // Each shortcut closes the popup before calling ShortCutRefineryDetailEvent, with
                // 22, 12 or 13 and the gear's AccountHeroGearId.
                trnfRightContent.Find("TextOptionRare/Button").GetComponent<Button>().onClick.AddListener(() =>
                {
                    CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
                    ShortCutRefineryDetailEvent(22, heroGear.AccountHeroGearId);
                });
                InsertSoundEvent(trnfRightContent.Find("TextOptionRare/Button"), 1);
                trnfRightContent.Find("TextOptionRare/Button").gameObject.SetActive(true);
            }
            else
            {
                trnfRightContent.Find("TextOptionRare/Button").gameObject.SetActive(false);
            }

            // Compares against the gear's own MaxGearAttrEnchantLevel. Because it runs after the
            // attribute section, its result replaces the button state chosen earlier from the
            // grade table.
            if (heroGear.AttrEnchantLevel < heroGear.MaxGearAttrEnchantLevel)
            {
                trnfRightContent.Find("TextOptionAttr/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfRightContent.Find("TextOptionAttr/Button").GetComponent<Button>().onClick.AddListener(() =>
                {
                    CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
                    ShortCutRefineryDetailEvent(12, heroGear.AccountHeroGearId);
                });
                InsertSoundEvent(trnfRightContent.Find("TextOptionAttr/Button"), 1);
                trnfRightContent.Find("TextOptionAttr/Button").gameObject.SetActive(true);
            }
            else
            {
                trnfRightContent.Find("TextOptionAttr/Button").gameObject.SetActive(false);
            }

            // Uses the same two flags as the socket block, so the socket shortcut appears only
            // when that block is visible.
            if (heroGear.RuneEnchantEnabled && curGrade.RuneEnchantEnabled)
            {
                trnfRightContent.Find("TextOptionPiercing/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfRightContent.Find("TextOptionPiercing/Button").GetComponent<Button>().onClick.AddListener(() =>
                {
                    CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
                    ShortCutRefineryDetailEvent(13, heroGear.AccountHeroGearId);
                });
                InsertSoundEvent(trnfRightContent.Find("TextOptionPiercing/Button"), 1);
                trnfRightContent.Find("TextOptionPiercing/Button").gameObject.SetActive(true);
            }
            else
            {
                trnfRightContent.Find("TextOptionPiercing/Button").gameObject.SetActive(false);
            }
        }
        else
        {
            // Preview hides apply and all three shortcut buttons, including the attribute button
            // that the attribute section may have switched on.
            trnfRightDisplay.Find("Buttons/ButtonApply").gameObject.SetActive(false);
            trnfRightContent.Find("TextOptionRare/Button").gameObject.SetActive(false);
            trnfRightContent.Find("TextOptionAttr/Button").gameObject.SetActive(false);
            trnfRightContent.Find("TextOptionPiercing/Button").gameObject.SetActive(false);
        }

        // The popup and both panels are activated only after every section is filled, so they are
        // not shown half-written.
        m_trnfRefinery.Find("PopupInfo").gameObject.SetActive(true);
        m_trnfRefinery.Find("PopupInfo/ImageEquipmentOptions").gameObject.SetActive(true);
        m_trnfRefinery.Find("PopupInfo/ImageEquipmentInfo").gameObject.SetActive(true);

        trnfRightDisplay.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        // The close button shuts trnfRightDisplay's parent, which is the same PopupInfo transform
        // that apply and the shortcuts close.
        trnfRightDisplay.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            CloseGearPopup(trnfRightDisplay.parent);
        });
        InsertSoundEvent(trnfRightDisplay.Find("ButtonClose"), 1);
    }
}
