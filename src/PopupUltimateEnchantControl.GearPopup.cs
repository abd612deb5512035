/*
 * Fills a reused gear-information popup from one HeroGear and then opens it. OpenGearPopup walks
 * the popup's fixed child hierarchy by path and writes the name, icon, tier, requirement, stat,
 * comparison, add-on, refinement, rune, bless, ultimate-enchant and gem sections, mostly from
 * Config.instance tables and the localized strings in Config.instance.Dic. One dictionary of
 * attribute values is cleared and refilled for each stat section, and a section is hidden when it
 * has nothing to show. Unless bPreview is set, it also wires the apply and shortcut buttons, whose
 * handlers change the selection fields m_selectedGear, m_subGear1, m_subGear2 and m_nFilterPhase
 * shared with the rest of the class, then close the popup. Each button drops its old listeners
 * before a new one is added, because the same objects are refilled on every open.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;

public partial class PopupUltimateEnchantControl : MonoBehaviour
{
    /// <summary>
    /// Builds every section from heroGear and the currently selected play character, then activates
    /// PopupInfo and its two panels at the very end. When bPreview is true the popup is read-only:
    /// the apply button and the three shortcut buttons are hidden, but the close button is still
    /// wired. The method assumes every child path it looks up exists; Transform.Find returns null
    /// for a missing path, and the following member access then throws.
    /// </summary>
    private void OpenGearPopup(HeroGear heroGear, bool bPreview)
    {
        CreateInfoPopupEvent();
        // Stored in m_SelectGear, which is a different field from m_selectedGear; only the apply
        // and stat-raise buttons below write m_selectedGear.
        m_SelectGear = heroGear;

        // trnfRefinery is the scroll content that holds the option, refinement, rune, bless,
        // ultimate-enchant and gem sections. trnfRightDisplay is the info panel with the name,
        // icon, requirements, base stats and buttons. Later lookups are relative to one of these
        // two roots.
        Transform trnfRefinery = m_trnfRefinery.Find("PopupInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
        Transform trnfRightDisplay = m_trnfRefinery.Find("PopupInfo/ImageEquipmentInfo");
        // no is reused as a slot index or counter in several sections, and each section resets it
        // before use.
        int no = 1;
        // The same dictionary is refilled for the base stats, the comparison with the equipped
        // gear, the add-on options and the bless options. Each refill must start with Clear,
        // because Dictionary.Add throws ArgumentException when a key is already present.
        Dictionary<Attribute, float> opts = new Dictionary<Attribute, float>();

        trnfRightDisplay.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;
        trnfRightDisplay.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;

        Transform trnfItem = trnfRightDisplay.Find("Sections/ItemSection");
        // The frame sprite name pads the grade to two digits, so grade 3 loads "grd_03" and grade
        // 12 loads "grd_12". The equipment sprite on the next line uses the raw GearId with no
        // padding.
        trnfItem.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2"));
        trnfItem.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId.ToString());

        SetTierTextColor(trnfItem.Find("Item/TextCount"), heroGear);

        // The same GetIsBlessed check later decides whether the bless section is shown, so the
        // option badge on the icon and the bless section appear together.
        if (GetIsBlessed(heroGear))
        {
            trnfItem.Find("Item/ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("D2"));
            trnfItem.Find("Item/ImageOption").gameObject.SetActive(true);
        }
        else
        {
            trnfItem.Find("Item/ImageOption").gameObject.SetActive(false);
        }
        trnfItem.Find("Item/ImageEquipment").gameObject.SetActive(true);
        // The belong marker follows heroGear.Owned directly, so it is hidden for gear that is not
        // owned.
        trnfItem.Find("Item/ImageBelong").gameObject.SetActive(heroGear.Owned);
        trnfItem.Find("TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString();
        
        // The level label on the icon is shown only for a positive EnchantAwakeningLevel; at zero
        // it is hidden rather than left showing a value from a previous open.
        if (heroGear.EnchantAwakeningLevel > 0)
        {
            // 궁극 인챈트 
            trnfItem.Find("Item/TextValue").gameObject.SetActive(true);
            trnfItem.Find("Item/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
        }
        else
        {
            trnfItem.Find("Item/TextValue").gameObject.SetActive(false);
        }

        // The tier line is chosen by the GearList entry that matches GearId. Ultimate gear uses a
        // format without the tier number. If no entry matches, TextTier is not written and keeps
        // the text from the previous open.
        var trueGear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
        if (trueGear != null)
        {
            if (trueGear.IsUltimateGear)
            {
                // 궁극장비
                trnfItem.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
            }
            else
            {
                trnfItem.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
            }
        }

        // Integer division groups gear types by hundreds: 101 or 199 gives 1 and shows the hand
        // and type rows, while 201 gives 2 and hides them. TwoHand picks which of the two
        // localized hand labels is used.
        if (heroGear.GearType / 100 == 1)
        {
            trnfItem.Find("TextHand").GetComponent<Text>().text = heroGear.TwoHand ? Config.instance.Dic["A03_TXT_206"] : Config.instance.Dic["A03_TXT_205"];
            trnfItem.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
            trnfItem.Find("TextHand").gameObject.SetActive(true);
            trnfItem.Find("TextWeapon").gameObject.SetActive(true);
            trnfItem.Find("Image").gameObject.SetActive(true);
        }
        else
        {
            trnfItem.Find("TextHand").gameObject.SetActive(false);
            trnfItem.Find("TextWeapon").gameObject.SetActive(false);
            trnfItem.Find("Image").gameObject.SetActive(false);
        }

        Transform trnfQ = trnfRightDisplay.Find("Sections/QualificationSection");

        // The job row is colored with index 1 when CheckCharacterType is true and index 8 when it
        // is false; both the label and its value text get the same color.
        if (heroGear.CheckCharacterType)
        {
            trnfQ.Find("TextJob").GetComponent<Text>().color = GetColor32(1);
            trnfQ.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(1);
        }
        else
        {
            trnfQ.Find("TextJob").GetComponent<Text>().color = GetColor32(8);
            trnfQ.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(8);
        }

        trnfQ.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;

        // The level row turns to index 8 only when the requirement is strictly greater than the
        // character's TotalLevel. For example, required 50 with total 49 gives 8, and required 50
        // with total 50 gives 1.
        if (heroGear.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
        {
            trnfQ.Find("TextLvl").GetComponent<Text>().color = GetColor32(8);
            trnfQ.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
        }
        else
        {
            trnfQ.Find("TextLvl").GetComponent<Text>().color = GetColor32(1);
            trnfQ.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
        }

        trnfQ.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], heroGear.RequiredHeroLevel.ToString());
        // From here, no counts how many stat-requirement slots are filled, so the first positive
        // requirement goes to TextStat1 and the next one to TextStat2.
        no = 0;
        // Both requirement slots are hidden first, so gear with no positive stat requirement shows
        // neither slot.
        trnfQ.Find("TextStat1").gameObject.SetActive(false);
        trnfQ.Find("TextStat2").gameObject.SetActive(false);

        if (heroGear.RequiredStrength > 0)
        {
            // The hex color string is passed into the localized formats for both the label and the
            // value. It stays white when the character meets the requirement and becomes red only
            // when the character's stat is lower. For example, required strength 30 against
            // character strength 25 gives "FF0000".
            string colorString = "FFFFFF";

            if (heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength)
            {
                colorString = "FF0000";
            }

            if (no == 0)
            {
                // GetAttrName is called with the attribute number for this requirement (1 here,
                // and 2, 3 and 4 in the following blocks), so each block writes the same layout
                // with a different attribute name and value.
                trnfQ.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], colorString, Config.instance.GetAttrName(1));
                trnfQ.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], colorString, heroGear.RequiredStrength);
                trnfQ.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfQ.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], colorString, Config.instance.GetAttrName(1));
                trnfQ.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], colorString, heroGear.RequiredStrength);
                trnfQ.Find("TextStat2").gameObject.SetActive(true);
            }

            no++;
        }

        if (heroGear.RequiredAgility > 0)
        {
            string colorString = "FFFFFF";

            if (heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility)
            {
                colorString = "FF0000";
            }

            if (no == 0)
            {
                trnfQ.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], colorString, Config.instance.GetAttrName(2));
                trnfQ.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], colorString, heroGear.RequiredAgility);
                trnfQ.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfQ.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], colorString, Config.instance.GetAttrName(2));
                trnfQ.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], colorString, heroGear.RequiredAgility);
                trnfQ.Find("TextStat2").gameObject.SetActive(true);
            }

            no++;
        }

        // Same slot choice as the strength and agility blocks: the slot is picked by how many
        // requirements were already placed.
        if (heroGear.RequiredIntelligence > 0)
        {
            string colorString = "FFFFFF";

            if (heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence)
            {
                colorString = "FF0000";
            }

            if (no == 0)
            {
                trnfQ.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], colorString, Config.instance.GetAttrName(3));
                trnfQ.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], colorString, heroGear.RequiredIntelligence);
                trnfQ.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfQ.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], colorString, Config.instance.GetAttrName(3));
                trnfQ.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], colorString, heroGear.RequiredIntelligence);
                trnfQ.Find("TextStat2").gameObject.SetActive(true);
            }

            no++;
        }

        if (heroGear.RequiredStamina > 0)
        {
            string colorString = "FFFFFF";

            if (heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina)
            {
                colorString = "FF0000";
            }

            if (no == 0)
            {
                trnfQ.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], colorString, Config.instance.GetAttrName(4));
                trnfQ.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], colorString, heroGear.RequiredStamina);
                trnfQ.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfQ.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], colorString, Config.instance.GetAttrName(4));
                trnfQ.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], colorString, heroGear.RequiredStamina);
                trnfQ.Find("TextStat2").gameObject.SetActive(true);
            }
        }

        // Base stat section: up to three positive values from the gear's own stats are shown in
        // TextOpt1 to TextOpt3.
        Transform trnfO = trnfRightDisplay.Find("Sections/OptionSection");
        // Starts at 1 because the option slots are named TextOpt1, TextOpt2 and TextOpt3, not from
        // zero.
        no = 1;
        // Clear keeps the first section independent of anything left in the dictionary; it is
        // empty at this point, but the same pattern is repeated before each refill.
        opts.Clear();
        opts.Add(Attribute.Strength, heroGear.Strength);
        opts.Add(Attribute.Agility, heroGear.Agility);
        opts.Add(Attribute.Intelligence, heroGear.Intelligence);
        opts.Add(Attribute.Stamina, heroGear.Stamina);

        #region 단련
        opts.Add(Attribute.MaxHp, heroGear.MaxHp);
        opts.Add(Attribute.MaxMp, heroGear.MaxMp);
        opts.Add(Attribute.PhysicalOffense, heroGear.PhysicalOffense);
        opts.Add(Attribute.MagicalOffense, heroGear.MagicalOffense);
        opts.Add(Attribute.PhysicalDefense, heroGear.PhysicalDefense);
        opts.Add(Attribute.MagicalDefense, heroGear.MagicalDefense);
        opts.Add(Attribute.Accuracy, heroGear.Accuracy);
        opts.Add(Attribute.Dodge, heroGear.Dodge);
        opts.Add(Attribute.Critical, heroGear.Critical);
        opts.Add(Attribute.Block, heroGear.Block);
        opts.Add(Attribute.AttackSpeed, heroGear.AttackSpeed);
        opts.Add(Attribute.MoveSpeed, heroGear.MoveSpeed);
        opts.Add(Attribute.PhysicalOffenseAmp, heroGear.PhysicalOffenseAmp);
        opts.Add(Attribute.MagicalOffenseAmp, heroGear.MagicalOffenseAmp);
        opts.Add(Attribute.PhysicalDefenseAmp, heroGear.PhysicalDefenseAmp);
        opts.Add(Attribute.MagicalDefenseAmp, heroGear.MagicalDefenseAmp);
        opts.Add(Attribute.HpAmp, heroGear.HpAmp);
        #endregion

        // Hides TextOpt1 to TextOpt3 first, so slots that receive no positive value stay hidden
        // instead of showing the last gear's stats.
        for (int i = 1; i < 4; i++)
        {
            trnfO.Find("TextOpt" + i).gameObject.SetActive(false);
        }

        // Only positive values take a slot. The loop stops after the third filled slot, so a gear
        // with five positive stats shows the first three in enumeration order and skips the rest.
        // Zero and negative entries use no slot.
        foreach (var opt in opts)
        {
            if (opt.Value > 0)
            {
                AssembleInfoOpt(trnfO.Find("TextOpt" + no), (int)opt.Key, opt.Value);
                trnfO.Find("TextOpt" + no).gameObject.SetActive(true);
                no++;
                if (no >= 4)
                {
                    break;
                }
            }
        }

        // For ultimate gear, the section heading gets an extra formatted suffix built from
        // GetUltimateNormalEnchantRate. Other gear shows only the plain heading string.
        if (heroGear.Gear.IsUltimateGear)
        {
            trnfO.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());
        }
        else
        {
            trnfO.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
        }

        Transform trnfD = trnfRightDisplay.Find("Sections/DisassembleSection");
        // The "#,###,##0" format adds group separators and always prints at least one digit, so
        // 1234567 shows as "1,234,567" and 0 shows as "0".
        trnfD.Find("TextDisassemble/Text").GetComponent<Text>().text = heroGear.MagicPowderCount.ToString("#,###,##0");

        // 장착중인 장비
        HeroGear heroGearEquip = null;
        // Looks for the character's equipped entry whose SlotId matches the slot this gear would
        // occupy. If one exists, its HeroGear becomes the base for the comparison list. If none
        // exists, the comparison section and its divider are hidden.
        if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.SlotId == heroGear.EquippedSlotId) != null)
        {
            heroGearEquip = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.SlotId == heroGear.EquippedSlotId).HeroGear;
        }

        if (heroGearEquip != null)
        {
            // Each value is this gear's total minus the equipped gear's total, so a positive value
            // is a gain and a negative value is a loss if the two were swapped.
            opts.Clear();
            opts.Add(Attribute.Strength, heroGear.TotalStrength - heroGearEquip.TotalStrength);
            opts.Add(Attribute.Agility, heroGear.TotalAgility - heroGearEquip.TotalAgility);
            opts.Add(Attribute.Intelligence, heroGear.TotalIntelligence - heroGearEquip.TotalIntelligence);
            opts.Add(Attribute.Stamina, heroGear.TotalStamina - heroGearEquip.TotalStamina);
            #region 단련
            opts.Add(Attribute.MaxHp, heroGear.TotalMaxHp - heroGearEquip.TotalMaxHp);
            opts.Add(Attribute.MaxMp, heroGear.TotalMaxMp - heroGearEquip.TotalMaxMp);
            opts.Add(Attribute.PhysicalOffense, heroGear.TotalPhysicalOffense - heroGearEquip.TotalPhysicalOffense);
            opts.Add(Attribute.MagicalOffense, heroGear.TotalMagicalOffense - heroGearEquip.TotalMagicalOffense);
            opts.Add(Attribute.PhysicalDefense, heroGear.TotalPhysicalDefense - heroGearEquip.TotalPhysicalDefense);
            opts.Add(Attribute.MagicalDefense, heroGear.TotalMagicalDefense - heroGearEquip.TotalMagicalDefense);
            opts.Add(Attribute.Accuracy, heroGear.TotalAccuracy - heroGearEquip.TotalAccuracy);
            opts.Add(Attribute.Dodge, heroGear.TotalDodge - heroGearEquip.TotalDodge);
            opts.Add(Attribute.Critical, heroGear.TotalCritical - heroGearEquip.TotalCritical);
            opts.Add(Attribute.Block, heroGear.TotalBlock - heroGearEquip.TotalBlock);
            opts.Add(Attribute.AttackSpeed, heroGear.TotalAttackSpeed - heroGearEquip.TotalAttackSpeed);
            opts.Add(Attribute.MoveSpeed, heroGear.TotalMoveSpeed - heroGearEquip.TotalMoveSpeed);
            // The amplifier differences are multiplied by 10000 before display. For example, 0.015
            // minus 0.010 gives 0.005, which becomes 50. The plain stat differences above are
            // passed as they are.
            opts.Add(Attribute.PhysicalOffenseAmp, (heroGear.TotalPhysicalOffenseAmp - heroGearEquip.TotalPhysicalOffenseAmp) * 10000f);
            opts.Add(Attribute.MagicalOffenseAmp, (heroGear.TotalMagicalOffenseAmp - heroGearEquip.TotalMagicalOffenseAmp) * 10000f);
            opts.Add(Attribute.HpAmp, (heroGear.TotalHpAmp - heroGearEquip.TotalHpAmp) * 10000f);
            opts.Add(Attribute.MpAmp, (heroGear.TotalMpAmp - heroGearEquip.TotalMpAmp) * 10000f);
            opts.Add(Attribute.HpPerSecond, heroGear.TotalHpPerSecond - heroGearEquip.TotalHpPerSecond);
            opts.Add(Attribute.MpPerSecond, heroGear.TotalMpPerSecond - heroGearEquip.TotalMpPerSecond);
            opts.Add(Attribute.HpPerHit, heroGear.TotalHpPerHit - heroGearEquip.TotalHpPerHit);
            opts.Add(Attribute.MpPerHit, heroGear.TotalMpPerHit - heroGearEquip.TotalMpPerHit);
            opts.Add(Attribute.AddDamage, heroGear.TotalAddDamage - heroGearEquip.TotalAddDamage);
            opts.Add(Attribute.DamageReduction, heroGear.TotalDamageReduction - heroGearEquip.TotalDamageReduction);
            opts.Add(Attribute.DamageReflex, heroGear.TotalOptDamageReflex - heroGearEquip.TotalOptDamageReflex);
            opts.Add(Attribute.AllStat, heroGear.TotalAllStat - heroGearEquip.TotalAllStat);

            #endregion
            // Gains are added with color index 6 and losses with index 8. Attributes with a
            // difference of exactly zero add no row, so identical gear adds no rows to the
            // comparison.
            foreach (var opt in opts)
            {
                if (opt.Value > 0)
                {
                    CreateInfoOpt(trnfRefinery.Find("TextOptionChange"), (int)opt.Key, opt.Value, 6);
                }
                else if (opt.Value < 0)
                {
                    CreateInfoOpt(trnfRefinery.Find("TextOptionChange"), (int)opt.Key, opt.Value, 8);
                }
            }
            trnfRefinery.Find("TextOptionChange").gameObject.SetActive(true);
            trnfRefinery.Find("ImageSplit1").gameObject.SetActive(true);
        }
        else
        {
            trnfRefinery.Find("TextOptionChange").gameObject.SetActive(false);
            trnfRefinery.Find("ImageSplit1").gameObject.SetActive(false);
        }

        // Add-on options are listed only above grade 1. Otherwise only the "none" marker is shown.
        if (heroGear.Grade > 1)
        {
            // 기본 특성 (애드온)
            no = 0;
            // no now counts how many add-on rows were created, and that count decides whether
            // TextNo is shown.
            opts.Clear();
            opts.Add(Attribute.Strength, heroGear.OptStrength);
            opts.Add(Attribute.Agility, heroGear.OptAgility);
            opts.Add(Attribute.Intelligence, heroGear.OptIntelligence);
            opts.Add(Attribute.Stamina, heroGear.OptStamina);

            opts.Add(Attribute.MaxHp, heroGear.OptMaxHp);
            opts.Add(Attribute.MaxMp, heroGear.OptMaxMp);
            opts.Add(Attribute.PhysicalOffense, heroGear.OptPhysicalOffense);
            opts.Add(Attribute.MagicalOffense, heroGear.OptMagicalOffense);
            opts.Add(Attribute.PhysicalDefense, heroGear.OptPhysicalDefense);
            opts.Add(Attribute.MagicalDefense, heroGear.OptMagicalDefense);
            opts.Add(Attribute.Accuracy, heroGear.OptAccuracy);
            opts.Add(Attribute.Dodge, heroGear.OptDodge);
            opts.Add(Attribute.Critical, heroGear.OptCritical);
            opts.Add(Attribute.Block, heroGear.OptBlock);
            opts.Add(Attribute.AttackSpeed, heroGear.OptAttackSpeed);
            opts.Add(Attribute.MoveSpeed, heroGear.OptMoveSpeed);
            opts.Add(Attribute.PhysicalOffenseAmp, heroGear.OptPhysicalOffenseAmp);
            opts.Add(Attribute.MagicalOffenseAmp, heroGear.OptMagicalOffenseAmp);
            opts.Add(Attribute.HpAmp, heroGear.OptHpAmp);
            opts.Add(Attribute.MpAmp, heroGear.OptMpAmp);
            opts.Add(Attribute.HpPerSecond, heroGear.OptHpPerSecond);
            opts.Add(Attribute.MpPerSecond, heroGear.OptMpPerSecond);
            opts.Add(Attribute.HpPerHit, heroGear.OptHpPerHit);
            opts.Add(Attribute.MpPerHit, heroGear.OptMpPerHit);
            opts.Add(Attribute.AddDamage, heroGear.OptAddDamage);
            opts.Add(Attribute.DamageReduction, heroGear.OptDamageReduction); 
            opts.Add(Attribute.DamageReflex, heroGear.OptDamageReflex); 
            opts.Add(Attribute.AllStat, heroGear.OptAllStat);

            // Every positive add-on value creates a row under TextOptionRare; there is no slot
            // limit here, unlike the three-slot base stat section.
            foreach (var opt in opts)
            {
                if (opt.Value > 0)
                {
                    CreateInfoOpt(trnfRefinery.Find("TextOptionRare"), (int)opt.Key, opt.Value);
                    no++;
                }
            }

            // TextNo is hidden as soon as at least one add-on row was created, and shown when
            // every add-on value was zero or negative.
            if (no > 0)
            {
                trnfRefinery.Find("TextOptionRare/TextNo").gameObject.SetActive(false);
            }
            else
            {
                trnfRefinery.Find("TextOptionRare/TextNo").gameObject.SetActive(true);
            }
        }
        else
        {
            trnfRefinery.Find("TextOptionRare/TextNo").gameObject.SetActive(true);
        }

        // 정련 특성
        Transform trnfA = trnfRefinery.Find("TextOptionAttr");
        // Refinement section: it is shown only when attrEnchantEnabled is set, with the current
        // level against the grade's maximum.
        if (heroGear.attrEnchantEnabled)
        {
            // Requires a GradeList row for heroGear.Grade. Find returns null when none matches,
            // and reading MaxGearAttrEnchantLevel from it would then throw.
            int maxLevel = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;
            trnfA.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, maxLevel);
            trnfA.Find("TextNo/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_179"];
            trnfA.gameObject.SetActive(true);
            trnfRefinery.Find("ImageSplit2").gameObject.SetActive(true);

            // At level 0 the "none" text is shown and both attribute slots are hidden. Above 0 the
            // slots come from GetGearAttrEnchantLevelAttrList.
            if (heroGear.AttrEnchantLevel == 0)
            {
                trnfA.Find("TextNo").gameObject.SetActive(true);

                for (int i = 0; i < 2; i++)
                {
                    trnfA.Find("TextAttr" + i).gameObject.SetActive(false);
                }
            }
            else
            {
                trnfA.Find("TextNo").gameObject.SetActive(false);

                List<GearAttrEnchantLevelAttr> list = heroGear.GetGearAttrEnchantLevelAttrList();

                // There are exactly two attribute slots, TextAttr0 and TextAttr1. A list with one
                // entry shows TextAttr0 and hides TextAttr1. Entries past the second are not
                // displayed.
                for (int i = 0; i < 2; i++)
                {
                    if (i < list.Count)
                    {
                        Transform trnfL = trnfA.Find("TextAttr" + i);
                        trnfL.gameObject.SetActive(true);
                        trnfL.GetComponent<Text>().text = Config.instance.GetAttrName(list[i].AttrId);
                        // The icon name uses the last two decimal digits of the gear type's
                        // material item id. For example, id 3105 loads "elem_5". This requires a
                        // GearTypeList row for heroGear.GearType.
                        trnfL.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + Config.instance.GearTypeList.Find(a => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100);
                        trnfL.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(list[i].AttrId, list[i].Value));
                    }
                    else
                    {
                        trnfA.Find("TextAttr" + i).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            trnfA.gameObject.SetActive(false);
            trnfRefinery.Find("ImageSplit2").gameObject.SetActive(false);
        }

        // 룬 
        Transform trnfP = trnfRefinery.Find("TextOptionPiercing");
        // cGrade is looked up once and used twice: here to decide whether the rune section is
        // shown, and again for the rune shortcut button. The gear and its grade must both allow
        // rune enchanting.
        var cGrade = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade);
        if (heroGear.RuneEnchantEnabled && cGrade.RuneEnchantEnabled)
        {
            trnfP.gameObject.SetActive(true);
            trnfRefinery.Find("ImageSplit3").gameObject.SetActive(true);
            trnfP.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];
            // One TextP row is used per rune defined for this gear type, in GearTypeRuneList
            // order. Row i takes rune i, so the popup needs at least as many TextP children as the
            // gear type has runes.
            List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll(a => a.GearType == heroGear.GearType);
            trnfRefinery.Find("ImageSplit3").gameObject.SetActive(true);
            trnfP.gameObject.SetActive(true);
            for (int i = 0; i < listRune.Count; i++)
            {
                Transform trnf = trnfP.Find("TextP" + i);
                trnf.gameObject.SetActive(true);
                // If the gear already has this rune, the row shows its rolled attribute and value.
                // Otherwise the row shows the rune's attribute from GearRuneList with a value of
                // "0".
                HeroGearRune hGR = heroGear.HeroGearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                if (hGR != null)
                {
                    trnf.GetComponent<Text>().text = Config.instance.GetAttrName(hGR.AttrId);
                    GearRune gR = Config.instance.GearRuneList.Find(a => a.RuneId == hGR.RuneId);
                    trnf.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gR.MaterialItemId % 100);
                    trnf.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(hGR.AttrId, hGR.Value);
                    // The maximum comes from the setting row matching this gear id, grade and rune
                    // id. A missing row or a MaxValue of zero or less replaces the formatted
                    // maximum with a fixed localized string.
                    var maxValLockedEnchantGrade = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == hGR.RuneId);
                    if (maxValLockedEnchantGrade != null)
                    {
                        trnf.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(hGR.AttrId, maxValLockedEnchantGrade.MaxValue));
                        if (maxValLockedEnchantGrade.MaxValue <= 0)
                        {
                            trnf.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                    }
                    else
                    {
                        trnf.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
                else // 생성 가능한 값 보여주기
                {
                    // Requires a GearRuneList entry for every rune of the gear type; if Find
                    // returns null, the next line throws.
                    var noHGR = Config.instance.GearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                    trnf.GetComponent<Text>().text = Config.instance.GetAttrName(noHGR.AttrId);
                    trnf.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + noHGR.MaterialItemId % 100);
                    trnf.Find("Text").GetComponent<Text>().text = string.Format("0");
                    var maxValLockedEnchantGrade = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[i].RuneId);
                    if (maxValLockedEnchantGrade != null)
                    {
                        trnf.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(noHGR.AttrId, maxValLockedEnchantGrade.MaxValue));
                        if (maxValLockedEnchantGrade.MaxValue <= 0)
                        {
                            trnf.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                    }
                    else
                    {
                        trnf.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
            }
        }
        else
        {
            trnfP.gameObject.SetActive(false);
            trnfRefinery.Find("ImageSplit3").gameObject.SetActive(false);
        }

        // 축복
        opts.Clear();
        // Bless section: only these five attributes are considered, and only positive values are
        // appended to TextBless.
        opts.Add(Attribute.Strength, heroGear.BlessStrength);
        opts.Add(Attribute.Agility, heroGear.BlessAgility);
        opts.Add(Attribute.Intelligence, heroGear.BlessIntelligence);
        opts.Add(Attribute.Stamina, heroGear.BlessStamina);
        opts.Add(Attribute.Critical, heroGear.BlessCritical);

        // The bless rows and divider are shown only when GetIsBlessed is true, even if some bless
        // values are positive.
        if (GetIsBlessed(heroGear))
        {
            foreach (var opt in opts)
            {
                if (opt.Value > 0)
                {
                    AssembleInfoOpt(trnfRefinery.Find("TextOptionBless/TextBless"), (int)opt.Key, opt.Value);
                }
            }
            trnfRefinery.Find("TextOptionBless").gameObject.SetActive(true);
            trnfRefinery.Find("ImageSplit4").gameObject.SetActive(true);
        }
        else
        {
            trnfRefinery.Find("TextOptionBless").gameObject.SetActive(false);
            trnfRefinery.Find("ImageSplit4").gameObject.SetActive(false);
        }

        // 궁극 인챈트
        Transform trnfUltEnchant = trnfRefinery.Find("TextOptionUltimate");
        // The button is shared across opens, so old listeners are removed first. Without that,
        // each open would add another handler and one click would run OnGoUltimateRefinery several
        // times.
        trnfUltEnchant.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();

        trnfUltEnchant.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnGoUltimateRefinery(22);
        });

        // Ultimate enchant rows are the table entries with Type 4 for this gear id at its current
        // AwakeningLevel. Another awakening level gives another set of rows and maximums.
        var enchantList = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4);
        // The section and its divider are hidden for non-ultimate gear or when no Type 4 row
        // matches. List.FindAll returns an empty list rather than null when nothing matches.
        if (!heroGear.Gear.IsUltimateGear || enchantList == null || enchantList.Count == 0)
        {
            // 궁극장비 아니면 표시안함

            trnfUltEnchant.gameObject.SetActive(false);
            trnfRefinery.Find("ImageSplit5").gameObject.SetActive(false);
        }
        else
        {
            // 궁극장비 맞으면 표시
            trnfUltEnchant.gameObject.SetActive(true);
            trnfRefinery.Find("ImageSplit5").gameObject.SetActive(true);
            trnfUltEnchant.Find("Button").gameObject.SetActive(false);

            // At awakening level 0 the heading is only the base string. Above 0 the level is
            // formatted in front of it.
            if (heroGear.AwakeningLevel > 0)
            {
                trnfUltEnchant.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
            }
            else
            {
                trnfUltEnchant.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_450"];
            }

            // Sorts by AttrId ascending, so row order is the same on every open no matching the
            // table order. For example, AttrIds 12, 3 and 7 are shown as 3, 7, 12.
            enchantList.Sort(delegate (UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b)
            {
                if (a.AttrId > b.AttrId) return 1;
                else if (a.AttrId < b.AttrId) return -1;
                else return 0;
            });

            // Hides every child, including Button, so rows left over from a gear with more entries
            // do not remain visible. The button is shown again right after.
            for (int i = 0; i < trnfUltEnchant.childCount; i++)
            {
                trnfUltEnchant.GetChild(i).gameObject.SetActive(false);
            }

            trnfUltEnchant.Find("Button").gameObject.SetActive(true);
            // Row i is the i-th child of the section, so this relies on the value rows coming
            // before Button in the child order.
            for (int i = 0; i < enchantList.Count; i++)
            {
                //자식 가져오기
                Transform found = trnfUltEnchant.GetChild(i);
                if (found == null) continue;

                found.gameObject.SetActive(true);
                found.GetComponent<Text>().text = Config.instance.GetAttrName(enchantList[i].AttrId);
                found.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName(enchantList[i].AttrId);

                // The value is the gear's current ultimate option for that attribute from
                // GetUltimateOption, and TextMax shows that table row's AttrMaxValue with the same
                // attribute formatting.
                found.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(enchantList[i].AttrId, heroGear.GetUltimateOption(enchantList[i].AttrId));
                found.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(enchantList[i].AttrId, enchantList[i].AttrMaxValue));
            }
        }

        // 궁극 젬
        Transform trnfUltGem = trnfRefinery.Find("TextOptionGem");
        trnfUltGem.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();

        trnfUltGem.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnGoUltimateRefinery(23);
        });
        // Gem rows are the Type 5 entries for this gear id and awakening level, and they use the
        // same show, hide and heading rules as the Type 4 enchant section above.
        var gemList = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5);
        if (!heroGear.Gear.IsUltimateGear || gemList == null || gemList.Count == 0)
        {
            // 궁극장비 아니면 표시안함
            trnfUltGem.gameObject.SetActive(false);
            trnfRefinery.Find("ImageSplit6").gameObject.SetActive(false);
        }
        else
        {
            // 궁극장비 맞으면 표시
            trnfUltGem.gameObject.SetActive(true);
            trnfRefinery.Find("ImageSplit6").gameObject.SetActive(true);
            trnfUltGem.Find("Button").gameObject.SetActive(false);

            if (heroGear.AwakeningLevel > 0)
            {
                trnfUltGem.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
            }
            else
            {
                trnfUltGem.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_451"];
            }

            // Same ascending AttrId order as the enchant rows, so the gem list is stable across
            // opens.
            gemList.Sort(delegate (UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b)
            {
                if (a.AttrId > b.AttrId) return 1;
                else if (a.AttrId < b.AttrId) return -1;
                else return 0;
            });

            // Gem row i is the child named TextP followed by i, so a gem list of length n needs
            // TextP0 to TextP(n-1) under TextOptionGem.
            for (int i = 0; i < gemList.Count; i++)
            {
                Transform found = trnfUltGem.Find("TextP" + i);
                found.GetComponent<Text>().text = Config.instance.GetAttrName(gemList[i].AttrId);
                found.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(gemList[i].AttrId, heroGear.GetGemOption(gemList[i].AttrId));
                found.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gemList[i].AttrId, gemList[i].AttrMaxValue));
            }
        }

        // Only a non-preview open gets the apply button and the three shortcut buttons, each gated
        // by its own condition.
        if (!bPreview)
        {
            // 선택하기 버튼
            trnfRightDisplay.Find("Buttons/ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
            trnfRightDisplay.Find("Buttons/ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
            {
                // The first pick becomes m_selectedGear and sets phase 1. Once a main gear is
                // chosen, picks fill m_subGear1 first, then m_subGear2, and set phase 2.
                if (m_selectedGear != null)
                {
                    m_nFilterPhase = 2;
                    if (m_subGear1 == null)
                    {
                        m_subGear1 = heroGear;
                    }
                    else
                    {
                        m_subGear2 = heroGear;
                    }
                }
                else
                {
                    m_nFilterPhase = 1;
                    m_selectedGear = heroGear;
                }

                // Phase 2 always opens the insert alert. Phase 1 opens it when there is no next
                // ultimate gear, or when the next gear belongs to a specific character other than
                // the selected one. CharacterId 0 counts as usable by any character. Otherwise the
                // tab event runs. The popup is closed in every case.
                var nextGear = Config.instance.GearList.Find(a => a.GearId == heroGear.NextUltimateGearId);
                if (m_nFilterPhase == 2 || (m_nFilterPhase == 1 && (nextGear == null || (nextGear.CharacterId != 0 && nextGear.CharacterId != Config.instance.SelectedPlayCharacter.CharacterId))))
                {
                    OpenAlertInsertGear();
                }
                else
                {
                    ActivateTabEvent();
                }
                CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
            });
            InsertSoundEvent(trnfRightDisplay.Find("Buttons/ButtonApply"), 1);
            trnfRightDisplay.Find("Buttons/ButtonApply").gameObject.SetActive(true);

            // 단련 짧은 경로
            if (heroGear.Grade < 5)
            {
                trnfRefinery.Find("TextOptionRare/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfRefinery.Find("TextOptionRare/Button").GetComponent<Button>().onClick.AddListener(() =>
                {
                    // Kept so the previous selection can be put back; m_nDisplayIndex after
                    // ShortCutTranscend shows whether the shortcut took effect.
                    HeroGear prevSelectedGear = m_selectedGear;
                    m_selectedGear = heroGear;
                    ShortCutTranscend(true);
                    if (m_nDisplayIndex != 1)
                    {
                        // The grade-raise display did not open, so the compose selection is kept.
                        m_selectedGear = prevSelectedGear;
                        m_bIsDirect = false;
                    }
                    else
                    {
                        // m_nDisplayIndex equal to 1 means the grade-raise display opened, so the
                        // swapped-in gear stays selected and the tab event refreshes.
                        ActivateTabEvent();
                    }
                    CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
                });
                InsertSoundEvent(trnfRefinery.Find("TextOptionRare/Button"), 1);
                trnfRefinery.Find("TextOptionRare/Button").gameObject.SetActive(true);
            }
            else
            {
                trnfRefinery.Find("TextOptionRare/Button").gameObject.SetActive(false);
            }

            // 정련 짧은 경로
            if (heroGear.AttrEnchantLevel < heroGear.MaxGearAttrEnchantLevel)
            {
                trnfRefinery.Find("TextOptionAttr/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfRefinery.Find("TextOptionAttr/Button").GetComponent<Button>().onClick.AddListener(() =>
                {
                    // The popup closes before the event is raised, and the event receives the
                    // gear's AccountHeroGearId together with the fixed code 12.
                    CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));

                    ShortCutRefineryDetailEvent.Invoke(12, heroGear.AccountHeroGearId);
                });
                InsertSoundEvent(trnfRefinery.Find("TextOptionAttr/Button"), 1);
                trnfRefinery.Find("TextOptionAttr/Button").gameObject.SetActive(true);
            }
            else
            {
                trnfRefinery.Find("TextOptionAttr/Button").gameObject.SetActive(false);
            }

            // 룬 짧은 경로
            if (heroGear.RuneEnchantEnabled && cGrade.RuneEnchantEnabled)
            {
                trnfRefinery.Find("TextOptionPiercing/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfRefinery.Find("TextOptionPiercing/Button").GetComponent<Button>().onClick.AddListener(() =>
                {
                    CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
                    // Same close-then-invoke order as the refinement shortcut, with code 42
                    // instead of 12.
                    ShortCutRefineryDetailEvent.Invoke(42, heroGear.AccountHeroGearId);
                });
                InsertSoundEvent(trnfRefinery.Find("TextOptionPiercing/Button"), 1);
                trnfRefinery.Find("TextOptionPiercing/Button").gameObject.SetActive(true);
            }
            else
            {
                trnfRefinery.Find("TextOptionPiercing/Button").gameObject.SetActive(false);
            }
        }
        else
        {
            // A preview hides all four action buttons, so none of the selection or shortcut
            // handlers can run.
            trnfRightDisplay.Find("Buttons/ButtonApply").gameObject.SetActive(false);
            trnfRefinery.Find("TextOptionRare/Button").gameObject.SetActive(false);
            trnfRefinery.Find("TextOptionAttr/Button").gameObject.SetActive(false);
            trnfRefinery.Find("TextOptionPiercing/Button").gameObject.SetActive(false);
        }

        // Activates the popup only after every section is filled, so the panels never show
        // half-built content.
        m_trnfRefinery.Find("PopupInfo").gameObject.SetActive(true);
        m_trnfRefinery.Find("PopupInfo/ImageEquipmentOptions").gameObject.SetActive(true);
        m_trnfRefinery.Find("PopupInfo/ImageEquipmentInfo").gameObject.SetActive(true);

        trnfRightDisplay.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        // trnfRightDisplay.parent is PopupInfo, the same object the apply and shortcut handlers
        // close.
        trnfRightDisplay.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            CloseGearPopup(trnfRightDisplay.parent);
        });
        InsertSoundEvent(trnfRightDisplay.Find("ButtonClose"), 1);
    }
}
