/*
 * Loads XML text assets and prefabs from Resources paths under the GalmerelExample root, passing
 * XML text to Util.LoadXml for parsing.
 */
using System.Xml.Linq;
using UnityEngine;

public static class ResourceUtil
{
    public const string kFolder_Root = "GalmerelExample";

    public static XElement LoadConfig(string sName)
    {
        // For example, LoadConfig("Item") loads GalmerelExample/Config/Item.
        return LoadXml(string.Format("{0}/Config/{1}", kFolder_Root, sName));
    }

    public static GameObject LoadPrefab(string sName)
    {
        return Resources.Load<GameObject>(string.Format("{0}/Prefabs/{1}", kFolder_Root, sName));
    }
    public static XElement LoadXml(string sName)
    {
        TextAsset asset = Resources.Load<TextAsset>(sName);
        // A missing resource returns null before the parse step, so callers of LoadXml and
        // LoadConfig must check for null.
        if (asset == null)
        {
            return null;
        }
        return Util.LoadXml(asset.text);
    }
}
