/*
 * Shows a popup with four store buttons. Awake finds the scene's "GameUI" component and the
 * "PopupBackground" child, sets the title and button labels from Config, and wires each button.
 * Start then runs a coroutine that rotates the buttons back to zero one after another. A click
 * first raises PlaySound, then calls OnDisplayShop, which either opens the chosen market popup
 * through GameUI and closes the market popup, or shows a toast while that store's menu is still
 * locked.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupShopControl : MonoBehaviour
{
    private GameUI _gameUI;

    private Transform m_trnfBg;

    public Transform m_trnfShop;

    /// <summary>
    /// The order matters: m_trnfBg must be set before InitString and SetNpcButton, because both
    /// look up children under it.
    /// </summary>
    private void Awake()
    {
        _gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();

        m_trnfBg = transform.Find("PopupBackground");

        InitString();
        SetNpcButton();
    }

    private void Start()
    {
        StartCoroutine(PlayFrontMenuAnim());
    }


    /// <summary>
    /// After the end of the first frame, the tweens start at 0.2s gaps and each runs for 0.35s, so
    /// they overlap. For example, ButtonNpc1 starts at 0.4s while ButtonNpc0 is still turning until
    /// 0.55s.
    /// </summary>
    private IEnumerator PlayFrontMenuAnim()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.2f);
        m_trnfBg.Find("ImageFrontMenu/ButtonNpc0")
            .DOLocalRotate(Vector3.zero, 0.35f, RotateMode.Fast);

        yield return new WaitForSeconds(0.2f);
        m_trnfBg.Find("ImageFrontMenu/ButtonNpc1")
            .DOLocalRotate(Vector3.zero, 0.35f, RotateMode.Fast);

        yield return new WaitForSeconds(0.2f);
        m_trnfBg.Find("ImageFrontMenu/ButtonNpc2")
            .DOLocalRotate(Vector3.zero, 0.35f, RotateMode.Fast);

        yield return new WaitForSeconds(0.2f);
        m_trnfBg.Find("ImageFrontMenu/ButtonNpc3")
            .DOLocalRotate(Vector3.zero, 0.35f, RotateMode.Fast);
    }

    private void InitString()
    {
        // StoreList must hold at least four entries, or the indexing below throws.
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A21_NAME_007"];

        m_trnfBg.Find("ImageFrontMenu/ButtonNpc0/Text").GetComponent<Text>().text =
            Config.instance.StoreList[0].Name;
        m_trnfBg.Find("ImageFrontMenu/ButtonNpc1/Text").GetComponent<Text>().text =
            Config.instance.StoreList[1].Name;
        m_trnfBg.Find("ImageFrontMenu/ButtonNpc2/Text").GetComponent<Text>().text =
            Config.instance.StoreList[2].Name;
        m_trnfBg.Find("ImageFrontMenu/ButtonNpc3/Text").GetComponent<Text>().text =
            Config.instance.StoreList[3].Name;
    }

    /// <summary>
    /// Each button's listeners are cleared before new ones are added, so a second call does not
    /// stack duplicate handlers. Listeners fire in the order they were added, so the sound plays
    /// before the shop action.
    /// </summary>
    private void SetNpcButton()
    {
        m_trnfBg.Find("ImageFrontMenu/ButtonNpc0").GetComponent<Button>().onClick.RemoveAllListeners();

        m_trnfBg.Find("ImageFrontMenu/ButtonNpc0").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });

        m_trnfBg.Find("ImageFrontMenu/ButtonNpc0").GetComponent<Button>()
            .onClick.AddListener(() =>
            {
                OnDisplayShop(Config.instance.StoreList[0].StoreId);
            });

        m_trnfBg.Find("ImageFrontMenu/ButtonNpc1").GetComponent<Button>().onClick.RemoveAllListeners();

        m_trnfBg.Find("ImageFrontMenu/ButtonNpc1").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });
        m_trnfBg.Find("ImageFrontMenu/ButtonNpc1").GetComponent<Button>()
            .onClick.AddListener(() =>
            {
                OnDisplayShop(Config.instance.StoreList[1].StoreId);
            });

        m_trnfBg.Find("ImageFrontMenu/ButtonNpc2").GetComponent<Button>().onClick.RemoveAllListeners();

        m_trnfBg.Find("ImageFrontMenu/ButtonNpc2").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });

        m_trnfBg.Find("ImageFrontMenu/ButtonNpc2").GetComponent<Button>()
            .onClick.AddListener(() =>
            {
                // ButtonNpc2 and ButtonNpc3 pass the fixed ids 3 and 4 rather than StoreList ids.
                // These match the OnDisplayShop branches that check menus 5 and 4.
                OnDisplayShop(3);
            });
        
        // The dim overlay and lock image are shown only while menu 5 is inactive. This state is
        // set once, from Awake.
        m_trnfBg.Find("ImageFrontMenu/ButtonNpc2/Dim").gameObject.SetActive(!_gameUI.IsMenuActivated(5));

        m_trnfBg.Find("ImageFrontMenu/ButtonNpc2/ImageLock").gameObject.SetActive(!_gameUI.IsMenuActivated(5));
        // The lock label is filled with the main quest id required by the activation entry whose
        // ActivationNo is 5.
        m_trnfBg.Find("ImageFrontMenu/ButtonNpc2/ImageLock/Text").GetComponent<Text>().text =
            string.Format(Config.instance.Dic["A10_TXT_115"], Config.instance.MenuActivationList.Find(match => match.ActivationNo == 5).RequiredMainQuestId);
        
        m_trnfBg.Find("ImageFrontMenu/ButtonNpc3").GetComponent<Button>().onClick.RemoveAllListeners();

        m_trnfBg.Find("ImageFrontMenu/ButtonNpc3").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });

        m_trnfBg.Find("ImageFrontMenu/ButtonNpc3").GetComponent<Button>()
            .onClick.AddListener(() =>
            {
                OnDisplayShop(4);
            });
        
        m_trnfBg.Find("ImageFrontMenu/ButtonNpc3/Dim").gameObject.SetActive(!_gameUI.IsMenuActivated(4));

        m_trnfBg.Find("ImageFrontMenu/ButtonNpc3/ImageLock").gameObject.SetActive(!_gameUI.IsMenuActivated(4));
        m_trnfBg.Find("ImageFrontMenu/ButtonNpc3/ImageLock/Text").GetComponent<Text>().text =
            string.Format(Config.instance.Dic["A10_TXT_115"], Config.instance.MenuActivationList.Find(match => match.ActivationNo == 4).RequiredMainQuestId);
    }

    /// <summary>
    /// Ids other than 1 to 4 do nothing. Each successful branch opens or requests the new market
    /// before calling CloseMarketPopup. Ids 3 and 4 instead show the locked-menu toast while menus
    /// 5 and 4 are inactive, and leave the market popup open.
    /// </summary>
    public void OnDisplayShop(int nStoreId, int nToggleNum = -1)
    {
        if (nStoreId == 1)
        {
            _gameUI.SendVarietyMarketLimitedProduct(-1);
            _gameUI.CloseMarketPopup();
        }
        else if (nStoreId == 2)
        {
            _gameUI.OpenLuxuryMarketPopup();
            _gameUI.CloseMarketPopup();
        }
        else if (nStoreId == 3)
        {
            if (_gameUI.IsMenuActivated(5) == false)
            {
                _gameUI.DisplayToastMessage(Config.instance.Dic["A03_TXT_280"], 0, ToastPosition.Center);
            }
            else
            {
                _gameUI.OpenDailyExchangeMarketPopup();
                _gameUI.CloseMarketPopup();
            }
        }
        else if (nStoreId == 4)
        {
            if (_gameUI.IsMenuActivated(4) == false)
            {
                _gameUI.DisplayToastMessage(Config.instance.Dic["A03_TXT_280"], 0, ToastPosition.Center);
            }
            else
            {
                _gameUI.OpenGachaMarketPopup();
                _gameUI.CloseMarketPopup();
            }
        }
    }


    public delegate void PlaySoundDelegate(string sSnd);
    public event PlaySoundDelegate PlaySound;


    public void OnPlaySound(string sSnd)
    {
        // The event is invoked directly, so at least one handler must be subscribed before any
        // button is clicked; with none, this throws a NullReferenceException.
        PlaySound(sSnd);
    }

    public delegate void ExtendSlotsDelegate(int nDv, int nCnt);
    public event ExtendSlotsDelegate ExtendSlots;

    public delegate void ArrangeInventoryDelegate(int nDv);
    public event ArrangeInventoryDelegate ArrangeInventory;
}
