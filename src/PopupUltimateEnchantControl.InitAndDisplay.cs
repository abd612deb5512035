using System;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using WebCommon;
using ClientCommon;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
#if UNITY_IOS
#endif

public partial class PopupUltimateEnchantControl : MonoBehaviour
{
    #region Left Part

    private void InitCompose()
    {
        TempAssistantItemId = 0;
        Transform trnfParent;

        trnfParent = transform.Find("LeftDisplay/Display0");
        trnfParent.Find("ButtonHelp").gameObject.SetActive(false);
        trnfParent.Find("ImageBotRightBg/TextAddValue").gameObject.SetActive(true);
        trnfParent.Find("TextBackground/TextNotUseBlessScroll").gameObject.SetActive(true);
        trnfParent.Find("SlotBlessed").gameObject.SetActive(false);
        trnfParent.Find("SlotComposeProtectionItem").gameObject.SetActive(false);
        trnfParent.Find("Image").gameObject.SetActive(false);
        trnfParent.Find("Image (1)").gameObject.SetActive(false);
        
        trnfParent.Find("TextBackground/TextNotUseBlessScroll").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_494"];
        trnfParent.Find("SlotTopCenter/TextMain").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_066"];
        trnfParent.Find("SlotBotLeft/TextSub").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_048"];
        trnfParent.Find("SlotBotRight/TextSub").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_067"];
        trnfParent.Find("SlotMidCenter/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_068"];
        trnfParent.Find("ImageBotLeftBg/TextMagicPowder").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_069"];
        trnfParent.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_005"];

        trnfParent.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_022"];
        trnfParent.Find("ImageBotRightBg/TextAddValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_027"], 0);

        trnfParent.Find("ButtonHelp").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("ButtonHelp").GetComponent<Button>().onClick.AddListener(() => {
            if(popupHelp != null)
                popupHelp.gameObject.SetActive(true);
            else
                CreateSelectElementPopup();
        });
        
        trnfParent = transform.Find("RightDisplay");
        trnfParent.Find("Toggles0/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_050"];

