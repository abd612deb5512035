/*
 * Parses an XML string into an XElement, and wraps Unity's Debug logging at info, error, warning
 * and exception levels.
 */
using System;
using System.Xml.Linq;
using System.IO;
using UnityEngine;

namespace PubKit
{
	public static class PKUtil
	{
		public static XElement LoadXml(string sXml)
        {
			XElement xmlRet = null;
            // The reader is disposed once parsing ends, and malformed XML throws from
            // XElement.Load out to the caller.
            using (StringReader stringReader = new StringReader(sXml))
			{
				xmlRet = XElement.Load(stringReader);
			}
			return xmlRet;
		}

		public static void Log(object message)
		{			
			Debug.Log(message);
		}

		public static void LogError(object message)
		{
			Debug.LogError(message);
		}

		public static void LogWarning(object message)
		{
			Debug.LogWarning(message);
		}

		public static void LogException(Exception exception)
		{
			Debug.LogException(exception);	
		}
	}
}
