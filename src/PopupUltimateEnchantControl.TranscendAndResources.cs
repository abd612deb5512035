/*
 * Fills in the compose panel (display 0) and the transcend panel (display 1) of an enchant popup
 * from config recipes and the selected character's inventory, and tracks whether the held amounts
 * cover the cost. UpdateRecipe sums tier recipes over up to three chosen gears and picks a
 * protection item from the resulting fail rate. ActivateTranscend reads the next-grade recipe and
 * stores required, owned-flagged and unflagged counts in fields. SetAlertCode and
 * CheckEnoughResource later read those fields, so they reflect whichever activation ran last.
 * CheckContain finds gear by account id, and the public shortcut methods use it to select that
 * gear and switch tabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class PopupUltimateEnchantControl : MonoBehaviour
{
  /// <summary>
  /// Rebuilds the compose totals from the main gear and the two sub gears. Each non-null gear adds
  /// the MagicPowder and SuccessRate of the recipe whose Tier matches its own. Every such tier must
  /// have a recipe, because the result is read without a null test. The method runs again after
  /// every slot change, for example from OnCancelSlot.
  /// </summary>
  private void UpdateRecipe()
  {
    // Rates are in hundredths of a percent: the total is divided by 100 for display and compared
    // against 10000. For example, three gears at 3000 each give 9000, which shows as 90 and leaves
    // a fail rate of 1000.
    int totalSuccessRate = 0;
    Transform slotMidCenter = this.m_trnfDisplay[0].Find("SlotMidCenter");
    Transform rateBg = this.m_trnfDisplay[0].Find("ImageBotRightBg");
    // Counters and the required total are reset here so that repeated calls do not accumulate.
    // blessChackCount ends up as the number of filled slots, from 0 to 3.
    this.blessChackCount = 0;
    this.m_nRequireWealth = 0L;
    // Only the owned side is refreshed here, from MagicPowder. The comparison below adds
    // m_nUnownWealth exactly as it is currently stored.
    this.m_nOwnWealth = Config.instance.SelectedPlayCharacter.MagicPowder;
    if (this.m_selectedGear != null)
    {
      UltimateGearComposeRecipe gearComposeRecipe = Config.instance.UltimateGearComposeRecipeList.Find((Predicate<UltimateGearComposeRecipe>) (recipe => recipe.Tier == this.m_selectedGear.Tier));
      this.blessChackCount++;
      this.m_nRequireWealth += (long) gearComposeRecipe.MagicPowder;
      totalSuccessRate += gearComposeRecipe.SuccessRate;
    }
    if (this.m_subGear1 != null)
    {
      UltimateGearComposeRecipe gearComposeRecipe = Config.instance.UltimateGearComposeRecipeList.Find((Predicate<UltimateGearComposeRecipe>) (recipe => recipe.Tier == this.m_subGear1.Tier));
      this.blessChackCount++;
      this.m_nRequireWealth += (long) gearComposeRecipe.MagicPowder;
      totalSuccessRate += gearComposeRecipe.SuccessRate;
    }
    if (this.m_subGear2 != null)
    {
      UltimateGearComposeRecipe gearComposeRecipe = Config.instance.UltimateGearComposeRecipeList.Find((Predicate<UltimateGearComposeRecipe>) (recipe => recipe.Tier == this.m_subGear2.Tier));
      this.blessChackCount++;
      this.m_nRequireWealth += (long) gearComposeRecipe.MagicPowder;
      totalSuccessRate += gearComposeRecipe.SuccessRate;
    }
    // The center slot effect is hidden unless all three slots are filled. This method never
    // switches the effect on.
    if (this.blessChackCount != 3)
      slotMidCenter.Find("ImageEffect").gameObject.SetActive(false);
    // Integer division truncates the shown rate, so 9050 is displayed as 90.
    rateBg.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_071"], totalSuccessRate / 100);
    this.SuccessRate = totalSuccessRate;
    Transform wealthBg = this.m_trnfDisplay[0].Find("ImageBotLeftBg");
    wealthBg.Find("TextValue").GetComponent<Text>().text = this.m_nRequireWealth.ToString("###,###,##0");
    this.ChangeTextColorTroughCompare(this.m_nOwnWealth + this.m_nUnownWealth, this.m_nRequireWealth, wealthBg.Find("TextValue").GetComponent<Text>());
    // The fail rate is clamped at 0 when the total rate is above 10000; for example, 12000 gives
    // -2000, which becomes 0.
    int failRate = 10000 - this.SuccessRate;
    if (failRate < 0)
      failRate = 0;
    UltimateGearComposeProtectionRecipe protectionRecipe = (UltimateGearComposeProtectionRecipe) null;
    // Takes the first entry whose FailRate threshold is at or below failRate, so the order of the
    // list decides the match. protectionRecipe is used below without a null test, so some entry
    // must match every failRate from 0 up.
    for (int index = 0; index < Config.instance.UltimateGearComposeProtectionRecipeList.Count; ++index)
    {
      if (failRate >= Config.instance.UltimateGearComposeProtectionRecipeList[index].FailRate)
      {
        protectionRecipe = Config.instance.UltimateGearComposeProtectionRecipeList[index];
        break;
      }
    }
    // The item whose id matches the chosen protection recipe supplies the name for the three
    // labels and the target of the click popup.
    Item protectionItem = Config.instance.ItemList.Find((Predicate<Item>) (item => item.ItemId == protectionRecipe.ProtectionItemId));
    this.m_gameUI.ProtectionItemName = Config.instance.Dic[protectionItem.NameKey];
    this.m_trnfDisplay[this.m_nDisplayIndex].Find("SlotComposeProtectionItem/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + protectionRecipe.ProtectionItemId);
    this.m_trnfDisplay[this.m_nDisplayIndex].Find("SlotComposeProtectionItem/Text").GetComponent<Text>().text = Config.instance.Dic[protectionItem.NameKey];
    this.m_trnfDisplay[this.m_nDisplayIndex].Find("SlotComposeProtectionItem/Toggle/Label").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_501"], Config.instance.Dic[protectionItem.NameKey]);
    // Below a 100% rate the label shows held against required protection items. At or above it,
    // the label shows 0 required and SuccessRateExcess records this case; the else-if condition
    // always holds when it is reached.
    if (this.SuccessRate < 10000)
    {
      this.SuccessRateExcess = false;
      this.m_trnfDisplay[this.m_nDisplayIndex].Find("SlotComposeProtectionItem/Label").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_500"], Config.instance.SelectedPlayCharacter.GetItemCount(protectionRecipe.ProtectionItemId), protectionRecipe.ProtectionItemCount);
    }
    else if (this.SuccessRate >= 10000)
    {
      this.SuccessRateExcess = true;
      this.m_trnfDisplay[this.m_nDisplayIndex].Find("SlotComposeProtectionItem/Label").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_500"], Config.instance.SelectedPlayCharacter.GetItemCount(protectionRecipe.ProtectionItemId), 0);
    }
    // Availability compares the held count with the recipe count even when the label shows 0
    // required. A shortage turns the label red; otherwise it is white.
    if (Config.instance.SelectedPlayCharacter.GetItemCount(protectionRecipe.ProtectionItemId) < protectionRecipe.ProtectionItemCount)
    {
      this.isAvailableProtectionItem = false;
      this.m_trnfDisplay[this.m_nDisplayIndex].Find("SlotComposeProtectionItem/Label").GetComponent<Text>().color = (Color) new Color32(byte.MaxValue, (byte) 0, (byte) 0, byte.MaxValue);
    }
    else
    {
      this.isAvailableProtectionItem = true;
      this.m_trnfDisplay[this.m_nDisplayIndex].Find("SlotComposeProtectionItem/Label").GetComponent<Text>().color = (Color) new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
    }
    // Clearing the listeners first keeps repeated UpdateRecipe calls from stacking handlers. Each
    // click then opens only the popup for the current protection item.
    this.m_trnfDisplay[this.m_nDisplayIndex].Find("SlotComposeProtectionItem").GetComponent<Button>().onClick.RemoveAllListeners();
    this.m_trnfDisplay[this.m_nDisplayIndex].Find("SlotComposeProtectionItem").GetComponent<Button>().onClick.AddListener((UnityAction) (() => this.OpenItemPopup(protectionItem)));
  }

  /// <summary>
  /// Reads the transcend recipe for the selected gear's Grade + 1, which must exist. It stores two
  /// resource ids and counts plus gold in fields that SetAlertCode and CheckEnoughResource read
  /// later, then fills the display 1 widgets.
  /// </summary>
  private void ActivateTranscend()
  {
    GearTranscendRecipe recipe = Config.instance.GearTranscendRecipeList.Find((Predicate<GearTranscendRecipe>) (item => item.Grade == this.m_selectedGear.Grade + 1));
    // Converts the rate to whole percent for display; for example, 2550 becomes 25.
    int successRate = recipe.SuccessRate / 100;
    this.m_nRequireWealth = (long) recipe.Gold;
    this.m_nRequireResourceCount1 = recipe.ShineOrichalcumCount;
    this.m_nRequireResourceCount2 = recipe.JewelCount;
    this.m_nOwnResourceCount1 = this.CatchOwnedResourceCount(recipe.ShineOrichalcumId);
    this.m_nOwnResourceCount2 = this.CatchOwnedResourceCount(recipe.JewelId);
    this.m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
    this.m_nUnownResourceCount1 = this.CatchUnownedResourceCount(recipe.ShineOrichalcumId);
    this.m_nUnownResourceCount2 = this.CatchUnownedResourceCount(recipe.JewelId);
    this.m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;
    this.m_nResourceId1 = recipe.ShineOrichalcumId;
    this.m_nResourceId2 = recipe.JewelId;
    // The displayed totals add stacks with the Owned flag set to stacks without it. For example, 3
    // owned plus 2 not owned against a requirement of 6 counts as short.
    int resourceCount1 = this.m_nOwnResourceCount1 + this.m_nUnownResourceCount1;
    int resourceCount2 = this.m_nOwnResourceCount2 + this.m_nUnownResourceCount2;
    Transform slotTopLeft = this.m_trnfDisplay[1].Find("SlotTopLeft");
    // Both top slots are built from the current gear. The left slot hides its arrow, and the right
    // slot then gets the frame and effect sprites for the recipe's grade.
    this.AssembleGearSlot(slotTopLeft, this.m_selectedGear);
    if (this.m_selectedGear.EnchantAwakeningLevel > 0)
      slotTopLeft.Find("TextValue").gameObject.SetActive(true);
    else
      slotTopLeft.Find("TextValue").gameObject.SetActive(false);
    slotTopLeft.Find("ImageArrow").gameObject.SetActive(false);
    Transform slotTopRight = this.m_trnfDisplay[1].Find("SlotTopRight");
    this.AssembleGearSlot(slotTopRight, this.m_selectedGear);
    if (this.m_selectedGear.EnchantAwakeningLevel > 0)
      slotTopRight.Find("TextValue").gameObject.SetActive(true);
    else
      slotTopRight.Find("TextValue").gameObject.SetActive(false);
    // D2 pads the grade to two digits, so grade 5 loads grd_05. The effect sprite is replaced, but
    // its visibility stays as AssembleGearSlot left it: shown only for blessed gear.
    slotTopRight.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + recipe.Grade.ToString("D2"));
    slotTopRight.Find("ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + recipe.Grade.ToString("D2"));
    Transform textUpBP = this.m_trnfDisplay[1].Find("TextUpBP");
    textUpBP.GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_079"], this.m_selectedGear.BattlePoint.ToString("#,###,##0"));
    textUpBP.gameObject.SetActive(true);
    Transform midBg = this.m_trnfDisplay[1].Find("ImageMidBg");
    midBg.Find("TextDescription").gameObject.SetActive(false);
    midBg.Find("Resource").gameObject.SetActive(true);
    Transform resource = this.m_trnfDisplay[1].Find("ImageMidBg/Resource");
    // The left count is wrapped in color 8 through CoverColorToString when short, and shown plain
    // otherwise. The right slot gets its coloring from AssembleResourceSlot instead.
    if (resourceCount1 < this.m_nRequireResourceCount1)
      resource.Find("SlotLeft/TextCount").GetComponent<Text>().text = this.CoverColorToString(8, string.Format(Config.instance.Dic["A05_TXT_082"], resourceCount1, this.m_nRequireResourceCount1));
    else
      resource.Find("SlotLeft/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_082"], resourceCount1, this.m_nRequireResourceCount1);
    // The jewel item must exist in ItemList, because its Name is read directly from the Find
    // result.
    this.AssembleResourceSlot(resource.Find("SlotRight"), resourceCount2, recipe.JewelCount, Config.instance.ItemList.Find((Predicate<Item>) (item => item.ItemId == recipe.JewelId)).Name, recipe.JewelId);
    Transform wealthBg = this.m_trnfDisplay[1].Find("ImageBotLeftBg");
    wealthBg.Find("TextValue").GetComponent<Text>().text = this.m_nRequireWealth.ToString("###,###,##0");
    // Gold is short when OwnGold plus Gold is below recipe.Gold; an equal amount counts as enough.
    this.ChangeTextColorTroughCompare(this.m_nOwnWealth + this.m_nUnownWealth, this.m_nRequireWealth, wealthBg.Find("TextValue").GetComponent<Text>());
    Transform rateBg = this.m_trnfDisplay[1].Find("ImageBotRightBg");
    rateBg.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_077"], successRate.ToString());
    // Characters at VIP level 0 or below see only the base rate. Otherwise the VIP bonus, also
    // converted from hundredths to whole percent, is appended in color 6.
    if (Config.instance.SelectedPlayCharacter.VIPLevel <= 0)
      return;
    int vipSuccessRate = Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalEnchantSuccessRate / 100;
    rateBg.Find("TextValue").GetComponent<Text>().text += this.CoverColorToString(6, string.Format(Config.instance.Dic["A05_TXT_078"], vipSuccessRate));
  }

  /// <summary>
  /// Sets the mode that SetAlertCode reads to choose which checks apply.
  /// </summary>
  private void UseOwnedItem()
  {
    this.m_bUseOwned = true;
  }

  /// <summary>
  /// Clears the mode that SetAlertCode reads, so the unflagged-portion checks apply instead.
  /// </summary>
  private void NotUseOwnedItem()
  {
    this.m_bUseOwned = false;
  }

  /// <summary>
  /// Rebuilds m_nAlertCodeList from scratch on each call. In owned mode, code 1 is added at most
  /// once when some resource is covered by the combined total but not by the owned-flagged part
  /// alone. For example, 2 owned plus 5 not owned against a requirement of 4 gives 7 &gt; 4 and 4
  /// &gt; 2, so code 1 is added. Because the comparisons are strict, a total exactly equal to the
  /// requirement raises nothing.
  /// </summary>
  private void SetAlertCode()
  {
    this.m_nAlertCodeList.Clear();
    long total = 0L;
    int alertCode = 0;
    if (this.m_bUseOwned)
    {
      total = (long) this.m_nOwnResourceCount1 + (long) this.m_nUnownResourceCount1;
      if (total > (long) this.m_nRequireResourceCount1 && this.m_nRequireResourceCount1 > this.m_nOwnResourceCount1)
      {
        alertCode = 1;
        Debug.Log("Shortage Own Resource1");
      }
      total = (long) this.m_nOwnResourceCount2 + (long) this.m_nUnownResourceCount2;
      if (total > (long) this.m_nRequireResourceCount2 && this.m_nRequireResourceCount2 > this.m_nOwnResourceCount2)
      {
        alertCode = 1;
        Debug.Log("Shortage Own Resource2");
      }
      total = this.m_nOwnWealth + this.m_nUnownWealth;
      if (total > this.m_nRequireWealth && this.m_nRequireWealth > this.m_nOwnWealth)
      {
        alertCode = 1;
        Debug.Log("Shortage Own Wealth");
      }
      if (alertCode != 0)
        this.m_nAlertCodeList.Add(alertCode);
    }
    // Code 2 is considered only for gear whose Owned flag is false. In owned mode, any
    // owned-flagged resource count above 0 sets code 2. Otherwise code 2 is set when the combined
    // total covers a cost but the unflagged part alone does not.
    if (!this.m_selectedGear.Owned)
    {
      alertCode = 0;
      if (this.m_bUseOwned)
      {
        if (this.m_nOwnResourceCount1 + this.m_nOwnResourceCount2 > 0)
          alertCode = 2;
      }
      else
      {
        total = (long) this.m_nOwnResourceCount1 + (long) this.m_nUnownResourceCount1;
        if (total > (long) this.m_nRequireResourceCount1 && this.m_nRequireResourceCount1 > this.m_nUnownResourceCount1)
          alertCode = 2;
        total = (long) this.m_nOwnResourceCount2 + (long) this.m_nUnownResourceCount2;
        if (total > (long) this.m_nRequireResourceCount2 && this.m_nRequireResourceCount2 > this.m_nUnownResourceCount2)
          alertCode = 2;
        total = this.m_nOwnWealth + this.m_nUnownWealth;
        if (total > this.m_nRequireWealth && this.m_nRequireWealth > this.m_nUnownWealth)
          alertCode = 2;
      }
      // Code 2 reaches the list only when TempAssistantItemId is nonzero. If any assistant items
      // exist, their counts replace the earlier result: code 2 when owned-flagged assistant items
      // exist, otherwise 0. With no assistant items at all, the resource result is kept.
      if (this.TempAssistantItemId != 0)
      {
        if (this.m_nOwnAssistantItem + this.m_nUnownAssistantItem > 0)
        {
          if (this.m_nOwnAssistantItem > 0)
            alertCode = 2;
          else
            alertCode = 0;
        }
        if (alertCode != 0)
          this.m_nAlertCodeList.Add(alertCode);
      }
    }
  }

  /// <summary>
  /// Type 1 is resource 1, type 2 is resource 2 and type 3 is wealth. The matching shortage flag is
  /// set when the combined held amount is below the requirement and cleared otherwise, so an equal
  /// amount is enough. Any other type leaves both values at 0, takes the else branch and changes no
  /// flag.
  /// </summary>
  private void CheckEnoughResource(int nResourceType)
  {
    long available = 0L;
    long required = 0L;
    switch (nResourceType)
    {
      case 1:
        available = (long) this.m_nOwnResourceCount1 + (long) this.m_nUnownResourceCount1;
        required = (long) this.m_nRequireResourceCount1;
        break;
      case 2:
        available = (long) this.m_nOwnResourceCount2 + (long) this.m_nUnownResourceCount2;
        required = (long) this.m_nRequireResourceCount2;
        break;
      case 3:
        available = this.m_nOwnWealth + this.m_nUnownWealth;
        required = this.m_nRequireWealth;
        break;
    }
    if (available < required)
    {
      switch (nResourceType)
      {
        case 1:
          this.m_bShortageResource1 = true;
          return;
        case 2:
          this.m_bShortageResource2 = true;
          return;
        case 3:
          this.m_bShortageWealth = true;
          return;
        default:
          return;
      }
    }
    else
    {
      switch (nResourceType)
      {
        case 1:
          this.m_bShortageResource1 = false;
          break;
        case 2:
          this.m_bShortageResource2 = false;
          break;
        case 3:
          this.m_bShortageWealth = false;
          break;
      }
    }
  }

  /// <summary>
  /// Selects the gear through CheckContain and continues only when it was found in the inventory
  /// (result 1). An equipped gear or a missing id returns without switching anything.
  /// </summary>
  public void ShortCutCompose(string sAccountHeroGearId)
  {
    int index = this.CheckContain(sAccountHeroGearId, true);
    Debug.Log("m_selectedGear.gearName : " + this.m_selectedGear.ItemName);
    if (index != 1)
      return;
    // On the compose display the inventory handler is called directly. Otherwise, setting
    // Toggle0's isOn raises its onValueChanged, which switches the tab.
    this.m_bIsDirect = true;
    this.m_nInventoryIndex = index;
    if (this.m_nDisplayIndex == 0)
    {
      this.OnChangeInventoryToggleValue(this.m_nInventoryIndex);
    }
    else
    {
      Debug.Log("m_selectedGear.gearName : " + this.m_selectedGear.ItemName);
      this.transform.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
    }
  }

  /// <summary>
  /// CheckContain gives 1 for an inventory match and 0 otherwise. Setting isOn to a value it
  /// already has raises no event, so when the transcend tab is already showing the same index the
  /// left-toggle handler is called directly; a different index switches
  /// Toggles1/Toggle&lt;index&gt; instead.
  /// </summary>
  public void ShortCutTranscend(string sAccountHeroGearId)
  {
    int index = this.CheckContain(sAccountHeroGearId, true);
    this.m_bIsDirect = true;
    if (this.m_nDisplayIndex == 1)
    {
      if (this.m_nInventoryIndex == index)
      {
        this.OnChangeLeftToggleValue(this.m_nInventoryIndex);
      }
      else
      {
        this.m_nInventoryIndex = index;
        this.m_trnfRightDisplay.Find("Toggles1/Toggle" + index).GetComponent<Toggle>().isOn = true;
      }
    }
    else
    {
      this.m_nInventoryIndex = index;
      this.transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
    }
  }

  /// <summary>
  /// Switches to the transcend tab without changing the selected gear, recording isDirect for the
  /// handlers that follow.
  /// </summary>
  public void ShortCutTranscend(bool isDirect)
  {
    this.m_bIsDirect = isDirect;
    this.transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
  }

  /// <summary>
  /// nId is cast straight to Attribute, so it must be a value of that enum.
  /// </summary>
  private void UpdateSelectedGearAttribute(int nId, int nType, float nValue)
  {
    this.m_selectedGear.SetOption((Attribute) nId, nType, nValue);
  }

  /// <summary>
  /// Zeroes every base, option and bless stat on the selected gear. AttackSpeed and MoveSpeed are
  /// floats and get 0.0; the rest get 0 through the cast. Afterward GetIsBlessed returns false for
  /// this gear.
  /// </summary>
  private void ReSetUpdateGearAttr()
  {
    float zero = 0.0f;
    this.m_selectedGear.Strength = (int) zero;
    this.m_selectedGear.Agility = (int) zero;
    this.m_selectedGear.Intelligence = (int) zero;
    this.m_selectedGear.Stamina = (int) zero;
    this.m_selectedGear.MaxHp = (int) zero;
    this.m_selectedGear.MaxMp = (int) zero;
    this.m_selectedGear.PhysicalOffense = (int) zero;
    this.m_selectedGear.MagicalOffense = (int) zero;
    this.m_selectedGear.PhysicalDefense = (int) zero;
    this.m_selectedGear.MagicalDefense = (int) zero;
    this.m_selectedGear.Accuracy = (int) zero;
    this.m_selectedGear.Dodge = (int) zero;
    this.m_selectedGear.Critical = (int) zero;
    this.m_selectedGear.Block = (int) zero;
    this.m_selectedGear.AttackSpeed = zero;
    this.m_selectedGear.MoveSpeed = zero;
    this.m_selectedGear.OptStrength = (int) zero;
    this.m_selectedGear.OptAgility = (int) zero;
    this.m_selectedGear.OptIntelligence = (int) zero;
    this.m_selectedGear.OptStamina = (int) zero;
    this.m_selectedGear.OptMaxHp = (int) zero;
    this.m_selectedGear.OptMaxMp = (int) zero;
    this.m_selectedGear.OptPhysicalOffense = (int) zero;
    this.m_selectedGear.OptMagicalOffense = (int) zero;
    this.m_selectedGear.OptPhysicalDefense = (int) zero;
    this.m_selectedGear.OptMagicalDefense = (int) zero;
    this.m_selectedGear.OptAccuracy = (int) zero;
    this.m_selectedGear.OptDodge = (int) zero;
    this.m_selectedGear.OptCritical = (int) zero;
    this.m_selectedGear.OptBlock = (int) zero;
    this.m_selectedGear.OptAttackSpeed = zero;
    this.m_selectedGear.OptMoveSpeed = zero;
    this.m_selectedGear.OptPhysicalOffenseAmp = (int) zero;
    this.m_selectedGear.OptMagicalOffenseAmp = (int) zero;
    this.m_selectedGear.OptHpAmp = (int) zero;
    this.m_selectedGear.OptMpAmp = (int) zero;
    this.m_selectedGear.OptHpPerSecond = (int) zero;
    this.m_selectedGear.OptMpPerSecond = (int) zero;
    this.m_selectedGear.OptHpPerHit = (int) zero;
    this.m_selectedGear.OptMpPerHit = (int) zero;
    this.m_selectedGear.OptAddDamage = (int) zero;
    this.m_selectedGear.OptDamageReduction = (int) zero;
    this.m_selectedGear.OptDamageReflex = (int) zero;
    this.m_selectedGear.OptAllStat = (int) zero;
    this.m_selectedGear.BlessStrength = (int) zero;
    this.m_selectedGear.BlessAgility = (int) zero;
    this.m_selectedGear.BlessIntelligence = (int) zero;
    this.m_selectedGear.BlessStamina = (int) zero;
    this.m_selectedGear.BlessCritical = (int) zero;
  }

  /// <summary>
  /// Searches the equipped gear first and then the inventory slots of type 1, which are cast to
  /// HeroGear. It returns 0 both for an equipped match and for no match, and 1 only for an
  /// inventory match. With bSelection set, m_selectedGear changes only when the id is found.
  /// </summary>
  private int CheckContain(string sAccountHeroGearId, bool bSelection)
  {
    for (int index = 0; index < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; ++index)
    {
      HeroGear heroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[index].HeroGear;
      if (heroGear.AccountHeroGearId == sAccountHeroGearId)
      {
        if (bSelection)
          this.m_selectedGear = heroGear;
        return 0;
      }
    }
    for (int index = 0; index < Config.instance.SelectedPlayCharacter.InventoryList.Count; ++index)
    {
      if (Config.instance.SelectedPlayCharacter.InventoryList[index].SlotItemType == (byte) 1)
      {
        HeroGear heroGear = (HeroGear) Config.instance.SelectedPlayCharacter.InventoryList[index].SlotItem;
        if (heroGear.AccountHeroGearId == sAccountHeroGearId)
        {
          if (bSelection)
            this.m_selectedGear = heroGear;
          return 1;
        }
      }
    }
    return 0;
  }

  /// <summary>
  /// Adds up Count over every type-2 inventory stack whose item id matches and whose Owned flag is
  /// set, so several stacks of the same item are summed together.
  /// </summary>
  private int CatchOwnedResourceCount(int nItemID)
  {
    List<InventorySlot> inventoryList = Config.instance.SelectedPlayCharacter.InventoryList;
    int count = 0;
    for (int index = 0; index < inventoryList.Count; ++index)
    {
      if (inventoryList[index].SlotItemType == (byte) 2)
      {
        HeroItem slotItem = (HeroItem) inventoryList[index].SlotItem;
        if (slotItem.Item.ItemId == nItemID && slotItem.Owned)
          count += (int) inventoryList[index].Count;
      }
    }
    return count;
  }

  /// <summary>
  /// Mirrors CatchOwnedResourceCount but counts only the matching stacks whose Owned flag is clear.
  /// The two results together give the full held amount.
  /// </summary>
  private int CatchUnownedResourceCount(int nItemID)
  {
    List<InventorySlot> inventoryList = Config.instance.SelectedPlayCharacter.InventoryList;
    int count = 0;
    for (int index = 0; index < inventoryList.Count; ++index)
    {
      if (inventoryList[index].SlotItemType == (byte) 2)
      {
        HeroItem slotItem = (HeroItem) inventoryList[index].SlotItem;
        if (slotItem.Item.ItemId == nItemID && !slotItem.Owned)
          count += (int) inventoryList[index].Count;
      }
    }
    return count;
  }

  /// <summary>
  /// Index 0 resets the panel through the left-toggle handler. Index 1 or 2 turns off auto fusion,
  /// empties that sub slot and refreshes the inventory. The right slot's arrow stays visible only
  /// while the left sub slot is filled. Every index, including unknown ones, then hides the select
  /// mark, empties the center slot and recomputes the recipe and the added values.
  /// </summary>
  private void OnCancelSlot(int nCancelIndex)
  {
    switch (nCancelIndex)
    {
      case 0:
        this.OnChangeLeftToggleValue(0);
        break;
      case 1:
        this.m_bAutoFusion = false;
        this.DisassembleItemSlot(this.m_trnfDisplay[0].Find("SlotBotLeft"));
        this.m_trnfDisplay[0].Find("SlotBotLeft/ImageNoItem").gameObject.SetActive(true);
        this.m_trnfDisplay[0].Find("SlotBotLeft/ImageArrow").gameObject.SetActive(true);
        this.m_trnfDisplay[0].Find("SlotBotLeft/ButtonDelete").gameObject.SetActive(false);
        this.m_subGear1 = (HeroGear) null;
        if (this.m_subGear2 == null)
          this.m_trnfDisplay[0].Find("SlotBotRight/ImageArrow").gameObject.SetActive(false);
        this.ActivateInventory();
        break;
      case 2:
        this.m_bAutoFusion = false;
        this.DisassembleItemSlot(this.m_trnfDisplay[0].Find("SlotBotRight"));
        this.m_trnfDisplay[0].Find("SlotBotRight/ImageNoItem").gameObject.SetActive(true);
        this.m_trnfDisplay[0].Find("SlotBotRight/ButtonDelete").gameObject.SetActive(false);
        if (this.m_subGear1 == null)
          this.m_trnfDisplay[0].Find("SlotBotRight/ImageArrow").gameObject.SetActive(false);
        else
          this.m_trnfDisplay[0].Find("SlotBotRight/ImageArrow").gameObject.SetActive(true);
        this.m_subGear2 = (HeroGear) null;
        this.ActivateInventory();
        break;
    }
    this.m_trnfSelectMark.gameObject.SetActive(false);
    this.DisassembleItemSlot(this.m_trnfDisplay[0].Find("SlotMidCenter"));
    this.UpdateRecipe();
    this.UpdateAddValue();
  }

  /// <summary>
  /// Blessed means the five bless stats sum to more than 0, so all zeros, as left by
  /// ReSetUpdateGearAttr, reads as not blessed.
  /// </summary>
  private bool GetIsBlessed(HeroGear heroGear)
  {
    return heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStrength + heroGear.BlessStamina + heroGear.BlessCritical > 0;
  }

  /// <summary>
  /// Uses color 8 when origin is below target and color 1 otherwise, so an equal amount shows as
  /// sufficient.
  /// </summary>
  private void ChangeTextColorTroughCompare(long origin, long target, Text text)
  {
    if (origin < target)
      text.color = (Color) this.GetColor32(8);
    else
      text.color = (Color) this.GetColor32(1);
  }

  /// <summary>
  /// Fills a gear slot with its icon, a grade frame, and an awakening text shown only above level
  /// 0. The effect is shown only for blessed gear, the lock only when Owned is set, and the tier
  /// text is colored last.
  /// </summary>
  private void AssembleGearSlot(Transform trnf, HeroGear gear)
  {
    trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId);
    trnf.Find("ImageItem").gameObject.SetActive(true);
    trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("D2"));
    trnf.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], gear.EnchantAwakeningLevel);
    trnf.Find("TextValue").gameObject.SetActive(false);
    if (this.GetIsBlessed(gear))
    {
      trnf.Find("ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + gear.Grade.ToString("D2"));
      trnf.Find("ImageEffect").gameObject.SetActive(true);
    }
    else
      trnf.Find("ImageEffect").gameObject.SetActive(false);
    if (gear.Owned)
      trnf.Find("ImageLock").gameObject.SetActive(true);
    else
      trnf.Find("ImageLock").gameObject.SetActive(false);
    if (gear.EnchantAwakeningLevel > 0)
    {
      trnf.Find("TextValue").gameObject.SetActive(true);
      trnf.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], gear.EnchantAwakeningLevel);
    }
    else
      trnf.Find("TextValue").gameObject.SetActive(false);
    this.SetTierTextColor(trnf.Find("TextTier"), gear);
  }

  /// <summary>
  /// Element details appear only for GearType below 400 with AttrEnchantLevel above 0. In every
  /// other case the no-element text is shown instead.
  /// </summary>
  private void AssembleGearTab(Transform trnf, HeroGear gear)
  {
    trnf.Find("TextName").GetComponent<Text>().text = gear.ItemName;
    if (gear.GearType < 400)
    {
      if (gear.AttrEnchantLevel > 0)
      {
        // The elemental id is the material item id mod 100, so 30512 gives 12. It is written back
        // onto the gear before ElementalName is read.
        gear.ElementalId = gear.attrEnchantMaterialItemId % 100;
        trnf.Find("TextNoElement").gameObject.SetActive(false);
        trnf.Find("ImageElement").gameObject.SetActive(true);
        trnf.Find("TextElement").gameObject.SetActive(true);
        trnf.Find("ImageElement").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + gear.ElementalId);
        trnf.Find("TextElement").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_041"], gear.ElementalName, gear.AttrEnchantLevel);
      }
      else
      {
        trnf.Find("TextNoElement").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_177"];
        trnf.Find("TextNoElement").gameObject.SetActive(true);
        trnf.Find("ImageElement").gameObject.SetActive(false);
        trnf.Find("TextElement").gameObject.SetActive(false);
      }
    }
    else
    {
      trnf.Find("TextNoElement").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_177"];
      trnf.Find("TextNoElement").gameObject.SetActive(true);
      trnf.Find("ImageElement").gameObject.SetActive(false);
      trnf.Find("TextElement").gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Sets the item icon and shows the lock only when the item's Owned flag is set.
  /// </summary>
  private void AssembleItemSlot(Transform trnf, HeroItem item)
  {
    trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
    trnf.Find("ImageItem").gameObject.SetActive(true);
    if (item.Owned)
      trnf.Find("ImageLock").gameObject.SetActive(true);
    else
      trnf.Find("ImageLock").gameObject.SetActive(false);
  }

  /// <summary>
  /// Shows the icon, name and held/required text, in color 8 when short and color 1 otherwise. It
  /// rebinds the click to the popup for nItemId, so that id must exist in ItemList, and then
  /// activates the slot.
  /// </summary>
  private void AssembleResourceSlot(Transform trnf, int nResourceCount, int nRequireCount, string sName, int nItemId)
  {
    trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + nItemId);
    trnf.Find("TextName").GetComponent<Text>().text = sName;
    if (nResourceCount < nRequireCount)
      trnf.Find("TextCount").GetComponent<Text>().color = (Color) this.GetColor32(8);
    else
      trnf.Find("TextCount").GetComponent<Text>().color = (Color) this.GetColor32(1);
    trnf.Find("TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_101"], nResourceCount, nRequireCount);
    trnf.GetComponent<Button>().onClick.RemoveAllListeners();
    trnf.GetComponent<Button>().onClick.AddListener((UnityAction) (() => this.OpenItemPopup(Config.instance.ItemList.Find((Predicate<Item>) (item => item.ItemId == nItemId)))));
    trnf.gameObject.SetActive(true);
  }
}
