// Stands in for the DOTween Pro package (DG.Tweening.DOTweenAnimation): a tween set up on a component (in the
// scene, here by whoever builds the object), played and rewound by the scripts. Its tween runs from the values
// the target has when first needed to the end value, and is kept (not killed) when it completes.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public enum AnimationType { None, LocalMove, LocalRotate, Scale, Fade }

		public string id = "";
		public AnimationType animationType;
		public float duration = 1f;
		public Vector3 endValueV3;
		public float endValueFloat;
		public bool autoPlay = true;

		Tweener m_tween;

		void Start()
		{
			if (autoPlay) DOPlay();
		}

		Tweener Tween()
		{
			if (m_tween != null && !m_tween.m_killed) return m_tween;
			Transform tr = transform;
			switch (animationType)
			{
				case AnimationType.LocalMove: m_tween = tr.DOLocalMove(endValueV3, duration); break;
				case AnimationType.LocalRotate: m_tween = tr.DOLocalRotate(endValueV3, duration); break;
				case AnimationType.Scale: m_tween = tr.DOScale(endValueFloat, duration); break;
				case AnimationType.Fade: m_tween = GetComponent<Image>().DOFade(endValueFloat, duration); break;
				default: m_tween = new Tweener(this, duration, t => { }); break;
			}
			m_tween.m_id = id;
			m_tween.m_autoKill = false;
			m_tween.m_playing = false;
			return m_tween;
		}

		public void DOPlay() { Tweener t = Tween(); t.m_backwards = false; t.m_playing = true; }

		public void DOPlayBackwards() { Tweener t = Tween(); t.m_backwards = true; t.m_playing = true; }

		// Back to the start and forward again; fromHere takes the present values as the new start.
		public void DORestart(bool fromHere = false)
		{
			if (fromHere && m_tween != null) { m_tween.m_killed = true; m_tween = null; }
			Tweener t = Tween();
			t.Goto(0f);
			t.m_backwards = false;
			t.m_playing = true;
		}

		// Restarts every animation's tween that has this id.
		public void DORestartAllById(string id)
		{
			foreach (DOTweenAnimation a in FindObjectsOfType<DOTweenAnimation>().Where(a => a.id == id)) a.DORestart();
		}
	}
}
