/*
 * Runs an on-screen joystick. A press starts tracking, and each frame while held the child knob
 * named Joystick follows the chosen touch or the mouse, clamped to a circle around its resting
 * position. Screen pixels are scaled to canvas reference-resolution units and made relative to
 * this object's anchored position before clamping. GetAngle reports a 0–360° heading of the knob,
 * and GetDirection snaps that heading to one of sixteen 22.5° steps on the XZ plane. Releasing or
 * calling Reset recentres the knob.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CJoyStick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	/// <summary>
	/// Resting anchored position of the knob; it is the centre of the clamp circle and the point
	/// headings are measured from.
	/// </summary>
	private Vector3 m_vcStartPos;
	private RectTransform m_rtrnfThis;
	public float m_fRange = 70f;
	private bool m_bStartMove = false;
	private float m_fTime = 1f;
	public Image m_imgBackground;

	private Vector2 m_vc2Offset = Vector3.zero;
	
	/// <summary>
	/// Cached in Awake from the canvas scaler and used to turn screen pixels into canvas units.
	/// </summary>
	private Vector2 m_referenceResolution;
	private Vector2 m_anchoredPosition;
	
	/// <summary>
	/// True from a press until release or Reset; while true, Update repositions the knob every
	/// frame.
	/// </summary>
	public bool Move
	{
		get { return m_bStartMove; }
	}

	private void Awake()
	{
		if( m_imgBackground == null )
			m_imgBackground = GetComponent<Image>();
		// The range becomes a quarter of the background width whatever the inspector holds; for
		// example a width of 280 gives 70.
		m_fRange = Mathf.Abs( m_imgBackground.GetComponent<RectTransform>().sizeDelta.x / 4 / 1 );
		m_rtrnfThis = transform.Find("Joystick").GetComponent<RectTransform>();
		m_vcStartPos = m_rtrnfThis.anchoredPosition;
		
		// Awake needs a GameObject named Canvas carrying a CanvasScaler, or it throws
		// NullReferenceException.
		CanvasScaler canvasScaler = GameObject.Find("Canvas").GetComponent<CanvasScaler>();
		m_referenceResolution = new Vector2(canvasScaler.referenceResolution.x, canvasScaler.referenceResolution.y);
		m_anchoredPosition = transform.GetComponent<RectTransform>().anchoredPosition;
	}
	
	public Vector3 GetDirection()
	{
		Vector3 toward = ( m_rtrnfThis.anchoredPosition - (Vector2)m_vcStartPos ).normalized;
		Vector3 standard = new Vector3(1, 0, 0);
		
		// Screen-up of the knob becomes +z, so the heading lies on the ground plane,
		// counter-clockwise from +x; a knob pushed straight down gives 360 − 90 = 270.
		toward.z = toward.y;
		toward.y = 0;
		
		float fAngle = 0f;
		
		if( toward.z < 0 )
		{
			fAngle = 360 - Vector3.Angle(toward, standard);
		}
		else
		{
			fAngle = Vector3.Angle(toward, standard);
		}
		
		return moveVector3(fAngle);
	}
	
	/// <summary>
	/// Gives the same heading as GetDirection, without snapping it to a sector.
	/// </summary>
	public float GetAngle()
	{
		Vector3 toward = ( m_rtrnfThis.anchoredPosition - (Vector2)m_vcStartPos ).normalized;
		Vector3 standard = new Vector3(1, 0, 0);
		
		toward.z = toward.y;
		toward.y = 0;
		
		float fAngle = 0f;
		
		if( toward.z < 0 )
		{
			fAngle = 360 - Vector3.Angle(toward, standard);
		}
		else
		{
			fAngle = Vector3.Angle(toward, standard);
		}

		return fAngle;
	}
	
	/// <summary>
	/// Sector i covers 22.5·i ± 11.25°, and the first match wins on a shared boundary. Angles under
	/// 11.25 or over 348.75 stay at index 0, which gives (1, 0, 0).
	/// </summary>
	private Vector3 moveVector3(float angle)
	{
		int index = 0;
		for (int i = 1; i < 16; i++) {
			float range = Mathf.Clamp(angle, 22.5f*i-11.25f, 22.5f*(i+1)-11.25f);
			if (range == angle) {
				index = i;
				break;
			}
		}
		
		// The result is (±1, 0, ±tan) normalised. For example, 45° gives index 2, tan 1 and (0.71,
		// 0, 0.71); 135° gives index 6, tan −1 and (−0.71, 0, 0.71); 225° gives index 10 and
		// (−0.71, 0, −0.71).
		float ratio = Mathf.Tan (Mathf.Deg2Rad * 22.5f * index);
		
		if (index < 4) {
			return new Vector3(1, 0, ratio).normalized;
		}
		else if (index < 8) {
			return new Vector3(-1, 0, -ratio).normalized;
		} 
		else if (index < 12) {
			return new Vector3(-1, 0, -ratio).normalized;
		} 
		else if (index < 16) {
			return new Vector3(1, 0, ratio).normalized;
		}

		return Vector3.zero;
	}
	
	void Update()
	{
		if( m_bStartMove )
		{
			SetTouchPosition();
		}
	}
	
	public void Reset()
	{
		m_rtrnfThis.anchoredPosition = m_vcStartPos;
		m_bStartMove = false;
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		// The press moves the knob at once, before the next Update runs.
		SetPosition(eventData.position);
		m_bStartMove = true;
	}
	
	public void OnPointerUp(PointerEventData eventData)
	{
		m_rtrnfThis.anchoredPosition = m_vcStartPos;
		m_bStartMove = false;
	}
	
	/// <summary>
	/// Among all touches, the last one within three ranges of the stick centre wins; otherwise
	/// touch 0 is used, or the mouse when no touch is active. Input.GetTouch(0) needs at least one active touch.
	/// </summary>
	public void SetTouchPosition()
	{
		Touch[] t = Input.touches;
		Vector2 touchPos = new Vector2();
		touchPos = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
		
		for(int i = 0; i < Input.touchCount; i++)
		{
			// Uses the same pixel-to-canvas conversion as SetPosition, but only for the distance
			// test; the accepted touch stays in raw pixels because SetPosition converts it again.
			float rateX = t[i].position.x * m_referenceResolution.x / Screen.width;
			float rateY = t[i].position.y * m_referenceResolution.y / Screen.height;
			
			Vector2 vTouchPosition = new Vector2(rateX-m_anchoredPosition.x, rateY-m_anchoredPosition.y);
			
			if( Vector3.Magnitude((Vector3)vTouchPosition - m_vcStartPos) < m_fRange*3)
			{
				touchPos = t[i].position;
			}
		}
		
		SetPosition(touchPos);
	}
	
	public void SetPosition(Vector2 position)
	{
		// Example: with a reference width of 1280 on a 1920-pixel screen, x = 960 becomes 640,
		// then this object's anchored x is subtracted.
		float rateX = position.x * m_referenceResolution.x / Screen.width;
		float rateY = position.y * m_referenceResolution.y / Screen.height;
		
		Vector2 vTouchPosition = new Vector2(rateX-m_anchoredPosition.x, rateY-m_anchoredPosition.y);
		
		// Inside the range the knob sits under the finger; beyond it, the knob is pinned to the
		// circle edge in the same direction, so with range 70 a point 140 to the right ends 70 to
		// the right of the start.
		if( Vector3.Magnitude((Vector3)vTouchPosition-m_vcStartPos) < m_fRange )
		{
			m_rtrnfThis.anchoredPosition = vTouchPosition;
		}
		else
		{
			m_rtrnfThis.anchoredPosition = ( ( (Vector3)vTouchPosition-m_vcStartPos ).normalized*m_fRange ) + m_vcStartPos;
		}
	}
}
