// Stands in for the Unity engine: UnityEngine.UI.Graphic, the base of the drawn UI elements (colour, material,
// raycast target). With no material set, it gives its own blank one, as Unity gives the default UI material.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Material m_Material;

		public virtual Color color { get; set; } = Color.white;
		public virtual bool raycastTarget { get; set; } = true;
		public virtual Material material
		{
			get { return m_Material ?? (m_Material = new Material { name = "Default UI Material" }); }
			set { m_Material = value; }
		}
	}
}
