/*
 * Fills the equipment detail panel under _panelEquipmentInfo with what is known about one
 * HeroGear: name, battle power, tier text, wear requirements, base stats, a comparison against
 * equipped gear, rare options, attribute enchant, rune sockets, the bless option and the ultimate
 * and gem sections. The data comes from the HeroGear and from Config.instance tables, and every
 * label format comes from the Dic string table. Most sections first hide or clear the rows they
 * own and then turn on only the rows they fill, so one panel can show one item after another.
 * Requirement checks read _character and Config.instance.SelectedPlayCharacter. The comparison
 * section is built only when bInven is true.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System;
using System.Linq;

public partial class PopupGachaShopControl : MonoBehaviour
{
    /// <summary>
    /// Writes the panel for heroGear in one pass, top to bottom. bInven is passed on to
    /// DisplayHeroGearImage and also decides whether the comparison against the gear equipped in
    /// the same slot is built. Each Find path below must exist in the panel hierarchy, because the
    /// results are used without null checks.
    /// </summary>
    void DisplayHeroGear(HeroGear heroGear, bool bInven)
    {
        // Root for the header, requirement and base-stat rows; the option sections further down
        // are reached through separate paths from _panelEquipmentInfo.
        Transform EquipmentInfo = _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentInfo");

        EquipmentInfo.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;

        // The "#,##0" format adds group separators and drops decimals, so a battle point of
        // 1234567 shows as "1,234,567".
        EquipmentInfo.Find("Item/TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString("#,##0");

        // List.Find returns null when no Gear has this GearId. In that case the tier text is not
        // written and keeps whatever the previous item left in it.
        Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
        if (gear != null)
        {
            // Ultimate gear uses a format with color and grade name only; other gear uses a second
            // format that also takes the tier number between them.
            if (gear.IsUltimateGear)
            {
                EquipmentInfo.Find("Item/TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
            }
            else
            {
                EquipmentInfo.Find("Item/TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
            }
        }

        // Gear types below 200 show the hand, image and weapon-type rows, and the hand text
        // switches between two Dic entries on TwoHand. Types of 200 and up hide all three rows.
        if (heroGear.GearType < 200)
        {
            EquipmentInfo.Find("Item/TextHand").gameObject.SetActive(true);
            EquipmentInfo.Find("Item/Image").gameObject.SetActive(true);
            EquipmentInfo.Find("Item/TextWeapon").gameObject.SetActive(true);

            if(heroGear.TwoHand == true)
            {
                EquipmentInfo.Find("Item/TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_206"];
            }
            else
            {
                EquipmentInfo.Find("Item/TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_205"];
            }
        }
        else
        {
            EquipmentInfo.Find("Item/TextHand").gameObject.SetActive(false);
            EquipmentInfo.Find("Item/Image").gameObject.SetActive(false);
            EquipmentInfo.Find("Item/TextWeapon").gameObject.SetActive(false);
        }

        // Both branches call the same method and differ only in the flag passed on, which equals
        // bInven.
        if(bInven == true)
        {
            DisplayHeroGearImage(EquipmentInfo.Find("Item"), heroGear, true);///메인>인벤토리    
        }
        else
        {
            DisplayHeroGearImage(EquipmentInfo.Find("Item"), heroGear, false);
        }

        // Hex color string passed as the first argument of the A03_TXT_211 format, which wraps a
        // label in that color. It marks requirements the character does not meet, both here and in
        // the stat requirement rows below.
        string color1 = "FF0000";
        Transform EquipmentInfoOptionCnd = EquipmentInfo.Find("TextOptionCnd");
        //잡
        if (heroGear.CheckCharacterType == true)
        {
            EquipmentInfoOptionCnd.Find("TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
            EquipmentInfoOptionCnd.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;
        }
        else
        {
            EquipmentInfoOptionCnd.Find("TextJob").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color1, Config.instance.Dic["A03_TXT_057"]);
            EquipmentInfoOptionCnd.Find("TextJob/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color1, heroGear.CharacterName);
        }

        //레벨            
        if (heroGear.RequiredHeroLevel <= _character.TotalLevel)
        {
            EquipmentInfoOptionCnd.Find("TextLvl").GetComponent<Text>().text =Config.instance.Dic["A03_TXT_058"];
            EquipmentInfoOptionCnd.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel);
        }
        else
        {
            EquipmentInfoOptionCnd.Find("TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color1, Config.instance.Dic["A03_TXT_058"]);
            EquipmentInfoOptionCnd.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color1, string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel));
        }

        // Only two requirement rows exist. Both are hidden first, and index counts how many stat
        // requirements have been written so far, so the first positive requirement goes into
        // TextStat1 and each later one into TextStat2.
        EquipmentInfoOptionCnd.Find("TextStat1").gameObject.SetActive(false);
        EquipmentInfoOptionCnd.Find("TextStat2").gameObject.SetActive(false);
        int index = 0;

        //힘 
        if (heroGear.RequiredStrength > 0)
        {
            string color2 = "FFFFFF";
            // Stat requirements are compared with Config.instance.SelectedPlayCharacter rather
            // than _character. Only a requirement strictly above the character's value gets
            // color1; equal counts as met and keeps the "FFFFFF" color.
            if (heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength)
                color2 = color1;

            if (index == 0)
            {
                // Attribute ids 1 to 4 passed to GetAttrName here match the stats checked in each
                // block: 1 strength, 2 agility, 3 intelligence, 4 stamina, as the surrounding
                // requirement fields show.
                EquipmentInfoOptionCnd.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(1)); //힘:
                EquipmentInfoOptionCnd.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredStrength);
                EquipmentInfoOptionCnd.Find("TextStat1").gameObject.SetActive(true);

            }
            else
            {
                EquipmentInfoOptionCnd.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(1));
                EquipmentInfoOptionCnd.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredStrength);
                EquipmentInfoOptionCnd.Find("TextStat2").gameObject.SetActive(true);
            }
            index++;

        }
        //민첩
        if (heroGear.RequiredAgility > 0)
        {
            string color2 = "FFFFFF";
            if (heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility)
                color2 = color1;

            if (index == 0)
            {
                EquipmentInfoOptionCnd.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(2));
                EquipmentInfoOptionCnd.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredAgility);
                EquipmentInfoOptionCnd.Find("TextStat1").gameObject.SetActive(true);

            }
            else
            {
                EquipmentInfoOptionCnd.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(2));
                EquipmentInfoOptionCnd.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredAgility);
                EquipmentInfoOptionCnd.Find("TextStat2").gameObject.SetActive(true);
            }
            index++;

        }
        
        //지력
        if (heroGear.RequiredIntelligence > 0)
        {
            string color2 = "FFFFFF";
            if (heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence)
                color2 = color1;

            if (index == 0)
            {
                EquipmentInfoOptionCnd.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(3));
                EquipmentInfoOptionCnd.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredIntelligence);
                EquipmentInfoOptionCnd.Find("TextStat1").gameObject.SetActive(true);

            }
            else
            {
                EquipmentInfoOptionCnd.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(3));
                EquipmentInfoOptionCnd.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredIntelligence);
                EquipmentInfoOptionCnd.Find("TextStat2").gameObject.SetActive(true);
            }
            index++;

        }

        //체력
        if (heroGear.RequiredStamina > 0)
        {
            string color2 = "FFFFFF";
            if (heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina)
                color2 = color1;

            if (index == 0)
            {
                EquipmentInfoOptionCnd.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(4));
                EquipmentInfoOptionCnd.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredStamina);
                EquipmentInfoOptionCnd.Find("TextStat1").gameObject.SetActive(true);

            }
            else
            {
                EquipmentInfoOptionCnd.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color2, Config.instance.GetAttrName(4));
                EquipmentInfoOptionCnd.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color2, heroGear.RequiredStamina);
                EquipmentInfoOptionCnd.Find("TextStat2").gameObject.SetActive(true);
            }
        }

        Transform EquipmentInfoOption = EquipmentInfo.Find("TextOption");

        // Hides TextOpt1, TextOpt2 and so on until Find returns null, so the loop adapts to
        // however many option rows the panel holds.
        for (int i = 0; EquipmentInfoOption.Find("TextOpt" + (i + 1)) != null; i++)
        {
            EquipmentInfoOption.Find("TextOpt" + (i + 1)).gameObject.SetActive(false);
        }

        // Next free option row, starting at TextOpt1. Each positive base stat takes the row s and
        // moves it on by one, so rows are packed with no gaps; for example an item with only
        // agility and physical offense fills TextOpt1 and TextOpt2.
        int s = 1;

        //힘이 0보다 크면 힘이 추가됨  
        if (heroGear.Strength > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(1);  //*힘:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(1, heroGear.Strength));
            s++;
        }
        //민첩 
        if (heroGear.Agility > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(2);  //*민첩:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(2, heroGear.Agility));
            s++;
        }
        //체력 
        if (heroGear.Stamina > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(4);  //*체력:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(4, heroGear.Stamina));
            s++;
        }

        //지력 
        if (heroGear.Intelligence > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(3);  //*지력:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(3, heroGear.Intelligence));
            s++;
        }
        //체력 
        if (heroGear.MaxHp > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(5);  //*최대 체력:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(5, heroGear.MaxHp));
            s++;
        }
        //마나
        if (heroGear.MaxMp > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(6);  //*최대 마나:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(6, heroGear.MaxMp));
            s++;
        }
        //물공
        if (heroGear.PhysicalOffense > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(7);  //*물리 공격력:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(7, heroGear.PhysicalOffense));
            s++;
        }
        //마공
        if (heroGear.MagicalOffense > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(8);  //*마법 공격력:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(8, heroGear.MagicalOffense));
            s++;
        }

        //물방
        if (heroGear.PhysicalDefense > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(9);  //*물리 방어력:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(9, heroGear.PhysicalDefense));
            s++;
        }

        //마방
        if (heroGear.MagicalDefense > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(10);  //*마법 방어력:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(10, heroGear.MagicalDefense));
            s++;
        }

        //정확도
        if (heroGear.Accuracy > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(11);  //*명중:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(11, heroGear.Accuracy));
            s++;
        }

        //회피
        if (heroGear.Dodge > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(12);  //*회피:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(12, heroGear.Dodge));
            s++;
        }
        //치명타 
        if (heroGear.Critical > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(13);  //*크리티컬:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(13, heroGear.Critical));
            s++;
        }

        //방패
        if (heroGear.Block > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(14);  //*방패:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(14, heroGear.Block));
            s++;
        }

        //공속
        if (heroGear.AttackSpeed > 0)
        {
            Debug.Log(heroGear.AttackSpeed);
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(15);  //*공격 속도:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(15, heroGear.AttackSpeed));
            s++;
        }

        //이속
        if (heroGear.MoveSpeed > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(16);  //*이동 속도:
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(16, heroGear.MoveSpeed));
            s++;
        }
        //*물리공격력%
        //*22. 물리 공격력 %
        if (heroGear.PhysicalOffenseAmp > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(17);  //22. 물리 공격력 %
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(17, heroGear.PhysicalOffenseAmp));
            s++;
        }

        //마법공격력% 
        //*23. 마법 공격력 %
        if (heroGear.MagicalOffenseAmp > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(18);  //23. 마법 공격력 %
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(18, heroGear.MagicalOffenseAmp));
            s++;
        }

        //* 24. 물리방어력%
        //24. 물리 방어력 %
        if (heroGear.PhysicalDefenseAmp > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(29);  //24. 물리 방어력 %
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(29, heroGear.PhysicalDefenseAmp));
            s++;
        }
        //*25. 마법방어력%
        //25. 마법 방어력 %
        if (heroGear.MagicalDefenseAmp > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(30);  //25. 마법 방어력 %
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(30, heroGear.MagicalDefenseAmp));
            s++;
        }



        //체력%
        // *체력증가율
        if (heroGear.HpAmp > 0)
        {
            EquipmentInfoOption.Find("TextOpt" + s).gameObject.SetActive(true);
            EquipmentInfoOption.Find("TextOpt" + s).GetComponent<Text>().text = Config.instance.GetAttrName(19);  //체력 증가율%
            EquipmentInfoOption.Find("TextOpt" + s + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(19, heroGear.HpAmp));
            s++;
        }


        //*고유능력 있음 표시 

        if (heroGear.Gear.IsUltimateGear)
            EquipmentInfoOption.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());
        else
            EquipmentInfoOption.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];

        // Same grouping format as battle power, so a count of 12500 shows as "12,500".
        EquipmentInfo.Find("TextDisassemble/Text").GetComponent<Text>().text = heroGear.MagicPowderCount.ToString("#,##0");

        //옵션 변경
        //최초 출력 X	기존 출력 X	수치 출력 X  1)상승→↑ 2)하락    →↓

        Transform ImageEquipmentOptionsOptionChange = _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");

        //옵션 변경
        ImageEquipmentOptionsOptionChange.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_076"];

        // The count is read once before the loop because childCount shrinks as children go.
        // DestroyImmediate removes each child at once, so the next one moves to index 0; with
        // three children the loop destroys index 0 three times and leaves none.
        int iChildCount = ImageEquipmentOptionsOptionChange.childCount;
        for (int i = 0; i < iChildCount; i++)
        {
            DestroyImmediate(ImageEquipmentOptionsOptionChange.GetChild(0).gameObject);
        }

        // When bInven is false this block is skipped, so the cleared comparison container and
        // ImageSplit1 keep whatever active state they had before.
        if (bInven)
        {
            ImageEquipmentOptionsOptionChange.gameObject.SetActive(true);

            // The item is compared with the gear equipped in the slot named by its own
            // EquippedSlotId.
            int slotId = heroGear.EquippedSlotId;
            HeroGear equippedGear = _character.GetEquippedHeroGear(slotId);

            HeroGear equippedGear2 = null; //슬롯2, 좌우 반지
            // Slots 2 and 4 have a partner slot at slotId + 1. The partner is used only when the
            // first slot is empty; when both are filled, the item is compared with the gear in
            // slotId itself.
            if (slotId == 2 || slotId == 4)
            {
                equippedGear2 = _character.GetEquippedHeroGear(slotId + 1);

                if (equippedGear == null && equippedGear2 != null)
                {
                    equippedGear = equippedGear2;
                }
            }

            // With nothing to compare against, the comparison header and its separator are hidden.
            if (equippedGear == null)
            {
                ImageEquipmentOptionsOptionChange.gameObject.SetActive(false);

                _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit1").gameObject.SetActive(false);
            }
            else
            {
                ImageEquipmentOptionsOptionChange.gameObject.SetActive(true);
                _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit1").gameObject.SetActive(true);

                // Hex colors handed to MakeTextOptRare, one for a positive difference and one for
                // a negative one.
                string colorUp = "74E521";
                string colorDown = "FF0000";

                // Each diff is this item's total minus the equipped item's total, so a positive
                // value means the item raises the stat. Rows are added only for non-zero
                // differences, checked with an exact float comparison; for example TotalStrength
                // 40 against 25 gives 15 and a row for attribute 1.
                float diff;
                diff = heroGear.TotalStrength - equippedGear.TotalStrength;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 1, diff, colorUp, colorDown); // 힘

                diff = heroGear.TotalAgility - equippedGear.TotalAgility;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 2, diff, colorUp, colorDown); // 민첩

                diff = heroGear.TotalIntelligence - equippedGear.TotalIntelligence;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 3, diff, colorUp, colorDown); // 지능

                diff = heroGear.TotalStamina - equippedGear.TotalStamina;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 4, diff, colorUp, colorDown); // 체력

                diff = heroGear.TotalMaxHp - equippedGear.TotalMaxHp;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 5, diff, colorUp, colorDown); // 체력

                diff = heroGear.TotalMaxMp - equippedGear.TotalMaxMp;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 6, diff, colorUp, colorDown); // 마나

                diff = heroGear.TotalPhysicalOffense - equippedGear.TotalPhysicalOffense;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 7, diff, colorUp, colorDown); // 물공

                diff = heroGear.TotalMagicalOffense - equippedGear.TotalMagicalOffense;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 8, diff, colorUp, colorDown); // 마공

                diff = heroGear.TotalPhysicalDefense - equippedGear.TotalPhysicalDefense;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 9, diff, colorUp, colorDown); // 물방

                diff = heroGear.TotalMagicalDefense - equippedGear.TotalMagicalDefense;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 10, diff, colorUp, colorDown); // 마방

                diff = heroGear.TotalAccuracy - equippedGear.TotalAccuracy;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 11, diff, colorUp, colorDown); // 명중

                diff = heroGear.TotalDodge - equippedGear.TotalDodge;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 12, diff, colorUp, colorDown); // 회피

                diff = heroGear.TotalCritical - equippedGear.TotalCritical;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 13, diff, colorUp, colorDown); // 치명타

                diff = heroGear.TotalBlock - equippedGear.TotalBlock;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 14, diff, colorUp, colorDown); // 방어력

                diff = heroGear.TotalAttackSpeed - equippedGear.TotalAttackSpeed;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 15, diff, colorUp, colorDown); // 공속

                diff = heroGear.TotalMoveSpeed - equippedGear.TotalMoveSpeed;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 16, diff, colorUp, colorDown); // 이속

                // * 물리 공격력 증가
                diff = (heroGear.TotalPhysicalOffenseAmp - equippedGear.TotalPhysicalOffenseAmp) * 10000;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 17, diff, colorUp, colorDown);// 물리 공격력 증가

                // * 마법 공격력 증가
                diff = (heroGear.TotalMagicalOffenseAmp - equippedGear.TotalMagicalOffenseAmp) * 10000;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 18, diff, colorUp, colorDown);// 마법 공격력 증가

                // *체력증가율
                diff = (heroGear.TotalHpAmp - equippedGear.TotalHpAmp) * 10000;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 19, diff, colorUp, colorDown); //체력 증가율

                // 마나 증가율
                diff = (heroGear.TotalMpAmp - equippedGear.TotalMpAmp) * 10000;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 20, diff, colorUp, colorDown); //마나 증가율

                // From here, attribute ids 21 to 28 cover per-second regeneration, regeneration on
                // hit, added damage, damage reduction, reflected damage and all stats, with
                // unscaled differences.
                diff = heroGear.TotalHpPerSecond - equippedGear.TotalHpPerSecond;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 21, diff, colorUp, colorDown); //초당 체력 회복

                diff = heroGear.TotalMpPerSecond - equippedGear.TotalMpPerSecond;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 22, diff, colorUp, colorDown); //초당 마나 회복

                diff = heroGear.TotalHpPerHit - equippedGear.TotalHpPerHit;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 23, diff, colorUp, colorDown); //타격 시 체력 회복량



                diff = heroGear.TotalMpPerHit - equippedGear.TotalMpPerHit;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 24, diff, colorUp, colorDown); //타격 시 마나 회복량

                diff = heroGear.TotalAddDamage - equippedGear.TotalAddDamage;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 25, diff, colorUp, colorDown); //추가 데미지

                diff = heroGear.TotalDamageReduction - equippedGear.TotalDamageReduction;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 26, diff, colorUp, colorDown); //데미지 감소

                diff = heroGear.TotalOptDamageReflex - equippedGear.TotalOptDamageReflex;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 27, diff, colorUp, colorDown); //반사 데미지


                diff = heroGear.TotalAllStat - equippedGear.TotalAllStat;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 28, diff, colorUp, colorDown); // * 모든 능력치 %

                // The defense amp comparisons use ids 29 and 30 and are scaled by 10000 like the
                // other amp values.
                diff = (heroGear.TotalPhysicalDefenseAmp - equippedGear.TotalPhysicalDefenseAmp) * 10000;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 29, diff, colorUp, colorDown); // * 물리 방어력 증가

                diff = (heroGear.TotalMagicalDefenseAmp - equippedGear.TotalMagicalDefenseAmp) * 10000;
                if (diff != 0)
                    MakeTextOptRare(ImageEquipmentOptionsOptionChange, 30, diff, colorUp, colorDown); // * 마법 방어력 증가
            }
        }

        //옵션 희귀
        Transform ImageEquipmentOptionsOptionRare = _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");

        ImageEquipmentOptionsOptionRare.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];


        iChildCount = ImageEquipmentOptionsOptionRare.childCount;
        // Walks down from the last child to index 1 and destroys each one, keeping child 0. Going
        // from the end keeps the indices still to be visited valid while children are removed.
        for (int i = iChildCount - 1; i > 0; i--)
        {
            Transform child = ImageEquipmentOptionsOptionRare.GetChild(i);
            DestroyImmediate(child.gameObject);
        }

       
        // TextNo is hidden first and turned back on below only if no rare rows were added.
        ImageEquipmentOptionsOptionRare.Find("TextNo").gameObject.SetActive(false);

        //*31.힘
        if (heroGear.OptStrength > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 1, heroGear.OptStrength, "FFFFFF", "FFFFFF");

        //*32.민첩
        if (heroGear.OptAgility > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 2, heroGear.OptAgility, "FFFFFF", "FFFFFF");

        //*33.지력
        if (heroGear.OptIntelligence > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 3, heroGear.OptIntelligence, "FFFFFF", "FFFFFF");

        //*34.체력
        if (heroGear.OptStamina > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 4, heroGear.OptStamina, "FFFFFF", "FFFFFF");

        //*35.생명력
        if (heroGear.OptMaxHp > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 5, heroGear.OptMaxHp, "FFFFFF", "FFFFFF");

        //*36.마나
        if (heroGear.OptMaxMp > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 6, heroGear.OptMaxMp, "FFFFFF", "FFFFFF");

        //*37.물리 공격력
        if (heroGear.OptPhysicalOffense > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 7, heroGear.OptPhysicalOffense, "FFFFFF", "FFFFFF");

        //*38.마법 공격력
        if (heroGear.OptMagicalOffense > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 8, heroGear.OptMagicalOffense, "FFFFFF", "FFFFFF");

        //*39.물리 방어력
        if (heroGear.OptPhysicalDefense > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 9, heroGear.OptPhysicalDefense, "FFFFFF", "FFFFFF");

        //*40.마법 방어력
        if (heroGear.OptMagicalDefense > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 10, heroGear.OptMagicalDefense, "FFFFFF", "FFFFFF");

        //*41.명중
        if (heroGear.OptAccuracy > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 11, heroGear.OptAccuracy, "FFFFFF", "FFFFFF");

        //*42.회피
        if (heroGear.OptDodge > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 12, heroGear.OptDodge, "FFFFFF", "FFFFFF");

        //*43.치명타
        if (heroGear.OptCritical > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 13, heroGear.OptCritical, "FFFFFF", "FFFFFF");

        //*44.방어력
        if (heroGear.OptBlock > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 14, heroGear.OptBlock, "FFFFFF", "FFFFFF");

        //*45.공격 속도
        if (heroGear.OptAttackSpeed > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 15, heroGear.OptAttackSpeed, "FFFFFF", "FFFFFF");

        //*46.이동 속도
        if (heroGear.OptMoveSpeed > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 16, heroGear.OptMoveSpeed, "FFFFFF", "FFFFFF");


        //*49.19. 물리 공 % 	0.0000
        if (heroGear.OptPhysicalOffenseAmp > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 17, heroGear.OptPhysicalOffenseAmp, "FFFFFF", "FFFFFF");

        //*50.20. 마법 공격 % 	0.0000
        if (heroGear.OptMagicalOffenseAmp > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 18, heroGear.OptMagicalOffenseAmp, "FFFFFF", "FFFFFF");

        //*체력 		0.0000 체력증가율 회색
        if (heroGear.OptHpAmp > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 19, heroGear.OptHpAmp, "FFFFFF", "FFFFFF");


        //추가 마나 회색
        if (heroGear.OptMpAmp > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 20, heroGear.OptMpAmp, "FFFFFF", "FFFFFF");

        //*53.22. 초당 생명력 회복 	0
        if (heroGear.OptHpPerSecond > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 21, heroGear.OptHpPerSecond, "FFFFFF", "FFFFFF");

           //*54.23. 초당 마나 회복  	0
        if (heroGear.OptMpPerSecond > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 22, heroGear.OptMpPerSecond, "FFFFFF", "FFFFFF");

        //*55.24. 타격 시 생명력 회복  	0
        if (heroGear.OptHpPerHit > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 23, heroGear.OptHpPerHit, "FFFFFF", "FFFFFF");

        //*56.25. 타격 시 마나 회복 	0
        if (heroGear.OptMpPerHit > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 24, heroGear.OptMpPerHit, "FFFFFF", "FFFFFF");

        //*57.26. 추가 데미지 		0
        if (heroGear.OptAddDamage > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 25, heroGear.OptAddDamage, "FFFFFF", "FFFFFF");

        //*58.27. 데미지 감소  		0
        if (heroGear.OptDamageReduction > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 26, heroGear.OptDamageReduction, "FFFFFF", "FFFFFF");

        //*59.28. 반사 데미지 		0
        if (heroGear.OptDamageReflex > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 27, heroGear.OptDamageReflex, "FFFFFF", "FFFFFF");

        //*60.29. 모든 능력치 		0회색
        if (heroGear.OptAllStat > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 28, heroGear.OptAllStat, "FFFFFF", "FFFFFF");


        // * ver1.0.0 장비 옵션 rare타입 추가 (30. 212~213, 60. 1211~1214)
        //*61.30. 물리 방어 %  	0
        if (heroGear.OptPhysicalDefenseAmp > 0)
           MakeTextOptRare(ImageEquipmentOptionsOptionRare, 29, heroGear.OptPhysicalDefenseAmp, "FFFFFF", "FFFFFF");

        //*62.31. 마법 방어 %  		0
        if (heroGear.OptMagicalDefenseAmp > 0)
            MakeTextOptRare(ImageEquipmentOptionsOptionRare, 30, heroGear.OptMagicalDefenseAmp, "FFFFFF", "FFFFFF");

        // After the rare rows are built, a childCount below 2 means nothing is present beyond the
        // kept first child, so the "none" text is shown.
        if (ImageEquipmentOptionsOptionRare.childCount < 2)
        {
            ImageEquipmentOptionsOptionRare.Find("TextNo").gameObject.SetActive(true);
        }

        // Parent of the option sections; the attribute enchant, rune and separator objects below
        // are found from here by name.
        Transform SubpanelEquipmentOption = _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");

        Transform ImageEquipmentOptionsOptionByPass = SubpanelEquipmentOption.Find("TextOptionAttr");
        //*58.장비에 붙어있는 강화 속성

        int MaxAttrValue;
        // The attribute enchant section is shown only for gear with attrEnchantEnabled. Its
        // maximum level comes from the Grade entry matching heroGear.Grade, and that entry must
        // exist because its field is read directly.
        if (heroGear.attrEnchantEnabled) {
            MaxAttrValue = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;
            ImageEquipmentOptionsOptionByPass.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, MaxAttrValue);
            ImageEquipmentOptionsOptionByPass.gameObject.SetActive(true);
            SubpanelEquipmentOption.Find("ImageSplit2").gameObject.SetActive(true);
            // At enchant level 0 only TextNo is shown and both attribute rows, TextAttr0 and
            // TextAttr1, are hidden.
            if (heroGear.AttrEnchantLevel == 0)
            {
                ImageEquipmentOptionsOptionByPass.Find("TextNo").gameObject.SetActive(true);
                for (int j = 0; j < 2; j++)
                {
                    ImageEquipmentOptionsOptionByPass.Find("TextAttr" + j).gameObject.SetActive(false);
                }
            }
            else
            {
                //[HERO_GEAR_ATTR_ENCHANT_LEVEL](80장비 강화수치).[GEAR_ATTR_ENCHANT_LEVEL_ATTR](106장비 강화 속성 수치).[GEAR_TYPE](38. 장비타입).'ATTR_ENCHANT_MATERIAL_ITEM_ID' 아이템아이콘
                ImageEquipmentOptionsOptionByPass.Find("TextNo").gameObject.SetActive(false);

                // Only two attribute rows exist, so at most the first two entries of the list are
                // shown. A row with no matching entry is hidden.
                List<GearAttrEnchantLevelAttr> GearAttrEnchantLevelAttrList = heroGear.GetGearAttrEnchantLevelAttrList();
                for (int j = 0; j < 2; j++)
                {
                    if (j < GearAttrEnchantLevelAttrList.Count)
                    {
                        Transform ImageEquipmentOptionsOptionRareChild = ImageEquipmentOptionsOptionByPass.Find("TextAttr" + j);
                        ImageEquipmentOptionsOptionRareChild.gameObject.SetActive(true);

                        //강화속성이름ATTR_ID -> ATTR
                        ImageEquipmentOptionsOptionRareChild.GetComponent<Text>().text = Config.instance.GetAttrName(GearAttrEnchantLevelAttrList[j].AttrId);

                        // The icon name is "elem_" plus the last two decimal digits of the
                        // material item id of this gear type; for example an id of 1203 gives
                        // "elem_3". The GearType entry for heroGear.GearType must exist.
                        ImageEquipmentOptionsOptionRareChild.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + Config.instance.GearTypeList.Find(a => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100);

                        // The value is formatted by attribute id and then placed into the
                        // A03_TXT_207 format, the same pattern as the base-stat rows.
                        ImageEquipmentOptionsOptionRareChild.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(GearAttrEnchantLevelAttrList[j].AttrId, GearAttrEnchantLevelAttrList[j].Value));

                    }
                    else
                    {
                        ImageEquipmentOptionsOptionByPass.Find("TextAttr" + j).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            // Without attribute enchant, the section and its separator ImageSplit2 are hidden.
            ImageEquipmentOptionsOptionByPass.gameObject.SetActive(false);
            SubpanelEquipmentOption.Find("ImageSplit2").gameObject.SetActive(false);
        }

        //*초월 강화: 마력의 구슬*GEAR 룬강화 여부(RUNE_ENCHANT_ENABLED)
        //*초월 강화: 마력의 구슬(RUNE_ENCHANT_ENABLED)
        Transform ImageEquipmentOptionsOptionPiercing = SubpanelEquipmentOption.Find("TextOptionPiercing");

        // Looked up once and used for the rune check below. The grade must exist, because
        // RuneEnchantEnabled is read from it.
        Grade grade = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade);

        //[HERO_GEAR_RUNE]장비 -> [GEAR_TYPE(38. 장비타입)RUNE_ENCHANT_ENABLED] GEAR_TYPE_RUNE	장비의 룬 강화 활성화 여부
        //* [GEAR_RUNE_ENCHANT_SETTING](108. 장비 룬 강화 설정).[GRADE](3.등급) RUNE_ENCHANT_ENABLED 등급별 룬 강화 활성화 여부
        if (heroGear.RuneEnchantEnabled && grade.RuneEnchantEnabled)
        {
            ImageEquipmentOptionsOptionPiercing.gameObject.SetActive(true);
            SubpanelEquipmentOption.Find("ImageSplit3").gameObject.SetActive(true);

            ImageEquipmentOptionsOptionPiercing.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];


            //장비 룬 강화:[GEAR_TYPE_RUNE] 장비가 가지고 있는 강화 옵션 목록 [GEAR_RUNE_ENCHANT](107. 장비룬 강화 리스트)
            List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll(a => a.GearType == heroGear.GearType);

            // Repeats the activation done at the start of this block; the order of these two calls
            // makes no difference.
            SubpanelEquipmentOption.Find("ImageSplit3").gameObject.SetActive(true);
            ImageEquipmentOptionsOptionPiercing.gameObject.SetActive(true);
            // Hides every TextP row until Find returns null; rows are then turned on one per rune
            // defined for this gear type, in list order.
            for (int i = 0; ImageEquipmentOptionsOptionPiercing.Find("TextP" + i) != null; i++)
            {
                ImageEquipmentOptionsOptionPiercing.Find("TextP" + i).gameObject.SetActive(false);
            }
            // The panel must hold a TextP row for each GearTypeRune entry of this gear type, since
            // each Find result is used directly.
            for (int i = 0; i < listRune.Count; i++)
            {
                Transform ImageEquipmentOptionsOptionPiercingChild = ImageEquipmentOptionsOptionPiercing.Find("TextP" + i);
                ImageEquipmentOptionsOptionPiercingChild.gameObject.SetActive(true);

                //[GEAR_RUNE_ENCHANT](107. 장비룬 강화 리스트).[ATTR_ID](3.속성) 강화 타입
                //* [HERO_GEAR_RUNE] 장비가 가진 강화값
                HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find(a => a.RuneId == listRune[i].RuneId);

                if (heroGearRune != null)
                {

                    ImageEquipmentOptionsOptionPiercingChild.GetComponent<Text>().text = Config.instance.GetAttrName(heroGearRune.AttrId);   // *ATTR_NAME(속성 이름)

                    GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == heroGearRune.RuneId);
                    // Socket icon name is "socket_" plus the material item id modulo 100, so an id
                    // of 2305 gives "socket_5". The GearRune for this rune id must exist.
                    ImageEquipmentOptionsOptionPiercingChild.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);
                    ImageEquipmentOptionsOptionPiercingChild.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(heroGearRune.AttrId, heroGearRune.Value);  // [WEB] 화면 참조, * [GEAR_RUNE_ENCHANT_SETTING]108. 장비 룬 강화 설정.MAX_VALUE, VALUE 필요 / 속성/Value.MAX_VALUE


                    // * ver1.0.0 추가 희귀옵션 수치 타입별 출력 추가
                    //* 108. 장비 룬 강화 설정
                    //*  [HERO_GEAR_RUNE].[GEAR_ID](2. 아이템 ID) = [GEAR_RUNE_ENCHANT_SETTING].[GEAR_ID](3.아이템 ID) AND[HERO_GEAR_RUNE].[GRADE](4.영혼의 돌 등급) = [GEAR_RUNE_ENCHANT_SETTING].[GRADE](4.등급) AND[GEAR_RUNE_ENCHANT_SETTING].[RUNE_ID](5. 장비 강화 ID) = [
                    GearRuneEnchantSetting grs = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId &&
                                                                                                      a.Grade == heroGear.Grade &&
                                                                                                      a.RuneId == heroGearRune.RuneId);

                    // A missing setting, or a MaxValue of zero or less, falls back to the
                    // A05_TXT_236 text instead of a formatted maximum. The formatted text is
                    // written first and replaced when MaxValue is not positive.
                    if (grs != null)
                    {
                        ImageEquipmentOptionsOptionPiercingChild.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(heroGearRune.AttrId, grs.MaxValue));  // value.[MAX_VALUE] 강화 제한 설정 수치(최대치)

                        // value.[MAX_VALUE] 강화 제한 설정 수치(최대치)
                        if (grs.MaxValue <= 0)
                        {
                            ImageEquipmentOptionsOptionPiercingChild.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                    }
                    else
                    {
                        // value.[MAX_VALUE] 강화 제한 설정 수치(최대치)
                        ImageEquipmentOptionsOptionPiercingChild.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
                else
                {
                    //장비 룬 강화:[GEAR_TYPE_RUNE] 장비가 가지고 있는 강화 옵션 목록
                    GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                    ImageEquipmentOptionsOptionPiercingChild.GetComponent<Text>().text = Config.instance.GetAttrName(gearRune.AttrId);   // *ATTR_NAME(속성 이름)
                    ImageEquipmentOptionsOptionPiercingChild.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);
                    //* [HERO_GEAR_RUNE]가 널일 시 강화 안된 상태로 0 표시 필요
                    ImageEquipmentOptionsOptionPiercingChild.Find("Text").GetComponent<Text>().text = "0";

                    // * ver1.0.0 추가 희귀옵션 수치 타입별 출력 추가
                    //* 108. 장비 룬 강화 설정
                    //*  [HERO_GEAR_RUNE].[GEAR_ID](2. 아이템 ID) = [GEAR_RUNE_ENCHANT_SETTING].[GEAR_ID](3.아이템 ID) AND[HERO_GEAR_RUNE].[GRADE](4.영혼의 돌 등급) = [GEAR_RUNE_ENCHANT_SETTING].[GRADE](4.등급) AND[GEAR_RUNE_ENCHANT_SETTING].[RUNE_ID](5. 장비 강화 ID) = [GEAR_RUNE_ENCHANT].[RUNE_ID](5. 장비 강화 ID)
                    GearRuneEnchantSetting grs = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId &&
                                                                                                      a.Grade == heroGear.Grade &&
                                                                                                      a.RuneId == listRune[i].RuneId);
                    if (grs != null)
                    {
                        ImageEquipmentOptionsOptionPiercingChild.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gearRune.AttrId, grs.MaxValue));  // value.[MAX_VALUE] 강화 제한 설정 수치(최대치)

                        // value.[MAX_VALUE] 강화 제한 설정 수치(최대치)
                        if (grs.MaxValue <= 0)
                        {
                            ImageEquipmentOptionsOptionPiercingChild.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                    }
                    else
                    {
                        // value.[MAX_VALUE] 강화 제한 설정 수치(최대치)
                        ImageEquipmentOptionsOptionPiercingChild.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
            }
        }
        else
        {
            // Without rune enchanting, the socket section and ImageSplit3 are hidden.
            ImageEquipmentOptionsOptionPiercing.gameObject.SetActive(false);
            SubpanelEquipmentOption.Find("ImageSplit3").gameObject.SetActive(false);
        }

        //*착용 장비	*영혼 옵션(Grade_BLESS_OPTION)
        Transform ImageEquipmentOptionsOptionSoul = _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionBless");
        ImageEquipmentOptionsOptionSoul.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_173"];

        // The bless section is hidden when the five bless values add up to zero.
        if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical == 0)
        {
            ImageEquipmentOptionsOptionSoul.gameObject.SetActive(false);
            _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit4").gameObject.SetActive(false);
        }
        else
        {
            ImageEquipmentOptionsOptionSoul.gameObject.SetActive(true);
            _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit4").gameObject.SetActive(true);

            //*영혼 옵션
            if (heroGear.BlessStrength > 0)
            {
                ImageEquipmentOptionsOptionSoul.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(1);
                ImageEquipmentOptionsOptionSoul.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(1, heroGear.BlessStrength));
            }
            else if (heroGear.BlessAgility > 0)
            {
                ImageEquipmentOptionsOptionSoul.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(2);
                ImageEquipmentOptionsOptionSoul.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(2, heroGear.BlessAgility));
            }
            else if (heroGear.BlessStamina > 0)
            {
                ImageEquipmentOptionsOptionSoul.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(4);
                ImageEquipmentOptionsOptionSoul.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(4, heroGear.BlessStamina));
            }
            else if (heroGear.BlessIntelligence > 0)
            {
                ImageEquipmentOptionsOptionSoul.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(3);
                ImageEquipmentOptionsOptionSoul.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(3, heroGear.BlessIntelligence));
            }
            else if (heroGear.BlessCritical > 0)
            {
                //*23. 치명타 피해  Text.TextBless.Text	[ATTR].[ATTR_NAME], [ATTR].[ATTR]
                ImageEquipmentOptionsOptionSoul.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(13);
                ImageEquipmentOptionsOptionSoul.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(13, heroGear.BlessCritical));
            }
        }

        //*고유능력 *고유능력(HERO_GEAR_ULTIMATE) 링크 idx 유지 안됨(props.시각화 기준으로 idx(1,2,3...))

        Transform ImageEquipmentOptionsOptionUltimate = _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionUltimate");

        //고유능력일 경우에만
        List<UltimateAwakeLevelAttr> list = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel
                                                                        && level.Type == 4);

        if (!heroGear.Gear.IsUltimateGear || list == null || list.Count == 0)
        {
            ImageEquipmentOptionsOptionUltimate.gameObject.SetActive(false);
            _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit5").gameObject.SetActive(false);
        }
        else
        {
            ImageEquipmentOptionsOptionUltimate.gameObject.SetActive(true);

            _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit5").gameObject.SetActive(true);
            // The button under this section is hidden every time it is shown.
            ImageEquipmentOptionsOptionUltimate.Find("Button").gameObject.SetActive(false);

            // Above awakening level 0, the header starts with the A03_TXT_449 format filled with
            // the level, followed by the A03_TXT_450 title; at level 0 only the title is shown.
            if (heroGear.AwakeningLevel > 0)
            {
                ImageEquipmentOptionsOptionUltimate.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
            }
            else
            {
                ImageEquipmentOptionsOptionUltimate.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_450"];
            }

            //무작위 순서대로 변경 시 더 이상 변경할 수 없는 고유능력이 발생 했을 시 그 이후 고유능력들을 다시 표시 되지 않음.
            //속성 타입 순서 대로 가져와야 하므로 아래와 같이 정렬처리함.
            list.Sort((a, b) => {
                if(a.AttrId > b.AttrId) return 1;
                else if(a.AttrId < b.AttrId) return -1;
                return 0;
            });

            // * [HERO_GEAR_ULTIMATE].[AWAKE_ATTR](7. 속성) = [ULTIMATE_AWAKE_LEVEL_ATTR].[ATTR_ID](4. 속성) AND [ULTIMATE_AWAKE_LEVEL_ATTR].[TYPE](3.타입) = 4
            // * [ULTIMATE_AWAKE_LEVEL_ATTR].[GEAR_ID](2. 장비 ID) = [HERO_GEAR_ULTIMATE].[GEAR_ID](4. 장비 ID) AND [ULTIMATE_AWAKE_LEVEL_ATTR].[AWAKE_LEVEL](8. 각성 레벨) = [HERO_GEAR_ULTIMATE].[AWAKE_LEVEL](5. 각성 레벨)

            for (int k = 0; k < ImageEquipmentOptionsOptionUltimate.childCount; k++)
            {
                ImageEquipmentOptionsOptionUltimate.GetChild(k).gameObject.SetActive(false);
            }

            // Child i shows entry i. The panel needs at least as many children as entries.
            for (int i = 0; i < list.Count; i++)
            {
                Transform ImageEquipmentOptionsOptionUltimateChild = ImageEquipmentOptionsOptionUltimate.GetChild(i);
                if(ImageEquipmentOptionsOptionUltimateChild == null)
                    continue;
                ImageEquipmentOptionsOptionUltimateChild.gameObject.SetActive(true);

                ImageEquipmentOptionsOptionUltimateChild.GetComponent<Text>().text = Config.instance.GetAttrName(list[i].AttrId);   // *ATTR_NAME(속성 이름)
                // The value label first receives the attribute name and is then overwritten on the
                // next line, so it ends up showing the value from GetUltimateOption.
                ImageEquipmentOptionsOptionUltimateChild.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName(list[i].AttrId);   // *ATTR_NAME(속성 이름)
                ImageEquipmentOptionsOptionUltimateChild.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(list[i].AttrId, heroGear.GetUltimateOption(list[i].AttrId));
                // The maximum shown is AttrMaxValue from the table entry, formatted by attribute
                // id and placed into the A03_TXT_398 format.
                ImageEquipmentOptionsOptionUltimateChild.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(list[i].AttrId, list[i].AttrMaxValue));  // value.[MAX_VALUE] 강화 제한 설정 수치(최대치) 
            }
        }

        //보석
        Transform ImageEquipmentOptionsOptionGem = _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionGem");

        //고유능력일 경우에만
        list = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel
                                                                        && level.Type == 5);
        if (!heroGear.Gear.IsUltimateGear || list == null || list.Count == 0)
        {
            ImageEquipmentOptionsOptionGem.gameObject.SetActive(false);
            _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit6").gameObject.SetActive(false);
        }
        else
        {
            ImageEquipmentOptionsOptionGem.gameObject.SetActive(true);
            _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit6").gameObject.SetActive(true);
            // Like the ultimate section, the button is hidden and the header carries the awakening
            // level only above zero.
            ImageEquipmentOptionsOptionGem.Find("Button").gameObject.SetActive(false);

            if (heroGear.AwakeningLevel > 0)
            {
                ImageEquipmentOptionsOptionGem.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
            }
            else
            {
                ImageEquipmentOptionsOptionGem.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_451"];
            }
            //무작위 순서대로 변경 시 더 이상 변경할 수 없는 고유능력이 발생 했을 시 그 이후 고유능력들을 다시 표시 되지 않음.
            //속성 타입 순서 대로 가져와야 하므로 아래와 같이 정렬처리함.
            list.Sort((a, b) => {
                if(a.AttrId > b.AttrId) return 1;
                else if(a.AttrId < b.AttrId) return -1;
                return 0;
            });

            //* [HERO_GEAR_GEM].[RUNE_SLOT_NO](3. 룬 슬롯 숫자) = [ULTIMATE_AWAKE_LEVEL_ATTR].[SLOT_NO] (5. 슬롯 숫자)
            //* [HERO_GEAR_ULTIMATE].[AWAKE_ATTR](7. 속성) = [ULTIMATE_AWAKE_LEVEL_ATTR].[ATTR_ID](4. 속성) AND [ULTIMATE_AWAKE_LEVEL_ATTR].[TYPE](3.타입) = 4
            //* [ULTIMATE_AWAKE_LEVEL_ATTR].[GEAR_ID](2. 장비 ID) = [HERO_GEAR_GEM].[GEAR_ID](4. 장비 ID) AND [ULTIMATE_AWAKE_LEVEL_ATTR].[AWAKE_LEVEL](8. 각성 레벨) = [HERO_GEAR_GEM].[AWAKE_LEVEL](5. 각성 레벨)

            for (int i = 0; i < list.Count; i++)
            {
                Transform ImageEquipmentOptionsOptionGemChild = ImageEquipmentOptionsOptionGem.Find("TextP" + (i));
                ImageEquipmentOptionsOptionGemChild.GetComponent<Text>().text = Config.instance.GetAttrName(list[i].AttrId);   // *ATTR_NAME(속성 이름)
                ImageEquipmentOptionsOptionGemChild.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(list[i].AttrId, heroGear.GetGemOption(list[i].AttrId));
                ImageEquipmentOptionsOptionGemChild.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(list[i].AttrId, list[i].AttrMaxValue));  // value.[MAX_VALUE] 강화 제한 설정 수치(최대치) 
            }
        }

        // The weapon type name is written last and on every call, including gear types of 200 and
        // up whose TextWeapon row was hidden above.
        EquipmentInfo.Find("Item/TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
        return;
    }
}
