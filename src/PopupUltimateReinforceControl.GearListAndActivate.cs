/*
 * Builds the two gear boards of a reinforce popup (equipped and inventory) and sets up the display
 * panel for whichever gear the player picks. RefreshGear reads the selected character's equipped
 * and inventory gear, sorts both lists and gives each gear one board row, reusing rows that
 * already exist, hiding spare ones and instantiating more when needed. The inventory toggles point
 * m_nowGearList and m_trnfNowBoard at one list and board, and FilterGear then shows only the rows
 * that fit the current display index and wires their buttons. Picking a row's tab stores the gear
 * and its index and calls ActivateTabEvent, which moves the selection mark and fills the panel for
 * display index 0, 1 or 2. Row i of a board always stands for entry i of its list, so list order
 * and board child order must stay in step.
 */
using ClientCommon.PacketData;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PopupUltimateReinforceControl : MonoBehaviour
{
	/// <summary>
	/// Adds one RefineryItem row under trnfParent for each gear in gearList and fills its Slot and
	/// Tab children from that gear; an empty list adds nothing.
	/// </summary>
	private void CreateGearList(List<HeroGear> gearList, Transform trnfParent)
	{
		// The row prefab is loaded from the bundle on first use and cached in m_objRefineryItem,
		// so later calls skip the load.
		if (this.m_objRefineryItem == null)
		{
			this.m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
		}
		for (int i = 0; i < gearList.Count; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_objRefineryItem);
			RectTransform component = gameObject.GetComponent<RectTransform>();
			// SetParent keeps world position by default, so the local position, offsets, scale and
			// rotation are reset afterwards to seat the row cleanly in its parent.
			component.SetParent(trnfParent);
			component.anchoredPosition3D = Vector3.zero;
			component.offsetMin = Vector2.zero;
			component.offsetMax = Vector2.zero;
			component.localScale = Vector3.one;
			component.localRotation = Quaternion.Euler(Vector3.zero);
			this.AssembleGearSlot(gameObject.transform.Find("Slot"), gearList[i]);
			this.AssembleGearTab(gameObject.transform.Find("Tab"), gearList[i]);
		}
	}

	/// <summary>
	/// Does the same row setup as CreateGearList but for one empty row; the caller fills it.
	/// Unity's SetParent makes the new row the parent's last child, which RefreshGear relies on.
	/// </summary>
	private void CreateGear(Transform trnfParent)
	{
		if (this.m_objRefineryItem == null)
		{
			this.m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
		}
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_objRefineryItem);
		RectTransform component = gameObject.GetComponent<RectTransform>();
		component.SetParent(trnfParent);
		component.anchoredPosition3D = Vector3.zero;
		component.offsetMin = Vector2.zero;
		component.offsetMax = Vector2.zero;
		component.localScale = Vector3.one;
		component.localRotation = Quaternion.Euler(Vector3.zero);
	}

	/// <summary>
	/// Rebuilds m_equippedGearList and m_invenGearList from the selected character and syncs both
	/// boards with them. It only assigns content and hides spare rows; reactivating a shown row is
	/// left to FilterGear through DraftActiveRefineryGear.
	/// </summary>
	private void RefreshGear()
	{
		this.m_equippedGearList.Clear();
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
		{
			this.m_equippedGearList.Add(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear);
		}
		this.m_invenGearList.Clear();
		for (int j = 0; j < Config.instance.SelectedPlayCharacter.InventoryList.Count; j++)
		{
			// Only inventory slots whose SlotItemType is 1 are taken, and their SlotItem is cast
			// to HeroGear.
			if (Config.instance.SelectedPlayCharacter.InventoryList[j].SlotItemType == 1)
			{
				this.m_invenGearList.Add((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[j].SlotItem);
			}
		}
		// Sorting happens before rows are filled, so row k matches entry k of the sorted list.
		this.SortGearList(this.m_equippedGearList);
		this.SortGearList(this.m_invenGearList);
		Transform transform = this.m_trnfRightDisplay.Find("Equipped/Mask/Board");
		// Existing rows are reused first. Example: 5 rows and 3 equipped gears fills rows 0 to 2
		// and hides rows 3 and 4.
		for (int k = 0; k < transform.childCount; k++)
		{
			if (k < this.m_equippedGearList.Count)
			{
				this.AssembleGearSlot(transform.GetChild(k).Find("Slot"), this.m_equippedGearList[k]);
				this.AssembleGearTab(transform.GetChild(k).Find("Tab"), this.m_equippedGearList[k]);
			}
			else
			{
				transform.GetChild(k).gameObject.SetActive(false);
			}
		}
		// When the list outgrows the board, rows are added one at a time. Example: 3 rows and 5
		// gears adds rows 3 and 4, and GetChild(l) finds each new row because it was just appended
		// as the last child.
		if (transform.childCount < this.m_equippedGearList.Count)
		{
			for (int l = transform.childCount; l < this.m_equippedGearList.Count; l++)
			{
				this.CreateGear(transform);
				this.AssembleGearSlot(transform.GetChild(l).Find("Slot"), this.m_equippedGearList[l]);
				this.AssembleGearTab(transform.GetChild(l).Find("Tab"), this.m_equippedGearList[l]);
			}
		}
		// The inventory board follows the same reuse, hide and append rule as the equipped board.
		transform = this.m_trnfRightDisplay.Find("Inventory/Mask/Board");
		for (int m = 0; m < transform.childCount; m++)
		{
			if (m < this.m_invenGearList.Count)
			{
				this.AssembleGearSlot(transform.GetChild(m).Find("Slot"), this.m_invenGearList[m]);
				this.AssembleGearTab(transform.GetChild(m).Find("Tab"), this.m_invenGearList[m]);
			}
			else
			{
				transform.GetChild(m).gameObject.SetActive(false);
			}
		}
		if (transform.childCount < this.m_invenGearList.Count)
		{
			for (int n = transform.childCount; n < this.m_invenGearList.Count; n++)
			{
				this.CreateGear(transform);
				this.AssembleGearSlot(transform.GetChild(n).Find("Slot"), this.m_invenGearList[n]);
				this.AssembleGearTab(transform.GetChild(n).Find("Tab"), this.m_invenGearList[n]);
			}
		}
	}

	/// <summary>
	/// Shows the board for m_nInventoryIndex, hides rows that do not fit the display index, and in
	/// direct mode scrolls to and selects m_selectedGear. It needs m_nowGearList and m_trnfNowBoard
	/// to be set first, which OnChangeInventoryToggleValue does.
	/// </summary>
	private void FilterGear()
	{
		RectTransform rectTransform = null;
		if (this.m_nInventoryIndex == 0)
		{
			this.m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(false);
			this.m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(true);
			rectTransform = this.m_trnfNowBoard;
			// A verticalNormalizedPosition of 1 puts the ScrollRect at the top of the board
			// whenever the view switches.
			this.m_trnfRightDisplay.Find("Equipped").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
		}
		else if (this.m_nInventoryIndex == 1)
		{
			this.m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(false);
			this.m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(true);
			rectTransform = this.m_trnfNowBoard;
			this.m_trnfRightDisplay.Find("Inventory").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
		}
		switch (this.m_nDisplayIndex)
		{
		case 0:
			for (int i = 0; i < this.m_nowGearList.Count; i++)
			{
				// In display 0 a row is shown only for identified ultimate gear whose
				// AwakeningLevel is below the UltimateAwakeningLevel of the last recipe in
				// UltimateAwakeRecipeList.
				if (!this.m_nowGearList[i].Identified || !this.m_nowGearList[i].Gear.IsUltimateGear || (int)this.m_nowGearList[i].AwakeningLevel >= Config.instance.UltimateAwakeRecipeList[Config.instance.UltimateAwakeRecipeList.Count - 1].UltimateAwakeningLevel)
				{
					rectTransform.GetChild(i).gameObject.SetActive(false);
				}
				else
				{
					int nListIndex3 = i;
					this.DraftActiveRefineryGear(rectTransform.GetChild(i), nListIndex3);
				}
			}
			break;
		case 1:
		{
			for (int i = 0; i < this.m_nowGearList.Count; i++)
			{
				// Displays 1 and 2 use the same rule: a row is shown for any identified ultimate
				// gear, whatever its awakening level.
				if (!this.m_nowGearList[i].Identified || !this.m_nowGearList[i].Gear.IsUltimateGear)
				{
					rectTransform.GetChild(i).gameObject.SetActive(false);
				}
				else
				{
					int nListIndex = i;
					this.DraftActiveRefineryGear(rectTransform.GetChild(i), nListIndex);
				}
			}
			break;
		}
		case 2:
		{
			for (int i = 0; i < this.m_nowGearList.Count; i++)
			{
				if (!this.m_nowGearList[i].Identified || !this.m_nowGearList[i].Gear.IsUltimateGear)
				{
					rectTransform.GetChild(i).gameObject.SetActive(false);
				}
				else
				{
					int nListIndex2 = i;
					this.DraftActiveRefineryGear(rectTransform.GetChild(i), nListIndex2);
				}
			}
			break;
		}
		}
		for (int k = 0; k < this.m_nowGearList.Count; k++)
		{
			if (!this.m_nowGearList[k].Identified)
			{
				rectTransform.GetChild(k).gameObject.SetActive(false);
			}
		}
		// Direct mode jumps to a gear chosen beforehand. It is dropped when that gear fails the
		// same visibility rule as its row, so the jump below never targets a hidden row.
		if (this.m_bIsDirect)
		{
			switch (this.m_nDisplayIndex)
			{
			case 0:
				if (!this.m_selectedGear.Identified || !this.m_selectedGear.Gear.IsUltimateGear || (int)this.m_selectedGear.AwakeningLevel >= Config.instance.UltimateAwakeRecipeList[Config.instance.UltimateAwakeRecipeList.Count - 1].UltimateAwakeningLevel)
				{
					this.m_bIsDirect = false;
				}
				break;
			case 1:
				// With no selected gear in displays 1 and 2 the method returns here, which skips
				// the scroll and selection steps.
				if (this.m_selectedGear == null)
				{
					return;
				}
				if (!this.m_selectedGear.Identified || !this.m_selectedGear.Gear.IsUltimateGear)
				{
					this.m_bIsDirect = false;
				}
				break;
			case 2:
				if (this.m_selectedGear == null)
				{
					return;
				}
				if (!this.m_selectedGear.Identified || !this.m_selectedGear.Gear.IsUltimateGear)
				{
					this.m_bIsDirect = false;
				}
				break;
			}
		}
		if (this.m_bIsDirect)
		{
			int nHiddenCount = 0;
			// Finds the selected gear's row by matching AccountHeroGearId and stops at the first
			// match. If nothing matches, m_nSelectedItemIndex keeps its earlier value.
			for (int l = 0; l < this.m_nowGearList.Count; l++)
			{
				if (!rectTransform.GetChild(l).gameObject.activeSelf)
				{
					nHiddenCount++;
				}
				if (this.m_nowGearList[l].AccountHeroGearId == this.m_selectedGear.AccountHeroGearId)
				{
					this.m_nSelectedItemIndex = l;
					break;
				}
			}
			// Runs after the search because ActivateTabEvent reads m_nSelectedItemIndex and
			// m_trnfNowBoard.
			this.ActivateTabEvent();
			// Reads the position of the selected row itself; the divisor uses
			// m_nSelectedItemIndex too. Example: board height 1000, row height 100, row y -450
			// gives 1 - 450/900 = 0.5.
			rectTransform.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f - Mathf.Abs(rectTransform.GetChild(this.m_nSelectedItemIndex).GetComponent<RectTransform>().anchoredPosition.y) / (rectTransform.GetComponent<RectTransform>().rect.height - rectTransform.GetChild(this.m_nSelectedItemIndex).GetComponent<RectTransform>().rect.height);
			// The flag is cleared so later calls to FilterGear, such as toggle changes, do not
			// jump again.
			this.m_bIsDirect = false;
		}
	}

	/// <summary>
	/// Turns a row on and replaces its Slot and Tab click handlers. Each handler captures
	/// nListIndex, a parameter of this call, so every row keeps its own index.
	/// </summary>
	private void DraftActiveRefineryGear(Transform trnfGear, int nListIndex)
	{
		trnfGear.gameObject.SetActive(true);
		// Listeners are cleared first because FilterGear runs again on each toggle change; without
		// this, handlers would stack and a click would fire once per earlier call.
		trnfGear.Find("Slot").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfGear.Find("Slot").GetComponent<Button>().onClick.AddListener(delegate
		{
			this.m_nSelectedItemIndex = nListIndex;
			this.OpenGearPopup(this.m_nowGearList[nListIndex], false);
			this.PlaySound.Invoke("BTN");
		});
		trnfGear.Find("Tab").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfGear.Find("Tab").GetComponent<Button>().onClick.AddListener(delegate
		{
			// The tab click sets both the selected gear and its index before ActivateTabEvent,
			// which reads both.
			this.m_selectedGear = this.m_nowGearList[nListIndex];
			this.m_nSelectedItemIndex = nListIndex;
			this.ActivateTabEvent();
			this.PlaySound.Invoke("BTN");
		});
	}

	/// <summary>
	/// Runs when an inventory toggle turns on. The path is built as
	/// "Toggles{display}/Toggle{inventory}", so display 1 and inventory 0 give "Toggles1/Toggle0".
	/// </summary>
	private void OnChangeInventoryToggleValue(int nInventory)
	{
		Toggle component = this.m_trnfRightDisplay.Find("Toggles" + this.m_nDisplayIndex + "/Toggle" + nInventory).GetComponent<Toggle>();
		this.ChangeInventoryToggleLabel(component);
		this.m_nInventoryIndex = nInventory;
		switch (nInventory)
		{
		case 0:
			// m_nowGearList now refers to the same List object as m_equippedGearList, so
			// RefreshGear's Clear and Add calls show through it.
			this.m_nowGearList = this.m_equippedGearList;
			this.m_trnfNowBoard = this.m_trnfRightDisplay.Find("Equipped/Mask/Board").GetComponent<RectTransform>();
			break;
		case 1:
			this.m_nowGearList = this.m_invenGearList;
			this.m_trnfNowBoard = this.m_trnfRightDisplay.Find("Inventory/Mask/Board").GetComponent<RectTransform>();
			break;
		}
		this.FilterGear();
	}

	/// <summary>
	/// Runs when a toggle turns off and only restyles its label.
	/// </summary>
	private void OffChangeInventoryToggleValue(int nInventory)
	{
		Toggle component = this.m_trnfRightDisplay.Find("Toggles" + this.m_nDisplayIndex + "/Toggle" + nInventory).GetComponent<Toggle>();
		this.ChangeInventoryToggleLabel(component);
	}

	private void ChangeInventoryToggleLabel(Toggle toggle)
	{
		Text component = toggle.transform.Find("Label").GetComponent<Text>();
		// A label that is on gets the dark color and its Outline enabled. A label that is off gets
		// the light color with no outline.
		if (toggle.isOn)
		{
			component.color = new Color32(109, 60, 30, byte.MaxValue);
			component.GetComponent<Outline>().enabled = true;
		}
		else
		{
			component.color = new Color32(247, 215, 146, byte.MaxValue);
			component.GetComponent<Outline>().enabled = false;
		}
	}

	/// <summary>
	/// Shows only the toggle group for m_nDisplayIndex and turns on its toggle for
	/// m_nInventoryIndex after SetAllToggleOff. There must be one "Toggles{i}" group for each entry
	/// of m_trnfDisplay.
	/// </summary>
	private void ActivateInventory()
	{
		for (int i = 0; i < this.m_trnfDisplay.Length; i++)
		{
			if (i == this.m_nDisplayIndex)
			{
				this.SetAllToggleOff(this.m_trnfRightDisplay.Find("Toggles" + i));
				this.m_trnfRightDisplay.Find(string.Concat(new object[]
				{
					"Toggles",
					i,
					"/Toggle",
					this.m_nInventoryIndex
				})).GetComponent<Toggle>().isOn = true;
				this.m_trnfRightDisplay.Find("Toggles" + i).gameObject.SetActive(true);
			}
			else
			{
				this.m_trnfRightDisplay.Find("Toggles" + i).gameObject.SetActive(false);
			}
		}
	}

	private void ActivateTabEvent()
	{
		// The selection mark is moved under the selected row's Tab, 6 units to the right, with its
		// scale reset after the reparent.
		this.m_trnfSelectMark.SetParent(this.m_trnfNowBoard.GetChild(this.m_nSelectedItemIndex).Find("Tab"));
		this.m_trnfSelectMark.anchoredPosition3D = Vector3.right * 6f;
		this.m_trnfSelectMark.localScale = Vector3.one;
		if (!this.m_trnfSelectMark.gameObject.activeSelf)
		{
			this.m_trnfSelectMark.gameObject.SetActive(true);
		}
		// Wealth figures and the resource list are reset before dispatch so values from an earlier
		// selection or display do not carry over.
		this.m_nRequireWealth = 0L;
		this.m_nOwnWealth = 0L;
		this.m_nUnownWealth = 0L;
		this.m_enchantResourceList.Clear();
		switch (this.m_nDisplayIndex)
		{
		case 0:
			this.ActivateUltimateAwakeGear();
			break;
		case 1:
			this.ActivateUltimateEnchantGear();
			break;
		case 2:
			this.ActivateEnchantGearGem();
			break;
		}
	}

	private void ActivateUltimateAwakeGear()
	{
		// Looks up the recipe for the next level. Example: gear at AwakeningLevel 2 uses the
		// recipe whose UltimateAwakeningLevel is 3.
		UltimateAwakeRecipe ultima = Config.instance.UltimateAwakeRecipeList.Find((UltimateAwakeRecipe item) => item.UltimateAwakeningLevel == (int)this.m_selectedGear.AwakeningLevel + 1);
		// The shown success value is the recipe rate divided by 100. Example: a SuccessRate of
		// 5000 gives 50.
		this.m_nSuccessProbablity = ultima.SuccessRate / 100;
		this.m_nRequireWealth = ultima.RequiredGold;
		this.m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
		this.m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;
		this.m_enchantResourceList.Clear();
		// The four resources are added in a fixed order: base material, then sub-materials 1, 2
		// and 3. The slot loop below reads them by child index, so MaterialSlots may hold at most
		// four children.
		this.m_enchantResourceList.Add(new PopupUltimateReinforceControl.EnchantResource(ultima.BaseMaterialItemId, this.CatchOwnedResourceCount(ultima.BaseMaterialItemId), this.CatchUnownedResourceCount(ultima.BaseMaterialItemId), ultima.BaseMaterialItemCount));
		this.m_enchantResourceList.Add(new PopupUltimateReinforceControl.EnchantResource(ultima.SubMaterial1ItemId, this.CatchOwnedResourceCount(ultima.SubMaterial1ItemId), this.CatchUnownedResourceCount(ultima.SubMaterial1ItemId), ultima.SubMaterial1ItemCount));
		this.m_enchantResourceList.Add(new PopupUltimateReinforceControl.EnchantResource(ultima.SubMaterial2ItemId, this.CatchOwnedResourceCount(ultima.SubMaterial2ItemId), this.CatchUnownedResourceCount(ultima.SubMaterial2ItemId), ultima.SubMaterial2ItemCount));
		this.m_enchantResourceList.Add(new PopupUltimateReinforceControl.EnchantResource(ultima.SubMaterial3ItemId, this.CatchOwnedResourceCount(ultima.SubMaterial3ItemId), this.CatchUnownedResourceCount(ultima.SubMaterial3ItemId), ultima.SubMaterial3ItemCount));
		Transform transform = this.m_trnfDisplay[0].Find("SlotTopLeft");
		this.AssembleGearSlot(transform, this.m_selectedGear);
		transform.Find("ImageArrow").gameObject.SetActive(false);
		this.m_trnfDisplay[0].Find("SlotTopCenter/ImageArrow").gameObject.SetActive(true);
		transform = this.m_trnfDisplay[0].Find("SlotTopRight");
		// Both top slots show the same gear. The right one also shows the target level from the
		// recipe.
		this.AssembleGearSlot(transform, this.m_selectedGear);
		transform.Find("TextValue").gameObject.SetActive(true);
		transform.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], ultima.UltimateAwakeningLevel);
		transform = this.m_trnfDisplay[0].Find("TextUpBP");
		transform.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_461"];
		transform.gameObject.SetActive(true);
		transform = this.m_trnfDisplay[0].Find("ImageMidBg");
		transform.Find("TextDescription").gameObject.SetActive(false);
		transform.Find("Resource").gameObject.SetActive(true);
		transform = this.m_trnfDisplay[0].Find("ImageMidBg/Resource/ResourcesSlot/MaterialSlots");
		for (int i = 0; i < transform.childCount; i++)
		{
			this.AssembleResourceSlot(transform.GetChild(i), this.m_enchantResourceList[i]);
		}
		transform = this.m_trnfDisplay[0].Find("ImageBotLeftBg");
		transform.Find("TextValue").GetComponent<Text>().text = this.m_nRequireWealth.ToString("#,###,##0");
		// The required gold is colored against the sum of OwnGold and Gold, not against either one
		// alone.
		this.ChangeTextColorTroughCompare(this.m_nOwnWealth + this.m_nUnownWealth, this.m_nRequireWealth, transform.Find("TextValue").GetComponent<Text>());
		transform = this.m_trnfDisplay[0].Find("ImageBotRightBg");
		transform.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_006"], this.m_nSuccessProbablity.ToString());
	}

	private void ActivateUltimateEnchantGear()
	{
		// Enchant recipes are keyed by the current AwakeningLevel, not the next one.
		UltimateEnchantRecipe ultimateEnchantRecipe = Config.instance.UltimateEnchantRecipeList.Find((UltimateEnchantRecipe id) => id.UltimateAwakeningLevel == (int)this.m_selectedGear.AwakeningLevel);
		// Collects the gear's attribute rows for its GearId and current awakening level with Type
		// 4. The Options loop reads list[i] for each child, so the list needs at least as many
		// entries as there are Options children.
		List<UltimateAwakeLevelAttr> list = Config.instance.UltimateAwakeLevelAttrList.FindAll((UltimateAwakeLevelAttr level) => level.GearId == this.m_selectedGear.GearId && level.AwakeLevel == (int)this.m_selectedGear.AwakeningLevel && level.Type == 4);
		// Each new selection starts with the try flag off and no changed attributes.
		this.m_bTryUltimateEnchant = false;
		this.m_nRequiredGold = ultimateEnchantRecipe.Gold;
		this.m_nRequiredDia = ultimateEnchantRecipe.UnOwnDia;
		this.m_changedAttributes = null;
		this.m_enchantResourceList.Clear();
		this.m_enchantResourceList.Add(new PopupUltimateReinforceControl.EnchantResource(ultimateEnchantRecipe.MaterialItemId, this.CatchOwnedResourceCount(ultimateEnchantRecipe.MaterialItemId), this.CatchUnownedResourceCount(ultimateEnchantRecipe.MaterialItemId), ultimateEnchantRecipe.MaterialItemCount));
		Transform transform = this.m_trnfDisplay[1].Find("SlotTopCenter");
		this.AssembleUltimateEnchantGearSlot(transform, this.m_selectedGear);
		transform.Find("ImageArrow").gameObject.SetActive(false);
		Transform trnfOptions = transform.Find("Options");
		for (int i = 0; i < trnfOptions.childCount; i++)
		{
			Transform child = trnfOptions.GetChild(i);
			child.Find("Label").GetComponent<Text>().text = Config.instance.GetAttrName(list[i].AttrId);
			child.Find("TextValue").GetComponent<Text>().text = this.m_selectedGear.GetUltimateOption(list[i].AttrId).ToString();
			// TextChange shows the attribute's AttrMaxValue, formatted for its AttrId, in green,
			// and the up and down arrows are hidden.
			child.Find("TextChange").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(list[i].AttrId, list[i].AttrMaxValue));
			child.Find("TextChange").GetComponent<Text>().color = new Color32(116, 229, 33, byte.MaxValue);
			child.Find("TextChange").gameObject.SetActive(true);
			child.Find("ImageUp").gameObject.SetActive(false);
			child.Find("ImageDown").gameObject.SetActive(false);
		}
		transform = this.m_trnfDisplay[1].Find("ImageMidBg");
		transform.Find("TextDescription").gameObject.SetActive(false);
		transform.Find("Resource").gameObject.SetActive(true);
		transform = this.m_trnfDisplay[1].Find("ImageMidBg/Resource/ResourcesSlot/MaterialSlots/SlotMaterial0");
		this.AssembleResourceSlot(transform, this.m_enchantResourceList[0]);
		transform = this.m_trnfDisplay[1].Find("Bottom/ImageBotLeftBg");
		transform.Find("TextValue").GetComponent<Text>().text = ultimateEnchantRecipe.Gold.ToString("#,###,##0");
		// Gold is checked against TotalGold and diamonds against Dia, each through
		// ChangeTextColorTroughCompare.
		this.ChangeTextColorTroughCompare((long)Config.instance.SelectedPlayCharacter.TotalGold, (long)ultimateEnchantRecipe.Gold, transform.Find("TextValue").GetComponent<Text>());
		transform = this.m_trnfDisplay[1].Find("Bottom/ImageBotRightBg");
		transform.Find("TextValue").GetComponent<Text>().text = ultimateEnchantRecipe.UnOwnDia.ToString("#,###,##0");
		this.ChangeTextColorTroughCompare((long)Config.instance.SelectedPlayCharacter.Dia, (long)ultimateEnchantRecipe.UnOwnDia, transform.Find("TextValue").GetComponent<Text>());
		// In direct mode the payment toggle is turned back on from m_bUseGold: the gold toggle
		// when it is true, the diamond toggle when it is false.
		if (this.m_bIsDirect)
		{
			if (this.m_bUseGold)
			{
				this.m_trnfDisplay[1].Find("Bottom/ImageBotLeftBg").GetComponent<Toggle>().isOn = true;
			}
			else
			{
				this.m_trnfDisplay[1].Find("Bottom/ImageBotRightBg").GetComponent<Toggle>().isOn = true;
			}
		}
	}
}
