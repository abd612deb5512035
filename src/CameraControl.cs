/*
 * Orbits a third-person camera around a target. Update turns one-finger drags on the PanelTouch
 * into yaw and two-finger pinches into zoom. LateUpdate turns angle and zoom into an offset from
 * the target, lifts it above terrain, eases the camera there and aims it, and looks the player up
 * while no target is set. Coroutines run a zoom pulse on damage and focus sequences that swing to
 * another transform and back; while any action runs, touch input is ignored and the camera snaps
 * instead of easing. Props between camera and target are made semi-transparent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Camera))]
public class CameraControl : MonoBehaviour
{
	/// <summary>
	/// Non-Idle states block touch input, make UpdatePosition snap instead of ease, and keep
	/// m_bChanged set so the offset is recomputed every frame.
	/// </summary>
	public enum ActionType { Idle, Shake, Damage, Focus }
	
	/// <summary>
	/// Zoom endpoints given as (horizontal distance, height) from the target. Zoom 0 uses the far
	/// Max pair and zoom 1 the near Min pair; zoom 0.65 gives (−8.21, 6.15).
	/// </summary>
	public static readonly Vector2 ZoomDirectionMin = new Vector2(-5f, 3);
	public static readonly Vector2 ZoomDirectionMax = new Vector2(-14.17f, 12);
	
	/// <summary>
	/// Start applies these defaults. The position offset is added to the final world position, and
	/// the rotation offset is added after LookAt.
	/// </summary>
	public static readonly Vector3 PositionOffsetOrigin = new Vector3(-0.4f, 0, 0);
	public static readonly Vector3 RotationOffsetOrigin = new Vector3(-6.07779f, 0, 0);
	public static readonly Vector3 RotationOrigin = new Vector3(28.4618f, 0, 0);
	
	private Camera m_mainCamera;
	private PanelTouch m_panelTouch;
	private GameUI m_gameUI;
	private ActionType m_actionState = ActionType.Idle;
	
	private Transform m_trnfTarget;
	private Transform m_trnfFocusOrigin;
	/// <summary>
	/// A non-player target turns obstruction checks off and makes faded props opaque again. A
	/// player target does not turn them back on, and the value must not be null because CompareTag
	/// is called on it.
	/// </summary>
	public Transform TargetTransform
	{
		set
		{
			m_trnfTarget = value;
			
			if( !m_trnfTarget.CompareTag("Player") )
			{
				IsCheckObstruction = false;
			}
		}
		get
		{
			return m_trnfTarget;
		}
	}
	
	public Camera MainCamera
	{
		get
		{
			return m_mainCamera;
		}
	}
	
	/// <summary>
	/// Time.time when the first finger touched the panel; 0 while no finger is down.
	/// </summary>
	private float m_fTouchedTime = 0f;
	
	//카메라 위치.
	private float m_fTerrainHeight;
	private Vector3 m_cameraOriginPosition;
	/// <summary>
	/// Offset from the target for the current angle and zoom, before the terrain lift.
	/// </summary>
	private Vector3 m_cameraPosition = new Vector3();
	/// <summary>
	/// World position the camera eases towards this frame.
	/// </summary>
	private Vector3 m_nextPosition = new Vector3();
	
	//카메라 줌.
	private float m_fZoom;
	/// <summary>
	/// Zoom 0 is the farthest view. Pinching keeps zoom within 0–0.65, while focus sequences raise
	/// it to 0.7 or 0.8.
	/// </summary>
	public float Zoom
	{
		get
		{
			return m_fZoom;
		}
		set
		{
			m_fZoom = value;
			m_bChanged = true;
		}
	}

	//카메라 회전.
	private const float CancelFollowBackInterval = 0.01f;
	
	private float m_fNextAngle = 180;
	private float m_fCurrentAngle = 180;
	/// <summary>
	/// The getter returns the applied angle and the setter stores the requested one, wrapped by at
	/// most one turn: 370 becomes 10 and −30 becomes 330.
	/// </summary>
	public float Angle
	{
		get
		{
			return m_fCurrentAngle;
		}
		set
		{
			m_fNextAngle = value;

			if( m_fNextAngle > 360 ) m_fNextAngle -= 360;
			if( m_fNextAngle < 0 ) m_fNextAngle += 360;
			
			m_bChanged = true;
		}
	}
	
	//조정.
	private bool m_bChanged = true;
	private const float LerpSpeed = 7f;
	public Vector3 PositionOffset { get; set; }
	public Vector3 Rotation { get; set; }
	public Vector3 RotationOffset { get; set; }

	/// <summary>
	/// While set, LateUpdate retargets the angle to the target's yaw + 180 every frame, and
	/// CalculatePosition eases towards it instead of snapping.
	/// </summary>
	private bool m_bFollowBack = false;
	public bool FollowingBack
	{
		get { return m_bFollowBack; }
		set { m_bFollowBack = value; }
	}
	
	private bool m_bLookAt = true;
	
	//카메라 가림 효과.
	private bool m_bIsCheckObstruct = true;
	public bool IsCheckObstruction
	{
		get { return m_bIsCheckObstruct; }
		set
		{
			m_bIsCheckObstruct = value;
			if( !value ) ClearObstructions();
		}
	}
	
	private static LayerMask WhatIsObstructions;
	
	/// <summary>
	/// Props currently faded by CheckObstruction, kept so each can be made opaque again once it
	/// stops blocking.
	/// </summary>
	private readonly System.Collections.Generic.List<SemiTransparentProp> m_obstructions = new System.Collections.Generic.List<SemiTransparentProp>();
	
	public const float StartAngle = 180f;
	public const float AdditionalHeight = 1.05f;
	public const float ZoomOrigin = 0f;

	/// <summary>
	/// Needs a Camera, a GameUI, a PanelTouch and InGameController.Inst when it runs; the panel's
	/// touch events feed m_fTouchedTime.
	/// </summary>
	private void Start()
	{
		// Only colliders on these four layers count as obstructions.
		WhatIsObstructions = (1 << LayerMask.NameToLayer("Cull Far"))
							 | (1 << LayerMask.NameToLayer("Cull Middle"))
							 | (1 << LayerMask.NameToLayer("Cull Near"))
							 | (1 << LayerMask.NameToLayer("Npc"));
		
		m_mainCamera = GetComponent<Camera>();
		m_gameUI = FindObjectOfType<GameUI>();
		Rotation = RotationOrigin;
		RotationOffset = RotationOffsetOrigin;
		PositionOffset = PositionOffsetOrigin;
		
		m_panelTouch = FindObjectOfType<PanelTouch>();
		m_panelTouch.OnPanelTouchDown += OnPanelTouchDown;
		m_panelTouch.OnPanelTouchUp += OnPanelTouchUp;

		//비밀의방일 경우에는 좀더 가깝게 보이는 의도가있다.
		if(InGameController.Inst.Location == PlayerLocation.SecretChamber)
			GetComponent<Camera>().fieldOfView = 45;
		else
			GetComponent<Camera>().fieldOfView = 35;
	}
	
	private void Update()
	{
		// One finger rotates and two fingers zoom, both only in the Idle state and only after the
		// hold delay.
		if( m_panelTouch.TouchCount == 1 && m_actionState == ActionType.Idle )
		{
			if( m_fTouchedTime > 0 && m_fTouchedTime + CancelFollowBackInterval < Time.time )
			{
				FollowingBack = false;
				
				Touch touch = m_panelTouch.GetFingerTouch(0);
				// A horizontal drag of 4 px turns the view 6°, and anything beyond 10 px is capped
				// at 15° per frame. The angle is not wrapped here, which Quaternion.Euler accepts.
				m_fNextAngle += Mathf.Clamp(touch.deltaPosition.x * 1.5f, -15f, 15f);
				m_bChanged = true;
			}
		}
		else if( m_panelTouch.TouchCount == 2 && m_actionState == ActionType.Idle )
		{
			if( m_fTouchedTime > 0 && m_fTouchedTime + CancelFollowBackInterval < Time.time )
			{
				FollowingBack = false;
				Touch touch0 = m_panelTouch.GetFingerTouch(0);
				Touch touch1 = m_panelTouch.GetFingerTouch(1);
				
				// Spreading the fingers from 200 to 250 px apart gives a difference of −50,
				// raising zoom by 1.0 before the clamp to 0.65; pinching in lowers zoom.
				Vector2 touch0PrevPos = touch0.position - touch0.deltaPosition;
				Vector2 touch1PrevPos = touch1.position - touch1.deltaPosition;
				
				float prevTouchDeltaMag = (touch0PrevPos - touch1PrevPos).magnitude;
				float touchDeltaMag = (touch0.position - touch1.position).magnitude;
				float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
				
				Zoom = Mathf.Clamp(Zoom - deltaMagnitudeDiff * 0.02f, ZoomOrigin, 0.65f);
			}
		}
	}

	/// <summary>
	/// Each frame it finds a target if none is set, applies follow-back, and recomputes the offset
	/// only when something changed. It then refreshes height, moves and aims the camera, and
	/// finally updates obstructions.
	/// </summary>
	private void LateUpdate()
	{
		if( m_trnfTarget == null )
		{
			// The player is searched for every frame until a PlayerControl exists; until then the
			// camera does not move.
			PlayerControl playerControl = FindObjectOfType<PlayerControl>();
			if( playerControl == null )
				return;
			
			m_trnfTarget = playerControl.transform;
		}

		if( m_bFollowBack )
		{
			m_fNextAngle = m_trnfTarget.localEulerAngles.y + StartAngle;
			m_bChanged = true;
		}
		
		if( m_bChanged )
		{
			CalculatePosition();
		}

		CalculateHeight();

		UpdatePosition();

		if( m_bIsCheckObstruct ) CheckObstruction();
	}
	
	private void CalculatePosition()
	{
		if( m_bFollowBack )
		{
			// LerpAngle takes the short way across 360, closing about deltaTime × 2 of the gap
			// each frame.
			m_fCurrentAngle = Mathf.LerpAngle(m_fCurrentAngle, m_fNextAngle, Time.deltaTime * 2f);
		}
		else
		{
			m_fCurrentAngle = m_fNextAngle;
		}
		
		Vector2 directionMinMax = Vector2.Lerp(ZoomDirectionMax, ZoomDirectionMin, m_fZoom);
		// Rotates (distance, height, 0) about Y by angle + 90; angle 180 at zoom 0 puts the camera
		// at (0, 12, −14.17) from the target.
		m_cameraPosition = Quaternion.Euler(0, m_fCurrentAngle + 90, 0) * directionMinMax;
		
		// During actions the flag stays set, so the offset follows the animated angle and zoom
		// every frame.
		if( m_actionState == ActionType.Idle )
			m_bChanged = false;
	}
	
	private void CalculateHeight()
	{
		if( InGameController.Inst != null )
		{
			// Terrain height is sampled under the camera's planned spot, not under the target.
			m_fTerrainHeight = InGameController.Inst.GetMapHeight(m_trnfTarget.position + m_cameraPosition);
		}
		
		// Height is the larger of terrain × 1.05 and target height plus offset. With the target at
		// y 0 and an offset of 12, terrain 10 gives 12 but terrain 20 gives 21.
		m_nextPosition = new Vector3(
			m_trnfTarget.position.x + m_cameraPosition.x,
			Mathf.Clamp(m_fTerrainHeight * AdditionalHeight, m_trnfTarget.position.y + m_cameraPosition.y, float.MaxValue),
			m_trnfTarget.position.z + m_cameraPosition.z);
	}

	private void UpdatePosition()
	{
		if( m_actionState == ActionType.Idle )
		{
			// Slerp by deltaTime × 7 moves the camera about 12% of the way per frame at 60 fps.
			transform.position = Vector3.Slerp(transform.position, m_nextPosition + PositionOffset, Time.deltaTime * LerpSpeed);
		}
		else
		{
			transform.position = m_nextPosition + PositionOffset;
		}

		if( m_bLookAt )
		{
			transform.LookAt(m_trnfTarget);
			// After LookAt, the offset tilts the camera by −6.08° about X.
			transform.eulerAngles += RotationOffset;
		}
		else
		{
			transform.localEulerAngles = Rotation;
		}
	}

	private void OnPanelTouchDown(PointerEventData eventData)
	{
		// Records the time only when PanelTouch reports no active touches at the event, which
		// marks the first finger; the up handler clears the time under the same condition.
		if( m_panelTouch.TouchCount <= 0 ) m_fTouchedTime = Time.time;
	}
	
	private void OnPanelTouchUp(PointerEventData eventData)
	{
		if( m_panelTouch.TouchCount <= 0 ) m_fTouchedTime = 0;
	}

	private void CheckObstruction()
	{
		Vector3 target = m_trnfTarget.position;
		// The ray starts on the camera–target line, three times as far from the target as the
		// camera, and ends at the target. A camera 10 units away casts 30 units, so props just
		// behind the camera count too.
		Ray ray = new Ray( (transform.position - target) * 3f + target, (target - transform.position) * 3f);
		RaycastHit[] hits = Physics.RaycastAll(ray, Vector3.Distance(ray.origin, target), WhatIsObstructions);
		
		// Props no longer hit are made opaque and dropped; i-- keeps the index on the element that
		// shifted into the freed slot.
		for (int i = 0; i < m_obstructions.Count; i++)
		{
			bool flag = false;
			for (int j = 0; j < hits.Length; j++)
			{
				if (m_obstructions[i].Collider == hits[j].collider)
				{
					flag = true;
				}
			}
			if (!flag)
			{
				m_obstructions[i].SemiTransparent = false;
				m_obstructions.RemoveAt(i);
				i--;
			}
		}
		
		for (int i = 0; i < hits.Length; i++)
		{
			// Hits without a SemiTransparentProp are skipped, and Contains stops the same prop
			// from being listed twice.
			SemiTransparentProp item = hits[i].collider.GetComponent<SemiTransparentProp>();
			
			if (item != null)
			{
				item.SemiTransparent = true;
				if (!m_obstructions.Contains(item))
				{
					m_obstructions.Add(item);
				}
			}
		}
	}
	
	private void ClearObstructions()
	{
		for (int i = 0; i < m_obstructions.Count; i++)
		{
			m_obstructions[i].SemiTransparent = false;
		}
		m_obstructions.Clear();
	}
	
	/// <summary>
	/// Ignored while any action, including a focus, is running.
	/// </summary>
	public void DamageAction(float duration)
	{
		if( m_actionState != ActionType.Idle ) return;
		
		m_bChanged = true;
		StartCoroutine(DamageSequence(duration));
	}

	private IEnumerator DamageSequence(float duration)
	{
		m_actionState = ActionType.Damage;
		
		// Zoom jumps 0.1 closer, then eases back over the duration in fixed steps; a duration of
		// 0.5 with a 0.02 s fixed step takes 25 steps.
		float start = m_fZoom + 0.1f;
		float originZoom = m_fZoom;
		
		for (float t = 0f; t < 1f; t += Time.fixedDeltaTime / duration)
		{
			m_fZoom = Mathf.Lerp(start, originZoom, t);
			yield return new WaitForFixedUpdate();
		}

		m_fZoom = originZoom;
		m_actionState = ActionType.Idle;
	}
	
	public void FocusAction(Transform trnfFocus, float fFocusTime)
	{
		m_bChanged = true;

		// Stops any running sequence so a new focus replaces it; a stopped focus hands back its
		// original target.
		if( m_actionState == ActionType.Focus ) m_trnfTarget = m_trnfFocusOrigin;
		else m_trnfFocusOrigin = m_trnfTarget;
		StopAllCoroutines();
		StartCoroutine(FocusSequence(trnfFocus, fFocusTime));
	}
	
	/// <summary>
	/// Zoom is forced to 0 first, so the camera comes back at zoom 0 rather than at its earlier
	/// zoom. The angle turns to the focus transform's yaw, the side opposite follow-back's yaw +
	/// 180, over about one second, holds for fFocusTime seconds and then swings back.
	/// </summary>
	private IEnumerator FocusSequence(Transform trnfFocus, float fFocusTime)
	{
		m_actionState = ActionType.Focus;
		
		//캐릭터 조작을 불가능하게..
		m_gameUI.IsMovable = false;
		
		Transform targetOrigin = m_trnfTarget;
		
		m_trnfTarget = trnfFocus;
		
		m_fZoom = 0;
		
		float startAngle = m_fCurrentAngle;
		float targetAngle = m_trnfTarget.eulerAngles.y;
		
		float startZoom = m_fZoom;
		float tween = 0;
		for (float t = 0f; t <= 1f; t += Time.fixedDeltaTime)
		{
			tween = TweenFunctions.EaseQuadInOut(0, 1, t, 1f);
			// Adding 360 leaves the path unchanged, because LerpAngle takes the shortest way.
			Angle = Mathf.LerpAngle(startAngle, targetAngle + 360f, tween);
			m_fZoom = Mathf.Lerp(startZoom, 0.7f, tween);
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForSeconds(fFocusTime);
		for (float t = 0f; t <= 1f; t += Time.fixedDeltaTime)
		{
			tween = TweenFunctions.EaseQuadInOut(0, 1, t, 1f);
			Angle = Mathf.LerpAngle(targetAngle + 360f, startAngle, tween);
			m_fZoom = Mathf.Lerp(0.7f, startZoom, tween);
			yield return new WaitForFixedUpdate();
		}
		Angle = startAngle;
		
		// Target and movement are restored only when the sequence finishes; a sequence stopped by
		// another FocusAction never reaches these lines.
		m_trnfTarget = targetOrigin;
		
		//캐릭터 조작을 다시 가능하게..
		m_gameUI.IsMovable = true;
		
		m_actionState = ActionType.Idle;
	}
	
	/// <summary>
	/// Swings in like the timed focus, but holds until the player runs or attacks and then takes
	/// about two seconds to swing back.
	/// </summary>
	public void FocusAction(Transform trnfFocus)
	{
		m_bChanged = true;

		if( m_actionState == ActionType.Focus ) m_trnfTarget = m_trnfFocusOrigin;
		else m_trnfFocusOrigin = m_trnfTarget;
		StopAllCoroutines();
		StartCoroutine(FocusSequence(trnfFocus));
	}
	
	private IEnumerator FocusSequence(Transform trnfFocus)
	{
		m_actionState = ActionType.Focus;
		
		//캐릭터 조작을 불가능하게..
		m_gameUI.IsMovable = false;
		
		Transform targetOrigin = m_trnfTarget;
		
		m_trnfTarget = trnfFocus;
		
		m_fZoom = 0;
		
		float startAngle = m_fCurrentAngle;
		float targetAngle = m_trnfTarget.eulerAngles.y;
		
		float startZoom = m_fZoom;
		float tween = 0;
		float focus = 0.7f;
		for (float t = 0f; t <= 1f; t += Time.fixedDeltaTime)
		{
			tween = TweenFunctions.EaseQuadInOut(0, 1, t, 1f);
			Angle = Mathf.LerpAngle(startAngle, targetAngle + 360f, tween);
			m_fZoom = Mathf.Lerp(startZoom, focus, tween);
			yield return new WaitForFixedUpdate();
		}
		
		//카메라 원위치.
		m_cameraOriginPosition = transform.position;
		
		// Polled every frame, so FindPlayer must return a player for as long as the wait lasts.
		yield return new WaitUntil(() => InGameController.Inst.FindPlayer().Running || InGameController.Inst.FindPlayer().playerControl.Attack);
		for (float t = 0f; t <= 2f; t += Time.fixedDeltaTime)
		{
			tween = TweenFunctions.EaseQuadInOut(0, 1, t, 2f);
			Angle = Mathf.LerpAngle(targetAngle + 360f, startAngle, tween);
			m_fZoom = Mathf.Lerp(focus, startZoom, tween);
			yield return new WaitForFixedUpdate();
		}
		Angle = startAngle;
		
		m_trnfTarget = targetOrigin;
		
		//캐릭터 조작을 다시 가능하게..
		m_gameUI.IsMovable = true;
		
		m_actionState = ActionType.Idle;
	}
	
	/// <summary>
	/// Starts even while another action runs; the stopped sequence leaves IsMovable as it was, and a
	/// stopped focus hands back its original target.
	/// </summary>
	public void FocusAction(Transform trnfFocus, float fFocusTime, float fZoom, Vector3 offset)
	{
		if( m_actionState == ActionType.Focus ) m_trnfTarget = m_trnfFocusOrigin;
		else m_trnfFocusOrigin = m_trnfTarget;
		StopAllCoroutines();
		StartCoroutine(FocusSequence(trnfFocus, fFocusTime, fZoom, offset));
	}
	
	/// <summary>
	/// Starts at the given zoom and eases to 0.8 with the extra offset. After the hold, the
	/// original target and default offset return at once, and zoom eases from 0.8 back to the given
	/// zoom during the swing back.
	/// </summary>
	private IEnumerator FocusSequence(Transform trnfFocus, float fFocusTime, float fZoom, Vector3 offset)
	{
		m_actionState = ActionType.Focus;
		
		//캐릭터 조작을 불가능하게..
		m_gameUI.IsMovable = false;
		
		Transform targetOrigin = m_trnfTarget;
		
		m_trnfTarget = trnfFocus;
		
		m_fZoom = fZoom;
		
		float startAngle = m_fCurrentAngle;
		float targetAngle = m_trnfTarget.eulerAngles.y;
		
		float startZoom = m_fZoom;
		float tween = 0;
		PositionOffset = offset;

		for (float t = 0f; t <= 1f; t += Time.fixedDeltaTime)
		{
			tween = TweenFunctions.EaseQuadInOut(0, 1, t, 1f);
			Angle = Mathf.LerpAngle(startAngle, targetAngle + 360f, tween);
			m_fZoom = Mathf.Lerp(startZoom, 0.8f, tween);
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForSeconds(fFocusTime);
		m_trnfTarget = targetOrigin;
		PositionOffset = PositionOffsetOrigin;
		m_fZoom = 0;
		
		for (float t = 0f; t <= 1f; t += Time.fixedDeltaTime)
		{
			tween = TweenFunctions.EaseQuadInOut(0, 1, t, 1f);
			Angle = Mathf.LerpAngle(targetAngle + 360f, startAngle, tween);
			m_fZoom = Mathf.Lerp(0.8f, startZoom, tween);
			yield return new WaitForFixedUpdate();
		}
		Angle = startAngle;
		
		//캐릭터 조작을 다시 가능하게..
		m_gameUI.IsMovable = true;
		
		m_actionState = ActionType.Idle;
	}
}
