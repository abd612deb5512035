/*
 * Builds the rune-enchant and element-change views on display panel 2, fills a popup for picking a
 * gear material, and counts inventory materials. ActivateEnchantGearRune reads the recipe for the
 * selected gear's tier and grade, shows the gold cost and each rune's current and maximum value,
 * and wires one toggle per rune. Turning a toggle on rebuilds m_enchantResourceList for that rune;
 * ActivateRuneNum can later switch a toggle on again. ActivateChangeGearElemental sets the diamond
 * cost and a default goal element, and ChangeGoalElement changes that goal.
 * OpenPopupGearMaterialInsert lists eligible gear and passes the chosen piece to
 * ApplyGearMaterial.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PopupReinforceControl : MonoBehaviour
{
	#region Normal reinforce ( Rune Enchant )
	/// <summary>
	/// The toggle is found under the panel at m_nDisplayIndex on the first read and then cached.
	/// Later reads return the cached toggle even if m_nDisplayIndex has changed since.
	/// </summary>
	private bool m_bUseOwned { get {
			if(m_toggleUseOwned == null)
				m_toggleUseOwned = m_trnfDisplay[m_nDisplayIndex].Find("ImageMidBg/Resource/Toggles/ToggleLeft").GetComponent<Toggle>();
			return m_toggleUseOwned.isOn;
			} }

	/// <summary>
	/// Same lazy lookup as m_bUseOwned, but for the right-hand toggle.
	/// </summary>
	private bool m_bUseScroll { get {
			if(m_toggleUseScroll == null)
				m_toggleUseScroll = m_trnfDisplay[m_nDisplayIndex].Find("ImageMidBg/Resource/Toggles/ToggleRight").GetComponent<Toggle>();
			return m_toggleUseScroll.isOn;
		} }

	/// <summary>
	/// Writes to m_trnfDisplay[2] no matter what m_nDisplayIndex is. The rune loops need the
	/// recipe, because its MaterialItemCount is the amount every rune's material must reach.
	/// </summary>
	private void ActivateEnchantGearRune()
	{
	    var gearRunelist = new List<GearTypeRune>();
        gearRunelist.Clear();
        // The order of this list fixes slot index i: rune i uses RuneSockets{i} and Toggle{i}, and
        // the toggle closures read the same list.
        gearRunelist = Config.instance.GearTypeRuneList.FindAll(a => a.GearType == m_selectedGear.GearType);
        
        Grade curGrade = Config.instance.GradeList.Find(a => a.GradeId == m_selectedGear.Grade);

		GearRuneEnchantRecipe recipe = Config.instance.GearRuneEnchantRecipeList.
			Find(item => (item.Tier == m_selectedGear.Tier && item.Grade == m_selectedGear.Grade));
		m_enchantResourceList.Clear();
		m_nRequireWealth = recipe.Gold;
		// Gold is split into an owned and an unowned amount, and their sum is what gets compared
		// with the cost.
		m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
		m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;
		Transform tr = m_trnfDisplay[2].Find("ImageBotLeftBg");
		// The format groups thousands and always prints at least one digit, so 1234567 shows as
		// "1,234,567" and 0 shows as "0".
		tr.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("#,###,##0");
		ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, tr.Find("TextValue").GetComponent<Text>());


        tr = m_trnfDisplay[2].Find("SlotTopCenter");
		AssembleRuneSlot(tr, m_selectedGear);
		tr.Find("RuneSockets").gameObject.SetActive(true);
		tr.Find("ImageArrow").gameObject.SetActive(false);

		tr = m_trnfDisplay[2];
		tr.Find("ImageMidBg/TextDescription").gameObject.SetActive(false);
		tr.Find("ImageMidBg/Sockets").gameObject.SetActive(true);
		tr.Find("ImageMidBg/Resource").gameObject.SetActive(true);

        string[] botStatstr=new string[5];
        string[] botResTxt=new string[5];

        // Integer division keeps the hundreds digit of the gear type. For example, 205 / 100 = 2
        // passes and 405 / 100 = 4 does not, so rune slots appear only for types 100–399 and only
        // when the grade has RuneEnchantEnabled.
        if (m_selectedGear.GearType / 100 == 1 || m_selectedGear.GearType / 100 == 2 || m_selectedGear.GearType / 100 == 3)
        {
            // 큰 룬 돌 표시
            if(curGrade.RuneEnchantEnabled)
            {
                for (int i = 0; i < gearRunelist.Count; i++)
                {
                     // stat and the material id come from the same GearRuneList row. gearRune is
                     // the gear's own current value for that rune and is null if nothing has been
                     // enchanted yet.
                     var stat = Config.instance.GearRuneList.Find(a => a.RuneId == gearRunelist[i].RuneId);
                     var gearRune = m_selectedGear.HeroGearRuneList.Find(a => a.RuneId == gearRunelist[i].RuneId);
                     Transform runeSlot = tr.Find("SlotTopCenter/RuneSockets/RuneSockets" + i);
                     int resID = Config.instance.GearRuneList.Find(a => a.RuneId == gearRunelist[i].RuneId).MaterialItemId;
                     Transform resIcon = tr.Find("ImageMidBg/Sockets/Toggles/Toggle" + i + "/ImageItem");
                     resIcon.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + resID);
                     Transform resTextCount = tr.Find("ImageMidBg/Sockets/Toggles/Toggle" + i + "/TextCount");
                     // The counter shows the total of owned plus unowned stacks against the recipe
                     // amount. As in ChangeTextColorTroughCompare, color 1 means the requirement
                     // is met and color 8 means it is not.
                     resTextCount.GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_214"], CatchResourceCount(resID), recipe.MaterialItemCount);
                     if (CatchResourceCount(resID) >= recipe.MaterialItemCount)
                         resTextCount.GetComponent<Text>().color = GetColor32(1);
                     else
                         resTextCount.GetComponent<Text>().color = GetColor32(8);

                     if (stat != null)
                     {
                         // The label and material name are filled only when the rune is defined in
                         // GearRuneList. botStatstr[i] is kept for the selection text the toggle
                         // listener writes later.
                         Transform statTr = tr.Find("SlotTopCenter/RuneSockets/RuneSockets" + i + "/Label");
                         statTr.GetComponent<Text>().text = Config.instance.GetAttrName(stat.AttrId);
                         botStatstr[i] = Config.instance.GetAttrName(stat.AttrId);
                         botResTxt[i] = Config.instance.ItemList.Find(a => a.ItemId == resID).Name;
                         var desTrname = tr.Find("ImageMidBg/Sockets/Toggles/Toggle"+i+"/TextName0");
                         // The material name is cut at the dictionary word A05_TXT_238. The part
                         // before it, trimmed, goes to TextName0, and the word itself goes to
                         // TextName1.
                         desTrname.GetComponent<Text>().text = botResTxt[i].Remove(botResTxt[i].IndexOf(Config.instance.Dic["A05_TXT_238"])).Trim();
                         var desTrname1 = tr.Find("ImageMidBg/Sockets/Toggles/Toggle" + i + "/TextName1");
                         desTrname1.GetComponent<Text>().text = Config.instance.Dic["A05_TXT_238"];
                         GearRuneEnchantSetting enchantInfo;
                         // The cap is looked up per gear id, grade and rune. A missing setting and
                         // a cap of 0 both show the A05_TXT_236 text and leave runeMaxValue[i] at
                         // 0.
                         enchantInfo = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == m_selectedGear.GearId && a.Grade == m_selectedGear.Grade && a.RuneId == stat.RuneId);
                         if (enchantInfo != null)
                         {
                             runeSlot.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(stat.AttrId, enchantInfo.MaxValue));
                            
                             runeMaxValue[i] = enchantInfo.MaxValue;
                             if (enchantInfo.MaxValue == 0)
                             {
                                 runeSlot.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_236"]);
                             }
                         }
                         else
                         {
                             runeSlot.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_236"]);
                             runeMaxValue[i] = 0;
                         }

						if (gearRune != null)
						{
							runeSlot.Find("TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(stat.AttrId, gearRune.Value);
							// The stored value is read back through its string form into the float
							// array that sits alongside runeMaxValue.
							runeStatValue[i] = float.Parse(gearRune.Value.ToString());
						}
						else
						{
							runeSlot.Find("TextValue").GetComponent<Text>().text = "0";
							runeStatValue[i] = 0;
						}
					}
                 }

				// This second pass only wires events. tempIdex copies i so that each closure keeps
				// its own slot index.
				for (int i = 0; i < gearRunelist.Count; i++)
				{
				int tempIdex = i;
      UnityEngine.UI.Toggle toggle = tr.Find("ImageMidBg/Sockets/Toggles/Toggle" + tempIdex).GetComponent<UnityEngine.UI.Toggle>();
					// The toggle is switched off while the old listeners are still attached, so a
					// listener from an earlier build can clear its highlights before it is
					// replaced.
					toggle.isOn = false;
					toggle.onValueChanged.RemoveAllListeners();
					toggle.onValueChanged.AddListener
						(
					ison => {
								if (ison)
								{
									// Selecting a rune stores its id and slot index.
									// m_enchantResourceList then holds exactly one entry for that
									// rune's material, with the owned count, the unowned count and
									// the recipe amount.
									m_selectedRune = gearRunelist[tempIdex].RuneId;
									runeSelecNum = tempIdex;
									int resID = (Config.instance.GearRuneList.Find(a => a.RuneId == gearRunelist[tempIdex].RuneId).MaterialItemId);
									m_enchantResourceList.Clear();
									m_enchantResourceList.Add(new EnchantResource(
										resID, CatchOwnedResourceCount(resID), CatchUnownedResourceCount(resID), recipe.MaterialItemCount));
									tr.Find("ImageMidBg/Sockets/botValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_203"], botStatstr[runeSelecNum]);
									tr.Find("SlotTopCenter/RuneSockets/RuneSockets" + runeSelecNum +"/Image").gameObject.SetActive(true);
									tr.Find("SlotTopCenter/RuneSockets/RuneSockets" + runeSelecNum + "/ImageSocket/fx_iconglow").gameObject.SetActive(true);
									 tr.Find("ImageMidBg/Sockets/Toggles/Toggle" + tempIdex + "/Image/fx_sloteffect04_00").gameObject.SetActive(true);
								}
								else
								{
									// The socket highlight switched off here is the one at
									// runeSelecNum, the stored selection, while the toggle's own
									// effect uses tempIdex.
									tr.Find("SlotTopCenter/RuneSockets/RuneSockets" + runeSelecNum + "/Image").gameObject.SetActive(false);
									tr.Find("SlotTopCenter/RuneSockets/RuneSockets" + runeSelecNum + "/ImageSocket/fx_iconglow").gameObject.SetActive(false);
									 tr.Find("ImageMidBg/Sockets/Toggles/Toggle" + tempIdex + "/Image/fx_sloteffect04_00").gameObject.SetActive(false);
								}
							}
					);
				}

				// When the view was not opened directly, rune 0 is selected by default, and the
				// listener is also invoked explicitly with true.
				if (!m_bIsDirect)
				{
					var firstToggle = tr.Find("ImageMidBg/Sockets/Toggles/Toggle0").GetComponent<UnityEngine.UI.Toggle>();
					firstToggle.isOn = true;
					firstToggle.onValueChanged.Invoke(true);
				}
			}
		}
    }
    /// <summary>
    /// In direct mode the stored rune index is selected again; otherwise the first toggle is. This
    /// reuses the listeners wired in ActivateEnchantGearRune.
    /// </summary>
    void ActivateRuneNum()
    {
        Transform tr = m_trnfDisplay[2].Find("ImageMidBg/Sockets/Toggles");
        if(m_bIsDirect)
            tr.Find("Toggle" + runeSelecNum).GetComponent<Toggle>().isOn = true;
        else
            tr.Find("Toggle0").GetComponent<Toggle>().isOn = true;
    }

	#endregion

	#region change Gear Elemental
	/// <summary>
	/// The recipe is keyed only by the gear's ElementalLevel. The cost is paid in diamonds, all
	/// treated as unowned, and the success rate shown is a fixed 100.
	/// </summary>
	private void ActivateChangeGearElemental()
	{
		Transform tr;

		GearElementalChangeRecipe recipe = Config.instance.GearElementalChangeRecipeList.
			Find(item => (item.ElementalLevel == m_selectedGear.ElementalLevel));

		int changeRate = 100;

		// The default goal is element 2 when the gear has element 1, and element 1 for any other
		// element.
		if (m_selectedGear.ElementalId == 1)
			m_nGoalElement = 2;
		else
			m_nGoalElement = 1;


		m_nRequireWealth = recipe.Dia;
		m_nOwnWealth = 0;
		m_nUnownWealth = Config.instance.SelectedPlayCharacter.Dia;

		tr = m_trnfDisplay[2].Find("SlotTopLeft");
		AssembleElementGearSlot(tr, m_selectedGear);
		tr.Find("TextValue").gameObject.SetActive(true);
		tr.Find("ImageArrow").gameObject.SetActive(false);

		tr = m_trnfDisplay[2].Find("SlotTopRight");
		AssembleElementGearSlot(tr, m_selectedGear);
		tr.Find("TextValue").gameObject.SetActive(true);


		tr = m_trnfDisplay[2].Find("ImageIconArrow");
		tr.Find("ImageBefore").GetComponent<UnityEngine.UI.Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + m_selectedGear.ElementalId);
		tr.gameObject.SetActive(true);

		tr = m_trnfDisplay[2].Find("ImageMidBg");
		tr.Find("TextDescription").gameObject.SetActive(false);
		tr.Find("Toggles").gameObject.SetActive(true);

		tr = m_trnfDisplay[2].Find("ImageMidBg/Toggles");
		// All toggles are cleared first so that switching the goal on below starts from a known
		// state.
		tr.GetComponent<UnityEngine.UI.ToggleGroup>().SetAllTogglesOff();

		for (int i = 0; i < tr.childCount; i++)
			tr.GetChild(i).GetComponent<UnityEngine.UI.Toggle>().interactable = true;

		// Toggle children are ordered by element id minus one, so element 1 is child 0. The gear's
		// current element cannot be picked, and the goal element's toggle is switched on.
		tr.GetChild(m_selectedGear.ElementalId - 1).GetComponent<UnityEngine.UI.Toggle>().interactable = false;

		tr.GetChild(m_nGoalElement - 1).GetComponent<UnityEngine.UI.Toggle>().isOn = true;


		tr = m_trnfDisplay[2].Find("ImageBotLeftBg");
		tr.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("#,###,##0");
		ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, tr.Find("TextValue").GetComponent<Text>());

		tr = m_trnfDisplay[2].Find("ImageBotRightBg");
		tr.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_047"], changeRate);
	}

	/// <summary>
	/// Stores the chosen element and swaps the "after" arrow icon and the right slot's element icon
	/// to the sprite elem_{nIndex}.
	/// </summary>
	private void ChangeGoalElement(int nIndex)
	{
		m_nGoalElement = nIndex;
		m_trnfDisplay[2].Find("ImageIconArrow/ImageAfter").GetComponent<UnityEngine.UI.Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + nIndex);
		m_trnfDisplay[2].Find("SlotTopRight/TextValue/ImageElement").GetComponent<UnityEngine.UI.Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + nIndex);
	}

	#endregion

	/// <summary>
	/// Looks in equipped gear first and then in inventory slots of type 1, optionally making the
	/// match m_selectedGear. It returns 0 for equipped gear and also when nothing matches; 1 means
	/// the gear was found in the inventory.
	/// </summary>
	private int CheckContain(string sAccountHeroGearId, bool bSelection)
	{
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
		{
			HeroGear gear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear;
			if (gear.AccountHeroGearId == sAccountHeroGearId)
			{
				if (bSelection)
					m_selectedGear = gear;
				return 0;
			}
		}

		for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++)
		{
			if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == 1)
			{
				HeroGear gear = (HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem;
				if (gear.AccountHeroGearId == sAccountHeroGearId)
				{
					if (bSelection)
						m_selectedGear = gear;
					return 1;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Sums the stack counts of inventory slots of type 2 with this item id and Owned true. For
	/// example, stacks of 3 owned and 2 unowned give 3 here, 2 from CatchUnownedResourceCount and 5
	/// from CatchResourceCount.
	/// </summary>
	private int CatchOwnedResourceCount(int nItemID)
	{
		List<InventorySlot> accountInvenList = Config.instance.SelectedPlayCharacter.InventoryList;
		List<InventorySlot> itemList = new List<InventorySlot>();
		int nCount = 0;

		itemList = accountInvenList.FindAll(isl => isl.SlotItemType == 2);
		itemList = itemList.FindAll(isl => ((HeroItem)(isl.SlotItem)).ItemId == nItemID && ((HeroItem)(isl.SlotItem)).Owned);

		for (int i = 0; i < itemList.Count; i++)
			nCount += itemList[i].Count;

		return nCount;
	}

	/// <summary>
	/// Same filter as CatchOwnedResourceCount, but it keeps only stacks whose Owned flag is false.
	/// </summary>
	private int CatchUnownedResourceCount(int nItemID)
	{
		List<InventorySlot> accountInvenList = Config.instance.SelectedPlayCharacter.InventoryList;
		List<InventorySlot> itemList = new List<InventorySlot>();
		int nCount = 0;

		itemList = accountInvenList.FindAll(isl => isl.SlotItemType == 2);
		itemList = itemList.FindAll(isl => ((HeroItem)(isl.SlotItem)).ItemId == nItemID && !((HeroItem)(isl.SlotItem)).Owned);

		for (int i = 0; i < itemList.Count; i++)
			nCount += itemList[i].Count;

		return nCount;
	}

	/// <summary>
	/// Counts every matching stack regardless of Owned, so the result equals the owned count plus
	/// the unowned count.
	/// </summary>
	private int CatchResourceCount(int nItemID)
	{
		List<InventorySlot> accountInvenList = Config.instance.SelectedPlayCharacter.InventoryList;
		List<InventorySlot> itemList = new List<InventorySlot>();
		int nCount = 0;

		itemList = accountInvenList.FindAll(isl => isl.SlotItemType == 2);
		itemList = itemList.FindAll(isl => ((HeroItem)(isl.SlotItem)).ItemId == nItemID);

		for (int i = 0; i < itemList.Count; i++)
			nCount += itemList[i].Count;

		return nCount;
	}

	/// <summary>
	/// Gear counts as blessed when the five bless stats add up to more than zero; for example, 0,
	/// 0, 2, 0, 0 gives true.
	/// </summary>
	private bool GetIsBlessed(HeroGear heroGear)
	{
		if (heroGear.BlessAgility +
			heroGear.BlessIntelligence +
			heroGear.BlessStrength +
			heroGear.BlessStamina +
			heroGear.BlessCritical
			> 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	/// <summary>
	/// The value is colored 8 only when origin is below target. Equal amounts, such as 500 against
	/// 500, get color 1.
	/// </summary>
	private void ChangeTextColorTroughCompare(long origin, long target, Text text)
	{
		if (origin < target)
			text.color = GetColor32(8);
		else
			text.color = GetColor32(1);
	}


	/// <summary>
	/// Any existing popup is destroyed before a new one is instantiated, so at most one instance
	/// hangs under this transform. It is placed at z = -50 with unit scale and no rotation.
	/// </summary>
	private void OpenPopupGearMaterialInsert()
	{
		if (m_trPopupAdjuvantInsert != null)
		{
			Destroy(m_trPopupAdjuvantInsert.gameObject);
			m_trPopupAdjuvantInsert = null;
		}

		m_trPopupAdjuvantInsert = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "PopupSelectAdjuvant")).transform;
		m_trPopupAdjuvantInsert.SetParent(transform);
		RectTransform rt = m_trPopupAdjuvantInsert.GetComponent<RectTransform>();
		rt.anchoredPosition3D = new UnityEngine.Vector3(0.0f, 0.0f, -50.0f);
		rt.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
		rt.localEulerAngles = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);

		m_trPopupAdjuvantInsert.Find("PopupBackground/ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_018"];

		List<InventorySlot> gearList = new List<InventorySlot>();
		// Every candidate must be gear with tier above 5 and grade 4. For gear types above 400, it
		// must also name the selected gear as its NextUltimateGearId. Otherwise it must share the
		// parent hero and gear type, and type 107 also accepts type 104.
		if (m_selectedGear.GearType > 400)
		{
			gearList = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(
				a => ((a.SlotItemType == 1) &&
				(((HeroGear)(a.SlotItem)).Tier > 5) &&
				(((HeroGear)(a.SlotItem)).Grade == 4) &&
				((HeroGear)(a.SlotItem)).NextUltimateGearId == m_selectedGear.GearId));
		}
		else
		{
			gearList = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(
				a => ((a.SlotItemType == 1) &&
				(Config.instance.GetParentHeroId(((HeroGear)(a.SlotItem)).CharacterId) == Config.instance.GetParentHeroId(m_selectedGear.CharacterId)) &&
				(((HeroGear)(a.SlotItem)).Tier > 5) &&
				(((HeroGear)(a.SlotItem)).Grade == 4) &&
				(((((HeroGear)(a.SlotItem)).Gear.GearType == m_selectedGear.Gear.GearType) || (m_selectedGear.Gear.GearType == 107 && ((HeroGear)(a.SlotItem)).Gear.GearType == 104)))));
		}

		// Sorting by slot item id keeps the list order the same each time the popup opens.
		gearList.Sort(delegate (InventorySlot id1, InventorySlot id2) { return id1.SlotItemId.CompareTo(id2.SlotItemId); });

		// gearMaterial is shared by every row's toggle closure and the apply closure. It holds the
		// last row switched on.
		HeroGear gearMaterial = null;
		for (int i = 0; i < gearList.Count; i++)
		{
			HeroGear heroGear = (HeroGear)gearList[i].SlotItem;

			int idLocal = heroGear.GearId;
			Transform tr = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "GearMaterial")).transform;
			RectTransform rect = tr.GetComponent<RectTransform>();
			tr.SetParent(m_trPopupAdjuvantInsert.Find("PopupBackground/Scroll View/Viewport/Content"));
			rect.anchoredPosition3D = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
			rect.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
			rect.localEulerAngles = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);

			tr.Find("Background/ImageFrame/TextName").GetComponent<Text>().text = heroGear.ItemName;
			tr.Find("Background/TextNoElement").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_177"];
			if (heroGear.AttrEnchantLevel > 0)
			{
				// The element icon comes from the material id modulo 100; for example, 1203 loads
				// "elem_3".
				tr.Find("Background/ImageElement").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + heroGear.attrEnchantMaterialItemId % 100);
				tr.Find("Background/TextElement").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_041"], heroGear.ElementalName, heroGear.AttrEnchantLevel);
				tr.Find("Background/TextNoElement").gameObject.SetActive(false);
				tr.Find("Background/ImageElement").gameObject.SetActive(true);
				tr.Find("Background/TextElement").gameObject.SetActive(true);
			}
			else
			{
				tr.Find("Background/TextNoElement").gameObject.SetActive(true);
				tr.Find("Background/ImageElement").gameObject.SetActive(false);
				tr.Find("Background/TextElement").gameObject.SetActive(false);
			}

			tr.Find("IconBackground/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("00"));
			tr.Find("IconBackground/ImageIcon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
			// The lock icon is shown for gear whose Owned flag is set.
			tr.Find("IconBackground/ImageLock").gameObject.SetActive(heroGear.Owned);
			SetTierTextColor(tr.Find("IconBackground/TextValue"), heroGear);
			if (heroGear.EnchantAwakeningLevel > 0)
			{
				tr.Find("IconBackground/TextValue2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
			}

			tr.Find("Toggle/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_231"];

			tr.Find("IconBackground").GetComponent<Button>().onClick.RemoveAllListeners();
			// Clicking a row's icon opens the gear detail popup for that piece instead of
			// selecting it.
			tr.Find("IconBackground").GetComponent<Button>().onClick.AddListener(() =>
			{
				OpenGearPopup(heroGear, true);
			});

			UnityEngine.UI.Toggle toggle = tr.Find("Toggle").GetComponent<UnityEngine.UI.Toggle>();
			// All rows share the content's ToggleGroup, so switching one on clears the others.
			toggle.group = tr.parent.GetComponent<UnityEngine.UI.ToggleGroup>();
			toggle.onValueChanged.RemoveAllListeners();
			toggle.onValueChanged.AddListener(
				(bool value) =>
				{
					if (value)
					{
						gearMaterial = heroGear;
					}
				}
			);
		}

		// With no rows, the A05_TXT_254 text explains that the list is empty.
		if (m_trPopupAdjuvantInsert.Find("PopupBackground/Scroll View/Viewport/Content").childCount <= 0)
		{
			m_trPopupAdjuvantInsert.Find("PopupBackground/TextEmpty").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_254"];
			m_trPopupAdjuvantInsert.Find("PopupBackground/TextEmpty").gameObject.SetActive(true);
		}
		else
		{
			m_trPopupAdjuvantInsert.Find("PopupBackground/TextEmpty").gameObject.SetActive(false);
		}

		UnityEngine.UI.Button buttonApply = m_trPopupAdjuvantInsert.Find("PopupBackground/ButtonApply").GetComponent<Button>();
		buttonApply.onClick.RemoveAllListeners();
		buttonApply.onClick.AddListener
			(
				() =>
				{
					// The apply handler shows the A05_TXT_253 toast and keeps the popup open when
					// there are no rows or no row is switched on. Otherwise it applies
					// gearMaterial and closes the popup.
					Transform tr1 = m_trPopupAdjuvantInsert.Find("PopupBackground/Scroll View/Viewport/Content");

					if (tr1.childCount <= 0)
					{
						gearMaterial = null;
						ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_253"], 1, ToastPosition.Center);
						return;
					}

					// The loop stops at the first row that is on. Reaching the last index without
					// stopping means no row was chosen.
					for (int i = 0; i < tr1.childCount; ++i)
					{
						if (tr1.GetChild(i).Find("Toggle").GetComponent<UnityEngine.UI.Toggle>().isOn == true)
							break;

						if (i == tr1.childCount - 1)
						{
							gearMaterial = null;
							ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_253"], 1, ToastPosition.Center);
							return;
						}

					}

					ApplyGearMaterial(gearMaterial);
					DestroyPopupAdjuvantInsert();
				}
			);

		UnityEngine.UI.Button buttonClose = m_trPopupAdjuvantInsert.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		buttonClose.onClick.RemoveAllListeners();
		// Closing only destroys the popup, and no material is applied.
		buttonClose.onClick.AddListener(DestroyPopupAdjuvantInsert);
	}
}
