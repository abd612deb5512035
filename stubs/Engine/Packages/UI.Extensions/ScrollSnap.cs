// Stands in for the Unity UI Extensions package (UnityEngine.UI.Extensions.ScrollSnap): a paged scroll view.
// ChangePage moves to a page and raises onPageChange.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
	public class ScrollSnap : UIBehaviour
	{
		public delegate void PageSnapChange(int page);

		public event PageSnapChange onPageChange;

		int m_page;
		float m_containerSize;

		// The width of the list's container, from which the page width is taken.
		public void SetListContainerSize(float size) { m_containerSize = size; }

		public void ChangePage(int page)
		{
			m_page = Mathf.Max(0, page);
			if (onPageChange != null) onPageChange(m_page);
		}
	}
}
