/*
 * Shows one package product picked at random from a supplied list and passes the player's choice
 * to the owner through events. Buy raises SendPurchaseProductBegin for the picked product, and
 * More raises OpenPackageItems. DisplayPackage must run before Buy is pressed, since it sets both
 * the list and the picked index.
 */
using System;
using System.Collections.Generic;
using RTLService;
using UnityEngine;
using UnityEngine.UI;

public class PopupPackageControl : MonoBehaviour
{
    public delegate void SendPurchaseProductBeginDelegate(int productID, int nInAppProductId, int productType);
    public event SendPurchaseProductBeginDelegate SendPurchaseProductBegin;
    public delegate void OpenPackageItemsDelegate();
    public event OpenPackageItemsDelegate OpenPackageItems;

    private List<PackageProduct> m_PackageProductList;
    private int m_nSelectedIndex;

    // Use this for initialization
    void Start()
    {
        Button _button = transform.Find("ButtonBuy").GetComponent<Button>();
        // Drops any listeners already on the button so that only BuyPackageProduct runs on click.
        _button.onClick.RemoveAllListeners();
        _button.onClick.AddListener(BuyPackageProduct);

        _button = transform.Find("ButtonMore").GetComponent<Button>();
        _button.onClick.RemoveAllListeners();
        _button.onClick.AddListener(OpenPackageMore);

        transform.Find("ButtonMore/Text").GetComponent<Text>().text = Config.instance.Dic["A35_BTN_025"];
        transform.Find("ButtonClose/Text").GetComponent<Text>().text = Config.instance.Dic["A35_BTN_026"];
    }

    void BuyPackageProduct()
    {
        // Sends the picked product's ids with a fixed product type of 2.
        SendPurchaseProductBegin(m_PackageProductList[m_nSelectedIndex].ProductId, m_PackageProductList[m_nSelectedIndex].InAppProductId, 2);
    }

    void OpenPackageMore()
    {
        OpenPackageItems();
    }

    public void DisplayPackage(List<PackageProduct> list)
    {
        m_PackageProductList = list;

        // With int arguments Range excludes the upper bound, so the index is 0 to Count-1; the
        // list needs at least one entry because it is indexed right after.
        m_nSelectedIndex = UnityEngine.Random.Range(0, m_PackageProductList.Count);

        Image _image = transform.Find("Image").GetComponent<Image>();
        Debug.Log("ImageName ::: " + m_PackageProductList[m_nSelectedIndex].ImageName);
        if (_image != null)
            Config.instance.SetImage(_image, m_PackageProductList[m_nSelectedIndex].ImageName);

        transform.Find("ButtonBuy/Text").GetComponent<Text>().text = m_PackageProductList[m_nSelectedIndex].PriceString;
    }
}
