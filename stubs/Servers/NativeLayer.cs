// Stands in for the phone's native layer (platform login, device info, store, push): answers each native API
// with that name's JSON in its data (native.json). The store answers unpaid: a purchase is paid only for a
// product key that a test's own call put in PaidProductKeys.
using System.Collections.Generic;
using LitJson;

namespace StandIn.Servers
{
	public class NativeLayer
	{
		private readonly JsonData m_joData;

		public readonly HashSet<string> PaidProductKeys = new HashSet<string>();

		// API names called, in order.
		public readonly List<string> Received = new List<string>();

		public NativeLayer(JsonData joData)
		{
			m_joData = joData;
		}

		public string Call(string sApiName, string sRequest)
		{
			lock (Received) Received.Add(sApiName);
			if (sApiName == "StoreKitPurchase")
			{
				JsonData joRequest = JsonMapper.ToObject(sRequest);
				bool bPaid = joRequest.ContainsKey("productKey") && PaidProductKeys.Contains((string)joRequest["productKey"]);
				return bPaid ? "{\"result\":0}" : "{\"result\":1}";
			}
			JsonData joReply = ServerData.Get(m_joData, sApiName);
			return joReply == null ? "{\"result\":0}" : joReply.ToJson();
		}
	}
}