        trnfParent = transform.Find("LeftDisplay/Display0");
        trnfParent.Find("SlotTopCenter").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("SlotTopCenter").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear != null)
            {
                m_previewGear = m_selectedGear;
                OpenGearPopup(m_previewGear, true);
            }
        });
        InsertSoundEvent(trnfParent.Find("SlotTopCenter"), 1);

        trnfParent.Find("SlotBotLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("SlotBotLeft").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_subGear1 != null)
            {
                m_previewGear = m_subGear1;
                OpenGearPopup(m_previewGear, true);
            }
        });
        InsertSoundEvent(trnfParent.Find("SlotBotLeft"), 1);

        trnfParent.Find("SlotBotRight").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("SlotBotRight").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_subGear2 != null)
            {
                m_previewGear = m_subGear2;
                OpenGearPopup(m_previewGear, true);
            }
        });
        InsertSoundEvent(trnfParent.Find("SlotBotRight"), 1);

        trnfParent.Find("SlotMidCenter").GetComponent<Button>().onClick.RemoveAllListeners();
        InsertSoundEvent(trnfParent.Find("SlotMidCenter"), 1);

        trnfParent.Find("SlotTopCenter/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("SlotTopCenter/ButtonDelete").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear != null)
            {
                OnCancelSlot(0);
            }
        });
        InsertSoundEvent(trnfParent.Find("SlotTopCenter/ButtonDelete"), 1);

        trnfParent.Find("SlotBotLeft/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("SlotBotLeft/ButtonDelete").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_subGear1 != null)
            {
                OnCancelSlot(1);
            }
        });
        InsertSoundEvent(trnfParent.Find("SlotBotLeft/ButtonDelete"), 1);

        trnfParent.Find("SlotBotRight/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("SlotBotRight/ButtonDelete").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_subGear2 != null)
            {
                OnCancelSlot(2);
            }
        });
        InsertSoundEvent(trnfParent.Find("SlotBotRight/ButtonDelete"), 1);

        trnfParent.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear == null || m_subGear1 == null || m_subGear2 == null)     
            {
                ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                return;
            }
            m_nAlertCodeList.Clear();
            SetAlertCode();
            CheckEnoughResource(3);
            ManageEventSending();
        });
        InsertSoundEvent(trnfParent.Find("ButtonApply"), 1);

        trnfParent.Find("ButtonInfomation").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("ButtonInfomation").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            OpenAlertUltimateComposeInfo();
        });

        trnfParent = transform.Find("RightDisplay");
        trnfParent.Find("Toggles0/Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfParent.Find("Toggles0/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value) {
            if (value)
                OnChangeInventoryToggleValue(1);
            else
                OffChangeInventoryToggleValue(1);
        });
        InsertSoundEvent(trnfParent.Find("Toggles0/Toggle1"), 1);
    }

    #endregion

    #region Right Part

    private void InitTranscend()
    {
        Transform trnfParent;

        trnfParent = transform.Find("LeftDisplay/Display1");
        trnfParent.Find("SlotTopLeft/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_072"];
        trnfParent.Find("SlotTopRight/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_073"];
        trnfParent.Find("ImageMidBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_074"];
        trnfParent.Find("ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_075"];
        trnfParent.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_076"];
        trnfParent.Find("ImageMidBg/Resource/SlotLeft/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_080"];
        trnfParent.Find("ImageMidBg/Resource/ToggleCenter/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_180"];
        trnfParent.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_023"];

        trnfParent = transform.Find("RightDisplay");
        trnfParent.Find("Toggles1/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_024"];
        trnfParent.Find("Toggles1/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_025"];

        trnfParent = transform.Find("LeftDisplay/Display1");
        trnfParent.Find("SlotTopLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("SlotTopLeft").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear != null)
            {
                m_previewGear = m_selectedGear;
                OpenGearPopup(m_previewGear, true);
            }
        });
        InsertSoundEvent(trnfParent.Find("SlotTopLeft"), 1);

        trnfParent.Find("SlotTopRight").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("SlotTopRight").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear != null)
            {
                int nOriginGrade = m_selectedGear.Grade;
                m_previewGear = m_selectedGear;
                m_previewGear.Grade = m_selectedGear.Grade + 1;
                OpenGearPopup(m_previewGear, true);
                m_selectedGear.Grade = nOriginGrade;
            }
        });
        InsertSoundEvent(trnfParent.Find("SlotTopRight"), 1);

        trnfParent.Find("ImageMidBg/Resource/SlotLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("ImageMidBg/Resource/SlotLeft").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear != null)
            {
                OpenItemPopup(Config.instance.ItemList.Find(delegate (Item item) { return item.ItemId == 12001; }));
            }
        });
        InsertSoundEvent(trnfParent.Find("ImageMidBg/Resource/SlotLeft"), 1);
        
        trnfParent.Find("ImageMidBg/Resource/ToggleCenter").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfParent.Find("ImageMidBg/Resource/ToggleCenter").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value) {
            if (value)
            {
                UseOwnedItem();
                if (m_selectedGear != null)
                {
                    PlaySound.Invoke("CHK");
                }
            }
            else
                NotUseOwnedItem();
        });

        trnfParent.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear == null)     
            {
                ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                return;
            }
            m_nAlertCodeList.Clear();
            SetAlertCode();
            CheckEnoughResource(1);
            CheckEnoughResource(2);
            CheckEnoughResource(3);
            ManageEventSending();
        });
        InsertSoundEvent(trnfParent.Find("ButtonApply"), 1);

        trnfParent = transform.Find("RightDisplay");
        trnfParent.Find("Toggles1/Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfParent.Find("Toggles1/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value) {
            if (value)
                OnChangeInventoryToggleValue(0);
            else
                OffChangeInventoryToggleValue(0);
        });
        InsertSoundEvent(trnfParent.Find("Toggles1/Toggle0"), 1);

        trnfParent.Find("Toggles1/Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfParent.Find("Toggles1/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value) {
            if (value)
                OnChangeInventoryToggleValue(1);
            else
                OffChangeInventoryToggleValue(1);
        });
        InsertSoundEvent(trnfParent.Find("Toggles1/Toggle1"), 1);
    }

    #endregion

    #region Entry Action

    public void EntryAction(bool bEnchantable = false)
    {
        InitTransform();
        InitString();
        InitToggle();
        InitButton();
        
        FindGear();

        m_nInventoryIndex = 0;
        m_nFilterPhase = 1;

        transform.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
    }

    #endregion

    #region Change Display

    private void OnChangeLeftToggleValue(int nDisplayIndex)
    {
        if (nDisplayIndex == 1)
        {
            Debug.Log("초월에 진입할 수 없습니다.");
            return;
        }

        GameObject objPopupAlert = GameObject.Find("PanelPopupUltimateRefinery/PopupAlert");
        if (objPopupAlert != null)
            objPopupAlert.SetActive(false);

        Toggle toggle = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggle);

        m_nDisplayIndex = nDisplayIndex;
        ChangeDisplay(nDisplayIndex);
        InitDisplay(m_trnfDisplay[nDisplayIndex]);

        switch (nDisplayIndex)
        {
            case 0:
                if (!m_bIsDirect)
                    m_nInventoryIndex = 1;
                break;
            case 1:
                if (!m_bIsDirect)
                    m_nInventoryIndex = 0;
                break;
        }

        ActivateInventory();
    }

    private void OffChangeLeftToggleValue(int nDisplayIndex)
    {
        Toggle toggle = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggle);
    }

    private void ChangeToggleLabel(Toggle toggle)
    {
        Text labelText = toggle.transform.Find("Label").GetComponent<Text>();
        if (toggle.isOn)
        {
            labelText.fontSize = 33;
            labelText.resizeTextMaxSize = 33;
            labelText.color = new Color32(109, 60, 30, 255);
            labelText.GetComponent<Outline>().enabled = true;
        }
        else
        {
            labelText.fontSize = 30;
            labelText.resizeTextMaxSize = 30;
            labelText.color = new Color32(219, 167, 113, 255);
            labelText.GetComponent<Outline>().enabled = false;
        }
    }

    private void ChangeDisplay(int nDisplayIndex)
    {
        for (int i = 0; i < m_trnfDisplay.Length; i++)
        {
            if (m_trnfDisplay[i] != null)
                m_trnfDisplay[i].gameObject.SetActive(false);
        }

        if (m_trnfDisplay[m_nDisplayIndex] == null)
        {
            if (m_objDisplay[m_nDisplayIndex] == null)
                m_objDisplay[m_nDisplayIndex] = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "UltimateEnchantDisplay" + m_nDisplayIndex);

            m_trnfDisplay[m_nDisplayIndex] = GameObject.Instantiate(m_objDisplay[m_nDisplayIndex]).transform;
            m_trnfDisplay[m_nDisplayIndex].name = "Display" + m_nDisplayIndex;
            m_trnfDisplay[m_nDisplayIndex].SetParent(transform.Find("LeftDisplay"));

            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-450, -21, 0);
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().localScale = Vector3.one;

            switch (m_nDisplayIndex)
            {
                case 0:
                    SetPopupPageEvent.Invoke(2711);
                    InitCompose();
                    break;
                case 1:
                    InitTranscend();
                    break;
            }
        }
        else
            m_trnfDisplay[m_nDisplayIndex].gameObject.SetActive(true);
    }

    private void InitDisplay(Transform trnf)
    {
        m_nRequireResourceCount1 = 0;
        m_nRequireResourceCount2 = 0;
        m_nRequireWealth = 0;

        m_nOwnResourceCount1 = 0;
        m_nOwnResourceCount2 = 0;
        m_nOwnWealth = 0;
        m_nUnownResourceCount1 = 0;
        m_nUnownResourceCount2 = 0;
        m_nUnownWealth = 0;

        if (!m_bIsDirect)
        {
            m_selectedGear = null;
            m_nSelectedItemIndex = -1;
        }

        m_subGear1 = null;
        m_subGear2 = null;
        m_bAutoFusion = true;
        m_previewGear = null;

        m_trnfSelectMark.gameObject.SetActive(false);
        m_nFilterPhase = 1;

        if (trnf.Find("SlotTopLeft") != null)
        {
            Transform trnfSlot = trnf.Find("SlotTopLeft");
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlot.Find("ImageItem").gameObject.SetActive(false);
            trnfSlot.Find("ImageEffect").gameObject.SetActive(false);
            trnfSlot.Find("ImageArrow").gameObject.SetActive(true);
            trnfSlot.Find("ImageLock").gameObject.SetActive(false);
            if (trnfSlot.Find("ButtonDelete") != null)
                trnfSlot.Find("ButtonDelete").gameObject.SetActive(false);
        }

        if (trnf.Find("SlotTopRight") != null)
        {
            Transform trnfSlot = trnf.Find("SlotTopRight");
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlot.Find("ImageItem").gameObject.SetActive(false);
            trnfSlot.Find("ImageEffect").gameObject.SetActive(false);
            trnfSlot.Find("ImageLock").gameObject.SetActive(false);

            if (trnfSlot.Find("ImageArrow") != null)
                trnfSlot.Find("ImageArrow").gameObject.SetActive(false);

            if (trnfSlot.Find("ButtonDelete") != null)
                trnfSlot.Find("ButtonDelete").gameObject.SetActive(false);
        }

        if (trnf.Find("SlotTopCenter") != null)
        {
            Transform trnfSlot = trnf.Find("SlotTopCenter");
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlot.Find("ImageItem").gameObject.SetActive(false);
            trnfSlot.Find("ImageEffect").gameObject.SetActive(false);
            trnfSlot.Find("ImageArrow").gameObject.SetActive(true);
            trnfSlot.Find("ImageLock").gameObject.SetActive(false);
            trnfSlot.Find("TextTier").gameObject.SetActive(false);
            if (trnfSlot.Find("TextMain") != null)
                trnfSlot.Find("TextMain").gameObject.SetActive(true);

            if (trnfSlot.Find("ButtonDelete") != null)
                trnfSlot.Find("ButtonDelete").gameObject.SetActive(false);
        }

        if (trnf.Find("SlotBotLeft") != null)
        {
            Transform trnfSlot = trnf.Find("SlotBotLeft");
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlot.Find("ImageItem").gameObject.SetActive(false);
            trnfSlot.Find("ImageEffect").gameObject.SetActive(false);
            trnfSlot.Find("ImageArrow").gameObject.SetActive(false);
            trnfSlot.Find("ImageLock").gameObject.SetActive(false);
            trnfSlot.Find("TextSub").gameObject.SetActive(true);
            trnfSlot.Find("ButtonDelete").gameObject.SetActive(false);
            trnfSlot.Find("ImageNoItem").gameObject.SetActive(false);
            trnfSlot.Find("TextTier").gameObject.SetActive(false);
        }

        if (trnf.Find("SlotBotRight") != null)
        {
            Transform trnfSlot = trnf.Find("SlotBotRight");
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlot.Find("ImageItem").gameObject.SetActive(false);
            trnfSlot.Find("ImageEffect").gameObject.SetActive(false);
            trnfSlot.Find("ImageArrow").gameObject.SetActive(false);
            trnfSlot.Find("ImageLock").gameObject.SetActive(false);
            trnfSlot.Find("TextSub").gameObject.SetActive(true);
            trnfSlot.Find("ButtonDelete").gameObject.SetActive(false);
            trnfSlot.Find("ImageNoItem").gameObject.SetActive(false);
            trnfSlot.Find("TextTier").gameObject.SetActive(false);
        }

        if (trnf.Find("SlotMidCenter") != null)
        {
            Transform trnfSlot = trnf.Find("SlotMidCenter");
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
            trnfSlot.Find("ImageItem").gameObject.SetActive(false);
            trnfSlot.Find("ImageEffect").gameObject.SetActive(false);
            trnfSlot.Find("ImageLock").gameObject.SetActive(false);
            trnfSlot.Find("TextTier").gameObject.SetActive(false);
        }

        if (trnf.Find("TextUpBP") != null)
            trnf.Find("TextUpBP").gameObject.SetActive(false);
        
        if (trnf.Find("ImageMidBg") != null)
        {
            trnf.Find("ImageMidBg/TextDescription").gameObject.SetActive(true);
            if (trnf.Find("ImageMidBg/Resource") != null)
                trnf.Find("ImageMidBg/Resource").gameObject.SetActive(false);

            if (!m_bIsDirect)
                if(m_toggleUseOwned != null)
                    m_toggleUseOwned.isOn = false;
            if (trnf.Find("ImageMidBg/Resource/ToggleCenter") != null)
            {
                m_toggleUseOwned = trnf.Find("ImageMidBg/Resource/ToggleCenter").GetComponent<Toggle>();

                if (!m_bIsDirect)
                {
                    m_toggleUseOwned.isOn = true;
                    m_toggleUseOwned.onValueChanged.Invoke(true);
                }
            }
        }

        if (trnf.Find("ImageBotLeftBg") != null)
            trnf.Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = "0";

        if (trnf.Find("ImageBotRightBg") != null)
            trnf.Find("ImageBotRightBg/TextValue").GetComponent<Text>().text = "0";
    }
    #endregion
}
