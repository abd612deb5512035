/*
 * Static helpers for two jobs. One pair creates a new GameObject with one added component, named
 * after the component type unless a name is given. The other turns an exception and its inner
 * exceptions into readable text.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace NativeService
{
	public static class NSUtil
	{
		public static T CreateComponent<T>() where T : Component
		{
			return (CreateComponent<T>(typeof(T).Name));
		}
		
		public static T CreateComponent<T> (string sName) where T : Component
		{
			GameObject go = new GameObject();
			go.name = sName;
			return go.AddComponent<T>();
		}
		
		public static string ToString(Exception ex)
		{
			if(ex == null)
				return null;
			
			StringBuilder text = new StringBuilder();
			text.AppendFormat ("[{0}: {1}]", ex.GetType().ToString(), ex.Message);
			text.Append(Environment.NewLine);
            text.AppendFormat("# StackTrace");
			text.Append(Environment.NewLine);
			text.Append(ex.StackTrace);
			
			if(ex.InnerException != null)
			{
				text.Append(Environment.NewLine);
				// Recurses down the inner-exception chain, so each nested exception adds its own
				// header and stack trace below the outer one.
				text.Append(ToString(ex.InnerException));
			}
				
			
			return text.ToString();
		}
		
	}
}
