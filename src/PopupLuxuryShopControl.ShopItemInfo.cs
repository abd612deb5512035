/*
 * Fills the luxury-shop detail popup for one buyback product. There are two layouts. When the
 * product's type is 1, the product becomes a HeroGear and fills the equipment panel: the header,
 * the wear requirements and the base options, then the scroll view's rare, attribute, rune, bless,
 * ultimate and gem sections. Any other type is looked up in Config.instance.ItemList and fills the
 * simpler item panel. Every UI object is reached by path under m_trnfEqmtInfo and reused between
 * displays, so each section hides, resets or overwrites rows before filling them. The shared
 * fields m_sItemName and m_nItemCnt are set from whichever branch runs.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ClientCommon.PacketData;

public partial class PopupLuxuryShopControl : MonoBehaviour {
    /// <summary>
    /// buyBackProduct.type picks the layout: only the value 1 takes the equipment branch, and every
    /// other value falls into the item branch. Both branches bind the buy button to this same
    /// product object.
    /// </summary>
    private void DisplayShopItemInfo(PDBuybackProduct buyBackProduct)
    {
        // Runs before either branch. After it, each branch only switches on its own sub-panel
        // (ImageEquipmentInfo or ImageItemInfo) and fills it.
        DisplayPopupEquipmentInfo();
        // 장비정보
        if (buyBackProduct.type == 1) {

            // Every value shown in this branch comes from this one HeroGear instance or from
            // Config tables keyed by its ids (GearId, Grade, GearType).
            HeroGear heroGear = new HeroGear(buyBackProduct.accountHeroGear);

            // The stored name is heroGear.Name, while the header below displays heroGear.ItemName.
            m_sItemName = heroGear.Name;
            // Gear is always recorded with a count of 1. The item branch copies
            // buyBackProduct.itemCount instead.
            m_nItemCnt = 1;

            Transform itemInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo");
            itemInfo.gameObject.SetActive(true);

            {
                // The close button takes two listeners, closing the popup and playing the "BTN"
                // sound, in that order.
                var btn = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/ButtonClose").GetComponent<Button>();
                // The same button objects are reused each time the popup opens. Without clearing
                // them first, handlers from earlier displays would pile up and one click would run
                // them all.
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() => CloseEquipmentInfo());
                btn.onClick.AddListener(() => {
                    OnPlaySound("BTN");
                });
            }

            {
                // The buy button is made visible before binding, so it shows even if an earlier
                // state hid it.
                m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/Buttons/ButtonBuy").gameObject.SetActive(true);
                Button buttonBuy = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/Buttons/ButtonBuy").GetComponent<Button>();
                buttonBuy.onClick.RemoveAllListeners();
                // The lambda captures this call's buyBackProduct, so a click buys the product
                // currently on screen. The RemoveAllListeners above keeps earlier products from
                // being bought along with it.
                buttonBuy.onClick.AddListener(() => OnBuyItem(buyBackProduct));
                buttonBuy.onClick.AddListener(() => {
                    OnPlaySound("BTN");
                });
            }

            Transform content = itemInfo;

            //tool tip
            {
                // The header uses heroGear.ItemName, which is not the Name stored in m_sItemName.
                Text itemName = content.Find("ItemName").GetComponent<Text>();
                itemName.text = heroGear.ItemName;

                Transform itemFrame = content.Find("Item");

                Image imageIconOption = itemFrame.Find("ImageOption").GetComponent<Image>();
                // The option marker follows IsBlessed, so it is hidden again for gear without it.
                imageIconOption.gameObject.SetActive(heroGear.IsBlessed);

                Image imageIconEquip = itemFrame.Find("ImageEquipment").GetComponent<Image>();
                imageIconEquip.gameObject.SetActive(true);
                // The icon name is built from GearId; for example GearId 1203 loads "eqmt_1203"
                // from the "gui_equipments" bundle.
                imageIconEquip.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);

                Image imageItemLimit = itemFrame.Find("ImageBelong").GetComponent<Image>();
                // ImageBelong is shown only when the gear's Owned flag is true.
                imageItemLimit.gameObject.SetActive(heroGear.Owned);

                Image imageIconChar = itemFrame.Find("UpDown").GetComponent<Image>();
                // The UpDown marker is always hidden in this popup.
                imageIconChar.gameObject.SetActive(false);

                Image imageItemLock = itemFrame.Find("ImageItemLock").GetComponent<Image>();
                // The lock overlay shows when Config.instance.SelectedPlayCharacter cannot wear
                // this gear, as IsWearable reports it.
                imageItemLock.gameObject.SetActive(!(Config.instance.SelectedPlayCharacter.IsWearable(heroGear)));

                SetTierTextColor(itemFrame.Find("TextCount"), heroGear);

                Image imageIconLine0 = itemFrame.Find("ImageFrame").GetComponent<Image>();
                // "00" pads the grade to two digits: Grade 3 loads "grd_03" and Grade 12 loads
                // "grd_12".
                imageIconLine0.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("00"));

                Text textBattlePower = itemFrame.Find("TextBattlePower/Text").GetComponent<Text>();
                // "#,##0" groups thousands and always prints at least one digit: 1234567 shows as
                // "1,234,567" and 0 as "0".
                textBattlePower.text = heroGear.BattlePoint.ToString("#,##0");

                Text textTier = itemFrame.Find("TextTier").GetComponent<Text>();
                // The gear definition is looked up only to choose the tier format. If no entry
                // matches GearId, g is null and textTier keeps whatever text it already had.
                Gear g = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
                if (g != null) {
                    if (g.IsUltimateGear) {
                        // The ultimate-gear format takes only the color and the grade name. The
                        // other format also inserts the Tier number between them.
                        textTier.text = string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
                    } else {
                        textTier.text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
                    }
                }

                Text textValue = itemFrame.Find("TextValue").GetComponent<Text>();
                // The awakening label appears only for a positive level. Otherwise it is hidden,
                // so a value from a previously shown gear does not linger.
                if (heroGear.EnchantAwakeningLevel > 0) {
                    textValue.gameObject.SetActive(true);
                    textValue.text = string.Format(Config.instance.Dic["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
                } else {
                    textValue.gameObject.SetActive(false);
                }

                // GearType below 200 shows the hand and weapon-type rows. At 200 or above, all
                // three objects (TextHand, Image, TextWeapon) are hidden.
                if (heroGear.GearType < 200) {
                    itemFrame.Find("TextHand").gameObject.SetActive(true);
                    itemFrame.Find("Image").gameObject.SetActive(true);
                    itemFrame.Find("TextWeapon").gameObject.SetActive(true);

                    // TwoHand picks between two dictionary labels for the hand row.
                    if (heroGear.TwoHand) {
                        itemFrame.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_206"];
                    } else {
                        itemFrame.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_205"];
                    }
                    itemFrame.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
                } else {
                    itemFrame.Find("TextHand").gameObject.SetActive(false);
                    itemFrame.Find("Image").gameObject.SetActive(false);
                    itemFrame.Find("TextWeapon").gameObject.SetActive(false);
                }

                // This hex color code goes into A03_TXT_211 as its first argument for every unmet
                // condition below: job, level and stat requirements alike.
                string font_red = "FF0000";

                {
                    Transform textOptionCnd = content.Find("TextOptionCnd");
                    // When CheckCharacterType is false, both the label and the character name are
                    // wrapped in A03_TXT_211 with the red code. When it is true, they are written
                    // plainly.
                    if (heroGear.CheckCharacterType) {
                        textOptionCnd.Find("TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
                        textOptionCnd.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;
                    } else {
                        // The same wrapping format is applied to both texts, so the label and its
                        // value turn red together.
                        textOptionCnd.Find("TextJob").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], font_red, Config.instance.Dic["A03_TXT_057"]);
                        textOptionCnd.Find("TextJob/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], font_red, heroGear.CharacterName);
                    }

                    // The requirement counts as met when RequiredHeroLevel is at most TotalLevel.
                    // With 50 required, level 50 shows normally and level 49 shows both texts in
                    // red. The number is formatted through A03_TXT_059 in both cases, so only the
                    // color wrapping differs.
                    if (heroGear.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel) {
                        textOptionCnd.Find("TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];
                        textOptionCnd.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel);
                    } else {
                        textOptionCnd.Find("TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], font_red, Config.instance.Dic["A03_TXT_058"]);
                        textOptionCnd.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], font_red, string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel));
                    }

                    // Both stat rows start hidden. Only positive requirements below switch them
                    // back on, so gear without stat requirements shows neither row.
                    textOptionCnd.Find("TextStat1").gameObject.SetActive(false);
                    textOptionCnd.Find("TextStat2").gameObject.SetActive(false);

                    // condition counts the stat requirements already placed. The first positive
                    // one goes to TextStat1 and any later one to TextStat2. For example,
                    // RequiredStrength 10 and RequiredIntelligence 20 put Strength in TextStat1
                    // and Intelligence in TextStat2. When more than two are positive, TextStat2
                    // ends up holding the last one written.
                    int condition = 0;

                    if (heroGear.RequiredStrength > 0) {
                        // The color starts white and turns red only when the requirement is
                        // strictly greater than the character's stat, so equal values count as
                        // met.
                        string font = "FFFFFF";

                        if (heroGear.RequiredStrength
                                > Config.instance.SelectedPlayCharacter.CharacterStrength) {
                            font = font_red;
                        }

                        if (condition == 0) {
                            // Attribute id 1 goes to GetAttrName with the strength requirement.
                            // The agility, intelligence and stamina blocks use ids 2, 3 and 4 the
                            // same way. The same color code is passed to both the label format and
                            // the value format.
                            textOptionCnd.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], font, Config.instance.GetAttrName(1));
                            textOptionCnd.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], font, heroGear.RequiredStrength);
                            textOptionCnd.Find("TextStat1").gameObject.SetActive(true);
                        } else {
                            textOptionCnd.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], font, Config.instance.GetAttrName(1));
                            textOptionCnd.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], font, heroGear.RequiredStrength);
                            textOptionCnd.Find("TextStat2").gameObject.SetActive(true);
                        }

                        ++condition;
                    }

                    // Agility follows the strength pattern: it lands in TextStat1 only if strength
                    // placed nothing.
                    if (heroGear.RequiredAgility > 0) {
                        string font = "FFFFFF";

                        if (heroGear.RequiredAgility
                                > Config.instance.SelectedPlayCharacter.CharacterAgility) {
                            font = font_red;
                        }

                        if (condition == 0) {
                            textOptionCnd.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], font, Config.instance.GetAttrName(2));
                            textOptionCnd.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], font, heroGear.RequiredAgility);
                            textOptionCnd.Find("TextStat1").gameObject.SetActive(true);
                        } else {
                            textOptionCnd.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], font, Config.instance.GetAttrName(2));
                            textOptionCnd.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], font, heroGear.RequiredAgility);
                            textOptionCnd.Find("TextStat2").gameObject.SetActive(true);
                        }

                        ++condition;
                    }

                    // Intelligence goes to TextStat2 whenever strength or agility was already
                    // placed.
                    if (heroGear.RequiredIntelligence > 0) {
                        string font = "FFFFFF";

                        if (heroGear.RequiredIntelligence
                                > Config.instance.SelectedPlayCharacter.CharacterIntelligence) {
                            font = font_red;
                        }

                        if (condition == 0) {
                            textOptionCnd.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], font, Config.instance.GetAttrName(3));
                            textOptionCnd.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], font, heroGear.RequiredIntelligence);
                            textOptionCnd.Find("TextStat1").gameObject.SetActive(true);
                        } else {
                            textOptionCnd.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], font, Config.instance.GetAttrName(3));
                            textOptionCnd.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], font, heroGear.RequiredIntelligence);
                            textOptionCnd.Find("TextStat2").gameObject.SetActive(true);
                        }

                        ++condition;
                    }

                    // Stamina is checked last. It fills TextStat1 only when none of the three
                    // requirements before it was positive.
                    if (heroGear.RequiredStamina > 0) {
                        string font = "FFFFFF";

                        if (heroGear.RequiredStamina
                                > Config.instance.SelectedPlayCharacter.CharacterStamina) {
                            font = font_red;
                        }

                        if (condition == 0) {
                            textOptionCnd.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], font, Config.instance.GetAttrName(4));
                            textOptionCnd.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], font, heroGear.RequiredStamina);
                            textOptionCnd.Find("TextStat1").gameObject.SetActive(true);
                        } else {
                            textOptionCnd.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], font, Config.instance.GetAttrName(4));
                            textOptionCnd.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], font, heroGear.RequiredStamina);
                            textOptionCnd.Find("TextStat2").gameObject.SetActive(true);
                        }
                    }
                }

                {
                    // The TextOption block holds the base stats. Row TextOpt0 is reserved for the
                    // skill-degree display and rows from 1 upward for stats.
                    Transform textOption = content.Find("TextOption");
                    // The skill-degree row appears only when EquippedSlotId is 6. Otherwise the
                    // else branch hides it.
                    if (heroGear.EquippedSlotId == 6) {
                        // 스킬 등급
                        Transform textOpt0 = textOption.Find("TextOpt0");
                        textOpt0.gameObject.SetActive(true);

                        int step = heroGear.GetSkillDegreeStep();
                        textOpt0.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_389"], step);

                        // The cast makes this a floating-point division. With SkillDegree 30 and
                        // MaxSkillDegree 120 it gives 0.25, while an integer division of the same
                        // values would give 0.
                        float percent = (float)heroGear.SkillDegree / heroGear.GetGearGrade().MaxSkillDegree;

                        Slider slider = textOpt0.Find("Slider").GetComponent<Slider>();
                        // The slider takes the 0-to-1 fraction directly, and the label shows the
                        // same value as a whole percent. "0" rounds, so 0.25 shows "25%" and 0.333
                        // shows "33%".
                        slider.value = percent;
                        slider.transform.Find("Text").GetComponent<Text>().text = (percent * 100f).ToString("0") + "%";
                    } else {
                        textOption.Find("TextOpt0").gameObject.SetActive(false);
                    }

                    // Hide every row from 1 upward before filling them, so rows left over from a previously
                    // shown gear don't stay visible. Row 0 is handled above by the skill-degree
                    // branch.
                    for (int nth = 0; textOption.Find("TextOpt" + (nth + 1)) != null; ++nth) {
                        textOption.Find("TextOpt" + (nth + 1)).gameObject.SetActive(false);
                    }

                    // 일반 옵션
                    int sequence = 1;

                    // sequence is the next free row number, starting at 1. It advances only for a
                    // positive stat, so shown stats pack into consecutive rows with no gaps. For
                    // example, Strength 5, Agility 0 and Stamina 8 give Strength in TextOpt1 and
                    // Stamina in TextOpt2. The prefab needs at least as many TextOpt rows as there
                    // are positive stats.
                    if (heroGear.Strength > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        // The row label gets the attribute name, and its child Text gets the
                        // value. The value is formatted by FormatAttributeValue with the same
                        // attribute id, then wrapped in A03_TXT_207.
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(1);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(1, heroGear.Strength));

                        ++sequence;
                    }

                    if (heroGear.Agility > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(2);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(2, heroGear.Agility));

                        ++sequence;
                    }

                    // Stamina (id 4) is listed before Intelligence (id 3), so the row order here
                    // does not follow the numeric attribute ids.
                    if (heroGear.Stamina > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(4);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(4, heroGear.Stamina));

                        ++sequence;
                    }

                    if (heroGear.Intelligence > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(3);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(3, heroGear.Intelligence));

                        ++sequence;
                    }

                    // MaxHp and MaxMp use attribute ids 5 and 6 and continue the same packing.
                    if (heroGear.MaxHp > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(5);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(5, heroGear.MaxHp));

                        ++sequence;
                    }

                    if (heroGear.MaxMp > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(6);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(6, heroGear.MaxMp));

                        ++sequence;
                    }

                    // Offense and defense stats use ids 7 through 10 in this order.
                    if (heroGear.PhysicalOffense > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(7);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(7, heroGear.PhysicalOffense));

                        ++sequence;
                    }

                    if (heroGear.MagicalOffense > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(8);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(8, heroGear.MagicalOffense));

                        ++sequence;
                    }

                    if (heroGear.PhysicalDefense > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(9);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(9, heroGear.PhysicalDefense));

                        ++sequence;
                    }

                    if (heroGear.MagicalDefense > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(10);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(10, heroGear.MagicalDefense));

                        ++sequence;
                    }

                    // Accuracy, Dodge, Critical and Block use ids 11 through 14.
                    if (heroGear.Accuracy > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(11);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(11, heroGear.Accuracy));

                        ++sequence;
                    }

                    if (heroGear.Dodge > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(12);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(12, heroGear.Dodge));

                        ++sequence;
                    }

                    if (heroGear.Critical > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(13);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(13, heroGear.Critical));

                        ++sequence;
                    }

                    if (heroGear.Block > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(14);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(14, heroGear.Block));

                        ++sequence;
                    }

                    // Attack and move speed use ids 15 and 16. How they print depends on
                    // FormatAttributeValue for those ids.
                    if (heroGear.AttackSpeed > 0) {
                        Debug.Log(heroGear.AttackSpeed);
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(15);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(15, heroGear.AttackSpeed));

                        ++sequence;
                    }

                    if (heroGear.MoveSpeed > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(16);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(16, heroGear.MoveSpeed));

                        ++sequence;
                    }

                    // Offense amps use ids 17 and 18.
                    if (heroGear.PhysicalOffenseAmp > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(17);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(17, heroGear.PhysicalOffenseAmp));

                        ++sequence;
                    }

                    if (heroGear.MagicalOffenseAmp > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(18);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(18, heroGear.MagicalOffenseAmp));

                        ++sequence;
                    }

                    // The defense amps use ids 29 and 30 and are placed before HpAmp (id 19), so
                    // their rows sit between MagicalOffenseAmp and HpAmp.
                    if (heroGear.PhysicalDefenseAmp > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(29);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(29, heroGear.PhysicalDefenseAmp));
                        ++sequence;
                    }

                    if (heroGear.MagicalDefenseAmp > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(30);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(30, heroGear.MagicalDefenseAmp));
                        ++sequence;
                    }

                    if (heroGear.HpAmp > 0) {
                        textOption.Find("TextOpt" + sequence).gameObject.SetActive(true);
                        textOption.Find("TextOpt" + sequence).GetComponent<Text>().text = Config.instance.GetAttrName(19);
                        textOption.Find("TextOpt" + sequence + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(19, heroGear.HpAmp));

                        ++sequence;
                    }

                    // For ultimate gear, the section heading appends A03_TXT_496 filled with
                    // GetUltimateNormalEnchantRate, after a space. Other gear gets the A03_TXT_056
                    // heading alone. This check reads heroGear.Gear, not the g found by the tier
                    // lookup.
                    if (heroGear.Gear.IsUltimateGear) {
                        textOption.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());
                    } else {
                        textOption.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
                    }
                }

            }

            // 재감정/분해
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/TextDisassemble/Text").GetComponent<Text>().text = Config.instance.GameConfig.BuybackRequiredDia.ToString("###,###,##0");
            // The price line above shows the configured BuybackRequiredDia, and this wealth line
            // shows the product's magicPowder. Both use "###,###,##0", which groups thousands and
            // prints "0" for zero: 1500 shows as "1,500".
            Transform textWealth = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/TextDisassemble/TextWealth");
            textWealth.gameObject.SetActive(true);
            textWealth.GetComponent<Text>().text = buyBackProduct.magicPowder.ToString("###,###,##0");

            {
                Transform equipInfoA = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions");

                // The options panel is switched on for gear. It holds the scroll view whose
                // sections follow.
                equipInfoA.gameObject.SetActive(true);

                Transform viewportContent = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");

                // Moves the scroll content back to its origin, so a newly shown gear does not open
                // at the previous scroll offset.
                viewportContent.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);

                // 하단(Rare)

                Transform textRare = viewportContent.Find("TextOptionRare");

                // childCount is read once before the loop. The loop runs from the last child down
                // to index 2 and keeps children 0 and 1. Going backwards means removing a child
                // never shifts the index of one still to be visited.
                int childCount = textRare.childCount;

                // reset
                for (int nth = childCount - 1; nth > 1; --nth) {
                    Transform textRareOpt = textRare.GetChild(nth);
                    // DestroyImmediate removes each row from the hierarchy at once. The childCount
                    // check at the end of this section relies on that, because Destroy would leave
                    // the rows counted until later in the frame.
                    DestroyImmediate(textRareOpt.gameObject);
                }

                // TextNo is hidden first and shown again at the end only if no rare option was
                // added.
                textRare.Find("TextNo").gameObject.SetActive(false);

                // Each positive rare stat goes to MakeTextOptRare with its attribute id and white
                // for both color arguments. The calls run in id order, 1 through 30.
                if (heroGear.OptStrength > 0) {
                    MakeTextOptRare(textRare, 1, heroGear.OptStrength, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptAgility > 0) {
                    MakeTextOptRare(textRare, 2, heroGear.OptAgility, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptIntelligence > 0) {
                    MakeTextOptRare(textRare, 3, heroGear.OptIntelligence, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptStamina > 0) {
                    MakeTextOptRare(textRare, 4, heroGear.OptStamina, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptMaxHp > 0) {
                    MakeTextOptRare(textRare, 5, heroGear.OptMaxHp, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptMaxMp > 0) {
                    MakeTextOptRare(textRare, 6, heroGear.OptMaxMp, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptPhysicalOffense > 0) {
                    MakeTextOptRare(textRare, 7, heroGear.OptPhysicalOffense, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptMagicalOffense > 0) {
                    MakeTextOptRare(textRare, 8, heroGear.OptMagicalOffense, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptPhysicalDefense > 0) {
                    MakeTextOptRare(textRare, 9, heroGear.OptPhysicalDefense, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptMagicalDefense > 0) {
                    MakeTextOptRare(textRare, 10, heroGear.OptMagicalDefense, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptAccuracy > 0) {
                    MakeTextOptRare(textRare, 11, heroGear.OptAccuracy, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptDodge > 0) {
                    MakeTextOptRare(textRare, 12, heroGear.OptDodge, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptCritical > 0) {
                    MakeTextOptRare(textRare, 13, heroGear.OptCritical, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptBlock > 0) {
                    MakeTextOptRare(textRare, 14, heroGear.OptBlock, "FFFFFF", "FFFFFF");
                }
                // OptAttackSpeed is compared with a float literal. Every other stat here is
                // compared with integer 0.
                if (heroGear.OptAttackSpeed > 0f) {
                    MakeTextOptRare(textRare, 15, heroGear.OptAttackSpeed, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptMoveSpeed > 0) {
                    MakeTextOptRare(textRare, 16, heroGear.OptMoveSpeed, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptPhysicalOffenseAmp > 0) {
                    MakeTextOptRare(textRare, 17, heroGear.OptPhysicalOffenseAmp, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptMagicalOffenseAmp > 0) {
                    MakeTextOptRare(textRare, 18, heroGear.OptMagicalOffenseAmp, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptHpAmp > 0) {
                    MakeTextOptRare(textRare, 19, heroGear.OptHpAmp, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptMpAmp > 0) {
                    MakeTextOptRare(textRare, 20, heroGear.OptMpAmp, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptHpPerSecond > 0) {
                    MakeTextOptRare(textRare, 21, heroGear.OptHpPerSecond, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptMpPerSecond > 0) {
                    MakeTextOptRare(textRare, 22, heroGear.OptMpPerSecond, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptHpPerHit > 0) {
                    MakeTextOptRare(textRare, 23, heroGear.OptHpPerHit, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptMpPerHit > 0) {
                    MakeTextOptRare(textRare, 24, heroGear.OptMpPerHit, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptAddDamage > 0) {
                    MakeTextOptRare(textRare, 25, heroGear.OptAddDamage, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptDamageReduction > 0) {
                    MakeTextOptRare(textRare, 26, heroGear.OptDamageReduction, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptDamageReflex > 0) {
                    MakeTextOptRare(textRare, 27, heroGear.OptDamageReflex, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptAllStat > 0) {
                    MakeTextOptRare(textRare, 28, heroGear.OptAllStat, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptPhysicalDefenseAmp > 0) {
                    MakeTextOptRare(textRare, 29, heroGear.OptPhysicalDefenseAmp, "FFFFFF", "FFFFFF");
                }
                if (heroGear.OptMagicalDefenseAmp > 0) {
                    MakeTextOptRare(textRare, 30, heroGear.OptMagicalDefenseAmp, "FFFFFF", "FFFFFF");
                }

                // After the reset, only the two kept children remain. A count below 3 means none
                // of the MakeTextOptRare calls left a new child under textRare, so the TextNo
                // placeholder is shown. The check relies on MakeTextOptRare adding children under
                // textRare.
                if (textRare.childCount < 3) {
                    textRare.Find("TextNo").gameObject.SetActive(true);
                }


                // 하단(Attr)

                Transform textAttr = viewportContent.Find("TextOptionAttr");

                // The attribute-enchant section and its divider ImageSplit2 appear only when
                // attrEnchantEnabled is true. Otherwise both are hidden.
                if (heroGear.attrEnchantEnabled == true) {
                    // The maximum level comes from the GradeList row matching heroGear.Grade. Find
                    // returns null when nothing matches, so the grade must exist for this line to
                    // succeed.
                    int maxGearAttrEnchantLevel = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;

                    textAttr.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"]
                                                                    , heroGear.AttrEnchantLevel
                                                                    , maxGearAttrEnchantLevel);
                    // The header shows the current and maximum levels, for example current 3 of
                    // max 10.
                    textAttr.gameObject.SetActive(true);
                    viewportContent.Find("ImageSplit2").gameObject.SetActive(true);

                    // At level 0, TextNo is shown and both TextAttr0 and TextAttr1 are hidden.
                    if (heroGear.AttrEnchantLevel == 0) {
                        textAttr.Find("TextNo").gameObject.SetActive(true);
                        for (int nth = 0; nth < 2; nth++) {
                            textAttr.Find("TextAttr" + nth).gameObject.SetActive(false);
                        }
                    } else {
                        textAttr.Find("TextNo").gameObject.SetActive(false);

                        List<GearAttrEnchantLevelAttr> list = heroGear.GetGearAttrEnchantLevelAttrList();
                        // There are exactly two rows. List entries 0 and 1 fill TextAttr0 and
                        // TextAttr1, and any row past the list's count is hidden. With one entry,
                        // TextAttr0 is filled and TextAttr1 is hidden. Entries after the second
                        // are not shown.
                        for (int pos = 0; pos < 2; ++pos) {
                            if (pos < list.Count) {
                                Transform textRareSub = textAttr.Find("TextAttr" + pos);
                                textRareSub.gameObject.SetActive(true);
                                textRareSub.GetComponent<Text>().text = Config.instance.GetAttrName(list[pos].AttrId);
                                // The icon name uses the gear type's AttrEnchantMaterialItemId
                                // modulo 100, which keeps its last two decimal digits without
                                // padding: 30705 loads "elem_5" and 30712 loads "elem_12".
                                textRareSub.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments"
                                        , "elem_" + Config.instance.GearTypeList.Find(a => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100);
                                // The value is formatted for the entry's own attribute id and
                                // wrapped in A03_TXT_207, like the base stat rows.
                                textRareSub.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(list[pos].AttrId, list[pos].Value));
                            } else {
                                textAttr.Find("TextAttr" + pos).gameObject.SetActive(false);
                            }
                        }
                    }



                } else {
                    // Hiding the divider together with the section avoids an orphaned separator in
                    // the scroll list.
                    textAttr.gameObject.SetActive(false);
                    viewportContent.Find("ImageSplit2").gameObject.SetActive(false);
                }

                // 하단(Piercing)

                Transform textRune = viewportContent.Find("TextOptionPiercing");

                // gradeNow is looked up once for the rune check. It must be found, because its
                // RuneEnchantEnabled is read right away.
                Grade gradeNow = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade);

                // The rune section needs both the gear's flag and its grade's flag to be true.
                // Otherwise the section and ImageSplit3 are hidden.
                if (heroGear.RuneEnchantEnabled && gradeNow.RuneEnchantEnabled) {

                    textRune.gameObject.SetActive(true);
                    viewportContent.Find("ImageSplit3").gameObject.SetActive(true);

                    textRune.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];

                    // The socket list is every GearTypeRune row for this gear type. Its count sets
                    // how many TextP rows are shown, and its order sets which row each rune fills.
                    List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll(a => a.GearType == heroGear.GearType);

                    viewportContent.Find("ImageSplit3").gameObject.SetActive(true);
                    textRune.gameObject.SetActive(true);


                    // Every TextP row present is hidden, scanning until Find returns null. Sockets
                    // left from a previous gear with more runes therefore do not stay visible.
                    for (int i = 0; textRune.Find("TextP" + i) != null; i++)
                    {
                        textRune.Find("TextP" + i).gameObject.SetActive(false);
                    }

                    for (int i = 0; i < listRune.Count; i++)
                    {
                        // Row TextP{i} must exist for each entry in listRune, since it is used
                        // without a null check.
                        Transform runeSoket = textRune.Find("TextP" + i);

                        runeSoket.gameObject.SetActive(true);

                        // The socket is matched by RuneId. If the hero's gear has a rune for it,
                        // the filled branch runs. Otherwise the definition from GearRuneList is
                        // shown as empty.
                        HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find(a => a.RuneId == listRune[i].RuneId);

                        if (heroGearRune != null)
                        {
                            // A filled socket shows the hero rune's own attribute and value.
                            runeSoket.GetComponent<Text>().text = Config.instance.GetAttrName(heroGearRune.AttrId);

                            GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == heroGearRune.RuneId);

                            Debug.Log("gearRune.MaterialItemId : " + gearRune.MaterialItemId);

                            // The socket icon uses MaterialItemId modulo 100, for example 40512
                            // loads "socket_12".
                            runeSoket.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);

                            runeSoket.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(heroGearRune.AttrId, heroGearRune.Value);


                            // The max setting must match GearId, Grade and RuneId together. A
                            // missing setting and a MaxValue of 0 or below both show A05_TXT_236
                            // in place of the maximum.
                            GearRuneEnchantSetting setting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == heroGearRune.RuneId);
                            if (setting != null)
                            {
                                runeSoket.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(heroGearRune.AttrId, setting.MaxValue));

                                // This replaces the formatted maximum written just above whenever
                                // MaxValue is not positive.
                                if (setting.MaxValue <= 0)
                                {
                                    runeSoket.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                                }
                            }
                            else
                            {
                                // With no matching setting there is no maximum to format, so the
                                // fallback text is used directly.
                                runeSoket.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                            }
                        }
                        else
                        {
                            // An empty socket takes its attribute name and icon from the rune
                            // definition, and its value is the literal "0".
                            GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == listRune[i].RuneId);

                            runeSoket.GetComponent<Text>().text = Config.instance.GetAttrName(gearRune.AttrId);
                            runeSoket.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);
                            // The zero is written as plain text, without FormatAttributeValue.
                            runeSoket.Find("Text").GetComponent<Text>().text = "0";

                            // The maximum lookup matches listRune's RuneId, since there is no hero
                            // rune here.
                            GearRuneEnchantSetting setting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[i].RuneId);
                            if (setting != null)
                            {
                                runeSoket.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gearRune.AttrId, setting.MaxValue));

                                if (setting.MaxValue <= 0)
                                {
                                    runeSoket.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                                }
                            }
                            else
                            {
                                runeSoket.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                            }
                        }
                    }

                } else {
                    // Hides the rune section and its divider when either flag is off.
                    textRune.gameObject.SetActive(false);
                    viewportContent.Find("ImageSplit3").gameObject.SetActive(false);
                }

                // 하단(Bless)

                Transform textBless = viewportContent.Find("TextOptionBless");

                // The bless section and ImageSplit4 are hidden when the five bless values add up
                // to 0.
                if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical == 0) {
                    textBless.gameObject.SetActive(false);
                    viewportContent.Find("ImageSplit4").gameObject.SetActive(false);
                } else {

                    textBless.gameObject.SetActive(true);
                    viewportContent.Find("ImageSplit4").gameObject.SetActive(true);

                    // There is a single TextBless row. The else-if chain shows the first positive
                    // value in the order Strength, Agility, Stamina, Intelligence, Critical and
                    // ignores the rest. For example, BlessAgility 3 with BlessCritical 2 shows
                    // only Agility.
                    if (heroGear.BlessStrength > 0) {
                        textBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(1);
                        textBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(1, heroGear.BlessStrength));
                    } else if (heroGear.BlessAgility > 0) {
                        textBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(2);
                        textBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(2, heroGear.BlessAgility));
                    } else if (heroGear.BlessStamina > 0) {
                        textBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(4);
                        textBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(4, heroGear.BlessStamina));
                    } else if (heroGear.BlessIntelligence > 0) {
                        textBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(3);
                        textBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(3, heroGear.BlessIntelligence));
                    } else if (heroGear.BlessCritical > 0) {
                        // Critical uses attribute id 13, the same id as the base Critical row.
                        textBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(13);
                        textBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(13, heroGear.BlessCritical));
                    }
                }


                // 하단(Ultimate)

                Transform textUltimate = viewportContent.Find("TextOptionUltimate");

                // Takes the awakening attributes for this gear at its current AwakeningLevel with
                // Type 4. The gem section below repeats this query with Type 5.
                List<UltimateAwakeLevelAttr> listAwakeLevelAttr = Config.instance.UltimateAwakeLevelAttrList.FindAll(
                                                                            level => level.GearId == heroGear.GearId &&
                                                          level.AwakeLevel == heroGear.AwakeningLevel &&
                                                          level.Type == 4);

                // The section and ImageSplit5 stay hidden unless the gear is ultimate and at least
                // one matching row exists.
                if (!heroGear.Gear.IsUltimateGear || listAwakeLevelAttr == null || listAwakeLevelAttr.Count == 0) {
                    textUltimate.gameObject.SetActive(false);
                    viewportContent.Find("ImageSplit5").gameObject.SetActive(false);
                } else {
                    // Both the section and its divider are shown together.
                    textUltimate.gameObject.SetActive(true);
                    viewportContent.Find("ImageSplit5").gameObject.SetActive(true);

                    // The level prefix is added only for a positive AwakeningLevel. At 0 the
                    // heading is A03_TXT_450 alone.
                    if (heroGear.AwakeningLevel > 0) {
                        textUltimate.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
                    } else {
                        textUltimate.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_450"];
                    }

                    // Sorting by ascending AttrId makes rows appear in id order whatever the table
                    // order is. For example, ids 12, 5, 9 display as 5, 9, 12.
                    listAwakeLevelAttr.Sort((a, b) => {
                        if (a.AttrId > b.AttrId) {
                            return 1;
                        } else if (a.AttrId < b.AttrId) {
                            return -1;
                        }
                        return 0;
                    });

                    // All children are hidden, then the first Count children are reused by index.
                    // Every child of textUltimate is therefore treated as an option row, and those
                    // past the list's count stay hidden.
                    for (int childIndex = 0; childIndex < textUltimate.childCount; childIndex++) {
                        textUltimate.GetChild(childIndex).gameObject.SetActive(false);
                    }

                    for (int j = 0; j < listAwakeLevelAttr.Count; ++j) {
                        // Rows are addressed by position, so the list must not have more entries
                        // than textUltimate has children.
                        Transform textOptionUltimate = textUltimate.GetChild(j);
                        if (textOptionUltimate == null) {
                            continue;
                        }
                        textOptionUltimate.gameObject.SetActive(true);
                        textOptionUltimate.GetComponent<Text>().text = Config.instance.GetAttrName(listAwakeLevelAttr[j].AttrId);
                        textOptionUltimate.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName(listAwakeLevelAttr[j].AttrId);
                        // This assignment replaces the attribute name written just above, so the
                        // child shows the current ultimate option value for that attribute.
                        textOptionUltimate.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(listAwakeLevelAttr[j].AttrId, heroGear.GetUltimateOption(listAwakeLevelAttr[j].AttrId));
                        // The maximum comes from the table row's AttrMaxValue, formatted for the
                        // same attribute and wrapped in A03_TXT_398.
                        textOptionUltimate.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(listAwakeLevelAttr[j].AttrId, listAwakeLevelAttr[j].AttrMaxValue));
                    }
                }


                // 하단(Gem)

                Transform textGem = viewportContent.Find("TextOptionGem");

                // Reuses the variable for the Type 5 rows. The ultimate rows are no longer needed
                // at this point.
                listAwakeLevelAttr = Config.instance.UltimateAwakeLevelAttrList.FindAll(
                                                                            level => level.GearId == heroGear.GearId &&
                                                          level.AwakeLevel == heroGear.AwakeningLevel &&
                                                          level.Type == 5);

                // The same visibility rule as the ultimate section, here paired with ImageSplit6.
                if (!heroGear.Gear.IsUltimateGear || listAwakeLevelAttr == null || listAwakeLevelAttr.Count == 0) {
                    textGem.gameObject.SetActive(false);
                    viewportContent.Find("ImageSplit6").gameObject.SetActive(false);
                } else {
                    textGem.gameObject.SetActive(true);
                    viewportContent.Find("ImageSplit6").gameObject.SetActive(true);

                    // The heading gets the same level prefix as the ultimate section, ending in
                    // A03_TXT_451 instead.
                    if (heroGear.AwakeningLevel > 0) {
                        textGem.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
                    } else {
                        textGem.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_451"];
                    }

                    // Sorted by ascending AttrId, as in the ultimate section, so rows appear in id
                    // order.
                    listAwakeLevelAttr.Sort((a, b) => {
                        if (a.AttrId > b.AttrId) {
                            return 1;
                        } else if (a.AttrId < b.AttrId) {
                            return -1;
                        }
                        return 0;
                    });

                    // Each sorted entry fills row TextP{nth}, which must exist. The value comes
                    // from GetGemOption for that attribute, and the maximum from the table row.
                    for (int nth = 0; nth < listAwakeLevelAttr.Count; ++nth) {
                        Transform soketSlot = textGem.Find("TextP" + nth);
                        soketSlot.GetComponent<Text>().text = Config.instance.GetAttrName(listAwakeLevelAttr[nth].AttrId);
                        soketSlot.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(listAwakeLevelAttr[nth].AttrId, GetGemOption(heroGear, listAwakeLevelAttr[nth].AttrId));
                        soketSlot.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(listAwakeLevelAttr[nth].AttrId, listAwakeLevelAttr[nth].AttrMaxValue));
                    }
                }
            }



        } else {
            // 일반 아이템

            // 전체 레이아웃 설정.
            LayoutElement layoutElem = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo").GetComponent<LayoutElement>();
            // The item panel's LayoutElement is set to a preferred height of 765 on each display.
            layoutElem.preferredHeight = 765f;

            Transform itemInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
            // Only the item sub-panel is switched on here. The equipment panels are not touched in
            // this branch.
            itemInfo.gameObject.SetActive(true);
            {
                var btn = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>();
                btn.onClick.RemoveAllListeners();
                // The close and buy buttons are rebound exactly as in the gear branch: listeners
                // are cleared first, then the action and the "BTN" sound are added.
                btn.onClick.AddListener(() => CloseEquipmentInfo());
                btn.onClick.AddListener(() => {
                    OnPlaySound("BTN");
                });
            }
            {
                m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").gameObject.SetActive(true);
                Button buttonBuy = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>();
                buttonBuy.onClick.RemoveAllListeners();
                // The captured buyBackProduct makes the click buy the item currently shown.
                buttonBuy.onClick.AddListener(() => OnBuyItem(buyBackProduct));
                buttonBuy.onClick.AddListener(() => {
                    OnPlaySound("BTN");
                });
            }
            {
                // The count text and max button under SellDiv are hidden. The quantity comes from
                // buyBackProduct.itemCount.
                m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount").gameObject.SetActive(false);
                m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").gameObject.SetActive(false);
            }

            Transform content = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");

            // The item is found by itemId, and its members are read straight after. The id must
            // therefore exist in ItemList.
            Item item = Config.instance.ItemList.Find(a => a.ItemId == buyBackProduct.itemId);

            {
                Text itemName = content.Find("ItemName").GetComponent<Text>();
                string itemNameStr = item.Name;
                itemName.text = itemNameStr;
                m_sItemName = itemNameStr;
                // The count is copied from the product, whereas the gear branch always stores 1.
                m_nItemCnt = buyBackProduct.itemCount;

                content.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items"
                        , "item_" + item.ItemId);
                // "D2" pads the grade to two digits like "00" in the gear branch: Grade 7 loads
                // "grd_07".
                content.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
                // The count badge shows only for a positive count. A count of 0 or below hides it.
                if (buyBackProduct.itemCount > 0) {
                    content.Find("Item/TextCount").gameObject.SetActive(true);
                    content.Find("Item/TextCount").GetComponent<Text>().text = buyBackProduct.itemCount.ToString(); 
                } else {
                    content.Find("Item/TextCount").gameObject.SetActive(false);
                }


                // The job row always shows the same two dictionary texts for items.
                content.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"];
                content.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];

                // Both branches below write TextLvl/Text again, so this value is always replaced.
                content.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_028"], item.CsRequiredHeroLevel);

                // CsRequiredHeroLevel is checked for null before the cast, so an item without a
                // requirement never turns red. With 30 required and m_character.TotalLevel at 25,
                // both level texts turn red. At 30 or above they show plainly.
                if (item.CsRequiredHeroLevel != null && m_character.TotalLevel < (int)item.CsRequiredHeroLevel) {
                    string font_red = "FF0000";
                    content.Find("Item/TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], font_red, Config.instance.Dic["A03_TXT_186"]);
                    content.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], font_red, string.Format(Config.instance.Dic["A03_TXT_059"], item.CsRequiredHeroLevel));
                } else {
                    content.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
                    content.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], item.CsRequiredHeroLevel);
                }

                // The description is reached through the full path from m_trnfEqmtInfo, which is
                // the same panel as content.
                m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/TextDescription").GetComponent<Text>().text = item.Description;
                content.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;

                Image imageIconLine0 = content.Find("Item/ImageBelong").GetComponent<Image>();
                // ImageBelong follows the product's itemOwned flag.
                imageIconLine0.gameObject.SetActive(buyBackProduct.itemOwned);

                // For the price icon, ImageDia is hidden and ImageOwnDia is shown.
                content.Find("SellDiv/TextSellPrice/Text/ImageDia").gameObject.SetActive(false);
                content.Find("SellDiv/TextSellPrice/Text/ImageOwnDia").gameObject.SetActive(true);
                // The price is the configured BuybackRequiredDia, the same value the gear branch
                // shows.
                content.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = Config.instance.GameConfig.BuybackRequiredDia.ToString("###,###,##0");
                Transform textWealth = content.Find("SellDiv/TextSellPrice/TextWealth");
                textWealth.gameObject.SetActive(true);
                // The wealth line shows the product's ownGold with "###,###,##0", so 25000 shows
                // as "25,000". The gear branch shows magicPowder in this place.
                textWealth.GetComponent<Text>().text = buyBackProduct.ownGold.ToString("###,###,##0");
            }
        }

    }

}
