// Stands in for the Photon client library (ExitGames.Client.Photon): an event pushed by the game server.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters;

		public object this[byte key]
		{
			get { object value; return Parameters != null && Parameters.TryGetValue(key, out value) ? value : null; }
			set { if (Parameters == null) Parameters = new Dictionary<byte, object>(); Parameters[key] = value; }
		}
	}
}
