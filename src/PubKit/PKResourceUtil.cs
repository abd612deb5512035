/*
 * Loads XML configuration from Unity Resources by prefixing the name with the PubKit folder,
 * loading the text asset and parsing its text through PKUtil.LoadXml.
 */
using UnityEngine;
using System.Xml.Linq;

namespace PubKit
{
    public static class PKResourceUtil
    {
        public const string kFolder_Root            = "PubKit";
        

        public static XElement LoadConfig(string sName)
        {
            return LoadXml(string.Format("{0}/{1}", kFolder_Root, sName));
        }

        public static XElement LoadXml(string sName)
        {
            TextAsset txtAsset = Resources.Load<TextAsset>(sName);
            if (txtAsset == null)
            {
                // A missing asset gives null, so callers must check the result.
                return null;
            }

            return PKUtil.LoadXml(txtAsset.text);
        }
    }
}
