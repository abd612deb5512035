/*
 * Queues toast messages per screen position and releases them from Update, at most one every 0.15
 * s per position and at most ten per burst. A position's burst count resets once it has had no new
 * toast for one second; while capped, messages wait in the queue rather than being dropped. Each
 * released toast is taken from an object pool keyed by its type, then placed and filled according
 * to that type. A coroutine returns it to the pool after a type-specific delay. Awake builds the
 * pool and, for each ToastPosition value, a queue, a counter and a timestamp; Start resolves the
 * canvas, the UI camera and the battle-power target.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using RTLService;
/// <summary>
/// 중복 토스트 제어
/// </summary>
public class ToastControl : MonoBehaviour
{
    /// <summary>
    /// Minimum gap in seconds between two spawns at the same position.
    /// </summary>
    private const float m_kToastSpawnInterval = 0.15f;
    /// <summary>
    /// Maximum number of toasts spawned at one position since its last reset. The same counter sets
    /// each toast's stacking slot.
    /// </summary>
    private const int m_kMaxToastCount = 10;
    /// <summary>
    /// Seconds since a position's last spawn before its counter returns to zero.
    /// </summary>
    private const float m_kToastCountResetTime = 1f;

    /// <summary>
    /// Reference resolution of Canvas2's scaler. The top and bottom anchors sit a quarter of its
    /// height above or below center.
    /// </summary>
    private Vector2 m_referenceSize;
    /// <summary>
    /// The battle-power label's position converted into this rect's local space, used as the target
    /// of battle toasts.
    /// </summary>
    private Vector2 m_moveToBattlePowerPosition;
    private Camera m_uiCamera;
    private RectTransform m_rectTransform;
    private Transform m_trnfCanvas;
    private DOTweenAnimation m_battlePowerTweenAnim;
    private GameObjectPoolManager m_objectPoolManager;

    private ToastPosition[] toastPositionKeys;
    private Dictionary<ToastPosition, Queue<ToastAttribute>> m_dicQToastPositionDic = new Dictionary<ToastPosition, Queue<ToastAttribute>>();
    /// <summary>
    /// Toasts spawned at each position since the last reset. This is the slot count used for
    /// stacking offsets.
    /// </summary>
    private Dictionary<ToastPosition, int> m_dicToastPositionIdx = new Dictionary<ToastPosition, int>();
    /// <summary>
    /// Time.time of each position's last spawn. Starting at 0 lets the first toast appear once
    /// Time.time passes 0.15.
    /// </summary>
    private Dictionary<ToastPosition, float> m_dicToastSpawnedTime = new Dictionary<ToastPosition, float>();
    private struct ToastAttribute
    {
        public string message;
        public int type;
        public ToastPosition position;

        public ToastAttribute(string sMessage, int nType, ToastPosition position)
        {
            message = sMessage;
            type = nType;
            this.position = position;
        }
    }

    #region unity Methods
    void Awake()
    {
        m_referenceSize = GameObject.Find("Canvas2").GetComponent<CanvasScaler>().referenceResolution;

        m_objectPoolManager = gameObject.AddComponent<GameObjectPoolManager>();
        m_objectPoolManager.AddObjectPoolByAssetBundle("gui_toast", 2);
        m_objectPoolManager.containerTransform.SetParent(transform);

        string[] enumToStrings = System.Enum.GetNames(typeof(ToastPosition));
        toastPositionKeys = new ToastPosition[enumToStrings.Length];
        for (int i = 0; i < enumToStrings.Length; i++)
        {
            toastPositionKeys[i] = (ToastPosition)System.Enum.Parse(typeof(ToastPosition), enumToStrings[i]);
            m_dicQToastPositionDic.Add(toastPositionKeys[i], new Queue<ToastAttribute>());
            m_dicToastPositionIdx.Add(toastPositionKeys[i], 0);
            m_dicToastSpawnedTime.Add(toastPositionKeys[i], 0);
        }
    }

    void Start()
    {
        m_rectTransform = GetComponent<RectTransform>();

        m_trnfCanvas = GameObject.Find("Canvas").transform;
        m_uiCamera = GameObject.Find("UI Camera").GetComponent<Camera>();
        m_battlePowerTweenAnim = m_trnfCanvas.Find("PanelCharacterInfo/TextBattlePower").GetComponent<DOTweenAnimation>();

        // Takes the label's world position to a screen point and then into this rect's local
        // space, using the UI camera both times.
        Vector2 battlePowerPosition = RectTransformUtility.WorldToScreenPoint(m_uiCamera, m_battlePowerTweenAnim.transform.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_rectTransform, battlePowerPosition, m_uiCamera, out m_moveToBattlePowerPosition);
    }

    /// <summary>
    /// Only enqueues the message; a later Update decides when it appears.
    /// </summary>
    public void DispatchToast(string message, int type = 1, ToastPosition position = ToastPosition.Center)
    {
        m_dicQToastPositionDic[position].Enqueue(new ToastAttribute(message, type, position));
    }

    /// <summary>
    /// Drops only the pending messages for the position; toasts already shown still run their
    /// timers.
    /// </summary>
    public void ClearToastQueue(ToastPosition position = ToastPosition.Center)
    {
        m_dicQToastPositionDic[position].Clear();
    }
    #endregion unity Methods

    #region private Methods
    private void Update()
    {
        for (int i = 0; i < toastPositionKeys.Length; ++i)
        {
            // A toast is dequeued only when the queue is non-empty, the interval has passed and
            // the cap has not been reached. Otherwise it stays queued for a later frame.
            if ((m_dicQToastPositionDic[toastPositionKeys[i]].Count > 0) && (m_dicToastSpawnedTime[toastPositionKeys[i]] + m_kToastSpawnInterval < Time.time))
            {
                if (m_dicToastPositionIdx[toastPositionKeys[i]] < m_kMaxToastCount)
                {
                    NewToast(m_dicQToastPositionDic[toastPositionKeys[i]].Dequeue());
                }
            }

            // Runs every frame, even with an empty queue, so a position's counter resets one
            // second after its last spawn.
            if (m_dicToastSpawnedTime[toastPositionKeys[i]] + m_kToastCountResetTime < Time.time)
            {
                m_dicToastPositionIdx[toastPositionKeys[i]] = 0;
            }
        }
    }

    /// <summary>
    /// Hides after 1.2 s by default. SetTitle goes on the main canvas as first sibling with z
    /// zeroed, a fixed one-height offset and 1 s. Battle shows 3 s and plays the battle-power tween
    /// when its sequence ends. SetOption shows 2 s and does not receive the raw message as text.
    /// </summary>
    private void NewToast(ToastAttribute toast)
    {
        RectTransform rtrnfToast = LoadToast(toast);

        float delay = 1.2f;
        if (toast.type == (int)ToastType.SetTitle)
        {
            rtrnfToast.SetParent(m_trnfCanvas);
            SetToastPosition(toast.position, rtrnfToast, false);
            rtrnfToast.anchoredPosition3D = new Vector3(rtrnfToast.anchoredPosition3D.x, rtrnfToast.anchoredPosition3D.y, 0);
            rtrnfToast.SetAsFirstSibling();
            delay = 1f;
        }
        else if (toast.type == (int)ToastType.Battle)
        {
            rtrnfToast.SetParent(transform);
            SetToastPosition(toast.position, rtrnfToast, true);

            BattlePowerToast battlePowerToast = rtrnfToast.GetComponent<BattlePowerToast>();
            
            // The message must be an integer string here, because int.Parse throws otherwise.
            battlePowerToast.SetToast(int.Parse(toast.message), m_moveToBattlePowerPosition);
            battlePowerToast.OnEndSequence += () =>
            {
                m_battlePowerTweenAnim.DOPlay();
            };
            delay = 3f;
        }
        else if (toast.type == (int)ToastType.SetOption)
        {
            rtrnfToast.SetParent(transform);
            SetToastPosition(toast.position, rtrnfToast, true);
    
            SetOptionToast optionToast = rtrnfToast.GetComponent<SetOptionToast>();
            string[] toastArray = toast.message.Split(new char[] { ',' });
            // A message such as "3,7" gives two ints. With fewer than two comma-separated parts,
            // SetToast is not called.
            if (toastArray.Length >= 2)
                optionToast.SetToast(int.Parse(toastArray[0]), int.Parse(toastArray[1]));

            delay = 2f;
        }
        else
        {
            rtrnfToast.SetParent(transform);
            SetToastPosition(toast.position, rtrnfToast, true);
        }
        
        if(toast.type != (int)ToastType.SetOption)
            rtrnfToast.GetComponentInChildren<Text>().text = toast.message;

        // The timestamp and counter are updated after placement, so the first toast of a burst
        // sits in slot 0.
        m_dicToastSpawnedTime[toast.position] = Time.time;
        

        StartCoroutine(PushToast(rtrnfToast, toast, delay));
        m_dicToastPositionIdx[toast.position]++;
    }

    /// <summary>
    /// Waits the delay, then returns the object to the pool under a key recomputed from the same
    /// toast, so it goes back to the pool it came from.
    /// </summary>
    private IEnumerator PushToast(RectTransform rtrnfToast, ToastAttribute toast, float delay) 
    {
        yield return new WaitForSeconds(delay);
        m_objectPoolManager.PushObject(GetToastKey(toast), rtrnfToast.gameObject);
    }

    private RectTransform LoadToast(ToastAttribute toast)
    {
        GameObject goToast = m_objectPoolManager.PopObject(GetToastKey(toast));
        RectTransform rtrnfToast = goToast.GetComponent<RectTransform>();

        return rtrnfToast;
    }

    /// <summary>
    /// Formats the type as two digits; for example, type 3 gives "gui_toast:Toast03". If the pool
    /// has no such key, it falls back to type 1. The struct is a copy, so the caller's type is
    /// unchanged.
    /// </summary>
    private string GetToastKey(ToastAttribute toast)
    {
        string key = "gui_toast:" + "Toast" + toast.type.ToString("00");

        if (!m_objectPoolManager.ContainsKey(key))
        {
            toast.type = 1; // 없는 경우 Default 값으로 보정
        }

        return "gui_toast:" + "Toast" + toast.type.ToString("00");
    }

    /// <summary>
    /// Scale and rotation are reset on every pooled object. Example: with a reference height of
    /// 1280 and a toast height of 60, a Top toast in slot 2 sits at y = 320 − 120 = 200. Bottom and
    /// BattlePower step upward from −320 instead. With applyGap false, the offset is always one
    /// toast height.
    /// </summary>
    private void SetToastPosition(ToastPosition toastPosition, RectTransform rtrnf, bool applyGap)
    {
        rtrnf.localScale = new Vector3(1, 1, 1);
        rtrnf.localEulerAngles = new Vector3(0, 0, 0);

        switch (toastPosition)
        {
            case ToastPosition.Top:
                rtrnf.anchoredPosition3D = new Vector3(0, m_referenceSize.y * 0.25f, 0);
                rtrnf.anchoredPosition3D += Vector3.down * rtrnf.sizeDelta.y * (applyGap ? m_dicToastPositionIdx[toastPosition] : 1);
                break;

            case ToastPosition.Bottom:
                rtrnf.anchoredPosition3D = new Vector3(0, m_referenceSize.y * -0.25f, 0);
                rtrnf.anchoredPosition3D += Vector3.up * rtrnf.sizeDelta.y * (applyGap ? m_dicToastPositionIdx[toastPosition] : 1);
                break;

            case ToastPosition.BattlePower:
                rtrnf.anchoredPosition3D = new Vector3(0, m_referenceSize.y * -0.25f, 0);
                rtrnf.anchoredPosition3D += Vector3.up * rtrnf.sizeDelta.y * (applyGap ? m_dicToastPositionIdx[toastPosition] : 1);
                break;

            default:
                rtrnf.anchoredPosition3D = new Vector3(0, 0, 0);
                rtrnf.anchoredPosition3D += Vector3.down * rtrnf.sizeDelta.y * (applyGap ? m_dicToastPositionIdx[toastPosition] : 1);
                break;
        }
    }
    #endregion private Methods
}
