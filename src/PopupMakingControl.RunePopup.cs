/*
 * Builds and manages the refinery's popups: gear option rows, an item info popup, and a two-step
 * rune picker where a rune type toggle is chosen first and then a grade toggle. Availability is
 * worked out from the selected character's inventory by adding up stack counts of owned and
 * unowned copies of an item id. OpenRunePopup resets the picker state, OnSelectRuneId and
 * OnCheckRuneCount update it as toggles change, and OnApplyRunePopup turns the chosen type and
 * grade into m_nSelectedRuneId before calling ExtraWorkMountRune. Buttons and toggles clear their
 * listeners before new ones are added, so reopening a popup does not stack handlers.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;

public partial class PopupMakingControl : MonoBehaviour {
    private void CloseGearPopup(Transform trnf) {
        // Every generated row under TextOptionChange is removed. Unity's Destroy only takes effect
        // at the end of the frame, so childCount stays the same while this index loop runs.
        Transform trnfOptContent = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");
        for (int i = 0; i < trnfOptContent.childCount; ++i) {
            Destroy(trnfOptContent.GetChild(i).gameObject);
        }
        // The rare list keeps its fixed Button and TextNo children and loses only the rows added
        // to it.
        trnfOptContent = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");
        for (int i = 0; i < trnfOptContent.childCount; ++i) {
            if (trnfOptContent.GetChild(i).name == "Button" || trnfOptContent.GetChild(i).name == "TextNo") continue;
            Destroy(trnfOptContent.GetChild(i).gameObject);
        }
        // A normalized position of 1 puts the scroll view back at the top for the next time it
        // opens.
        trnf.Find("ImageEquipmentOptions/Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;

        trnf.gameObject.SetActive(false);
        trnf.Find("ImageEquipmentOptions").gameObject.SetActive(false);
        trnf.Find("ImageEquipmentInfo").gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills an existing option row rather than creating one. The value is always shown through
    /// Mathf.Abs, so -5 and 5 give the same text.
    /// </summary>
    private void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue) {
        trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
        trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
    }

    /// <summary>
    /// Colored variant: the attribute name is wrapped by CoverColorToString, and the sign of the
    /// value picks the format, A03_TXT_209 for positive and A03_TXT_210 for negative. Each format
    /// gets the hex color as argument 0 and the absolute value as argument 1. A value of exactly 0
    /// matches neither branch, so the sub-text keeps whatever the row already had.
    /// </summary>
    private void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue, int nColor) {
        trnfOpt.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
        if(nOptValue > 0) {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
        else if(nOptValue < 0) {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
    }

    private void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue) {
        // Clones the m_trnfTextOpt template under trnfParent and names it "TextOpt" plus the
        // attribute id, so attribute 12 becomes "TextOpt12". Anchors, offsets, scale and rotation
        // are then reset so the clone sits flush in the parent.
        Transform trnfOpt = Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
        RectTransform rect = trnfOpt.GetComponent<RectTransform>();
        rect.SetParent(trnfParent);
        rect.name = "TextOpt" + nAttributeId;
        rect.anchoredPosition3D = new Vector3(0, 0, 0);
        rect.offsetMax = new Vector2(0, 1f);
        rect.offsetMin = new Vector2(0, 1f);
        rect.localScale = new Vector3(1f, 1f, 1f);
        rect.localEulerAngles = new Vector3(0, 0, 0);

        trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
        trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
    }

    /// <summary>
    /// Same row creation as the overload above, followed by the sign-based colored formatting used
    /// in AssembleInfoOpt.
    /// </summary>
    private void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue, int nColor) {
        Transform trnfOpt = Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
        RectTransform rect = trnfOpt.GetComponent<RectTransform>();
        rect.SetParent(trnfParent);
        rect.name = "TextOpt" + nAttributeId;
        rect.anchoredPosition3D = new Vector3(0, 0, 0);
        rect.offsetMax = new Vector2(0, 1f);
        rect.offsetMin = new Vector2(0, 1f);
        rect.localScale = new Vector3(1f, 1f, 1f);
        rect.localEulerAngles = new Vector3(0, 0, 0);
        
        trnfOpt.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
        if(nOptValue > 0) {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
        else if(nOptValue < 0) {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
    }

    private void OpenItemPopup(Item item) {
        // The event is raised before anything under PopupInfo is looked up or filled.
        CreateInfoPopupEvent.Invoke();

        Transform trnfItemInfo = m_trnfRefinery.Find("PopupInfo/ImageItemInfo");
        trnfItemInfo.Find("ItemName").GetComponent<Text>().text = item.Name;
        trnfItemInfo.Find("Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
        Debug.Log(item.Grade);
        trnfItemInfo.Find("Item/ImageItem").gameObject.SetActive(true);
        // The grade is padded to two digits for the frame sprite name, so grade 3 loads "grd_03".
        trnfItemInfo.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
        trnfItemInfo.Find("Item/ImageBelong").gameObject.SetActive(false);
        trnfItemInfo.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;
        // The level text turns color 8 only when a required level exists and is above the
        // character's TotalLevel. Otherwise, including when no level is set, it uses color 1.
        if (item.CsRequiredHeroLevel.HasValue && item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel) {
            trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(8);
            trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
        }
        else {
            trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(1);
            trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
        }
        // When CsRequiredHeroLevel has no value, Nullable ToString returns an empty string, so the
        // format gets an empty level.
        trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel.ToString());

        trnfItemInfo.Find("TextDescription").GetComponent<Text>().text = item.Description;
        // The format inserts group separators and always shows at least one digit: 1234567 becomes
        // "1,234,567" and 0 becomes "0".
        trnfItemInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = item.SellingPrice.ToString("#,###,##0");

        m_trnfRefinery.Find("PopupInfo").gameObject.SetActive(true);
        trnfItemInfo.gameObject.SetActive(true);
        
        trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        // The close handler hides trnfItemInfo.parent, which is the PopupInfo container, together
        // with the info panel itself.
        trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => CloseItemPopup(trnfItemInfo.parent));
        InsertSoundEvent(trnfItemInfo.Find("ButtonClose"), 2);
    }

    /// <summary>
    /// Hides both the container and its ImageItemInfo child, so the next OpenItemPopup call has to
    /// switch both back on.
    /// </summary>
    private void CloseItemPopup(Transform trnfItem) {
        trnfItem.gameObject.SetActive(false);
        trnfItem.Find("ImageItemInfo").gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the localized labels on the weapon rune picker. The armor version uses the same paths
    /// and differs only in the five rune type labels. The grade labels, description and apply text
    /// are shared between the two.
    /// </summary>
    public void InitWeaponRunePopupString() {
        Transform trnfRunePopupBackground = m_trnfRefinery.Find("PopupSelectWeaponRune/PopupBackground");
        trnfRunePopupBackground.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_007"];
        trnfRunePopupBackground.Find("ImageBoard/Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_147"];
        trnfRunePopupBackground.Find("ImageBoard/Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_148"];
        trnfRunePopupBackground.Find("ImageBoard/Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_149"];
        trnfRunePopupBackground.Find("ImageBoard/Toggles/Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_150"];
        trnfRunePopupBackground.Find("ImageBoard/Toggles/Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_151"];
        trnfRunePopupBackground.Find("ImageBoard/ImageBotBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_157"];
        trnfRunePopupBackground.Find("ImageBoard/ImageBotBg/Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_124"];
        trnfRunePopupBackground.Find("ImageBoard/ImageBotBg/Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_125"];
        trnfRunePopupBackground.Find("ImageBoard/ImageBotBg/Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_126"];
        trnfRunePopupBackground.Find("ImageBoard/ImageBotBg/Toggles/Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_127"];
        trnfRunePopupBackground.Find("ImageBoard/ImageBotBg/Toggles/Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_128"];
        trnfRunePopupBackground.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_046"];
    }

    public void InitArmorRunePopupString() {
        Transform trnfRunePopupBackground = m_trnfRefinery.Find("PopupSelectArmorRune/PopupBackground");
        trnfRunePopupBackground.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_007"];
        trnfRunePopupBackground.Find("ImageBoard/Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_152"];
        trnfRunePopupBackground.Find("ImageBoard/Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_153"];
        trnfRunePopupBackground.Find("ImageBoard/Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_154"];
        trnfRunePopupBackground.Find("ImageBoard/Toggles/Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_155"];
        trnfRunePopupBackground.Find("ImageBoard/Toggles/Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_156"];
        trnfRunePopupBackground.Find("ImageBoard/ImageBotBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_157"];
        trnfRunePopupBackground.Find("ImageBoard/ImageBotBg/Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_124"];
        trnfRunePopupBackground.Find("ImageBoard/ImageBotBg/Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_125"];
        trnfRunePopupBackground.Find("ImageBoard/ImageBotBg/Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_126"];
        trnfRunePopupBackground.Find("ImageBoard/ImageBotBg/Toggles/Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_127"];
        trnfRunePopupBackground.Find("ImageBoard/ImageBotBg/Toggles/Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_128"];
        trnfRunePopupBackground.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_046"];
    }

    private void OpenRunePopup(int nType) {
        // A gear type below 300 uses rune item ids 4001 to 4005 and any other type uses 5001 to
        // 5005. Each id is built by adding the toggle position plus one to this base.
        int nRuneGearType = m_selectedGear.GearType < 300 ? 4000 : 5000;

        Transform trnfRunePopup;
        if (nType == 1) {
            CreateSelectWeaponRuneEvent.Invoke();
            trnfRunePopup = m_trnfRefinery.Find("PopupSelectWeaponRune/PopupBackground");
            // m_nRuneMakeMinCost ends up as the smallest Count among recipes of RecipeType 2. For
            // counts 10, 30 and 60 it is 10. If there are no such recipes it stays int.MaxValue,
            // and every type toggle below is then dimmed unless a total reaches that value. Both
            // branches compute the same minimum.
            m_nRuneMakeMinCost = int.MaxValue;
            for (int i = 0; i < Config.instance.RecipeList.Count; i++) {
                int n = Config.instance.RecipeList[i].RecipeType == 2 ? Config.instance.RecipeList[i].Count : int.MaxValue;
                if (m_nRuneMakeMinCost > n) {
                    m_nRuneMakeMinCost = n;
                }
            }
        }
        else {
            CreateSelectArmorRuneEvent.Invoke();
            trnfRunePopup = m_trnfRefinery.Find("PopupSelectArmorRune/PopupBackground");
            m_nRuneMakeMinCost = int.MaxValue;
            for (int i = 0; i < Config.instance.RecipeList.Count; i++) {
                int n = Config.instance.RecipeList[i].RecipeType == 2 ? Config.instance.RecipeList[i].Count : int.MaxValue;
                if (m_nRuneMakeMinCost > n) {
                    m_nRuneMakeMinCost = n;
                }
            }
        }

        Transform trnfToggles = trnfRunePopup.Find("ImageBoard/Toggles");
        Transform trnfGrdToggles = trnfRunePopup.Find("ImageBoard/ImageBotBg/Toggles");
        trnfRunePopup.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfRunePopup.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => OnCloseRunePopup(trnfRunePopup));
        trnfRunePopup.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfRunePopup.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() => OnApplyRunePopup(trnfRunePopup));
        InsertSoundEvent(trnfRunePopup.Find("ButtonClose"), 2);
        InsertSoundEvent(trnfRunePopup.Find("ButtonApply"), 2);
        
        // Index i runs 1..5 for item ids but toggles are named Toggle0..Toggle4, hence the i - 1.
        // A type is dimmed when the owned plus unowned total is below the minimum cost, so an
        // exact match is enough.
        for (int i = 1; i < 6; i++) {
            // Example: with a minimum cost of 10, seven owned plus two unowned copies make 9,
            // which is below 10, so that toggle is disabled and its ImageDim overlay is shown.
            if (CatchOwnedResourceCount(nRuneGearType + i) + CatchUnownedResourceCount(nRuneGearType + i) < m_nRuneMakeMinCost) {
                trnfToggles.Find("Toggle" + (i - 1)).GetComponent<Toggle>().interactable = false;
                trnfToggles.Find("Toggle" + (i - 1) + "/ImageDim").gameObject.SetActive(true);
            }
            else {
                trnfToggles.Find("Toggle" + (i - 1)).GetComponent<Toggle>().interactable = true;
                trnfToggles.Find("Toggle" + (i - 1) + "/ImageDim").gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < 5; i++) {
            // tmpIndex copies the loop variable so each lambda keeps its own index instead of
            // sharing the final loop value.
            int tmpIndex = i;
            trnfToggles.Find("Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            trnfToggles.Find("Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.AddListener((value) => {
                // Only the switch to on is handled, so the off event sent to the previously
                // selected toggle does nothing. Toggle 2, for example, selects rune type base plus
                // 3.
                if (value) {
                    OnSelectRuneId(trnfRunePopup, (nRuneGearType + tmpIndex + 1));
                    OnCheckRuneCount(trnfRunePopup);
                }
            });
            InsertSoundEvent(trnfToggles.Find("Toggle" + tmpIndex), 2);
        }

        for (int i = 0; i < 5; i++) {
            int tmpIndex = i;
            trnfGrdToggles.Find("Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            trnfGrdToggles.Find("Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.AddListener((value) => {
                // Grade toggles run in reverse order: Toggle0 sets grade 5 and Toggle4 sets grade
                // 1. OnCheckRuneCount relies on this when it maps recipes to children with 4 - i.
                if (value) OnSelectRuneGrade(5 - tmpIndex);
            });
            InsertSoundEvent(trnfGrdToggles.Find("Toggle" + tmpIndex), 2);
        }

        // Each opening starts with nothing chosen. Apply stays disabled and the grade toggles stay
        // hidden until a rune type is picked, and all three selection fields are zeroed before the
        // popup is shown.
        trnfRunePopup.Find("ButtonApply").GetComponent<Button>().interactable = false;
        trnfRunePopup.Find("ImageBoard/ImageBotBg/Toggles").GetComponent<ToggleGroup>().SetAllTogglesOff();
        trnfRunePopup.Find("ImageBoard/ImageBotBg/TextDescription").gameObject.SetActive(true);
        trnfRunePopup.Find("ImageBoard/ImageBotBg/Toggles").gameObject.SetActive(false);
        m_nSelectedRuneId = 0;
        m_nSelectedRuneType = 0;
        m_nSelectedRuneGrade = 0;
        trnfRunePopup.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Closing discards the selection and clears the type toggles, so Apply has nothing to act on
    /// afterwards.
    /// </summary>
    private void OnCloseRunePopup(Transform trnfRunePopup) {
        m_nSelectedRuneId = 0;
        m_nSelectedRuneType = 0;
        m_nSelectedRuneGrade = 0;

        trnfRunePopup.parent.gameObject.SetActive(false);
        SetAllToggleOff(trnfRunePopup.Find("ImageBoard/Toggles"));
    }

    private void OnApplyRunePopup(Transform trnfRunePopup) {
        trnfRunePopup.parent.gameObject.SetActive(false);
        // Builds the rune id from type and grade: type 4003 at grade 2 gives 4003 + 2000 + 5 =
        // 6008. With no grade chosen, grade 0 gives type + 1995, which is why the check below
        // tests the grade and not only the id.
        m_nSelectedRuneId = m_nSelectedRuneType + 2000 + 5 * (m_nSelectedRuneGrade - 1);
        SetAllToggleOff(trnfRunePopup.Find("ImageBoard/Toggles"));

        if (m_nSelectedRuneGrade != 0 && m_nSelectedRuneId != 0) {
            ExtraWorkMountRune();
        }
    }

    /// <summary>
    /// The grade toggles are cleared whenever the type changes. The popup object is switched off
    /// and back on around that reset.
    /// </summary>
    private void OnSelectRuneId(Transform trnfRunePopup, int nRuneType) {
        trnfRunePopup.gameObject.SetActive(false);
        SetAllToggleOff(trnfRunePopup.Find("ImageBoard/ImageBotBg/Toggles"));
        trnfRunePopup.gameObject.SetActive(true);
        // m_nSelectedRuneId is 0 from OpenRunePopup until an apply sets it. So the grade panel is
        // revealed and Apply enabled only on the first type choice after opening.
        if (m_nSelectedRuneId == 0) {
            trnfRunePopup.Find("ImageBoard/ImageBotBg/TextDescription").gameObject.SetActive(false);
            trnfRunePopup.Find("ImageBoard/ImageBotBg/Toggles").gameObject.SetActive(true);        
            trnfRunePopup.Find("ButtonApply").GetComponent<Button>().interactable = true;
        }

        m_nSelectedRuneType = nRuneType;
    }

    private void OnCheckRuneCount(Transform trnfRunePopup) {
        Transform trnfToggles = trnfRunePopup.Find("ImageBoard/ImageBotBg/Toggles");
        List<Recipe> lstRuneRecipe = new List<Recipe>();
        lstRuneRecipe.Clear();
        // Collects the RecipeType 2 recipes whose PieceId matches the chosen rune type, then sorts
        // them so the cheapest comes first. Ties compare equal, and List.Sort may leave them in
        // any order.
        lstRuneRecipe = Config.instance.RecipeList.FindAll(recipe => recipe.RecipeType == 2 && recipe.PieceId == m_nSelectedRuneType);
        lstRuneRecipe.Sort(delegate (Recipe recipe1, Recipe recipe2) {
            if (recipe1.Count > recipe2.Count) return 1;
            else if (recipe1.Count == recipe2.Count) return 0;
            else return -1;
        });
        int nRuneCount = 0;
        // Clearing the grade here means a grade picked for an earlier type is dropped after every
        // type change.
        m_nSelectedRuneGrade = 0;

        nRuneCount = CatchOwnedResourceCount(m_nSelectedRuneType) + CatchUnownedResourceCount(m_nSelectedRuneType);
        for (int i = 0; i < trnfToggles.childCount; i++) {
            // The i-th cheapest recipe controls child 4 - i, which sets grade i + 1. Example: with
            // counts 5, 10, 20, 40, 80 and 12 copies, grades 1 and 2 become selectable and grades
            // 3 to 5 are disabled.
            if (lstRuneRecipe[i].Count <= nRuneCount) {
                trnfToggles.GetChild(4-i).GetComponent<Toggle>().interactable = true;
            }
            else {
                trnfToggles.GetChild(4-i).GetComponent<Toggle>().interactable = false;
            }
        }
    }

    private void OnSelectRuneGrade(int nGrade) {
        m_nSelectedRuneGrade = nGrade;
    }

    /// <summary>
    /// Opens the acquisition popup for the shortage category that matches an item id. Ids 0 and 1
    /// are special entries, and both rune ranges share one category. Any id not listed returns
    /// without raising the event.
    /// </summary>
    private void CallGetWay(int nItemId) {
        switch (nItemId) {
        case 0:
            OpenGetWayEvent.Invoke(ShortageItem.TotalGold, m_trnfRefinery);
            break;
        case 1:
            OpenGetWayEvent.Invoke(ShortageItem.Dia, m_trnfRefinery);
            break;
        case 4001:
        case 4002:
        case 4003:
        case 4004:
        case 4005:
            OpenGetWayEvent.Invoke(ShortageItem.MagicPowder, m_trnfRefinery);
            break;
        case 5001:
        case 5002:
        case 5003:
        case 5004:
        case 5005:
            OpenGetWayEvent.Invoke(ShortageItem.MagicPowder, m_trnfRefinery);
            break;
        case 8001:
        case 8002:
        case 8003:
        case 8004:
            OpenGetWayEvent.Invoke(ShortageItem.JewelPiece, m_trnfRefinery);
            break;
        case 10001:
            OpenGetWayEvent.Invoke(ShortageItem.Orichalcum, m_trnfRefinery);
            break;
        case 11001:
            OpenGetWayEvent.Invoke(ShortageItem.MoonStone, m_trnfRefinery);
            break;
        case 17001:
            OpenGetWayEvent.Invoke(ShortageItem.MarblePiece, m_trnfRefinery);
            break;
        case 17002:
            OpenGetWayEvent.Invoke(ShortageItem.DoubtPiece, m_trnfRefinery);
            break;
        default:
            return;
        }
    }

    private void SelectRemovingRune(int nSocketNo) {
        // Only records the socket number. Nothing else in this popup code reads it.
        m_nSelectedSocketNo = nSocketNo;
    }

    /// <summary>
    /// Looks in equipped gear first and then in inventory gear slots. It returns 0 for an equipped
    /// match and 1 for an inventory match, and also 0 when nothing matches. When bSelection is
    /// true, a match is stored in m_selectedGear.
    /// </summary>
    private int CheckContain(string sAccountHeroGearId, bool bSelection) {
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++) {
            HeroGear heroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear;
            if (heroGear.AccountHeroGearId == sAccountHeroGearId) {
                if (bSelection) {
                    m_selectedGear = heroGear;
                }
                return 0;
            }
        }
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++) {
            if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == InventorySlotType.HeroGear) {
                HeroGear heroGear = (HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem;
                if (heroGear.AccountHeroGearId == sAccountHeroGearId) {
                    if (bSelection) {
                        m_selectedGear = heroGear;
                    }
                    return 1;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Adds up slot counts across every HeroItem slot with the given id whose Owned flag is true.
    /// Split stacks of 99 and 10 give 109. Other slot types are skipped.
    /// </summary>
    private int CatchOwnedResourceCount(int nItemID) {
        List<InventorySlot> lstInven = Config.instance.SelectedPlayCharacter.InventoryList;
        int nCount = 0;

        for (int i = 0; i < lstInven.Count; i++) {
            if (lstInven[i].SlotItemType == InventorySlotType.HeroItem) {
                HeroItem heroItem = (HeroItem)lstInven[i].SlotItem;
                if (heroItem.Item.ItemId == nItemID && heroItem.Owned) {
                    nCount += lstInven[i].Count;
                }
            }
        }
        return nCount;
    }

    /// <summary>
    /// Mirror of CatchOwnedResourceCount that counts only slots whose Owned flag is false. Adding
    /// the two together gives the full total that the rune checks use.
    /// </summary>
    private int CatchUnownedResourceCount(int nItemID) {
        List<InventorySlot> lstInven = Config.instance.SelectedPlayCharacter.InventoryList;
        int nCount = 0;

        for (int i = 0; i < lstInven.Count; i++) {
            if (lstInven[i].SlotItemType == InventorySlotType.HeroItem) {
                HeroItem heroItem = (HeroItem)lstInven[i].SlotItem;
                if (heroItem.Item.ItemId == nItemID && heroItem.Owned == false) {
                    nCount += lstInven[i].Count;
                }
            }
        }
        return nCount;
    }

    private bool CheckSurplusSlot(int nResourceType) {
        // Free slots are the slot capacity minus the number of occupied slots. Any free slot
        // returns true straight away.
        int nSurplusSlot = Config.instance.SelectedPlayCharacter.InventorySlotCount - Config.instance.SelectedPlayCharacter.InventoryList.Count;
        int nResourceId = 0;
        int nResourceCount = 0;
        int nRequireResourceCount = 0;
        bool isUseOwned = m_bUseOwned;

        // A resource type of 1 or 2 picks the matching resource id and required count, and any
        // other value falls back to resource 1.
        switch (nResourceType) {
        case 1:
            nResourceId = m_nResourceId1;
            nResourceCount = CatchOwnedResourceCount(m_nResourceId1) + CatchUnownedResourceCount(m_nResourceId1);
            nRequireResourceCount = m_nRequireResourceCount1;
            break;
        case 2:
            nResourceId = m_nResourceId2;
            nResourceCount = CatchOwnedResourceCount(m_nResourceId2) + CatchUnownedResourceCount(m_nResourceId2);
            nRequireResourceCount = m_nRequireResourceCount2;
            break;
        default:
            nResourceId = m_nResourceId1;
            nResourceCount = CatchOwnedResourceCount(m_nResourceId1) + CatchUnownedResourceCount(m_nResourceId1);
            nRequireResourceCount = m_nRequireResourceCount1;
            break;
        }
        if (nSurplusSlot > 0) return true;
        else {
            // With a full inventory, the branch works out whether the produced item goes to the
            // owned or the unowned pool. When m_bUseOwned is set, the owned pool is used if any
            // owned copies of the resource or any OwnGold exist. Otherwise the owned pool is used
            // when the unowned resource or Gold falls short of the requirement.
            if (m_bUseOwned) {
                if (CatchOwnedResourceCount(nResourceId) > 0 || Config.instance.SelectedPlayCharacter.OwnGold > 0) isUseOwned = true;
                else isUseOwned = false;
            }
            else {
                if (CatchUnownedResourceCount(nResourceId) < nRequireResourceCount || Config.instance.SelectedPlayCharacter.Gold < m_nRequireWealth) isUseOwned = true;
                else isUseOwned = false;
            }

            if (isUseOwned) {
                // With a full inventory, the item fits only if its existing count in the chosen
                // pool is not a multiple of 99. A count of 150 leaves 51 in a partial stack and
                // returns true, while 198 or 0 returns false.
                if (CatchOwnedResourceCount(m_selectedItem.ItemId) % 99 != 0) {
                    return true;
                }
                else {
                    return false;
                }
            }
            else {
                if (CatchUnownedResourceCount(m_selectedItem.ItemId) % 99 != 0) {
                    return true;
                }
                else {
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Gear counts as blessed when the five bless stats add up to more than zero.
    /// </summary>
    private bool GetIsBlessed(HeroGear heroGear) {
        if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStrength + heroGear.BlessStamina + heroGear.BlessCritical > 0)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Uses color 8 when origin is below target and color 1 otherwise. This is the same color pair
    /// the item popup uses for an unmet or met level requirement.
    /// </summary>
    private void ChangeTextColorTroughCompare(long origin, long target, Text text) {
        if (origin < target) {
            text.color = GetColor32(8);
        }
        else {
            text.color = GetColor32(1);
        }
    }
}
