// Stands in for the Tapjoy SDK (TapjoyUnity.Tapjoy): there is no offer-wall service here, so Connect reports
// failure, the peer is never connected, user settings go nowhere and nothing is ever rewarded.
using System;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;
		public static event Action OnSetUserIDSuccess;
		public static event Action<string> OnSetUserIDFailure;

		public static bool IsConnected { get; private set; }

		public static void Connect(string sdkKey)
		{
			IsConnected = false;
			if (OnConnectFailure != null) OnConnectFailure();
		}

		public static void SetUserID(string userId)
		{
			if (!IsConnected) { if (OnSetUserIDFailure != null) OnSetUserIDFailure("Tapjoy is not connected"); return; }
			if (OnSetUserIDSuccess != null) OnSetUserIDSuccess();
		}

		public static void SetUserLevel(int userLevel) { }
		public static void SetUserCohortVariable(int variableIndex, string value) { }
		public static void SetGcmSender(string senderId) { }
		public static void TrackPurchaseInGooglePlayStore(string skuDetails, string purchaseData = null, string dataSignature = null, string campaignId = null) { }
		public static void TrackPurchaseInAppleAppStore(string productId, string currencyCode, double productPrice, string transactionId, string campaignId = null) { }
	}
}
