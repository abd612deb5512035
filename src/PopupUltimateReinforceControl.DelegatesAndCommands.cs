/*
 * Drives the ultimate-gear reinforce popup's awaken, enchant and gem-enchant requests and redraws
 * the popup when the results come back. It declares the callback delegate types and a per-material
 * tally struct, and has helpers that build, fill and tear down option rows and the item and gear
 * info popups. ManageEventSending checks the request in order: selected gear, then materials, then
 * wealth, then the first pending alert code. It then syncs the inventory toggle and sends through
 * one of three senders chosen by m_nDisplayIndex. The public Update* methods handle the responses:
 * they write the new gear state, refresh the gear and redraw the current tab through
 * OnChangeLeftToggleValue. m_selectedGear is shared state that the senders and responders use
 * without null checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ClientCommon;
using ClientCommon.PacketData;
using WebCommon;

public partial class PopupUltimateReinforceControl : MonoBehaviour
{
	public delegate void ShortCutRefineryDelegate (int nCombinationIndex);
	public delegate void ShortCutRefineryDetailDelegate (int nCombinationIndex, string sAccountHeroGearId);
	/// <summary>
	/// Matches the arguments SendUltimateAwakeGear passes: the gear id, m_bUseOwned and
	/// m_nAssistantItemId.
	/// </summary>
	public delegate void SendUltimateAwakeGearDelegate (string sAccountHeroGearID, bool bUseOwn, int nAssistantItemId);
	public delegate void SendUltimateGearEnchantDelegate (string sAccountHeroGearID, bool bUseOwn, bool bUseGold);
	/// <summary>
	/// Takes the same PDAccountHeroGearAttribute array that UpdateUltimateGearEnchant receives and
	/// keeps in m_changedAttributes.
	/// </summary>
	public delegate void SendUltimateGearEnchantResultSaveDelegate (string sAccountHeroGearID, PDAccountHeroGearAttribute[] changedAttributes);
	public delegate void SendUltimateGearGemEnchantDelegate (string sAccountHeroGearID, int nUltimateGemId, bool bOwnFirstUse);
	public delegate void UpdateBattlePowerDelegate ();
	public delegate void CreateAlertPopupDelegate ();
	public delegate void CreateInfoPopupDelegate ();
	public delegate void GoUltimateRefineryDelegate (int nDv, string sAccountHeroGearId);
	public delegate void PlaySoundDelegate (string sSnd);
	public delegate void SetPopupPageDelegate (int nPg);
	public delegate bool IsMenuActivate (int nActivationNo);
	public delegate void OpenGetWayDelegate (ShortageItem shortage, Transform trnfCallPopup);
	/// <summary>
	/// The optional parameters let callers pass only the message, which then uses type 1 at the
	/// centre position.
	/// </summary>
	public delegate void ToastingDelegate (string Msg, int type = 1, ToastPosition position = ToastPosition.Center);

	/// <summary>
	/// Value type that tallies one enchant material: its item id, the owned and unowned counts
	/// held, and the count required. Because it is a struct, list entries are copies and can't be
	/// changed in place.
	/// </summary>
	private struct EnchantResource
	{
		public int ItemId;
		public int OwnItemCount;
		public int UnOwnItemCount;
		public int RequireItemCount;

		/// <summary>
		/// Total held of both kinds, e.g. 3 owned plus 2 unowned gives 5.
		/// </summary>
		public int ItemCount
		{
			get{
				return this.OwnItemCount + this.UnOwnItemCount;
			}
		}

		/// <summary>
		/// A requirement of zero marks the material as not needed, and ManageEventSending then
		/// skips it.
		/// </summary>
		public bool IsRequire
		{
			get{
				return this.RequireItemCount > 0;
			}
		}

		/// <summary>
		/// With 5 held and 4 required this is true. A requirement of zero always passes.
		/// </summary>
		public bool IsEnough 
		{
			get {
				return ItemCount >= RequireItemCount;
			}
		}

		public string ItemName
		{
			get {
				// The id is copied to a local because a lambda inside a struct cannot capture
				// this. If no item has the id, Find returns null and reading Name throws.
				int nItemId = this.ItemId;
				return Config.instance.ItemList.Find(i => i.ItemId == nItemId).Name;
			}
		}

		public EnchantResource (int itemId, int ownItemCount, int unOwnItemCount, int requireItemCount )
		{
			ItemId = itemId;
			OwnItemCount = ownItemCount;
			UnOwnItemCount = unOwnItemCount;
			RequireItemCount = requireItemCount;
		}
	}

    // 장비 팝업 닫기
    private void CloseGearPopup (Transform trnf)
    {
        // 옵션 닫기
        var optContent = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");
        // Unity's Destroy takes effect after the current frame, so childCount and the child
        // indices don't shift while this loop runs.
        for (int i = 0; i < optContent.childCount; i++)
        {
            GameObject.Destroy(optContent.GetChild(i).gameObject);
        }

        // 고유 옵션 닫기
        optContent = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");
        for (int i = 0; i < optContent.childCount; i++)
        {
            // Children named Button or TextNo are kept. Every other child of the unique-option
            // list is destroyed.
            if (optContent.GetChild(i).name == "Button" || optContent.GetChild(i).name == "TextNo") continue;
            GameObject.Destroy(optContent.GetChild(i).gameObject);
        }

        // A vertical normalized position of 1 scrolls the option list back to the top for the next
        // opening.
        trnf.Find("ImageEquipmentOptions/Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;

        trnf.gameObject.SetActive(false);
        trnf.Find("ImageEquipmentOptions").gameObject.SetActive(false);
        trnf.Find("ImageEquipmentInfo").gameObject.SetActive(false);
    }

    // 옵션 정보
    private void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue)
    {
        // The value is shown as a magnitude only, so a negative value prints without its sign.
        trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
        trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
    }

    // 추가 옵션 정보
    private void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue, int nColor)
    {
        // The attribute name is wrapped in the colour for nColor before it is shown.
        trnfOpt.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));

        // Positive values use format A03_TXT_209 and negative values use A03_TXT_210. Both get the
        // hex colour and the magnitude. A zero value leaves the value text as it was.
        if (nOptValue > 0)
        {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
        else if (nOptValue < 0)
        {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
    }

    // 옵션 정보 생성
    private void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue)
    {
        // Clones the m_trnfTextOpt row at the parent's position and then reparents it.
        Transform trnfText = GameObject.Instantiate<Transform>(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
        RectTransform rtranfDiv = trnfText.GetComponent<RectTransform>();
        rtranfDiv.SetParent(trnfParent);
        // Rows are named by attribute id, e.g. id 12 gives "TextOpt12". Two rows for the same id
        // share a name.
        rtranfDiv.name = "TextOpt" + nAttributeId;
        // SetParent keeps world placement by default, so the local position, scale and rotation
        // are reset here to fit the row into the parent.
        rtranfDiv.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rtranfDiv.offsetMax = new Vector2(0f, 1f);
        rtranfDiv.offsetMin = new Vector2(0f, 1f);
        rtranfDiv.localScale = new Vector3(1f, 1f, 1f);
        rtranfDiv.localEulerAngles = new Vector3(0f, 0f, 0f);

        trnfText.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
        trnfText.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
    }

    // 추가 옵션 정보 생성
    private void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue, int nColor)
    {
        Transform trnfText = GameObject.Instantiate<Transform>(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
        RectTransform rtranfDiv = trnfText.GetComponent<RectTransform>();
        rtranfDiv.SetParent(trnfParent);
        rtranfDiv.name = "TextOpt" + nAttributeId;
        rtranfDiv.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rtranfDiv.offsetMax = new Vector2(0f, 1f);
        rtranfDiv.offsetMin = new Vector2(0f, 1f);
        rtranfDiv.localScale = new Vector3(1f, 1f, 1f);
        rtranfDiv.localEulerAngles = new Vector3(0f, 0f, 0f);

        trnfText.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
        // Same sign rule as the colored AssembleInfoOpt: positive uses A03_TXT_209, negative uses
        // A03_TXT_210, and zero leaves the cloned value text unchanged.
        if (nOptValue > 0)
        {
            trnfText.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
        else if (nOptValue < 0)
        {
            trnfText.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
    }

    private void SetTierTextColor(Transform trText, HeroGear heroGear)
    {
        // With no text target there is nothing to style, so the method returns before the gear
        // lookup.
        if (trText == null)
        {

            return;
        }

        Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);

        // Ultimate gear, or gear with no config entry, gets an empty tier label. The object's
        // active state is left as it was.
        if (gear == null || gear.IsUltimateGear)
        {
            trText.GetComponent<Text>().text = string.Empty;
        }
        else
        {
            Text text = trText.GetComponent<Text>();

            text.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
            text.color = new Color32(255, 255, 255, 255);

            Outline outline = trText.GetComponent<Outline>();
            // An Outline is added only the first time. The settings after this block are reapplied
            // on every call, so an existing Outline gets the same style too.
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
    }

    #region Item Popup Method
    // 아이템 팝업 열기
    private void OpenItemPopup (Item item)
    {
        // The info-popup callback is invoked before any fields are filled.
        CreateInfoPopupEvent();

        var trnfItemInfo = m_trnfRefinery.Find("PopupInfo/ImageItemInfo");

        trnfItemInfo.Find("ItemName").GetComponent<Text>().text = item.Name;
        trnfItemInfo.Find("Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
        trnfItemInfo.Find("Item/ImageItem").gameObject.SetActive(true);
        trnfItemInfo.Find("Item/ImageBelong").gameObject.SetActive(false);
        trnfItemInfo.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;
        // Null means no level requirement, so the level text stays white. For example, a required
        // level of 30 against a total level of 25 turns both level texts red.
        if (item.CsRequiredHeroLevel != null && item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
        {
            trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(8); // 적색
            trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(8); // 적색
        }
        else
        {
            trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(1); // 백색
            trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(1); // 백색
        }

        // A null required level prints as an empty string inside the A03_TXT_187 format.
        trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel.ToString());
        trnfItemInfo.Find("TextDescription").GetComponent<Text>().text = item.Description;

        // The format groups thousands, e.g. 1234567 shows as "1,234,567" and 0 shows as "0".
        trnfItemInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = item.SellingPrice.ToString("#,###,##0");

        m_trnfRefinery.Find("PopupInfo").gameObject.SetActive(true);
        trnfItemInfo.gameObject.SetActive(true);

        // 창 닫기
        trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        // The old listeners are removed first, so reopening the popup doesn't stack close
        // handlers. The handler closes the PopupInfo parent, not just the info panel.
        trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            CloseItemPopup(trnfItemInfo.parent);
        });
        // 사운드 소스
        InsertSoundEvent(trnfItemInfo.Find("ButtonClose"), 1);
    }

    // 아이템 팝업 닫기
    private void CloseItemPopup (Transform trnfItem)
    {
        // Hides both the PopupInfo container and its item panel, so the next opening starts from a
        // hidden state.
        trnfItem.gameObject.SetActive(false);
        trnfItem.Find("ImageItemInfo").gameObject.SetActive(false);
    }
    #endregion

    #region Event Sending Method
    /// <summary>
    /// Runs its checks in a fixed order and stops at the first failure: selected gear, materials,
    /// wealth, alerts. Only then does it sync the toggle and dispatch the request.
    /// </summary>
    private void ManageEventSending ()
    {
        if (m_selectedGear == null) return;

        // The first required material that is short opens the get-way flow for that item, and
        // nothing is sent.
        for (int i = 0; i < m_enchantResourceList.Count; i++)
        {
            if (m_enchantResourceList[i].IsRequire )
            {
                if (!m_enchantResourceList[i].IsEnough)
                {
                    CallGetWay(m_enchantResourceList[i].ItemId);
                    return;
                }
            }
        }

        // The enchant tab without gold checks only the unowned wealth and calls CallGetWay(1).
        // Example: need 100, own 60, unowned 50. Without gold, 100 > 50 stops here. With gold, 100
        // > 110 is false, so it proceeds.
        if (m_nDisplayIndex == 1)
        {
            if (!m_bUseGold)
            {
                if (m_nRequireWealth > m_nUnownWealth)
                {
                    CallGetWay(1);
                    return;
                }
            } else
            {
                if (m_nRequireWealth > m_nOwnWealth + m_nUnownWealth)
                {
                    CallGetWay(0);
                    return;
                }
            }
        }
        else
        {
            // The awaken and gem tabs always compare the requirement against owned plus unowned
            // wealth.
            if (m_nRequireWealth > m_nOwnWealth + m_nUnownWealth)
            {
                CallGetWay(0);
                return;
            }
        }

        // Only the first alert code is checked. Codes 1 to 3 open that alert and stop. Any other
        // code falls through with m_nAlertCode unchanged. An empty list resets m_nAlertCode to 0,
        // which the senders require.
        if (m_nAlertCodeList.Count > 0)
        {
            if (m_nAlertCodeList[0] == 1)
            {
                OpenAlert(1);
                return;
            }
            else if (m_nAlertCodeList[0] == 2)
            {
                OpenAlert(2);
                return;
            }
            else if (m_nAlertCodeList[0] == 3)
            {
                OpenAlert(3);
                return;
            }
        }
        else
        {
            m_nAlertCode = 0;
        }

        // When the gear's inventory index differs from m_nInventoryIndex, its toggle is switched
        // on. Changing isOn fires that Toggle's onValueChanged listeners before the send.
        if (m_nInventoryIndex != CheckContain(m_selectedGear.AccountHeroGearId, false))
            m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + CheckContain(m_selectedGear.AccountHeroGearId, false)).GetComponent<Toggle>().isOn = true;

        // Tab 0 awakens, tab 1 enchants and tab 2 enchants gems. Any other index sends nothing.
        switch (m_nDisplayIndex)
        {
            case 0:
                SendUltimateAwakeGear();
                break;
            case 1:
                SendUltimateGearEnchant();
                break;
            case 2:
                SendUltimateGearGemEnchant();
                break;
            default:
                break;
        }
    }

    // 각성
    private void SendUltimateAwakeGear()
    {
        // Sends only when no alert is pending, and stores the current battle point in
        // m_nCurBattlePoint first. Otherwise it only logs.
        if (m_nAlertCode == 0)
        {
            m_nCurBattlePoint = m_selectedGear.BattlePoint;
            SendUltimateAwakeGearEvent(m_selectedGear.AccountHeroGearId, m_bUseOwned, m_nAssistantItemId);
        }
        else
        {
            Debug.Log("EnchantGear Error");
        }
    }

    // 세공
    private void SendUltimateGearEnchant()
    {
        if (m_nAlertCode == 0)
        {
            m_nCurBattlePoint = m_selectedGear.BattlePoint;
            SendUltimateGearEnchantEvent(m_selectedGear.AccountHeroGearId, m_bUseOwned, m_bUseGold);
        }
        else
        {
            Debug.Log("EnchantGear Elemental Error");
        }
    }

    // 보석
    private void SendUltimateGearGemEnchant()
    {
        int nMaxValueCount = 0;

        // Type 5 rows list the gem attributes for this gear at its awakening level.
        var ultimateAwakeLevels = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.AwakeLevel == m_selectedGear.AwakeningLevel && level.GearId == m_selectedGear.GearId && level.Type == 5);
        for (int i = 0; i < ultimateAwakeLevels.Count; i++)
        {
            if (ultimateAwakeLevels[i].AttrMaxValue <= m_selectedGear.GetGemOption(ultimateAwakeLevels[i].AttrId))
            {
                nMaxValueCount++;
            }
        }

        // If every gem attribute is already at its maximum, a toast is shown instead of sending.
        // This also happens when no type 5 rows exist, because 0 equals 0.
        if (nMaxValueCount == ultimateAwakeLevels.Count)
        {
            ToastingEvent(Config.instance.Dic["A03_TXT_459"]);
            return;
        }

        m_nCurBattlePoint = m_selectedGear.BattlePoint;
        SendUltimateGearGemEnchantEvent(m_selectedGear.AccountHeroGearId, m_selectedGemId, m_bUseOwned);
    }
    #endregion

    #region Response Method of EventListener
    public void UpdateUltimateAwakeGear (int nAwakeningLevel, bool bOwned, bool bIsSuccess)
    {
        {
            // The new level and owned flag are written before the battle power update and the
            // refresh, so both read the new state.
            m_selectedGear.AwakeningLevel = nAwakeningLevel;
            m_selectedGear.Owned = bOwned;
            UpdateBattlePowerEvent();
            RefreshGear();

            m_bIsDirect = true;
            OnChangeLeftToggleValue(m_nDisplayIndex, false);

            // The assistant material's tally is dropped and the id is reset to 0 before
            // ApplyAdjuvantInsert(true) runs.
            m_enchantResourceList.Remove(m_enchantResourceList.Find(a => a.ItemId == m_nAssistantItemId));
            m_nAssistantItemId = 0;
            
            ApplyAdjuvantInsert(true);
        }
    }

    public void UpdateGearAttributeEnchant ()
    {
        var heroGear = default(HeroGear);
        // The gear is looked up first among type 1 inventory slots and then among equipped gear.
        // If it is in neither, equipGear is null and the next line throws.
        var invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotItemType == 1 && ((HeroGear)a.SlotItem).AccountHeroGearId == m_selectedGear.AccountHeroGearId);
        if (invenSlot != null)
        {
            heroGear = invenSlot.SlotItem as HeroGear;
        }
        else
        {
            var equipGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.HeroGear.AccountHeroGearId == m_selectedGear.AccountHeroGearId);
            heroGear = equipGear.HeroGear;
        }

        UpdateBattlePowerEvent();
        RefreshGear();

        // Below the max enchant level the selection is kept. At the max, e.g. level 5 of 5, the
        // selection is cleared and m_nSelectedItemIndex is set to -1 before the redraw.
        if (heroGear.AttrEnchantLevel < heroGear.MaxGearAttrEnchantLevel)
        {
            m_bIsDirect = true;
        }
        else
        {
            m_bIsDirect = false;
            m_selectedGear = null;
            heroGear = null;
            m_nSelectedItemIndex = -1;
        }

        OnChangeLeftToggleValue(m_nDisplayIndex, false);

    }

    /// <summary>
    /// Returns the first type 4 change for the attribute, truncated toward zero, or 0 if there is
    /// none. For example, 3.7 gives 3 and -2.5 gives -2.
    /// </summary>
    public int GetUltimateOption(PDAccountHeroGearAttribute[] changedAttributes, int nAttrID)
    {
        for (int i = 0; i < changedAttributes.Length; i++)
        {
            if (changedAttributes[i].type == 4 && changedAttributes[i].id == nAttrID)
                return (int)changedAttributes[i].value;
        }

        return 0;
    }

    public void UpdateUltimateGearEnchant (PDAccountHeroGearAttribute[] changedAttributes)
    {
        // The flag and the stored changes hold this result until a separate save call commits it.
        m_bTryUltimateEnchant = true;
        m_changedAttributes = changedAttributes;

        var options = m_trnfDisplay[m_nDisplayIndex].Find("SlotTopCenter/Options");
        var ultimateAwakeLevels = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == m_selectedGear.GearId && level.AwakeLevel == m_selectedGear.AwakeningLevel && level.Type == 4);

        // Option row i is paired with ultimateAwakeLevels[i], so the type 4 rows must be at least
        // as many as the option rows.
        for (int i = 0; i < options.childCount; i++)
        {
            int nEnchantedOption = GetUltimateOption(changedAttributes, ultimateAwakeLevels[i].AttrId);
            var trnfOption = options.GetChild(i);

            bool Up = (nEnchantedOption > 0);
            bool Down = (nEnchantedOption < 0);

            trnfOption.Find("TextChange").GetComponent<Text>().text = nEnchantedOption.ToString();
            trnfOption.Find("TextChange").gameObject.SetActive(nEnchantedOption != 0);
            trnfOption.Find("ImageUp").gameObject.SetActive(Up);
            trnfOption.Find("ImageDown").gameObject.SetActive(Down);

            // Zero changes also get the red colour, but their text is hidden above.
            if (nEnchantedOption > 0)
            {
                trnfOption.Find("TextChange").GetComponent<Text>().color = new Color32(116, 229, 33, 255);
            }
            else
            {
                trnfOption.Find("TextChange").GetComponent<Text>().color = new Color32(255, 0, 0, 255);
            }
        }

        ///// Resource Check
        // 각성석
        var ultimateEnchantRecipe = Config.instance.UltimateEnchantRecipeList.Find(a => a.UltimateAwakeningLevel == m_selectedGear.AwakeningLevel);
        // The recipe is looked up by awakening level alone. The material label shows held against
        // needed through A05_TXT_101 and turns red when short.
        int nItemCount = Config.instance.SelectedPlayCharacter.GetInventoryItemCount(ultimateEnchantRecipe.MaterialItemId);

        var trnf = m_trnfDisplay[1].Find("ImageMidBg/Resource/ResourcesSlot/MaterialSlots").GetChild(0).Find("TextCount");
        trnf.GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_101"], nItemCount, ultimateEnchantRecipe.MaterialItemCount);
        trnf.GetComponent<Text>().color = nItemCount >= ultimateEnchantRecipe.MaterialItemCount ? new Color32(255, 255, 255, 255) : new Color32(255, 0, 0, 255);

        trnf = m_trnfDisplay[1].Find("Bottom/ImageBotLeftBg");
        trnf.Find("TextValue").GetComponent<Text>().text = ultimateEnchantRecipe.Gold.ToString("#,###,##0");
        // The gold cost is compared against TotalGold, and the dia cost below against Dia.
        ChangeTextColorTroughCompare(Config.instance.SelectedPlayCharacter.TotalGold, ultimateEnchantRecipe.Gold, trnf.Find("TextValue").GetComponent<Text>());

        trnf = m_trnfDisplay[1].Find("Bottom/ImageBotRightBg");
        trnf.Find("TextValue").GetComponent<Text>().text = ultimateEnchantRecipe.UnOwnDia.ToString("#,###,##0");
		ChangeTextColorTroughCompare(Config.instance.SelectedPlayCharacter.Dia, ultimateEnchantRecipe.UnOwnDia, trnf.Find("TextValue").GetComponent<Text>());
    }


    public void UpdateUltimateGearEnchantResultSave (PDAccountHeroGearEx accountHeroGear)
    {
        // 정보 갱신
        m_selectedGear.UpdateHeroGear(accountHeroGear);

        RefreshGear();

        m_bIsDirect = true;
        OnChangeLeftToggleValue(m_nDisplayIndex, false);
    }

    public void UpdateUltimateGearGemEnchant (PDAccountHeroGearEx heroGear)
    {
        m_selectedGear.UpdateHeroGear(heroGear);

        RefreshGear();

        var ultimateAwakeLevels = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.AwakeLevel == m_selectedGear.AwakeningLevel && level.GearId == m_selectedGear.GearId && level.Type == 5);
        var gemSockets = m_trnfDisplay[m_nDisplayIndex].Find("SlotTopCenter/GemSockets");

        for (int i = 0; i < gemSockets.childCount; i++)
        {
            var gemSocket = gemSockets.GetChild(i);
            // Socket i is paired with the i-th type 5 attribute, the same order used by
            // SendUltimateGearGemEnchant.
            gemSocket.Find("TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(ultimateAwakeLevels[i].AttrId, m_selectedGear.GetGemOption(ultimateAwakeLevels[i].AttrId));
        }

        // 보석과 골드 수량 갱신.
        var ultimateGemEnchantRecipes = Config.instance.UltimateGemEnchantRecipeList.FindAll(recipe => recipe.UltimateAwakeningLevel == m_selectedGear.AwakeningLevel);
        var toggles = m_trnfDisplay[m_nDisplayIndex].Find("ImageMidBg/Gems/Toggles");
        for (int i = 0; i < toggles.childCount; i++)
        {
            var toggle = toggles.GetChild(i);
            // Each gem toggle finds the recipe for its attribute. If there is no matching recipe
            // or item, the lookups return null and the next lines throw.
            var recipe = ultimateGemEnchantRecipes.Find(attr => attr.AttrId == ultimateAwakeLevels[i].AttrId);
            var item = Config.instance.ItemList.Find(id => id.ItemId == recipe.MaterialItemId);

            toggle.Find("TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_214"], CatchResourceCount(item.ItemId), recipe.MaterialItemCount);
            // The single gold label is rewritten on every pass, so it ends up showing the last
            // toggle's recipe. Affordability is checked against OwnGold plus Gold.
            m_trnfDisplay[m_nDisplayIndex].Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = recipe.Gold.ToString("#,###,##0");
			ChangeTextColorTroughCompare(Config.instance.SelectedPlayCharacter.OwnGold + Config.instance.SelectedPlayCharacter.Gold, recipe.Gold, m_trnfDisplay[m_nDisplayIndex].Find("ImageBotLeftBg/TextValue").GetComponent<Text>());
        }
    }
    #endregion

    public void OnGoUltimateRefinery (int nDv)
    {
        // Closes the gear popup and marks the change as direct before switching on the tab toggle
        // for nDv.
        CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
        m_bIsDirect = true;
        base.transform.Find("Toggles/Toggle" + nDv).GetComponent<Toggle>().isOn = true;
    }
}
