/*
 * Picks at most one high-level hint for the dead panel, and otherwise falls back to a fixed
 * low-level hint. DisplayDeadTipHightLevelEntry walks the hero's candidate entries in ascending
 * EntryId order and runs the check that belongs to each entry id: gear tier, gear piece, gear
 * enchant, attribute enchant, mount, pet, constellation, fame, achievement or monster book. It
 * stops at the first check that passes. That entry writes its formatted name into the panel's
 * Text0 label, switches the panel to an item-slot or icon layout and fills it, is flagged
 * IsDiaplayed and is kept in m_DeadTipHighLevelEntry. When no entry passes,
 * m_DeadTipHighLevelEntry is cleared and m_DeadTipLowLevelEntry is set to the low-level config
 * entry with EntryId 36.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameUI : MonoBehaviour
{
    /// <summary>
    /// Reads the selected character and the gear, fame, achievement and continent tables from
    /// Config.instance, and writes into the m_trnfPanelDead hierarchy. It returns nothing, so its
    /// result is seen through the panel contents, the IsDiaplayed flag on the chosen config entry,
    /// and the m_DeadTipHighLevelEntry and m_DeadTipLowLevelEntry fields.
    /// </summary>
    void DisplayDeadTipHightLevelEntry()
    {
        // Each candidate pairs an EntryId with a Value. The EntryId selects one of the cases in
        // the switch below. The Value is passed to that case's check and used in its texts, and
        // depending on the case it stands for a level, an enchant level or a record id.
        List<HeroLevelDeadTipHighLevelEntry> heroLevelDeadTipHighLevelEntrylList = GetHeroLevelDeadTipHighLevelEntryList();
        // The sort sets the priority. The loop stops at the first entry that passes, so a lower
        // EntryId wins over any higher one that would also pass. For example, a gear-tier hint (id
        // 1) beats a monster-book hint (id 19).
        heroLevelDeadTipHighLevelEntrylList.Sort(delegate (HeroLevelDeadTipHighLevelEntry a, HeroLevelDeadTipHighLevelEntry b)
        {
            // CompareTo gives ascending order. Swapping a and b here would reverse the whole
            // priority order.
            return a.EntryId.CompareTo(b.EntryId);
        });

        Transform trnfLeft = m_trnfPanelDead.Find("Image2/Tip/HighLv/Left");
        Transform trnfRight = m_trnfPanelDead.Find("Image2/Tip/HighLv/Right");

        // Records whether any entry was shown, and decides whether the low-level fallback after
        // the loop runs.
        bool bShowHighEntry = false;

        // The Find delegates inside the loop read i. They run synchronously within the same
        // iteration, so each one sees the entry currently being examined.
        for (int i = 0; i < heroLevelDeadTipHighLevelEntrylList.Count; ++i)
        {
            // Per-entry flag, set by whichever case accepts the current entry and read after the
            // switch.
            bool bShow = false;

            // nLevel is the level printed in the label and used as the gear tier in cases 1 to 9.
            // Cases 10 onward print and pass the raw Value instead.
            int nLevel = heroLevelDeadTipHighLevelEntrylList[i].Value;
            // A character that is not advanced treats a Value of 9 as 8. For example, an entry
            // with Value 9 on such a character names level 8 in its label and searches tier 8
            // gear, while an advanced character keeps 9. The check methods below still receive the
            // raw Value.
            if (!Config.instance.SelectedPlayCharacter.IsAdvanced && heroLevelDeadTipHighLevelEntrylList[i].Value == 9)
                nLevel = 8;

            // Looks up the shared config record with the same EntryId. Its Name is a format string
            // filled with one argument (a level, a title or a name), and the cases mark this same
            // object IsDiaplayed when they show it.
            DeadTipHighLevelEntry deadTipHighLevelEntry = Config.instance.DeadTipHighLevelEntryList.Find(delegate (DeadTipHighLevelEntry a)
            {
                // Matches on EntryId only. When several config records share that id, Find returns
                // the first one in list order.
                return a.EntryId == heroLevelDeadTipHighLevelEntrylList[i].EntryId;
            });

            // Each shown case runs the same steps in the same order. It sets bShow, flags the
            // config entry, writes the Text0 label, calls ToggleDeadTipHighLevelSlot, and then
            // fills the layout. The toggle gets true before SetDeadTipHighLevelItem and false
            // before SetDeadTipHighLevelIcon. An EntryId outside 1 to 19 matches no case and
            // leaves bShow false, so the loop moves on.
            switch (heroLevelDeadTipHighLevelEntrylList[i].EntryId)
            {
                case 1:
                    // The result decides the outcome. A value of -1 skips this entry, and -2 shows
                    // it with an empty first text. Any other value is printed as the first text.
                    int extraZen = IsDeadTipHightLevelEntryEquippedGearTier(heroLevelDeadTipHighLevelEntrylList[i].Value);
                    if (extraZen != -1)
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        // The label uses nLevel, so for a non-advanced character a Value of 9
                        // reads as level 8.
                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, nLevel);
                        // False selects the icon layout, which is filled by
                        // SetDeadTipHighLevelIcon instead of an item slot.
                        ToggleDeadTipHighLevelSlot(false);
                        // Both texts use the A02_TXT_159 format from Config.instance.Dic. The
                        // third argument shows the returned value, and the fourth shows nLevel.
                        // For example, a return of 5 with nLevel 8 fills the format once with 5
                        // and once with 8, while a return of -2 leaves the third argument blank.
                        if (extraZen == -2)
                            SetDeadTipHighLevelIcon(Config.instance.LoadBundleAsset<Sprite>("gui_game", "ico_recomm_05"), deadTipHighLevelEntry, string.Empty, string.Format(Config.instance.Dic["A02_TXT_159"], nLevel));
                        else
                            SetDeadTipHighLevelIcon(Config.instance.LoadBundleAsset<Sprite>("gui_game", "ico_recomm_05"), deadTipHighLevelEntry, string.Format(Config.instance.Dic["A02_TXT_159"], extraZen), string.Format(Config.instance.Dic["A02_TXT_159"], nLevel));
                    }
                    break;
                case 2:
                    // Weapon tier case. The target weapon depends on the class and on what is
                    // equipped, so the gear type is worked out before GearList is searched.
                    if (IsDeadTipHightLevelEntryEquippedGear(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Weapon))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        // Same label rule as case 1: the entry name formatted with nLevel.
                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, nLevel);
                        // True selects the item-slot layout that SetDeadTipHighLevelItem fills
                        // below.
                        ToggleDeadTipHighLevelSlot(true);

                        // Stays 0 when the character id matches none of the switch cases below,
                        // and GearList is then searched for GearType 0.
                        int nGearType = 0;

                        EquippedHeroGear equippedHeroGear;
                        Gear gear;

                        // Advanced characters take the weapon type from their own CharacterId,
                        // with one type per advanced class listed in the switch.
                        if (Config.instance.SelectedPlayCharacter.IsAdvanced)
                        {
                            // The equipped weapon is fetched for display only. For advanced
                            // characters it does not influence the gear type.
                            equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                            {
                                return a.SlotId == (int)GearSlot.Weapon;
                            });
                            switch (Config.instance.SelectedPlayCharacter.CharacterId)
                            {
                                case (int)KnightWeaponAdvanced.AdvancedKnight: nGearType = (int)GearType.WeaponBothSword; break;
                                case (int)KnightWeaponAdvanced.AdvancedChampion: nGearType = (int)GearType.WeaponLeft; break;
                                case (int)ElfWeaponAdvanced.AdvancedElven: nGearType = (int)GearType.WeaponRightSword; break;
                                case (int)ElfWeaponAdvanced.AdvancedEnhancedElven: nGearType = (int)GearType.WeaponRightBow; break;
                                case (int)MagicianWeaponAdvanced.AdvancedMagician: nGearType = (int)GearType.WeaponRightStaff; break;
                                case (int)MagicianWeaponAdvanced.AdvancedWizard: nGearType = (int)GearType.WeaponRightDistortion; break;
                            }

                            // Tier 9 gear is searched under the advanced CharacterId, and lower
                            // tiers under ParentHeroId. For an advanced character nLevel always
                            // equals Value, so comparing Tier with Value here selects the same
                            // tier the label shows.
                            int nCharacterId = heroLevelDeadTipHighLevelEntrylList[i].Value == 9 ? Config.instance.SelectedPlayCharacter.CharacterId : Config.instance.SelectedPlayCharacter.ParentHeroId;
                            // Needs all three of owner, type and tier to match. Find returns the
                            // first matching record in GearList order.
                            gear = Config.instance.GearList.Find(delegate (Gear a)
                            {
                                return (a.CharacterId == nCharacterId && a.GearType == nGearType && a.Tier == heroLevelDeadTipHighLevelEntrylList[i].Value);
                            });
                        }
                        else
                        {
                            // Non-advanced characters infer the weapon type from the equipped
                            // weapon, and fall back to the weapon accessory slot when no weapon is
                            // equipped.
                            equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                            {
                                return a.SlotId == (int)GearSlot.Weapon;
                            });
                            // When the weapon slot is empty, only the accessory slot is consulted
                            // to pick between the two families of weapon types.
                            if (equippedHeroGear == null)
                            {
                                EquippedHeroGear equippedHeroGear7 = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                                {
                                    return a.SlotId == (int)GearSlot.WeaponAccessory;
                                });
                                // An empty accessory slot selects the same types as a two-handed
                                // weapon (WeaponLeft, WeaponRightBow, WeaponRightDistortion). An
                                // occupied one selects the same types as a one-handed weapon.
                                if (equippedHeroGear7 == null)
                                {
                                    // Keyed by ParentHeroId, so Knight, Elf and Magician each get
                                    // one type. Any other parent id leaves nGearType at 0.
                                    switch (Config.instance.SelectedPlayCharacter.ParentHeroId)
                                    {
                                        case (int)Character.Knight: nGearType = (int)GearType.WeaponLeft; break;
                                        case (int)Character.Elf: nGearType = (int)GearType.WeaponRightBow; break;
                                        case (int)Character.Magician: nGearType = (int)GearType.WeaponRightDistortion; break;
                                    }
                                }
                                else
                                {
                                    // Accessory present: WeaponBothSword, WeaponRightSword or
                                    // WeaponRightStaff, depending on the parent class.
                                    switch (Config.instance.SelectedPlayCharacter.ParentHeroId)
                                    {
                                        case (int)Character.Knight: nGearType = (int)GearType.WeaponBothSword; break;
                                        case (int)Character.Elf: nGearType = (int)GearType.WeaponRightSword; break;
                                        case (int)Character.Magician: nGearType = (int)GearType.WeaponRightStaff; break;
                                    }
                                }
                            }
                            else
                            {
                                // A two-handed equipped weapon maps to WeaponLeft, WeaponRightBow
                                // or WeaponRightDistortion by class. Otherwise WeaponBothSword,
                                // WeaponRightSword or WeaponRightStaff is used.
                                if (equippedHeroGear.HeroGear.TwoHand)
                                {
                                    switch (Config.instance.SelectedPlayCharacter.ParentHeroId)
                                    {
                                        case (int)Character.Knight: nGearType = (int)GearType.WeaponLeft; break;
                                        case (int)Character.Elf: nGearType = (int)GearType.WeaponRightBow; break;
                                        case (int)Character.Magician: nGearType = (int)GearType.WeaponRightDistortion; break;
                                    }
                                }
                                else
                                {
                                    switch (Config.instance.SelectedPlayCharacter.ParentHeroId)
                                    {
                                        case (int)Character.Knight: nGearType = (int)GearType.WeaponBothSword; break;
                                        case (int)Character.Elf: nGearType = (int)GearType.WeaponRightSword; break;
                                        case (int)Character.Magician: nGearType = (int)GearType.WeaponRightStaff; break;
                                    }
                                }
                            }

                            // Non-advanced weapons are always searched under ParentHeroId at tier
                            // nLevel. A Value of 9 therefore looks for tier 8 here, matching the
                            // label.
                            gear = Config.instance.GearList.Find(delegate (Gear a)
                            {
                                return (a.CharacterId == Config.instance.SelectedPlayCharacter.ParentHeroId && a.GearType == nGearType && a.Tier == nLevel);
                            });
                        }

                        // Passes the weapon currently in the weapon slot (null when that slot is
                        // empty) together with the target gear found above.
                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear);
                    }
                    break;
                // Cases 3 to 6 (helm, armor, glove, boots) share one pattern. The owner id is
                // chosen as shown below, and gear is matched on that owner, the slot's GearType
                // and tier nLevel.
                case 3:
                    if (IsDeadTipHightLevelEntryEquippedGear(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Helm))
                    {
                        int nCharacterId = 0;
                        // For example, an advanced character with Value 9 searches under its own
                        // CharacterId, and with Value 7 under ParentHeroId. A non-advanced
                        // character always uses ParentHeroId.
                        if (Config.instance.SelectedPlayCharacter.IsAdvanced && heroLevelDeadTipHighLevelEntrylList[i].Value == 9)
                            nCharacterId = Config.instance.SelectedPlayCharacter.CharacterId;
                        else
                            nCharacterId = Config.instance.SelectedPlayCharacter.ParentHeroId;

                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, nLevel);
                        ToggleDeadTipHighLevelSlot(true);

                        // The piece currently in the helm slot is fetched so the item slot can
                        // show it next to the target helm.
                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Helm);
                        });

                        // Target helm for the chosen owner at tier nLevel. For a non-advanced
                        // character with Value 9 this is tier 8.
                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.CharacterId == nCharacterId && a.GearType == (int)GearType.Helm && a.Tier == nLevel);
                        });

                        // No fourth argument here. Only the enchant, mount and pet cases pass the
                        // raw Value on.
                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear);
                    }
                    break;
                // Armor variant of the helm case, with the same owner rule and tier nLevel.
                case 4:
                    if (IsDeadTipHightLevelEntryEquippedGear(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Armor))
                    {
                        int nCharacterId = 0;
                        if (Config.instance.SelectedPlayCharacter.IsAdvanced && heroLevelDeadTipHighLevelEntrylList[i].Value == 9)
                            nCharacterId = Config.instance.SelectedPlayCharacter.CharacterId;
                        else
                            nCharacterId = Config.instance.SelectedPlayCharacter.ParentHeroId;

                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, nLevel);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Armor);
                        });

                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.CharacterId == nCharacterId && a.GearType == (int)GearType.Armor && a.Tier == nLevel);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear);
                    }
                    break;
                // Glove variant of the helm case, with the same owner rule and tier nLevel.
                case 5:
                    if (IsDeadTipHightLevelEntryEquippedGear(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Glove))
                    {
                        int nCharacterId = 0;
                        if (Config.instance.SelectedPlayCharacter.IsAdvanced && heroLevelDeadTipHighLevelEntrylList[i].Value == 9)
                            nCharacterId = Config.instance.SelectedPlayCharacter.CharacterId;
                        else
                            nCharacterId = Config.instance.SelectedPlayCharacter.ParentHeroId;

                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, nLevel);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Glove);
                        });

                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.CharacterId == nCharacterId && a.GearType == (int)GearType.Glove && a.Tier == nLevel);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear);
                    }
                    break;
                // Boots variant of the helm case, with the same owner rule and tier nLevel.
                case 6:
                    if (IsDeadTipHightLevelEntryEquippedGear(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Boots))
                    {
                        int nCharacterId = 0;
                        if (Config.instance.SelectedPlayCharacter.IsAdvanced && heroLevelDeadTipHighLevelEntrylList[i].Value == 9)
                            nCharacterId = Config.instance.SelectedPlayCharacter.CharacterId;
                        else
                            nCharacterId = Config.instance.SelectedPlayCharacter.ParentHeroId;

                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, nLevel);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Boots);
                        });

                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.CharacterId == nCharacterId && a.GearType == (int)GearType.Boots && a.Tier == nLevel);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear);
                    }
                    break;
                // Cases 7 to 9 (necklace, rings, watches) are not tied to a class. Their targets
                // are gear with CharacterId 0 and GearId above 20000 at tier nLevel.
                case 7:
                    if (IsDeadTipHightLevelEntryEquippedGear(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Necklace))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, nLevel);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Necklace);
                        });
                        // Both the GearId and the CharacterId filters must hold. A necklace with a
                        // GearId of 20000 or below is never picked, even at the right tier.
                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.GearId > 20000 && a.CharacterId == 0 && a.GearType == (int)GearType.Necklace && a.Tier == nLevel);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear);
                    }
                    break;
                case 8:
                    // Ring1 is checked first, and Ring2 only when Ring1 fails, so at most one ring
                    // slot is shown. Both branches search for the same target ring.
                    if (IsDeadTipHightLevelEntryEquippedGear(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Ring1))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, nLevel);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Ring1);
                        });
                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.GearId > 20000 && a.CharacterId == 0 && a.GearType == (int)GearType.Ring && a.Tier == nLevel);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear);
                    }
                    else if (IsDeadTipHightLevelEntryEquippedGear(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Ring2))
                    {
                        // Reached only when the Ring1 check failed. The equipped piece comes from
                        // Ring2 instead.
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, nLevel);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Ring2);
                        });
                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.GearId > 20000 && a.CharacterId == 0 && a.GearType == (int)GearType.Ring && a.Tier == nLevel);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear);
                    }
                    break;
                case 9:
                    // Watches follow the ring order: WatchLeft first, then WatchRight only if the
                    // left check fails.
                    if (IsDeadTipHightLevelEntryEquippedGear(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.WatchLeft))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, nLevel);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.WatchLeft);
                        });
                        // Same class-free filter as the necklace and rings, with GearType Watch.
                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.GearId > 20000 && a.CharacterId == 0 && a.GearType == (int)GearType.Watch && a.Tier == nLevel);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear);
                    }
                    else if (IsDeadTipHightLevelEntryEquippedGear(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.WatchRight))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, nLevel);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.WatchRight);
                        });
                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.GearId > 20000 && a.CharacterId == 0 && a.GearType == (int)GearType.Watch && a.Tier == nLevel);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear);
                    }
                    break;
                case 10:
                    // Cases 10 to 12 test enchant levels through
                    // IsDeadTipHightLevelEntryEquippedGearEnchant. They print the raw Value in the
                    // label rather than nLevel, so the 9-to-8 remap does not apply.
                    if (IsDeadTipHightLevelEntryEquippedGearEnchant(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Weapon))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        // Uses Value directly. An enchant target of 9 reads as 9 even on a
                        // non-advanced character.
                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, heroLevelDeadTipHighLevelEntrylList[i].Value);
                        ToggleDeadTipHighLevelSlot(true);

                        // Unlike case 2, the weapon type here depends only on whether the weapon
                        // accessory slot is filled. The equipped weapon's TwoHand flag is not
                        // read.
                        int nGearType = 0;

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Weapon);
                        });

                        // An empty accessory slot gives WeaponLeft, WeaponRightBow or
                        // WeaponRightDistortion, and an occupied one gives the sword or staff
                        // types, all keyed by ParentHeroId.
                        EquippedHeroGear equippedHeroGear7 = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.WeaponAccessory);
                        });
                        if (equippedHeroGear7 == null)
                        {
                            switch (Config.instance.SelectedPlayCharacter.ParentHeroId)
                            {
                                case (int)Character.Knight: nGearType = (int)GearType.WeaponLeft; break;
                                case (int)Character.Elf: nGearType = (int)GearType.WeaponRightBow; break;
                                case (int)Character.Magician: nGearType = (int)GearType.WeaponRightDistortion; break;
                            }
                        }
                        else
                        {
                            switch (Config.instance.SelectedPlayCharacter.ParentHeroId)
                            {
                                case (int)Character.Knight: nGearType = (int)GearType.WeaponBothSword; break;
                                case (int)Character.Elf: nGearType = (int)GearType.WeaponRightSword; break;
                                case (int)Character.Magician: nGearType = (int)GearType.WeaponRightStaff; break;
                            }
                        }

                        // Enchant targets are the tier 1 gear of the chosen type, searched under
                        // ParentHeroId even for advanced characters. The enchant level is not part
                        // of the gear search.
                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.CharacterId == Config.instance.SelectedPlayCharacter.ParentHeroId && a.GearType == nGearType && a.Tier == 1);
                        });

                        // The fourth argument carries the required enchant level to the item slot,
                        // separate from the tier 1 gear.
                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear, heroLevelDeadTipHighLevelEntrylList[i].Value);
                    }
                    break;
                case 11:
                    // Armor pieces are tried in the order helm, armor, glove, boots. Only the
                    // first slot whose enchant check passes is shown.
                    if (IsDeadTipHightLevelEntryEquippedGearEnchant(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Helm))
                    {
                        // Each branch repeats the same steps as the weapon enchant case. Only the
                        // slot and GearType differ.
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, heroLevelDeadTipHighLevelEntrylList[i].Value);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Helm);
                        });

                        // Tier 1 helm of the parent class. As in case 10, the owner is always
                        // ParentHeroId.
                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.CharacterId == Config.instance.SelectedPlayCharacter.ParentHeroId && a.GearType == (int)GearType.Helm && a.Tier == 1);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear, heroLevelDeadTipHighLevelEntrylList[i].Value);
                    }
                    else if (IsDeadTipHightLevelEntryEquippedGearEnchant(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Armor))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, heroLevelDeadTipHighLevelEntrylList[i].Value);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Armor);
                        });

                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.CharacterId == Config.instance.SelectedPlayCharacter.ParentHeroId && a.GearType == (int)GearType.Armor && a.Tier == 1);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear, heroLevelDeadTipHighLevelEntrylList[i].Value);
                    }
                    else if (IsDeadTipHightLevelEntryEquippedGearEnchant(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Glove))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, heroLevelDeadTipHighLevelEntrylList[i].Value);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Glove);
                        });

                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.CharacterId == Config.instance.SelectedPlayCharacter.ParentHeroId && a.GearType == (int)GearType.Glove && a.Tier == 1);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear, heroLevelDeadTipHighLevelEntrylList[i].Value);
                    }
                    else if (IsDeadTipHightLevelEntryEquippedGearEnchant(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Boots))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, heroLevelDeadTipHighLevelEntrylList[i].Value);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Boots);
                        });

                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.CharacterId == Config.instance.SelectedPlayCharacter.ParentHeroId && a.GearType == (int)GearType.Boots && a.Tier == 1);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear, heroLevelDeadTipHighLevelEntrylList[i].Value);
                    }
                    break;
                case 12:
                    // Accessories are tried in the order necklace, Ring1, Ring2, WatchLeft,
                    // WatchRight. Each uses the class-free filter (CharacterId 0, GearId above
                    // 20000) at tier 1.
                    if (IsDeadTipHightLevelEntryEquippedGearEnchant(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Necklace))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, heroLevelDeadTipHighLevelEntrylList[i].Value);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Necklace);
                        });
                        // Tier 1 is fixed for every accessory enchant branch. The level is passed
                        // separately as the fourth argument.
                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.GearId > 20000 && a.CharacterId == 0 && a.GearType == (int)GearType.Necklace && a.Tier == 1);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear, heroLevelDeadTipHighLevelEntrylList[i].Value);
                    }
                    else if (IsDeadTipHightLevelEntryEquippedGearEnchant(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Ring1))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, heroLevelDeadTipHighLevelEntrylList[i].Value);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Ring1);
                        });
                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.GearId > 20000 && a.CharacterId == 0 && a.GearType == (int)GearType.Ring && a.Tier == 1);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear, heroLevelDeadTipHighLevelEntrylList[i].Value);
                    }
                    else if (IsDeadTipHightLevelEntryEquippedGearEnchant(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.Ring2))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, heroLevelDeadTipHighLevelEntrylList[i].Value);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.Ring2);
                        });
                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.GearId > 20000 && a.CharacterId == 0 && a.GearType == (int)GearType.Ring && a.Tier == 1);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear, heroLevelDeadTipHighLevelEntrylList[i].Value);
                    }
                    else if (IsDeadTipHightLevelEntryEquippedGearEnchant(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.WatchLeft))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, heroLevelDeadTipHighLevelEntrylList[i].Value);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.WatchLeft);
                        });
                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.GearId > 20000 && a.CharacterId == 0 && a.GearType == (int)GearType.Watch && a.Tier == 1);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear, heroLevelDeadTipHighLevelEntrylList[i].Value);
                    }
                    else if (IsDeadTipHightLevelEntryEquippedGearEnchant(heroLevelDeadTipHighLevelEntrylList[i].Value, (int)GearSlot.WatchRight))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, heroLevelDeadTipHighLevelEntrylList[i].Value);
                        ToggleDeadTipHighLevelSlot(true);

                        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear a)
                        {
                            return (a.SlotId == (int)GearSlot.WatchRight);
                        });
                        Gear gear = Config.instance.GearList.Find(delegate (Gear a)
                        {
                            return (a.GearId > 20000 && a.CharacterId == 0 && a.GearType == (int)GearType.Watch && a.Tier == 1);
                        });

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, equippedHeroGear, gear, heroLevelDeadTipHighLevelEntrylList[i].Value);
                    }
                    break;
                case 13:
                    // Same convention as case 1: -1 skips, -2 shows a blank first text, and any
                    // other value is printed. Both texts use the A02_TXT_160 format.
                    int enchantId = IsDeadTipHightLevelEntryEquippedAttrEnchant(heroLevelDeadTipHighLevelEntrylList[i].Value);
                    if (enchantId != -1)
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, heroLevelDeadTipHighLevelEntrylList[i].Value);
                        // Icon layout. The sprite comes from the gui_items bundle rather than
                        // gui_game.
                        ToggleDeadTipHighLevelSlot(false);
                        // The fourth text is the format filled with the raw Value. For example, a
                        // returned 3 and a Value of 5 give the format filled with 3 and with 5.
                        if (enchantId == -2)
                            SetDeadTipHighLevelIcon(Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_47001"), deadTipHighLevelEntry, string.Empty, string.Format(Config.instance.Dic["A02_TXT_160"], heroLevelDeadTipHighLevelEntrylList[i].Value));
                        else
                            SetDeadTipHighLevelIcon(Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_47001"), deadTipHighLevelEntry, string.Format(Config.instance.Dic["A02_TXT_160"], enchantId), string.Format(Config.instance.Dic["A02_TXT_160"], heroLevelDeadTipHighLevelEntrylList[i].Value));
                    }
                    break;
                case 14:
                    // Mount and pet hints pass neither equipped nor target gear. Only the config
                    // entry and the raw Value reach SetDeadTipHighLevelItem.
                    if (IsDeadTipHightLevelEntryMountTier(heroLevelDeadTipHighLevelEntrylList[i].Value))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, heroLevelDeadTipHighLevelEntrylList[i].Value);
                        ToggleDeadTipHighLevelSlot(true);

                        // Both gear arguments are null by design here, and the Value is the only
                        // data the item slot receives.
                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, null, null, heroLevelDeadTipHighLevelEntrylList[i].Value);
                    }
                    break;
                case 15:
                    // Same shape as the mount case, with the pet check and null gear arguments.
                    if (IsDeadTipHightLevelEntryEuippedPet(heroLevelDeadTipHighLevelEntrylList[i].Value))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, heroLevelDeadTipHighLevelEntrylList[i].Value);
                        ToggleDeadTipHighLevelSlot(true);

                        SetDeadTipHighLevelItem(deadTipHighLevelEntry, null, null, heroLevelDeadTipHighLevelEntrylList[i].Value);
                    }
                    break;
                case 16:
                    // Same -1 / -2 / value convention as cases 1 and 13, using the A02_TXT_162
                    // format and the ico_recomm_01 sprite.
                    int constellationId = IsDeadTipHightLevelEntryConstellation(heroLevelDeadTipHighLevelEntrylList[i].Value);
                    if (constellationId != -1)
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, heroLevelDeadTipHighLevelEntrylList[i].Value);
                        ToggleDeadTipHighLevelSlot(false);
                        if (constellationId == -2)
                            SetDeadTipHighLevelIcon(Config.instance.LoadBundleAsset<Sprite>("gui_game", "ico_recomm_01"), deadTipHighLevelEntry, string.Empty, string.Format(Config.instance.Dic["A02_TXT_162"], heroLevelDeadTipHighLevelEntrylList[i].Value));
                        else
                            SetDeadTipHighLevelIcon(Config.instance.LoadBundleAsset<Sprite>("gui_game", "ico_recomm_01"), deadTipHighLevelEntry, string.Format(Config.instance.Dic["A02_TXT_162"], constellationId), string.Format(Config.instance.Dic["A02_TXT_162"], heroLevelDeadTipHighLevelEntrylList[i].Value));
                    }
                    break;
                case 17:
                    // Here Value is a FameId rather than a level. The texts show fame titles
                    // instead of numbers.
                    if (IsDeadTipHightLevelEntryFame(heroLevelDeadTipHighLevelEntrylList[i].Value))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        // The label shows the Title of the fame record whose FameId equals Value.
                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, Config.instance.FameList.Find(delegate (Fame a) { return a.FameId == heroLevelDeadTipHighLevelEntrylList[i].Value; }).Title);
                        ToggleDeadTipHighLevelSlot(false);
                        // A FameId of 0 on the character is treated as having no current title, so
                        // the first text is blank. Otherwise the first text is the title of the
                        // character's current fame, shown next to the target title.
                        if (Config.instance.SelectedPlayCharacter.FameId == 0)
                            SetDeadTipHighLevelIcon(Config.instance.LoadBundleAsset<Sprite>("gui_game", "ico_recomm_03"), deadTipHighLevelEntry, string.Empty, Config.instance.FameList.Find(delegate (Fame a) { return a.FameId == heroLevelDeadTipHighLevelEntrylList[i].Value; }).Title);
                        else
                            SetDeadTipHighLevelIcon(Config.instance.LoadBundleAsset<Sprite>("gui_game", "ico_recomm_03"), deadTipHighLevelEntry, Config.instance.FameList.Find(delegate (Fame a) { return a.FameId == Config.instance.SelectedPlayCharacter.FameId; }).Title, Config.instance.FameList.Find(delegate (Fame a) { return a.FameId == heroLevelDeadTipHighLevelEntrylList[i].Value; }).Title);
                    }
                    break;
                case 18:
                    // Value is an AchieveId here, handled the same way as the fame case.
                    if (IsDeadTipHightLevelEntryAchieve(heroLevelDeadTipHighLevelEntrylList[i].Value))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        // The label shows the Title of the achievement whose AchieveId equals
                        // Value.
                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, Config.instance.AchieveList.Find(delegate (Achieve a) { return a.AchieveId == heroLevelDeadTipHighLevelEntrylList[i].Value; }).Title);
                        ToggleDeadTipHighLevelSlot(false);
                        // An AchieveId of 0 gives a blank first text. Otherwise the first text is
                        // the title of the character's current achievement.
                        if (Config.instance.SelectedPlayCharacter.AchieveId == 0)
                            SetDeadTipHighLevelIcon(Config.instance.LoadBundleAsset<Sprite>("gui_game", "ico_recomm_02"), deadTipHighLevelEntry, string.Empty, Config.instance.AchieveList.Find(delegate (Achieve a) { return a.AchieveId == heroLevelDeadTipHighLevelEntrylList[i].Value; }).Title);
                        else
                            SetDeadTipHighLevelIcon(Config.instance.LoadBundleAsset<Sprite>("gui_game", "ico_recomm_02"), deadTipHighLevelEntry, Config.instance.AchieveList.Find(delegate (Achieve a) { return a.AchieveId == Config.instance.SelectedPlayCharacter.AchieveId; }).Title, Config.instance.AchieveList.Find(delegate (Achieve a) { return a.AchieveId == heroLevelDeadTipHighLevelEntrylList[i].Value; }).Title);
                    }
                    break;
                case 19:
                    // Value is a ContinentId here. The label shows that continent's Name.
                    if (IsDeadTipHightLevelEntryMonsterBook(heroLevelDeadTipHighLevelEntrylList[i].Value))
                    {
                        bShow = true;
                        deadTipHighLevelEntry.IsDiaplayed = true;

                        m_trnfPanelDead.Find("Image2/Text0").GetComponent<Text>().text = string.Format(deadTipHighLevelEntry.Name, Config.instance.ContinentList.Find(delegate (Continent a) { return a.ContinentId == heroLevelDeadTipHighLevelEntrylList[i].Value; }).Name);
                        ToggleDeadTipHighLevelSlot(false);

                        // The scan below finds the highest ContinentId among continents that have
                        // at least one monster book entry marked IsEnd. That continent's name
                        // becomes the first text.
                        Continent previousContinent = null;
                        // Starts at 0, so it also serves as the "none found" marker checked after
                        // the scan.
                        int nPreviousContinentId = 0;
                        // The outer loop visits every continent. The breaks below only leave the
                        // inner loop.
                        for (int j = 0; j < Config.instance.ContinentList.Count; ++j)
                        {
                            for (int k = 0; k < Config.instance.ContinentList[j].MonsterBookList.Count; ++k)
                            {
                                // Only the first IsEnd entry of a continent matters. Finding it is
                                // enough to count the continent.
                                if (Config.instance.ContinentList[j].MonsterBookList[k].IsEnd)
                                {
                                    // Keeps the largest id seen. For example, ended entries on
                                    // continents 1 and 3 but not 2 give 3. Because the comparison
                                    // starts from 0, a continent with an id of 0 or less is never
                                    // recorded.
                                    if (nPreviousContinentId < Config.instance.ContinentList[j].ContinentId)
                                    {
                                        nPreviousContinentId = Config.instance.ContinentList[j].ContinentId;
                                        previousContinent = Config.instance.ContinentList[j];
                                    }

                                    // Stops scanning this continent's entries once one ended entry
                                    // is found. The outer loop then continues with the next
                                    // continent.
                                    break;
                                }
                            }
                        }
                        // An id of 0 means no continent qualified, so the first text is blank and
                        // only the target continent's name is shown.
                        if (nPreviousContinentId == 0)
                            SetDeadTipHighLevelIcon(Config.instance.LoadBundleAsset<Sprite>("gui_game", "ico_recomm_04"), deadTipHighLevelEntry, string.Empty, Config.instance.ContinentList.Find(delegate (Continent a) { return a.ContinentId == heroLevelDeadTipHighLevelEntrylList[i].Value; }).Name);
                        else
                            SetDeadTipHighLevelIcon(Config.instance.LoadBundleAsset<Sprite>("gui_game", "ico_recomm_04"), deadTipHighLevelEntry, Config.instance.ContinentList.Find(delegate (Continent a) { return a.ContinentId == nPreviousContinentId; }).Name, Config.instance.ContinentList.Find(delegate (Continent a) { return a.ContinentId == heroLevelDeadTipHighLevelEntrylList[i].Value; }).Name);
                    }
                    break;
            }

            // The first shown entry ends the loop. Later entries are neither checked nor flagged
            // IsDiaplayed.
            if (bShow)
            {
                bShowHighEntry = true;
                // Holds the same config object that was flagged IsDiaplayed in the case above.
                m_DeadTipHighLevelEntry = deadTipHighLevelEntry;
                break;
            }
        }

        // Reached only when every candidate failed its check, or when the candidate list was
        // empty.
        if (!bShowHighEntry)
        {
            // Runs ResetDeadTipHighLevelEntryList only when the candidate list has a different
            // count from the full config list. When the counts match, the fallback is taken with
            // no reset.
            if (heroLevelDeadTipHighLevelEntrylList.Count != Config.instance.DeadTipHighLevelEntryList.Count)
                ResetDeadTipHighLevelEntryList();

            // On this path the high-level field is cleared and the low-level field is set. The
            // shown path above leaves m_DeadTipLowLevelEntry untouched.
            m_DeadTipHighLevelEntry = null;
            m_DeadTipLowLevelEntry = Config.instance.DeadTipLowLevelEntryList.Find(delegate (DeadTipLowLevelEntry a)
            {
                // The fallback is the low-level config entry with EntryId 36. If several records
                // share that id, Find returns the first one in list order.
                return a.EntryId == 36;
            });
        }

        return;
    }
}
