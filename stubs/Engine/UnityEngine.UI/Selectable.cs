// Stands in for the Unity engine: UnityEngine.UI.Selectable (interactable state, selection in the EventSystem).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		bool m_Interactable = true;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		Image m_Image;

		// The Image drawing this control: the one set, else the Image on its object.
		public Image image { get { return m_Image ? m_Image : (m_Image = GetComponent<Image>()); } set { m_Image = value; } }

		// Interactable unless switched off here or by a CanvasGroup above it.
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
				foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>())
					if (g.enabled && !g.interactable) return false;
			return true;
		}

		public virtual void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }
	}
}
