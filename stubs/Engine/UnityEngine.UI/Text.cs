// Stands in for the Unity engine: UnityEngine.UI.Text. preferredWidth/Height are measured from the text (rich-text
// tags left out) with a fixed glyph width of 0.55 em and a line height of 1.15 em, as there is no font renderer.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		string m_Text = "";

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize { get; set; } = 14;
		public TextAnchor alignment { get; set; }
		public Font font { get; set; }
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMaxSize { get; set; } = 40;

		string[] Lines() { return Regex.Replace(m_Text, "<[^>]*>", "").Split('\n'); }

		public float preferredWidth
		{
			get { int longest = 0; foreach (string line in Lines()) longest = Math.Max(longest, line.Length); return longest * fontSize * 0.55f; }
		}
		public float preferredHeight { get { return Lines().Length * fontSize * 1.15f; } }
	}
}
