/*
 * Drives the in-dungeon UI of the Gouthan mine: an exit button, a mining-count row and a progress
 * gauge. Awake caches child transforms and the exit label. AdaptDisplay hides the buff button and
 * the clock, stops running coroutines, wires the exit button, then builds the count row and a
 * hidden gauge. The exit button, AbandonDungeon and DungeonExit all raise the same
 * GouthanMineExitEvent, which LoadControllerEvent subscribes to the controller. Raising it before
 * that throws NullReferenceException.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientCommon;
using ClientCommon.ServerEventBody;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;


public class GouthanMineUIControl : MonoBehaviour, IDungeonAbandon, iDungeonExit
{
    private DungeonUI m_dungeonUI;

    private Transform m_trnfResult;
    private Transform m_trnfTime;
    private Transform m_trnfBuff;
    private Transform m_trnfInfo;
    
    private Transform m_trnfMiningInfo;
    /// <summary>
    /// Created by InitializeMiningProgress; stays null until then.
    /// </summary>
    private Transform m_trnfGauge;

    /// <summary>
    /// The fill image of the gauge, cached so progress updates skip the Find.
    /// </summary>
    private Image m_imageGauge;

    public delegate void GouthanMineExitDelegate();
    /// <summary>
    /// A single event covers exit and abandon, because the mine has no separate abandon step.
    /// </summary>
    public event GouthanMineExitDelegate GouthanMineExitEvent;


    private void Awake()
    {
        m_dungeonUI = GetComponent<DungeonUI>();

        InitTransform();

        InitString();
    }

    private void InitTransform()
    {
        m_trnfResult = transform.Find("PanelResult");
        Transform backGround = transform.Find("PanelBackground");
        m_trnfTime = backGround.Find("ImageTimeBg");
        m_trnfBuff = backGround.Find("ButtonBuff");
        m_trnfInfo = backGround.Find("ImageInfoBg");
    }

    private void InitString()
    {
        m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];
    }

    public void AdaptDisplay()
    {
        m_trnfInfo.gameObject.SetActive(true);
        m_trnfBuff.gameObject.SetActive(false);
        // Only the background image is disabled, so the exit button inside it stays visible.
        m_trnfTime.GetComponent<Image>().enabled = false;
        m_trnfTime.Find("ImageClock").gameObject.SetActive(false);

        StopAllCoroutines();



        m_trnfInfo.Find("TitleTextList/BossTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_108"];

        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
        {
            GouthanMineExitEvent();
        });

        m_trnfMiningInfo = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
        m_trnfMiningInfo.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_141"];

        InitializeMiningProgress();

        UpdateGouthanMineMiningCount();
    }


    /// <summary>
    /// Each call loads and instantiates a new gauge. AdaptDisplay always calls it, replacing the
    /// reference with the new instance.
    /// </summary>
    public void InitializeMiningProgress()
    {
        m_trnfGauge = Config.instance.LoadBundleAsset<GameObject>("gui_indungeon", "PopupGauge").transform;
        m_trnfGauge = Instantiate(m_trnfGauge) as Transform;
        m_trnfGauge.SetParent(transform);
        m_trnfGauge.transform.position = Vector3.zero;
        m_trnfGauge.transform.localScale = Vector3.one;
        RectTransform backRectTransform = m_trnfGauge.GetComponent<RectTransform>();
        // Keeps x and y but forces z to 0.
        backRectTransform.anchoredPosition3D = new Vector3(backRectTransform.anchoredPosition3D.x, backRectTransform.anchoredPosition3D.y, 0.0f);
        // Anchored to the bottom centre and placed 300 units above it.
        backRectTransform.anchorMin = new Vector2(0.5f, 0.0f);
        backRectTransform.anchorMax = new Vector2(0.5f, 0.0f);
        backRectTransform.anchoredPosition = new Vector2(0, 300);

        m_trnfGauge.Find("ImageText/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_088"];

        m_imageGauge = m_trnfGauge.Find("Image").GetComponent<Image>();

        // Hidden until the first progress update.
        m_trnfGauge.gameObject.SetActive(false);

    }

    public void DisplayGouthanMineMiningProgress(float progress)
    {
        // Creates the gauge lazily if progress arrives before AdaptDisplay.
        if(m_trnfGauge == null)
            InitializeMiningProgress();

        m_trnfGauge.gameObject.SetActive(true);

        // Image.fillAmount is clamped by Unity to 0–1. For example, 0.25 fills a quarter.
        m_imageGauge.fillAmount = progress;
    }

    public void ClearGouthanMineMiningProgress()
    {
        // Does nothing if the gauge was never created.
        if(m_trnfGauge != null)
            m_trnfGauge.gameObject.SetActive(false);
    }


    public void UpdateGouthanMineMiningCount()
    {
        // The count is read from GameConfig, so callers must update GouthanMineMiningCount before
        // calling.
        m_trnfMiningInfo.Find("Value").GetComponent<Text>().text = Config.instance.GameConfig.GouthanMineMiningCount.ToString();
    }

    public void LoadControllerEvent()
    {
        GouthanMineExitEvent += GouthanMineController.Inst.SendGouthanMineExit;
    }

    public void AbandonDungeon()
    {
        GouthanMineExitEvent();
    }

    public void DungeonExit()
    {
        GouthanMineExitEvent();
    }
}
