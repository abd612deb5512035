// Stands in for the Unity engine: UnityEngine.UI.Image (a sprite drawn in the UI; fill for bars and cooldowns).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		float m_FillAmount = 1f;

		// Scenes are not written: an image carries a blank sprite, as the prefab's art would.
		public Sprite sprite { get; set; } = new Sprite();
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		// Sizes the rect to the sprite's pixel size.
		public void SetNativeSize()
		{
			Sprite s = sprite;
			RectTransform rt = GetComponent<RectTransform>();
			if (s != null && rt != null) rt.sizeDelta = new Vector2(s.rect.width, s.rect.height);
		}
	}
}
