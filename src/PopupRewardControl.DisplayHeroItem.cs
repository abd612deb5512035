/*
 * Fills the reward popup's widgets from item and gear data by finding child transforms by path,
 * toggling their active state and loading sprites from asset bundles through Config.instance.
 * DisplayHeroItem fills the item detail panel under m_trnfEqmtInfo, while DisplayHeroItemImage and
 * DisplayHeroGearImage fill a single reward slot passed in by the caller. MakeTextOptRare clones
 * m_trnfOptPref to add one attribute line under a given parent. OnCreateDisplay builds a numbered
 * display under m_trnfBg's "Displays" child, names it "Display" plus its number, and then runs
 * that number's init calls, which find it by that name. Display6Timer turns m_nLoginTime into a
 * clock text and one gauge per entry of m_arrayLoginTimes.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class PopupRewardControl : MonoBehaviour
{
    // 장비 아이템 설명 팝업 보여주기
    private void DisplayHeroItem(HeroItem heroItem, int nCount, bool bOwn)
    {
        // The panel is opened first, then its three sections are looked up; only ImageItemInfo is
        // shown, and the equipment and option sections are hidden.
        DisplayPopupEquipmentInfo();
        Transform trnfItem = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo");
        Transform trnfItemEquipInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
        Transform Options = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions");

        trnfItemEquipInfo.gameObject.SetActive(true);
        trnfItem.gameObject.SetActive(false);
        Options.gameObject.SetActive(false);

        trnfItemEquipInfo.Find("ItemName").GetComponent<Text>().text = heroItem.Item.Name;
        // Charm sprites come from the item id: dividing by 10 and multiplying back drops the last
        // digit for the icon, and that last digit picks the frame. For id 2053 this loads
        // "item_2050" and "grd_03". Other types use the item id as is and the grade padded to two
        // digits, so grade 3 gives "grd_03".
        if (heroItem.Item.ItemType == (int)EItemType.Charm)
        {
            trnfItemEquipInfo.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId / 10 * 10);
            trnfItemEquipInfo.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroItem.ItemId % 10).ToString("00"));
        }
        else {
            trnfItemEquipInfo.Find("Item/ImageEquipment").GetComponent<Image>().sprite = 
                Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.Item.ItemId);
            trnfItemEquipInfo.Find("Item/ImageFrame").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroItem.Item.Grade.ToString("D2"));
        }
        //직업
        trnfItemEquipInfo.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"];
        trnfItemEquipInfo.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
        //착용조건
        if (heroItem.Item.CsRequiredHeroLevel != null && m_character.TotalLevel < heroItem.Item.CsRequiredHeroLevel)
        {
            string sRedColor = "FF0000";
            trnfItemEquipInfo.Find("Item/ImageItemLock").gameObject.SetActive(true);
            trnfItemEquipInfo.Find("Item/TextLvl").GetComponent<Text>().text = string.Format(
                Config.instance.Dic["A03_TXT_211"], sRedColor, Config.instance.Dic["A03_TXT_186"]);
            trnfItemEquipInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(
                Config.instance.Dic["A03_TXT_211"], sRedColor, string.Format(Config.instance.Dic["A03_TXT_059"], heroItem.Item.CsRequiredHeroLevel));
        }
        else
        {
            trnfItemEquipInfo.Find("Item/ImageItemLock").gameObject.SetActive(false);
            trnfItemEquipInfo.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
            trnfItemEquipInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = 
                string.Format(Config.instance.Dic["A03_TXT_059"], heroItem.Item.CsRequiredHeroLevel);
        }
        if (bOwn)
        {
            trnfItemEquipInfo.Find("Item/ImageBelong").gameObject.SetActive(true);
        }
        else 
        {
            trnfItemEquipInfo.Find("Item/ImageBelong").gameObject.SetActive(false);
        }

        // A count of zero or less hides the count label, but the price below is still multiplied
        // by that count.
        if (nCount > 0)
        {
            trnfItemEquipInfo.Find("Item/TextCount").gameObject.SetActive(true);
            trnfItemEquipInfo.Find("Item/TextCount").GetComponent<Text>().text = nCount.ToString();
        }
        else
        {
            trnfItemEquipInfo.Find("Item/TextCount").gameObject.SetActive(false);
        }

        // The owned flag picks which of the two gold icons is shown next to the sell price, and
        // the other is hidden.
        if (bOwn)
        {
            trnfItemEquipInfo.Find("SellDiv/TextSellPrice/Text/ImageOwnGold").gameObject.SetActive(true);
            trnfItemEquipInfo.Find("SellDiv/TextSellPrice/Text/ImageGold").gameObject.SetActive(false);
        }
        else
        {
            trnfItemEquipInfo.Find("SellDiv/TextSellPrice/Text/ImageGold").gameObject.SetActive(true);
            trnfItemEquipInfo.Find("SellDiv/TextSellPrice/Text/ImageOwnGold").gameObject.SetActive(false);
        }
        //타입
        trnfItemEquipInfo.Find("Item/TextType").GetComponent<Text>().text = heroItem.Item.ItemTypeName;

        //설명
        trnfItemEquipInfo.Find("TextDescription").GetComponent<Text>().text = heroItem.Item.Description;

        //가격
        trnfItemEquipInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = (heroItem.Item.SellingPrice * nCount).ToString("#,##0");
        //나머지
        trnfItemEquipInfo.Find("SellDiv/ButtonMax").gameObject.SetActive(false);
        trnfItemEquipInfo.Find("SellDiv/TextCount").gameObject.SetActive(false);

    }

    // 보상 템 그림, 개수
    private void DisplayHeroItemImage(Transform trnfSlot, HeroItem heroItem, int nCnt)
    {
        // The lock icon is set only for consumable and equippable items. For any other type the
        // slot's lock keeps whatever state it already had, so a reused slot can still show an
        // earlier lock.
        if (heroItem.Item.ItemType == (int)EItemType.Consumable || heroItem.Item.ItemType == (int)EItemType.Equippable)
        {
            if (heroItem.Item.CsRequiredHeroLevel <= m_character.TotalLevel)
            {
                trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
            }
            else
            {
                trnfSlot.Find("ImageItemLock").gameObject.SetActive(true);
            }
        }

        if (heroItem.Owned)
        {
            trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
        }
        else
        {
            trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
        }

        // The count label is always shown here, even when nCnt is zero.
        trnfSlot.Find("TextCount").gameObject.SetActive(true);
        trnfSlot.Find("TextCount").GetComponent<Text>().text = nCnt.ToString();

        trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
        if (heroItem.Item.ItemType == (int)EItemType.Charm)
        {
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId / 10 * 10);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroItem.ItemId % 10).ToString("00"));
        }
        else
        {
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroItem.Item.Grade.ToString("D2"));
        }

    }

    // 보상 장비 그림, 개수
    private void DisplayHeroGearImage(Transform trnfSlot, HeroGear heroGear, bool bBattlePoint = true)
    {
        // Identified gear gets its full decoration: option overlay, ownership mark, up or down
        // arrow, wear lock and grade frame. Unidentified gear takes the else branch below with a
        // plain frame.
        if (heroGear.Identified == true)
        {
            trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);

            // The option overlay appears when the five bless stats sum to more than zero, and its
            // sprite is chosen by the gear grade, not by the stats.
            if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical > 0)
            {
                trnfSlot.Find("ImageOption").gameObject.SetActive(true);
                trnfSlot.Find("ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("00"));
            }
            else {
                trnfSlot.Find("ImageOption").gameObject.SetActive(false);
            }

            if (heroGear.Owned)
            {
                trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
            }
            else
            {
                trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
            }

            if (bBattlePoint)
            {
                // Gear that has a nonzero CharacterId and fails CheckCharacterType gets no arrow.
                // All other gear is compared against what the character has equipped in the same
                // slot.
                if (heroGear.CharacterId != 0 && !heroGear.CheckCharacterType)
                {
                    trnfSlot.Find("UpDown").gameObject.SetActive(false);
                }
                else
                {
                    int nSlotId = heroGear.EquippedSlotId;
                    HeroGear equipedGear = m_character.GetEquippedHeroGear(nSlotId);
                    HeroGear equipedGear1 = null;
                    //두 칸짜리 슬롯은 전투력이 낮은 장비와 비교한다.
                    if (nSlotId == 2 || nSlotId == 4)
                    {
                        equipedGear1 = m_character.GetEquippedHeroGear(nSlotId + 1);

                        if (equipedGear != null)
                        {
                            if (equipedGear1 == null || equipedGear.BattlePoint > equipedGear1.BattlePoint)
                            {
                                equipedGear = equipedGear1;
                            }
                        }
                    }
                    //장비칸이 비어있으면 상승 표시
                    if (equipedGear == null && heroGear.EquippedSlotId != (int)EGearSlotId.Bracelet4)
                    {
                        trnfSlot.Find("UpDown").gameObject.SetActive(true);
                        trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(true);
                        trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(false);
                    }
                    else
                    {
                        // The arrow compares the selected play character's expected battle power
                        // with this gear against its current battle power: higher shows up, lower
                        // shows down, and equal hides the arrow.
                        int nExpectBP = Config.instance.SelectedPlayCharacter.GetExpectBattlePower(heroGear);
                        if (nExpectBP > Config.instance.SelectedPlayCharacter.BattlePower)
                        {
                            trnfSlot.Find("UpDown").gameObject.SetActive(true);
                            trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(true);
                            trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(false);
                        }
                        else if (nExpectBP < Config.instance.SelectedPlayCharacter.BattlePower)
                        {
                            trnfSlot.Find("UpDown").gameObject.SetActive(true);
                            trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(false);
                            trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(true);
                        }
                        else
                        {
                            trnfSlot.Find("UpDown").gameObject.SetActive(false);
                        }
                    }
                }
            }
            else
            {
                trnfSlot.Find("UpDown").gameObject.SetActive(false);
            }


            // IsWearable on the selected play character decides the lock icon for identified gear,
            // whatever its level.
            if (Config.instance.SelectedPlayCharacter.IsWearable(heroGear))
            {
                trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
            }
            else
            {
                trnfSlot.Find("ImageItemLock").gameObject.SetActive(true);
            }
            trnfSlot.Find("TextCount").gameObject.SetActive(false);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("00"));

            // ImageItemDis is looked up first because this branch runs on slots that may lack that
            // child. When present, it is hidden but its caption is still set.
            if (trnfSlot.Find("ImageItemDis") != null)
            {
                trnfSlot.Find("ImageItemDis").gameObject.SetActive(false);
                trnfSlot.Find("ImageItemDis/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_039"];
            }
        }
        else
        {
            // Unidentified gear shows its equipment sprite with no option, arrow, lock or count,
            // the fixed "grd_01" frame and the ImageItemDis overlay with empty text.
            trnfSlot.Find("ImageOption").gameObject.SetActive(false);
            trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);

            if (heroGear.Owned)
            {
                trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
            }
            else
            {
                trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
            }

            trnfSlot.Find("UpDown").gameObject.SetActive(false);
            trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
            trnfSlot.Find("TextCount").gameObject.SetActive(false);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlot.Find("ImageItemDis").gameObject.SetActive(true);
            trnfSlot.Find("ImageItemDis/Image").gameObject.SetActive(true);
            trnfSlot.Find("ImageItemDis/Text").GetComponent<Text>().text = string.Empty;

        }
    }


    /// <summary>
    /// 품질 수치 정보 얻기
    /// </summary>
    private void MakeTextOptRare(Transform trnfParant, int attrid, float nValue, string sColor1 = "FFFFFF", string sColor2 = "FFFFFF")
    {
        // The clone starts at the parent's position and is then reparented. Its anchored position,
        // offsets, scale and rotation are reset so it lines up inside the parent's layout.
        Transform trnfTxtOptRare = GameObject.Instantiate<Transform>(m_trnfOptPref,
                trnfParant.position, Quaternion.identity);
        RectTransform rtrnf = trnfTxtOptRare.GetComponent<RectTransform>();
        rtrnf.SetParent(trnfParant);
        rtrnf.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rtrnf.offsetMax = new Vector2(0f, 1f);
        rtrnf.offsetMin = new Vector2(0f, 1f);
        rtrnf.localScale = new Vector3(1f, 1f, 1f);
        rtrnf.localEulerAngles = new Vector3(0f, 0f, 0f);
        // Zero and positive values use sColor1 and the A03_TXT_209 template. Negative values use
        // sColor2, the A03_TXT_210 template and the absolute value, so -5 is formatted as 5 under
        // the negative template.
        if (nValue >= 0)
        {
            trnfTxtOptRare.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"],
                sColor1, Config.instance.GetAttrName(attrid));
            trnfTxtOptRare.Find("Text").GetComponent<Text>().text = string.Format(
                Config.instance.Dic["A03_TXT_209"], sColor1 , Config.instance.FormatAttributeValue(attrid, nValue));
        }
        else
        {
            trnfTxtOptRare.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"],
                sColor2, Config.instance.GetAttrName(attrid));
            trnfTxtOptRare.Find("Text").GetComponent<Text>().text = string.Format(
                Config.instance.Dic["A03_TXT_210"], sColor2, Config.instance.FormatAttributeValue(attrid, Mathf.Abs(nValue)));
        }
    }

    private void OnCreateDisplay( int nDisplayNum )
    {
        Transform trnf = m_trnfBg.Find("Displays");
        GameObject obj;
        // Only displays 0 and 4 may be cloned from a prefab kept in GuiPoolList under "popRwdDisp"
        // plus the number. When no such key exists, and for every other number, the "DisplayN"
        // prefab is loaded from the "gui_reward" bundle.
        if(nDisplayNum == 0 || nDisplayNum == 4)
        {
            if (Config.instance.GuiPoolList.ContainsKey("popRwdDisp" + nDisplayNum))
            {
                obj = GameObject.Instantiate<GameObject>(Config.instance.GuiPoolList["popRwdDisp" + nDisplayNum]);
            }
            else
            {
                obj = GameObject.Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_reward", "Display" + nDisplayNum));
            }
        }else
        {
            obj = GameObject.Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_reward", "Display" + nDisplayNum));
        }

        Transform trnfImage = obj.transform;
        trnfImage.SetParent(trnf);
        // The clone is renamed to "Display" plus the number, dropping the suffix that Instantiate
        // adds. The init calls below and the Find path for Toggle0 look it up by that exact name,
        // so the rename must come before the switch.
        trnfImage.name = "Display" + nDisplayNum;
        RectTransform rtrnf = trnfImage.GetComponent<RectTransform>();
        rtrnf.anchoredPosition3D = Vector3.zero;
        rtrnf.localScale = Vector3.one;

        // Each case runs its own init calls in a set order, and some create their content before
        // the init runs. A number outside 0 to 8 still creates and places the object but runs no
        // init.
        switch (nDisplayNum)
        {
            case 0:
                InitDisplay0();
                InitDisplay0String();
                m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle0").GetComponent<Toggle>().isOn = true;
                break;
            case 1:
                InitDisplay1();
                break;
            case 2:
                OnCreateDisplay2ActivitiesReward();
                InitDisplay2();
                InitDisplay2String();
                break;
            case 3:
                OnCreateDisplay3HeroLevelReward();
                InitDisplay3();
                InitDisplay3String();
                break;
            case 4:
                OnCreateDisplay4ContinuationLoginReward();
                InitDisplay4();
                InitDisplay4String();
                break;
            case 5:
                InitDisplay5();
                InitDisplay5String();
                break;
            case 6:
                OnCreateDisplay6DailyAccessReward();
                Display6Timer();
                InitDisplay6();
                InitDisplay6String();
                break;
            case 7:
                InitDisplay7();
                break;
            case 8:
                InitDisplay8();
                InitDisplay8String();
                break;
        }
    }

    void Display6Timer()
    {
        // The login time is split with 3600 and 60. The variable named second ends up holding
        // whole minutes and minute holds the leftover seconds, so the text receives hours,
        // minutes, seconds in that order. For 3725 this gives 01, 02 and 05.
        int hour = (int)(m_nLoginTime / 3600);
        int minute = (int)(m_nLoginTime % 3600);
        int second = minute / 60;
        minute %= 60;
        m_trnfBg.Find("Displays/Display6/TextDescript").GetComponent<Text>().text = string.Format(Config.instance.Dic["A20_TXT_052"], 
            hour.ToString("00"), second.ToString("00"), minute.ToString("00"));

        // The loop covers four reward entries, so m_arrayLoginTimes needs at least four values and
        // the display needs item0 to item3.
        for( int i=0;i<4;++i)
        {
            // A reward with no received entry for its access time gets a gauge of login time over
            // that time times 60, and a received reward shows a full gauge. With an entry of 30,
            // the target is 1800, so a login time of 900 fills the gauge halfway.
            if(Config.instance.DailyAccessRewardList.FindAll(a => a.AccessTime == m_arrayLoginTimes[i] && a.ReceivedRewardNo>0).Count == 0)
            {
                m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item"+i+"/ImageTimeGauge/Image").GetComponent<Image>().fillAmount = m_nLoginTime / (m_arrayLoginTimes[i] * 60);
            }
            else {
                m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageTimeGauge/Image").GetComponent<Image>().fillAmount = 1f;
            }

            // Any reward whose target time has been reached becomes interactable, whether or not
            // it has already been received.
            if ((m_nLoginTime / (m_arrayLoginTimes[i] * 60)) >= 1f)
            {
                SetDisplay6Items(i);
            }
        }
    }

    void SetDisplay6Items( int nItemNum )
    {
        // Hiding the ImageNoInteractable cover makes the item look available, and the reward
        // button state is then rechecked.
        m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + nItemNum + "/ImageNoInteractable").gameObject.SetActive(false);
        CheckDisplay6RewardBtn();
    }

    private void OnCreateDisplay0Bottom( int nBottomNum )
    {
        Transform trnf = m_trnfBg.Find("Displays/Display0");
        // The bottom prefab "BottomN" from the "gui_reward" bundle is cloned into Display0. It is
        // named "ImageBottom" plus the number, placed 131 units below the anchor, and then its
        // items are filled, so Display0 must already exist.
        Transform trnfImage = GameObject.Instantiate<Transform>(Config.instance.LoadBundleAsset<GameObject>("gui_reward", "Bottom" + nBottomNum).transform);
        trnfImage.SetParent(trnf);
        trnfImage.name = "ImageBottom" + nBottomNum;
        RectTransform rtrnf = trnfImage.GetComponent<RectTransform>();
        rtrnf.anchoredPosition3D = new Vector3(0f, -131f, 0f);
        rtrnf.localScale = Vector3.one;

        OnCreateDisplay0BottomItems(nBottomNum);
    }


}
