/*
 * Runs the in-game skill-swap and potion popups for the selected play character. The pointer-down
 * handlers set the flags m_bDown and m_bPotionDown, and the matching Open methods check them, so a
 * press must come before an open call. Opening the skill popup stores the target slot in
 * m_nDesSkillIdx. ChangeSkill then stores the source list index and sends an equip request through
 * the controller. UpdateEquipSkill later applies that swap locally from both stored indices and
 * redraws the skill views. The potion popup builds one button per usable potion from a bundled
 * prefab and destroys them again on close.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public partial class GameUI : MonoBehaviour
{
    /// <summary>
    /// 스킬 팝업을 갱신합니다.
    /// </summary>
    public void UpdateSkillPopup()
    {
        AccountHeroSkill ahs = null;

        // All ten buttons ButtonSkill0 to ButtonSkill9 and their check marks are hidden first, so
        // buttons with no opened skill stay hidden after the loop below.
        for (int i = 0; i < 10; i++)
        {
            m_trnfPanelSkill.Find("Background/ButtonSkill" + i).gameObject.SetActive(false);
            m_trnfPanelSkill.Find("Background/ButtonSkill" + i + "/ImageCheck").gameObject.SetActive(false);
        }

        // Button number equals list index, so list entry 3 fills ButtonSkill3, and only entries
        // with IsOpened become visible.
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Count; i++)
        {
            ahs = Config.instance.SelectedPlayCharacter.AccountHeroSkillList[i];

            if (ahs != null)
            {
                if (ahs.IsOpened == true)
                {
                    Transform skillslot = this.m_trnfPanelSkill.Find("Background/ButtonSkill" + i);
                    skillslot.gameObject.SetActive(true);
                    // The sprite name pads the skill id to three digits, so id 7 loads "sk_007".
                    skillslot.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_skills", "sk_" + ahs.HeroSkillId.ToString("000"));
                    skillslot.Find("TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_028"], ahs.Level);
                    skillslot.Find("TextName").GetComponent<Text>().text = ahs.HeroSkill.Name;
                }
            }
        }
    }

    public void OpenPotionPopup(int nIndex)
    {
        Transform contents = this.m_trPanelPotion.Find("Background/ScrollView/Viewport/Content");
        GameObject prefPotion = Config.instance.LoadBundleAsset<GameObject>("gui_game", "Potion");

        // The panel is filled only if a press came first. The flag is cleared here, so a second
        // call without a new press adds no duplicate buttons.
        if (this.m_bPotionDown == true)
        {
            this.m_trPanelPotion.gameObject.SetActive(true);
            this.m_bPotionDown = false;

            // 포션 아이템들을 로드한다. 
            List<Item> listItems = Config.instance.ItemList.FindAll(item => item.ItemType == (int)ItemType.REMAIN_POTION);

            // With no potion-type items in the item data, only the "no potion" text shows and no
            // buttons are made.
            if (listItems.Count == 0)
            {
                this.m_trPanelPotion.Find("Background/ScrollView/TextNoPotion").gameObject.SetActive(true);
                return;
            }

            this.m_trPanelPotion.Find("Background/ScrollView/TextNoPotion").gameObject.SetActive(false);
            // Sorting by ascending ItemId puts the buttons in id order.
            listItems.Sort((a, b) => { if (a.ItemId > b.ItemId) return 1; else if (a.ItemId < b.ItemId) return -1; return 0; });

            // 포션을 화면에 표시한다. 
            for (int i = 0; i < listItems.Count; i++)
            {
                int nItemId = listItems[i].ItemId;
                int nCount = Config.instance.SelectedPlayCharacter.GetInventoryItemCount(nItemId);
                Item potionItem = Config.instance.ItemList.Find(item => item.ItemId == nItemId);
                int? nCsRequiredHeroLevel = potionItem.CsRequiredHeroLevel;
                bool bUsableItem = potionItem.ManualUseEnabled;

                // A button is made only if the character holds at least one, meets the optional
                // level requirement (null means none), and the item allows manual use.
                if (nCount > 0 && (nCsRequiredHeroLevel == null || Config.instance.SelectedPlayCharacter.TotalLevel >= nCsRequiredHeroLevel) && bUsableItem == true)
                {
                    Transform potion = GameObject.Instantiate(prefPotion).transform;
                    RectTransform rtrnfPotion = potion.GetComponent<RectTransform>();
                    // The name uses the position in the sorted list, so skipped potions leave gaps
                    // such as Potion1 then Potion3.
                    rtrnfPotion.name = "Potion" + (i + 1);
                    rtrnfPotion.SetParent(contents);
                    rtrnfPotion.localEulerAngles = new Vector3(0, 0, 0);
                    rtrnfPotion.anchoredPosition3D = new Vector3(0, 0, 0);
                    rtrnfPotion.localScale = new Vector3(1, 1, 1);

                    // The item id is padded to four digits, so 12 loads "item_0012".
                    potion.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + listItems[i].ItemId.ToString("0000"));
                    potion.Find("TextCount").GetComponent<Text>().text = nCount.ToString();

                    potion.GetComponent<Button>().onClick.RemoveAllListeners();
                    // The handler captures nIndex and this iteration's nItemId. Index 0 only
                    // closes the popup and sends no potion setting.
                    potion.GetComponent<Button>().onClick.AddListener(delegate
                        {
                            if (nIndex != 0)
                            {
                                SendPotionSetting(nItemId);
                            }

                            ClosePotionPopup();
                        });
                }
            }
        }
    }

    public void OnPotionPointerDown()
    {
        this.m_bPotionDown = true;
    }

    public void OnPotionPointerUp()
    {
        this.m_bPotionDown = false;
    }

    public void ClosePotionPopup()
    {
        Transform contents = this.m_trPanelPotion.Find("Background/ScrollView/Viewport/Content");

        // Destroy takes effect at the end of the frame, so childCount stays the same during this
        // loop and every child is removed.
        for (int i = 0; i < contents.childCount; i++)
        {
            Destroy(contents.GetChild(i).gameObject);
        }

        this.m_trPanelPotion.gameObject.SetActive(false);
    }

    public void OpenSkillPopup(int nIdx)
    {
        // The popup opens only while a skill button is held down and the panel is still hidden.
        if (this.m_bDown == true && this.m_trnfPanelSkill.gameObject.activeSelf == false)
        {
            AccountHeroSkill heroSkill = Config.instance.SelectedPlayCharacter.GetAccountHeroSkillBySlotId(nIdx);

            if (heroSkill != null)
            {
                // This is remaining time over full cooldown. For example, 3 of 10 seconds left
                // gives 0.3, which blocks the popup; only a skill with no remaining time gets
                // past.
                float fElapsedRate = heroSkill.RemainCoolTime / heroSkill.HeroSkill.CoolTime;

                if (fElapsedRate > 0)
                {
                    Debug.Log("Skill is cool time.");
                    return;
                }
            }

            // The destination slot is kept for ChangeSkill and UpdateEquipSkill.
            this.m_nDesSkillIdx = nIdx;
            this.m_trnfPanelSkill.gameObject.SetActive(true);

            for (int i = 0; i < 10; i++)
            {
                m_trnfPanelSkill.Find("Background/ButtonSkill" + i + "/ImageCheck").gameObject.SetActive(false);
            }

            AccountHeroSkill ahs = Config.instance.SelectedPlayCharacter.GetAccountHeroSkillBySlotId(nIdx);

            if (ahs != null)
            {
                // The check mark goes on the button whose number matches GetSkillIndex for the
                // slot's skill. If no button matches, none shows a check.
                int nSkillSlot = Config.instance.SelectedPlayCharacter.GetSkillIndex(ahs);

                for (int i = 0; i < 10; i++)
                {
                    m_trnfPanelSkill.Find("Background/ButtonSkill" + i + "/ImageCheck").gameObject.SetActive(false);
                    if (nSkillSlot == i)
                    {
                        m_trnfPanelSkill.Find("Background/ButtonSkill" + i + "/ImageCheck").gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    public Transform SkillPopup
    {
        get { return m_trnfPanelSkill; }
    }

    public int DesIdx
    {
        get { return m_nDesSkillIdx; }
    }

    public void OnSkillPointerDown(int nIdx)
    {
        // The toasts are only warnings: m_bDown is set in every case, so the popup can still open.
        HeroGear lhgEquipedRelic = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear((int)GearType.RELIC);
        Gear gearRelic = null;
        AccountHeroSkill ahs = Config.instance.SelectedPlayCharacter.GetAccountHeroSkillBySlotId(nIdx);

        // 장착된 유물이 없다.
        if (lhgEquipedRelic == null)
        {
            DisplayToastMessage(Config.instance.Dic["A02_TXT_083"], 0, ToastPosition.Center);
        }
        else // 장착된 유물이 있다. 
        {
            // 궁극 유물을 체크한다. 
            if (ahs != null && ahs.HeroSkill.IsUltimateSkill == true)
            {
                gearRelic = Config.instance.GearList.Find(id => id.GearId == lhgEquipedRelic.GearId);

                // A non-ultimate relic paired with an ultimate skill triggers a warning. A relic
                // missing from GearList triggers none.
                if (gearRelic != null && gearRelic.IsUltimateGear == false)
                {
                    DisplayToastMessage(Config.instance.Dic["A02_TXT_184"], 0, ToastPosition.Center);
                }
            }
        }

        this.m_bDown = true;
    }

    public void OnSkillPointerUp()
    {
        this.m_bDown = false;
    }

    public void CloseSkillPopup()
    {
        this.m_trnfPanelSkill.gameObject.SetActive(false);
    }

    public void ChangeSkill(int nIdx)
    {
        AccountHeroSkill ahs = null;

        // nIdx is a list index, matching the button numbers from UpdateSkillPopup, not a slot id.
        ahs = Config.instance.SelectedPlayCharacter.AccountHeroSkillList[nIdx];

        if (ahs != null)
        {
            float fElapsedRate = ahs.RemainCoolTime / ahs.HeroSkill.CoolTime;

            if (fElapsedRate > 0)
            {
                return;
            }
        }

        // The source index is stored and the popup closes even when no request follows.
        this.m_nSrcSkillIdx = nIdx;
        CloseSkillPopup();

        // No request is sent when the chosen skill already sits in the target slot.
        if (ahs != null && ahs.SlotId != this.m_nDesSkillIdx)
            this._controller.SendEquipSkill(this.m_nDesSkillIdx, ahs.HeroSkillId);
    }

    public void UpdateEquipSkill()
    {
        // The skill now in the target slot is unequipped first, so a slot holds one skill. Doing
        // this after the move would find and clear the skill just moved in.
        AccountHeroSkill ahs = Config.instance.SelectedPlayCharacter.GetAccountHeroSkillBySlotId(this.m_nDesSkillIdx);

        if (ahs != null)
        {
            ahs.SlotId = -1;
        }

        Config.instance.SelectedPlayCharacter.AccountHeroSkillList[this.m_nSrcSkillIdx].SlotId = this.m_nDesSkillIdx;
        // Both the in-game skill display and the popup are redrawn so they show the new slot
        // layout.
        UpdateHeroSkills();
        UpdateSkillPopup();
    }

    public int GetTouchPanelCount()
    {
        return this.m_panelTouch.TouchCount;
    }
}
