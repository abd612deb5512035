// Stand-in servers: loads a data file (JSON) of stubs/Servers/data/, with the addresses of this run put in
// place of the markers {{webUrl}}, {{gameHost}} and {{gamePort}}.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;

namespace StandIn.Servers
{
	public static class ServerData
	{
		public static Dictionary<string, string> Markers = new Dictionary<string, string>();

		public static JsonData Load(string sPath)
		{
			if (!File.Exists(sPath))
				return new JsonData();
			string sText = File.ReadAllText(sPath);
			foreach (KeyValuePair<string, string> marker in Markers)
				sText = sText.Replace("{{" + marker.Key + "}}", marker.Value);
			return JsonMapper.ToObject(sText);
		}

		public static JsonData Get(JsonData joData, string sKey)
		{
			return joData.IsObject && joData.ContainsKey(sKey) ? joData[sKey] : null;
		}

		// An object read from joData whose JSON names a class ("$type": a class of the declared class's namespace, in
		// its fields or list items too) is read again as that class.
		public static object Derived(JsonData joData, object o)
		{
			if (o == null || joData == null)
				return o;
			if (joData.IsArray && o is IList)
			{
				IList list = (IList)o;
				for (int i = 0; i < list.Count && i < joData.Count; i++)
					list[i] = Derived(joData[i], list[i]);
				return o;
			}
			if (!joData.IsObject)
				return o;
			JsonData joType = Get(joData, "$type");
			if (joType != null)
				o = JsonMapper.ToObject(joData.ToJson(), o.GetType().Assembly.GetType(o.GetType().Namespace + "." + (string)joType, true));
			foreach (FieldInfo field in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (!field.FieldType.IsValueType && field.FieldType != typeof(string) && joData.ContainsKey(field.Name))
					field.SetValue(o, Derived(joData[field.Name], field.GetValue(o)));
			return o;
		}
	}
}
