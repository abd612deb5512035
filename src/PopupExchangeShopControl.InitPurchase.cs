/*
 * Sets up the purchase view of the exchange shop popup, held in m_trnfDisplay[0]. It fills three
 * category dropdowns from Config.instance.MarketCategoryList by depth, localizes the labels, and
 * wires buttons and toggles to handlers that update shared fields and then call
 * SendSearchMarketProducts. The search state lives in fields shared across the partial class:
 * m_nCategoryId1 to 3, m_nSelectedCategoryId, the sort flags, m_nPage, m_sSearchWord and
 * m_nPaymentType, plus m_nCategoryDepth for which dropdown is open (0 for none). Each toggle
 * child's GameObject name stores its category id as "Category" + id, and the toggle handlers parse
 * that name back, so children must be named before any toggle fires. SetLowerCategory and
 * SetDefaultCategory reshape the lower dropdowns after a pick, and ActivateSearchField and
 * CancelSearchField swap the dropdowns for a text search panel and back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public partial class PopupExchangeShopControl : MonoBehaviour
{
    /// <summary>
    /// Every handler below is attached right after RemoveAllListeners, so calling InitPurchase
    /// again replaces the earlier runtime handlers instead of adding second copies that would send
    /// duplicate searches.
    /// </summary>
    private void InitPurchase()
    {
        //장비 판매 찾기창 설정
        m_trnfCategory1 = m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown1/Viewport/Content");
        m_trnfCategory2 = m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown2/Viewport/Content");
        m_trnfCategory3 = m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown3/Viewport/Content");

        // The InputField is only read when the inner search button is clicked, which copies its
        // text into m_sSearchWord.
        m_searchInputField = m_trnfDisplay[0].Find("ImageCategoryBg/Search/InputField").GetComponent<InputField>();
        ArabicSwitcher.SetDummyText(m_textItemName, m_searchInputField);

        // The prefab is loaded from the asset bundle once here and kept in a field.
        m_objPurchaseProduct = Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "PurchaseProduct");

        // Child 0 is the catch-all entry named Category0, whose parsed id 0 means no category is
        // selected. Children 1..Count take the depth-1 categories in list order, and any extra
        // children are blanked and hidden. Example: with 3 categories and 5 children, children 1
        // to 3 become Category + CategoryId and child 4 becomes a hidden, empty "Category". Child
        // 0's active state is not touched.
        List<MarketCategory> depth1 = Config.instance.MarketCategoryList.FindAll(a => a.Depth == 1);
        for (int i = 0; i < m_trnfCategory1.childCount; i++)
        {
            Transform child = m_trnfCategory1.GetChild(i);

            if (i == 0)
            {
                child.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_004"];
                child.name = "Category" + i;
            }
            else if (i <= depth1.Count)
            {
                child.Find("Text").GetComponent<Text>().text = depth1[i - 1].Name;
                child.name = "Category" + depth1[i - 1].CategoryId;
                child.gameObject.SetActive(true);
            }
            else
            {
                child.Find("Text").GetComponent<Text>().text = string.Empty;
                child.name = "Category";
                child.gameObject.SetActive(false);
            }
        }

        // Depth 2 is filled the same way; SetLowerCategory later renames and re-shows these
        // children to match the chosen depth-1 category.
        List<MarketCategory> depth2 = Config.instance.MarketCategoryList.FindAll(a => a.Depth == 2);
        for (int i = 0; i < m_trnfCategory2.childCount; i++)
        {
            Transform child = m_trnfCategory2.GetChild(i);

            if (i == 0)
            {
                child.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_004"];
                child.name = "Category" + i;
            }
            else if (i <= depth2.Count)
            {
                child.Find("Text").GetComponent<Text>().text = depth2[i - 1].Name;
                child.name = "Category" + depth2[i - 1].CategoryId;
                child.gameObject.SetActive(true);
            }
            else
            {
                child.Find("Text").GetComponent<Text>().text = string.Empty;
                child.name = "Category";
                child.gameObject.SetActive(false);
            }
        }

        // Depth 3 is filled the same way. SetLowerCategory(1) only shows or hides these children
        // by position and never renames them, so these names stay in use.
        List<MarketCategory> depth3 = Config.instance.MarketCategoryList.FindAll(a => a.Depth == 3);
        for (int i = 0; i < m_trnfCategory3.childCount; i++)
        {
            Transform child = m_trnfCategory3.GetChild(i);

            if (i == 0)
            {
                child.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_004"];
                child.name = "Category" + i;
            }
            else if (i <= depth3.Count)
            {
                child.Find("Text").GetComponent<Text>().text = depth3[i - 1].Name;
                child.name = "Category" + depth3[i - 1].CategoryId;
                child.gameObject.SetActive(true);
            }
            else
            {
                child.Find("Text").GetComponent<Text>().text = string.Empty;
                child.name = "Category";
                child.gameObject.SetActive(false);
            }
        }

        // Each dropdown button starts with the same text as child 0 of its list, matching the
        // unselected state.
        m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown1/ButtonCategory/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_004"];
        m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown2/ButtonCategory/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_004"];
        m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown3/ButtonCategory/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_004"];

        // TextIndex holds the fixed caption of each dropdown, while Text above holds the current
        // choice that SetCategoryButtonText rewrites.
        m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown1/ButtonCategory/TextIndex").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_056"];
        m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown2/ButtonCategory/TextIndex").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_057"];
        m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown3/ButtonCategory/TextIndex").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_058"];

        m_trnfDisplay[0].Find("ImageCategoryBg/ButtonSearch/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_029"];
        m_trnfDisplay[0].Find("ImageCategoryBg/ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_035"];
        m_trnfDisplay[0].Find("ImageCategoryBg/Search/TextSearch").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_008"];

        Transform tagTrnf = m_trnfDisplay[0].Find("ImageTagBg");
        tagTrnf.Find("TextItem").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_001"];
        tagTrnf.Find("TextName").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_002"];
        tagTrnf.Find("TextTier").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_003"];
        tagTrnf.Find("TextPrice").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_004"];
        tagTrnf.Find("TextPerPrice").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_045"];

        m_trnfDisplay[0].Find("TextPurchase").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_036"];
        // The "#,###,##0" format groups thousands and keeps a single digit for zero. For example,
        // 1234567 shows as "1,234,567" and 0 shows as "0".
        m_trnfDisplay[0].Find("ImageGoldBg/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Gold.ToString("#,###,##0");
        m_trnfDisplay[0].Find("ImageDiaBg/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Dia.ToString("#,###,##0");

        // The page label uses the m_nPage and m_nMaxPage values current at this call, passed as
        // the two arguments of the localized format string.
        m_trnfDisplay[0].Find("ImagePageBg/TextPage").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_005"], m_nPage, m_nMaxPage);

        //필터링 드롭다운 버튼에 쓰이는 배열의 인덱스
        for (int i = 1; i < 4; i++)
        {
            // The loop variable is copied first. Otherwise every lambda would capture the single
            // shared i, which is 4 when the loop ends, and would call CategoryMenuSwitch(4).
            int tmpIndex = i;
            m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown" + i + "/ButtonCategory").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown" + i + "/ButtonCategory").GetComponent<Button>().onClick.AddListener
                (
                () =>
                {
                    CategoryMenuSwitch(tmpIndex);
                }
                );
            // Buttons are registered with InsertSoundEvent kind 1, and the currency toggles
            // further down use kind 2.
            InsertSoundEvent(m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown" + i + "/ButtonCategory"), 1);
        }

        m_trnfDisplay[0].Find("ImageCategoryBg/ButtonSearch").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfDisplay[0].Find("ImageCategoryBg/ButtonSearch").GetComponent<Button>().onClick.AddListener
        (
        () =>
        {
            ActivateSearchField();
        }
        );
        m_trnfDisplay[0].Find("ImageCategoryBg/ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfDisplay[0].Find("ImageCategoryBg/ButtonCancel").GetComponent<Button>().onClick.AddListener
        (
        () =>
        {
            CancelSearchField();
        }
        );
        m_trnfDisplay[0].Find("ImageCategoryBg/Search/ButtonSearch").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfDisplay[0].Find("ImageCategoryBg/Search/ButtonSearch").GetComponent<Button>().onClick.AddListener
        (
        () =>
        {
            // The word is taken from the field only at this click, so typing alone never changes
            // m_sSearchWord or sends a request.
            m_sSearchWord = m_searchInputField.text;
            SendSearchMarketProducts();
        }
        );
        InsertSoundEvent(m_trnfDisplay[0].Find("ImageCategoryBg/ButtonSearch"), 1);
        InsertSoundEvent(m_trnfDisplay[0].Find("ImageCategoryBg/ButtonCancel"), 1);
        InsertSoundEvent(m_trnfDisplay[0].Find("ImageCategoryBg/Search/ButtonSearch"), 1);

        m_trnfDisplay[0].Find("ImagePageBg/ButtonLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfDisplay[0].Find("ImagePageBg/ButtonLeft").GetComponent<Button>().onClick.AddListener
        (
        () =>
        {
            GoToPreviousPage();
        }
        );
        m_trnfDisplay[0].Find("ImagePageBg/ButtonRight").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfDisplay[0].Find("ImagePageBg/ButtonRight").GetComponent<Button>().onClick.AddListener
        (
        () =>
        {
            GoToNextPage();
        }
        );
        InsertSoundEvent(m_trnfDisplay[0].Find("ImagePageBg/ButtonLeft"), 1);
        InsertSoundEvent(m_trnfDisplay[0].Find("ImagePageBg/ButtonRight"), 1);

        //정렬 버튼 이벤트
        Transform excShopTagTrnf = m_trnfDisplay[0].Find("ImageTagBg");
        excShopTagTrnf.Find("TextName").GetComponent<Button>().onClick.RemoveAllListeners();
        excShopTagTrnf.Find("TextName").GetComponent<Button>().onClick.AddListener
        (
        () =>
        {
            // Each column header flips only its own ascending flag and re-requests. The four flags
            // are independent, and unlike a category pick, m_nPage is not reset here.
            m_bNameAsc = !m_bNameAsc;
            SendSearchMarketProducts();
        }
        );
        excShopTagTrnf.Find("TextTier").GetComponent<Button>().onClick.RemoveAllListeners();
        excShopTagTrnf.Find("TextTier").GetComponent<Button>().onClick.AddListener
        (
        () =>
        {
            m_bTierAsc = !m_bTierAsc;
            SendSearchMarketProducts();
        }
        );
        excShopTagTrnf.Find("TextPrice").GetComponent<Button>().onClick.RemoveAllListeners();
        excShopTagTrnf.Find("TextPrice").GetComponent<Button>().onClick.AddListener
        (
        () =>
        {
            m_bPriceAsc = !m_bPriceAsc;
            SendSearchMarketProducts();
        }
        );
        excShopTagTrnf.Find("TextPerPrice").GetComponent<Button>().onClick.RemoveAllListeners();
        excShopTagTrnf.Find("TextPerPrice").GetComponent<Button>().onClick.AddListener
        (
        () =>
        {
            m_bPerPriceAsc = !m_bPerPriceAsc;
            SendSearchMarketProducts();
        }
        );
        InsertSoundEvent(excShopTagTrnf.Find("TextName"), 1);
        InsertSoundEvent(excShopTagTrnf.Find("TextTier"), 1);
        InsertSoundEvent(excShopTagTrnf.Find("TextPrice"), 1);
        InsertSoundEvent(excShopTagTrnf.Find("TextPerPrice"), 1);

        //장비 판매 찾기창 토글
        for (int i = 0; i < m_trnfCategory1.childCount; i++)
        {
            // The index is copied per iteration so each handler reads back its own child; see the
            // closure note above.
            int tmpIndex = i;
            m_trnfCategory1.GetChild(i).GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            m_trnfCategory1.GetChild(i).GetComponent<Toggle>().onValueChanged.AddListener((value) =>
            {
                // Only a toggle turning on does anything; a turn-off, such as SetDefaultCategory
                // clearing every toggle, is ignored. The id is parsed from the child's name:
                // "Category12" becomes "12" and then 12, and "Category0" gives 0.
                // m_nSelectedCategoryId always follows the depth picked most recently, and the
                // page goes back to 1 before the request.
                if (value)
                {
                    SetCategoryButtonText(m_trnfCategory1.GetChild(tmpIndex).Find("Text").GetComponent<Text>().text, 1);
                    m_nCategoryId1 = int.Parse(m_trnfCategory1.GetChild(tmpIndex).name.Replace("Category", string.Empty));
                    m_nSelectedCategoryId = m_nCategoryId1;

                    CloseCategoryMenu();

                    m_nPage = 1;
                    SendSearchMarketProducts();

                    // In the depth-1 and depth-2 handlers, the click sound is skipped for the
                    // catch-all child 0.
                    if (tmpIndex != 0)
                    {
                        PlaySound("BTN");
                    }
                }
            });
        }
        for (int i = 0; i < m_trnfCategory2.childCount; i++)
        {
            int tmpIndex = i;
            m_trnfCategory2.GetChild(i).GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            m_trnfCategory2.GetChild(i).GetComponent<Toggle>().onValueChanged.AddListener((value) =>
            {
                if (value)
                {
                    // SetCategoryButtonText(…, 2) writes to Dropdown2's button, matching this
                    // content list.
                    SetCategoryButtonText(m_trnfCategory2.GetChild(tmpIndex).Find("Text").GetComponent<Text>().text, 2);
                    m_nCategoryId2 = int.Parse(m_trnfCategory2.GetChild(tmpIndex).name.Replace("Category", string.Empty));
                    m_nSelectedCategoryId = m_nCategoryId2;

                    CloseCategoryMenu();

                    m_nPage = 1;
                    SendSearchMarketProducts();

                    if (tmpIndex != 0)
                    {
                        PlaySound("BTN");
                    }
                }
            });
        }
        for (int i = 0; i < m_trnfCategory3.childCount; i++)
        {
            int tmpIndex = i;
            m_trnfCategory3.GetChild(i).GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            m_trnfCategory3.GetChild(i).GetComponent<Toggle>().onValueChanged.AddListener((value) =>
            {
                if (value)
                {
                    SetCategoryButtonText(m_trnfCategory3.GetChild(tmpIndex).Find("Text").GetComponent<Text>().text, 3);
                    // The same name parsing applies here. Picking a depth-3 entry overwrites
                    // m_nSelectedCategoryId with that entry's id, even if depth 1 or 2 was set
                    // before.
                    m_nCategoryId3 = int.Parse(m_trnfCategory3.GetChild(tmpIndex).name.Replace("Category", string.Empty));
                    m_nSelectedCategoryId = m_nCategoryId3;

                    CloseCategoryMenu();

                    m_nPage = 1;
                    SendSearchMarketProducts();

                    // Unlike depths 1 and 2, this depth-3 handler plays the sound for every entry,
                    // including child 0.
                    PlaySound("BTN");
                }
            });
        }

        // MoneyType decides which currency panels are offered. Case 1 keeps only diamonds, case 2
        // keeps only gold, and case 3 lets the user switch both. Any other value leaves the
        // toggles, panels and m_nPaymentType as they were.
        switch (MoneyType)
        {
            case 1:
                var toggleDia = m_trnfDisplay[0].Find("ImageDiaBg/Toggle").GetComponent<Toggle>();
                // The diamond toggle is forced on and given an empty listener, so later clicks on
                // it start no search.
                toggleDia.isOn = true;
                m_nPaymentType = 1;
                toggleDia.onValueChanged.RemoveAllListeners();
                toggleDia.onValueChanged.AddListener((value) =>
                {
                });
                InsertSoundEvent(m_trnfDisplay[0].Find("ImageDiaBg/Toggle"), 2);
                m_trnfDisplay[0].Find("ImageGoldBg").gameObject.SetActive(false);
                // Once the gold panel is hidden, the diamond panel takes over the gold panel's
                // anchored position. Reading that position still works after SetActive(false),
                // because hiding does not change a RectTransform.
                m_trnfDisplay[0].Find("ImageDiaBg").GetComponent<RectTransform>().anchoredPosition3D = m_trnfDisplay[0].Find("ImageGoldBg").GetComponent<RectTransform>().anchoredPosition3D;
                break;
            case 2:
                var toggleGold = m_trnfDisplay[0].Find("ImageGoldBg/Toggle").GetComponent<Toggle>();
                // Mirror of case 1: gold is forced on, m_nPaymentType becomes 2 and the diamond
                // panel is hidden, but nothing is moved.
                toggleGold.isOn = true;
                m_nPaymentType = 2;
                toggleGold.onValueChanged.RemoveAllListeners();
                toggleGold.onValueChanged.AddListener((value) =>
                {
                });
                InsertSoundEvent(m_trnfDisplay[0].Find("ImageGoldBg/Toggle"), 2);
                m_trnfDisplay[0].Find("ImageDiaBg").gameObject.SetActive(false);
                break;
            // This case sets no initial toggle state or m_nPaymentType. When a toggle turns on and
            // m_nPaymentType equals the other currency's code, the value becomes 0 before the
            // search; for example, payment type 1 plus gold turned on gives 0. When a toggle turns
            // off, the code passes its own code to PreventAllOffWealth: 2 for gold, 1 for diamond.
            case 3:
                m_trnfDisplay[0].Find("ImageGoldBg/Toggle").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
                m_trnfDisplay[0].Find("ImageGoldBg/Toggle").GetComponent<Toggle>().onValueChanged.AddListener
                (
                (value) =>
                {
                    if (value)
                    {
                        if (m_nPaymentType == 1)
                        {
                            m_nPaymentType = 0;
                        }
                        SendSearchMarketProducts();
                    }
                    else
                    {
                        PreventAllOffWealth(2);
                    }
                }
                );
                InsertSoundEvent(m_trnfDisplay[0].Find("ImageGoldBg/Toggle"), 2);

                m_trnfDisplay[0].Find("ImageDiaBg/Toggle").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
                m_trnfDisplay[0].Find("ImageDiaBg/Toggle").GetComponent<Toggle>().onValueChanged.AddListener
                (
                (value) =>
                {
                    if (value)
                    {
                        if (m_nPaymentType == 2)
                        {
                            m_nPaymentType = 0;
                        }
                        SendSearchMarketProducts();
                    }
                    else
                    {
                        PreventAllOffWealth(1);
                    }
                }
                );
                InsertSoundEvent(m_trnfDisplay[0].Find("ImageDiaBg/Toggle"), 2);
                break;
        }
    }

    /// <summary>
    /// m_nCategoryDepth records which dropdown viewport is open, with 0 for none. Clicking the open
    /// dropdown's button closes it. Clicking another one closes the current viewport first, so only
    /// one is ever open. Example: with depth 1 open, CategoryMenuSwitch(2) hides Dropdown1's
    /// viewport, shows Dropdown2's and stores 2.
    /// </summary>
    private void CategoryMenuSwitch(int nDepth)
    {
        if (nDepth == m_nCategoryDepth)
        {
            m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown" + nDepth + "/Viewport").gameObject.SetActive(false);
            m_nCategoryDepth = 0;
        }
        else
        {
            if (m_nCategoryDepth != 0)
            {
                m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown" + m_nCategoryDepth + "/Viewport").gameObject.SetActive(false);
            }
            m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown" + nDepth + "/Viewport").gameObject.SetActive(true);
            m_nCategoryDepth = nDepth;
        }
    }

    private void CloseCategoryMenu()
    {
        // With nothing open, the path would name "Dropdown0", which is not one of the three
        // dropdowns, so the method returns before the lookup.
        if (m_nCategoryDepth == 0)
        {
            return;
        }

        m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown" + m_nCategoryDepth + "/Viewport").gameObject.SetActive(false);
        m_nCategoryDepth = 0;
    }

    /// <summary>
    /// Uses GetColor32 index 5 for a selected label and index 1 otherwise.
    /// </summary>
    private void SetCategoryLabelColor(Text text, bool isOn)
    {
        if (isOn)
        {
            text.color = GetColor32(5);
        }
        else
        {
            text.color = GetColor32(1);
        }
    }

    /// <summary>
    /// nDepth 1 to 3 selects which dropdown button's Text is rewritten; it is built into the path,
    /// so other values find no object.
    /// </summary>
    private void SetCategoryButtonText(string sText, int nDepth)
    {
        m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown" + nDepth + "/ButtonCategory/Text").GetComponent<Text>().text = sText;
    }

    /// <summary>
    /// 하위 카테고리에 알맞는 토글 목록을 보여주기위해 호출되는 함수
    /// </summary>
    private void SetLowerCategory(int nDepth)
    {
        // Works on the dropdown one level below nDepth and first hides all its children. The
        // content must have at least categories.Count + 1 children, or GetChild(i + 1) below goes
        // out of range.
        Transform trnfContent = m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown" + (nDepth + 1) + "/Viewport/Content");

        for (int i = 0; i < trnfContent.childCount; i++)
        {
            trnfContent.GetChild(i).gameObject.SetActive(false);
        }

        if (m_nSelectedCategoryId != 0)
        {
            // The lookup uses m_nSelectedCategoryId, which the toggle handlers set from the picked
            // child's name.
            MarketCategory selectedCategory = Config.instance.MarketCategoryList.Find(category => category.CategoryId == m_nSelectedCategoryId);

            List<MarketCategory> categories = new List<MarketCategory>();
            categories.Clear();

            // Children are the categories one level down whose Group equals the selected
            // category's SubCategoryGroup. Sorting by CategoryId makes child order follow the ids,
            // not list order. Example: ids 30, 12 and 21 put Category12, Category21 and Category30
            // into children 1 to 3.
            categories = Config.instance.MarketCategoryList.FindAll(category => category.Depth == nDepth + 1 && category.Group == selectedCategory.SubCategoryGroup);
            categories.Sort((category1, category2) =>
            {
                if (category1.CategoryId < category2.CategoryId)
                {
                    return -1;
                }
                return 1;
            });

            // Category0 is shown only when at least one subcategory exists, so a category with no
            // children leaves the next dropdown entirely hidden.
            if (categories.Count > 0)
            {
                trnfContent.Find("Category0").gameObject.SetActive(true);
            }

            for (int i = 0; i < categories.Count; i++)
            {
                trnfContent.GetChild(i + 1).name = "Category" + categories[i].CategoryId;
                trnfContent.GetChild(i + 1).Find("Text").GetComponent<Text>().text = categories[i].Name;
                trnfContent.GetChild(i + 1).gameObject.SetActive(true);

                // Entries with ids 215 and 217 get a name and a label like the rest, but are then
                // hidden again.
                if (categories[i].CategoryId == 215 || categories[i].CategoryId == 217)
                {
                    trnfContent.GetChild(i + 1).gameObject.SetActive(false);
                }
            }

            // After a depth-1 pick, depth 3 is filtered by child position, not by Group, and the
            // children keep their names from InitPurchase. Example with 9 children: groups 1 to 5
            // show children 0 to 5 and hide 6 to 8; group 8 shows 0 and 6 to 8 and hides 1 to 5;
            // any other group hides all 9.
            if (nDepth == 1)
            {
                trnfContent = m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown" + (nDepth + 2) + "/Viewport/Content");
                //카테고리 Group1:무기, 2:방패, 3:장비, 4:장신구, 5:디자인 아이템 또는 카구 그룹 8:재화
                if (selectedCategory.SubCategoryGroup == 1
                    || selectedCategory.SubCategoryGroup == 2
                    || selectedCategory.SubCategoryGroup == 3
                    || selectedCategory.SubCategoryGroup == 4
                    || selectedCategory.SubCategoryGroup == 5)
                {
                    trnfContent.GetChild(0).gameObject.SetActive(true);
                    for (int i = 1; i < trnfContent.childCount; i++)
                    {
                        if (i < 6)
                        {
                            trnfContent.GetChild(i).gameObject.SetActive(true);
                        }
                        else
                        {
                            trnfContent.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                }
                else if (selectedCategory.SubCategoryGroup == 8)
                {
                    trnfContent.GetChild(0).gameObject.SetActive(true);
                    for (int i = 1; i < trnfContent.childCount; i++)
                    {
                        if (i < 6)
                        {
                            trnfContent.GetChild(i).gameObject.SetActive(false);
                        }
                        else
                        {
                            trnfContent.GetChild(i).gameObject.SetActive(true);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < trnfContent.childCount; i++)
                    {
                        trnfContent.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            // With no selection, only Category0 of the next dropdown is shown, since the loop
            // above hid the rest.
            trnfContent.Find("Category0").gameObject.SetActive(true);

            if (nDepth == 1)
            {
                // For a depth-1 reset, every depth-3 child is shown, including children
                // InitPurchase hid for having no category.
                trnfContent = m_trnfDisplay[0].Find("ImageCategoryBg/Category/Dropdown" + (nDepth + 2) + "/Viewport/Content");
                for (int i = 0; i < trnfContent.childCount; i++)
                {
                    trnfContent.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    ///  기본 장비 카테고리를 설정하는 함수
    /// </summary>
    private void SetDefaultCategory(int nDepth)
    {
        Transform trnfContent;
        // nDepth 1 targets the depth-2 list and nDepth 2 targets the depth-3 list; any other value
        // falls back to the depth-2 list.
        switch (nDepth)
        {
            case 1:
                trnfContent = m_trnfCategory2;
                break;
            case 2:
                trnfContent = m_trnfCategory3;
                break;
            default:
                trnfContent = m_trnfCategory2;
                break;
        }

        //토글 모두 끄기
        for (int i = 0; i < trnfContent.childCount; i++)
        {
            // Turning the toggles off fires their handlers with false, and those handlers return
            // without doing anything.
            trnfContent.GetChild(i).GetComponent<Toggle>().isOn = false;
        }

        if (m_nSelectedCategoryId != 0)
        {
            MarketCategory selectedCategory = Config.instance.MarketCategoryList.Find(category => category.CategoryId == m_nSelectedCategoryId);
            // The loop above just turned Category0 off, so setting it on here changes its value
            // and fires the handler from InitPurchase with true. That handler writes the label,
            // sets that depth's m_nCategoryId and m_nSelectedCategoryId to 0, closes the menu,
            // resets the page to 1 and calls SendSearchMarketProducts.
            if (selectedCategory.SubCategoryGroup != 0)
            {
                trnfContent.Find("Category0").GetComponent<Toggle>().isOn = true;
            }
            else
            {
                // A SubCategoryGroup of 0 leaves nothing to pick below, so only the lower button
                // labels change, and no search is sent. For depth 1, the labels of both Dropdown2
                // and Dropdown3 change.
                SetCategoryButtonText(Config.instance.Dic["A24_BTN_058"], nDepth + 1);
                if (nDepth == 1)
                {
                    SetCategoryButtonText(Config.instance.Dic["A24_BTN_058"], nDepth + 2);
                }
            }
        }
        else
        {
            // With nothing selected, Category0 is picked only if SetLowerCategory left it visible;
            // otherwise only the label of the next dropdown is changed.
            if (trnfContent.Find("Category0").gameObject.activeSelf)
            {
                trnfContent.Find("Category0").GetComponent<Toggle>().isOn = true;
            }
            else
            {
                SetCategoryButtonText(Config.instance.Dic["A24_BTN_058"], nDepth + 1);
            }
        }
    }

    private void ActivateSearchField()
    {
        // Hides Dropdown1, Dropdown2 and the outer search button, and shows the cancel button and
        // the search panel. Dropdown3 keeps its current state.
        Transform trnfSearch = m_trnfDisplay[0].Find("ImageCategoryBg");

        trnfSearch.Find("Category/Dropdown1").gameObject.SetActive(false);
        trnfSearch.Find("Category/Dropdown2").gameObject.SetActive(false);
        trnfSearch.Find("ButtonSearch").gameObject.SetActive(false);
        trnfSearch.Find("ButtonCancel").gameObject.SetActive(true);
        trnfSearch.Find("Search").gameObject.SetActive(true);
    }

    private void CancelSearchField()
    {
        // The search word is cleared before SetDefaultPurchaseDisplay and SendSearchMarketProducts
        // run, so both see no search word.
        m_sSearchWord = null;

        Transform trnfSearch = m_trnfDisplay[0].Find("ImageCategoryBg");

        // The display reset and the new request run first. Only then are the controls hidden by
        // ActivateSearchField restored and the input box emptied.
        SetDefaultPurchaseDisplay();

        SendSearchMarketProducts();

        trnfSearch.Find("Category/Dropdown1").gameObject.SetActive(true);
        trnfSearch.Find("Category/Dropdown2").gameObject.SetActive(true);
        trnfSearch.Find("ButtonSearch").gameObject.SetActive(true);
        trnfSearch.Find("ButtonCancel").gameObject.SetActive(false);
        trnfSearch.Find("Search").gameObject.SetActive(false);
        trnfSearch.Find("Search/InputField").GetComponent<InputField>().text = string.Empty;
    }
}
