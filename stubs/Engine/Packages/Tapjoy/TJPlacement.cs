// Stands in for the Tapjoy SDK (TapjoyUnity.TJPlacement): a named placement whose content never becomes ready
// (no offer wall or ad here), so ShowContent shows nothing and OnContentDismiss is never raised.
using System;

namespace TapjoyUnity
{
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnContentDismiss;

		readonly string m_name;

		TJPlacement(string name) { m_name = name; }

		public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement(placementName); }

		public void RequestContent() { }
		public bool IsContentReady() { return false; }
		public void ShowContent() { }
	}
}
