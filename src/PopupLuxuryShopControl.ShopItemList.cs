/*
 * Builds and refreshes the scrolling rows of a shop popup, choosing the layout by display number.
 * Display 9 shows the timed offer that is open at curTime in the second entry of the configured
 * store list. Its rows are rebuilt when they no longer match the offer's product list, and then
 * every row's texts, icons and badges are rewritten from the data. Every other display except 7
 * fills an empty content once from storeCategory's product and equipment product lists, keeping
 * only entries whose time window holds curTime. UpdateBuyLimitedProduct rewrites the counters of
 * one display 9 row found by product id; it and UpdateBuyProduct then call InitPlayerProperty and
 * show a centered toast formatted with m_sItemName and m_nItemCnt.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;


public partial class PopupLuxuryShopControl : MonoBehaviour
{
    void OnCreateShopItemList(int nDisplayNum)
    {
        // nDisplayNum picks the child Displays/Display{n} under m_trnfBg. Transform.Find returns
        // null for a path that is not there, so the next Find would throw for an unknown number.
        Transform display = this.m_trnfBg.Find("Displays/Display" + nDisplayNum);
        Transform content = display.Find("ImageItems/Scroll View/Viewport/Content");

        // The index is fixed at 1, so the timed offer always comes from the second store in
        // Config's list. m_nStoreId is also set from that store when the equipment branch runs.
        Store curStore = Config.instance.StoreList[1];

        // List.Find returns the first offer whose window strictly contains curTime, or null when
        // none is open. These bounds are exclusive, while the product filters below include them.
        limitedProductMaster = curStore.LimitedProductMasterList.Find(x => (x.StartTime.CompareTo(curTime) < 0) && (x.EndTime.CompareTo(curTime) > 0));

        m_nStoreId = curStore.StoreId;

        // Display 9 shows the timed offer. Display 7 matches neither branch, so its content is
        // left untouched. Any other number runs the equipment branch.
        if (nDisplayNum == 9)
        {
            #region PopupBlueDiaShopNew
            // Rows count as stale when no offer is open or the row count differs from the product
            // count. For example, products 5 and 8 with children item5 and item8 are kept. If the
            // offer changes to 5 and 9, index 1 no longer matches and every row is removed.
            bool staleRows = limitedProductMaster == null || content.childCount != limitedProductMaster.LimitedProductList.Count;
            // staleRows is part of the loop condition, so the name check stops at the first
            // mismatch.
            for (int i = 0; !staleRows && i < content.childCount; i++)
            {
                staleRows = content.GetChild(i).name != "item" + limitedProductMaster.LimitedProductList[i].ProductId;
            }
            if (staleRows)
            {
                while (content.childCount > 0)
                {
                    Transform child = content.GetChild(0);
                    // Destroy only takes effect at the end of the frame. Detaching first is what
                    // drops the child from childCount at once; without it the while loop would
                    // keep reading the same child and never end.
                    child.SetParent(null);
                    Destroy(child.gameObject);
                }
            }
            // Rows are built only into an empty content. When the check above found them current,
            // the existing rows and their listeners are reused and only refreshed below.
            if (content.childCount == 0 && limitedProductMaster != null)
            {
                for (int i = 0; i < limitedProductMaster.LimitedProductList.Count; i++)
                {
                    // data is declared inside the loop body, so each click closure captures its
                    // own product rather than the last one in the list.
                    LimitedProduct data = limitedProductMaster.LimitedProductList[i];

                    Transform item = (Transform)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "ItemLimitedLuxury").transform);
                    RectTransform rect = item.GetComponent<RectTransform>();
                    rect.SetParent(content);
                    // The name item{ProductId} is the key every later lookup uses, both here and
                    // in UpdateBuyLimitedProduct. Product ids within one offer must therefore
                    // differ for Find to reach the right row.
                    rect.name = "item" + limitedProductMaster.LimitedProductList[i].ProductId;
                    rect.anchoredPosition3D = Vector3.zero;
                    rect.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                    content.Find("item" + data.ProductId).GetComponent<Button>().onClick.RemoveAllListeners();
                    content.Find("item" + data.ProductId).GetComponent<Button>().onClick.AddListener(() =>
                    {
                        this.DisplayShopItemInfo(data);
                    });
                }
            }
            // Child index i is matched to LimitedProductList[i], so the content must hold exactly
            // the rows built above, in list order. Rows left from a closed or different offer are
            // removed before this loop runs.
            for (int i = 0; i < content.childCount; i++)
            {
                // When no offer is open the content was emptied above, so this loop does not run
                // and limitedProductMaster is never read while null.
                LimitedProduct data = limitedProductMaster.LimitedProductList[i];

                // Item details come from Config.instance.ItemList, matched on the product's
                // ItemId.
                Item itemData = Config.instance.ItemList.Find(x => x.ItemId == data.ItemId);

                content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/TextName").GetComponent<Text>().text = itemData.Name;
                content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/ImageCostPrice/Text1").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_043"];
                content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/ImageNowCostPrice/Text1").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_044"];
                content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + limitedProductMaster.LimitedProductList[i].ItemId);
                // Prices use the "#,##0" format, so 12500 becomes "12,500" in a culture that
                // groups with commas, and 0 stays "0".
                content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/ImageCostPrice/Text0").GetComponent<Text>().text = limitedProductMaster.LimitedProductList[i].OriginalPrice.ToString("#,##0");
                content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/ImageNowCostPrice/Text0").GetComponent<Text>().text = limitedProductMaster.LimitedProductList[i].Price.ToString("#,##0");
                // Grade is padded to two digits, so grade 3 loads the sprite grd_03.
                content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + itemData.Grade.ToString("D2"));

                // PaymentMoneyType 1 turns on the ImageDia icons and 2 turns on the ImageOwnDia
                // icons. Any other value turns on neither.
                if (limitedProductMaster.PaymentMoneyType == 1)
                {
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/ImageCostPrice/ImageDia").gameObject.SetActive(true);
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/ImageNowCostPrice/ImageDia").gameObject.SetActive(true);
                }
                else if (limitedProductMaster.PaymentMoneyType == 2)
                {
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/ImageCostPrice/ImageOwnDia").gameObject.SetActive(true);
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/ImageNowCostPrice/ImageOwnDia").gameObject.SetActive(true);
                }

                if (limitedProductMaster.LimitedProductList[i].IsItemOwned == true)
                {
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/ImageBelong").gameObject.SetActive(true);
                }
                else
                {
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/ImageBelong").gameObject.SetActive(false);
                }

                // The count text shows only for a positive ItemCount; zero or a negative value
                // hides it.
                if (limitedProductMaster.LimitedProductList[i].ItemCount > 0)
                {
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/TextCount").gameObject.SetActive(true);
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/TextCount").GetComponent<Text>().text = limitedProductMaster.LimitedProductList[i].ItemCount.ToString();
                }
                else
                {
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/TextCount").gameObject.SetActive(false);
                }

                // A TotalCount of 0 hides the remaining-stock text. Any other value shows the
                // A21_TXT_045 label, a space and RemainCount.
                if (limitedProductMaster.LimitedProductList[i].TotalCount == 0)
                {
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/TextReminingCount").gameObject.SetActive(false);
                }
                else
                {
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/TextReminingCount").gameObject.SetActive(true);
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/TextReminingCount").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_045"] + " " + limitedProductMaster.LimitedProductList[i].RemainCount;
                }

                // A LimitCount of 0 hides this text. Otherwise it shows the purchases left as
                // LimitCount minus BuyCount; for example, 3 and 1 give 2.
                if (limitedProductMaster.LimitedProductList[i].LimitCount == 0)
                {
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/TextNumber").gameObject.SetActive(false);
                }
                else
                {
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/TextNumber").gameObject.SetActive(true);
                    content.Find("item" + limitedProductMaster.LimitedProductList[i].ProductId + "/TextNumber").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_046"] + " " + (limitedProductMaster.LimitedProductList[i].LimitCount - limitedProductMaster.LimitedProductList[i].BuyCount);
                }
            }
            #endregion
        }
        else if (nDisplayNum != 7)
        {
            #region PopupEquipmentShop
            // This branch builds only into an empty content and never refreshes existing rows.
            // Owned badges and prices set here stay as first built for as long as the rows exist.
            if (content.childCount == 0)
            {
                // The time window here is inclusive at both ends. Rows are named item{i} from the
                // list index, not from a product id, so skipped entries leave gaps: with only
                // entries 0 and 2 open, rows item0 and item2 exist.
                for (int i = 0, icount = storeCategory.ProductList.Count; i < icount; i++)
                {
                    Product data = storeCategory.ProductList[i];
                    if (data == null)
                    {
                        continue;
                    }
                    if ((data.StartTime.CompareTo(curTime) <= 0) && (data.EndTime.CompareTo(curTime) >= 0))
                    {
                        Transform item = (Transform)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "ItemLuxury").transform);
                        RectTransform rect = item.GetComponent<RectTransform>();
                        rect.SetParent(content);
                        rect.name = "item" + i;
                        rect.anchoredPosition3D = Vector3.zero;
                        rect.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                        Item itemData = Config.instance.ItemList.Find(x => x.ItemId == data.ItemId);
                        // Find by name returns the first child with that name. Products are built
                        // before equipment products, so this reaches the row just made.
                        content.Find("item" + i + "/TextName").GetComponent<Text>().text = itemData.Name;
                        content.Find("item" + i + "/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + itemData.ItemId);

                        content.Find("item" + i).GetComponent<Button>().onClick.RemoveAllListeners();
                        // Two listeners are added to each row. The first opens the item info and
                        // the second plays the BTN sound, and a UnityEvent runs them in that order
                        // on each click.
                        content.Find("item" + i).GetComponent<Button>().onClick.AddListener(() =>
                        {
                            this.DisplayShopItemInfo(data);
                        });
                        content.Find("item" + i).GetComponent<Button>().onClick.AddListener(() =>
                        {
                            this.OnPlaySound("BTN");
                        });

                        content.Find("item" + i + "/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + itemData.Grade.ToString("D2"));

                        if (storeCategory.ProductList[i].IsItemOwned == true)
                        {
                            content.Find("item" + i + "/ImageBelong").gameObject.SetActive(true);
                        }
                        else
                        {
                            content.Find("item" + i + "/ImageBelong").gameObject.SetActive(false);
                        }

                        if (storeCategory.PaymentMoneyType == 1)
                        {
                            content.Find("item" + i + "/ImageNeedDia").gameObject.SetActive(true);
                            content.Find("item" + i + "/ImageNeedDia/Text").GetComponent<Text>().text = storeCategory.ProductList[i].Price.ToString("#,##0");
                        }
                        else if (storeCategory.PaymentMoneyType == 2)
                        {
                            content.Find("item" + i + "/ImageNeedOwnDia").gameObject.SetActive(true);
                            content.Find("item" + i + "/ImageNeedOwnDia/Text").GetComponent<Text>().text = storeCategory.ProductList[i].Price.ToString("#,##0");
                        }
                    }
                }
                // Equipment rows reuse the same "item" + i naming, with i counting from 0 again. A
                // product and an equipment product at the same index produce two rows with the
                // same name, so the calls below work on the row just built, not on a name lookup.
                for (int i = 0, icount = storeCategory.EquipmentProductList.Count; i < icount; i++)
                {
                    EquipmentProduct data = storeCategory.EquipmentProductList[i];
                    if (data == null)
                    {
                        continue;
                    }
                    if ((data.StartTime.CompareTo(curTime) <= 0) && (data.EndTime.CompareTo(curTime) >= 0))
                    {
                        Transform item = (Transform)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "ItemLuxury").transform);
                        RectTransform rect = item.GetComponent<RectTransform>();
                        rect.SetParent(content);
                        rect.name = "item" + i;
                        rect.anchoredPosition3D = Vector3.zero;
                        rect.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                        string equipmentName = string.Empty;
                        Sprite equipmentSprite = null;
                        item.Find("TextName").GetComponent<Text>().text = equipmentName;
                        item.Find("ImageEquipment").GetComponent<Image>().sprite = equipmentSprite;

                        item.GetComponent<Button>().onClick.RemoveAllListeners();
                        item.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            this.DisplayShopItemInfo(data);
                        });
                        item.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            this.OnPlaySound("BTN");
                        });

                        // Equipment rows always use the grade 01 frame and always hide the owned
                        // badge.
                        item.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + 1.ToString("D2"));
                        item.Find("ImageBelong").gameObject.SetActive(false);

                        // Payment icons follow the same rule as product rows, but the price comes
                        // from the equipment product itself.
                        if (storeCategory.PaymentMoneyType == 1)
                        {
                            item.Find("ImageNeedDia").gameObject.SetActive(true);
                            item.Find("ImageNeedDia/Text").GetComponent<Text>().text = data.Price.ToString("#,##0");
                        }
                        else if (storeCategory.PaymentMoneyType == 2)
                        {
                            item.Find("ImageNeedOwnDia").gameObject.SetActive(true);
                            item.Find("ImageNeedOwnDia/Text").GetComponent<Text>().text = data.Price.ToString("#,##0");
                        }
                    }
                }
            }
            #endregion
        }
    }

    public void UpdateBuyLimitedProduct(int productId)
    {
        // Reads the LimitedProduct with productId from the current offer and rewrites its row's
        // remaining and per-player counts from it. This needs limitedProductMaster to be set and
        // to contain that id, and the row to exist under its item{ProductId} name.
        Transform display = m_trnfBg.Find("Displays/Display9");
        Transform content = display.Find("ImageItems/Scroll View/Viewport/Content");

        LimitedProduct limitedProduct = limitedProductMaster.LimitedProductList.Find(x => x.ProductId == productId);

        // The text is rewritten even when the row hid it because TotalCount is 0, since visibility
        // is not changed here.
        content.Find("item" + productId + "/TextReminingCount").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_045"] + " " + limitedProduct.RemainCount;

        string curNum = content.Find("item" + productId + "/TextNumber").GetComponent<Text>().text.Replace(Config.instance.Dic["A21_TXT_046"] + " ", string.Empty);

        content.Find("item" + productId + "/TextNumber").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_046"] + " " + (limitedProduct.LimitCount - limitedProduct.BuyCount);

        InitPlayerProperty();

        // The toast takes m_sItemName and m_nItemCnt as format arguments, so they must hold the
        // values meant for display when this runs.
        _gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_030"], m_sItemName, m_nItemCnt), 0, ToastPosition.Center);
    }

    public void UpdateBuyProduct()
    {
        // Does the same player refresh and toast as UpdateBuyLimitedProduct without touching any
        // shop row.
        InitPlayerProperty();

        _gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_030"], m_sItemName, m_nItemCnt), 0, ToastPosition.Center);
    }
}
