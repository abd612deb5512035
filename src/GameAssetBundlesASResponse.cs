/*
 * Selects asset bundles from a GameAssetBundles reply. On a zero result, each bundle marked
 * common, plus any whose file name equals the current language's bundle name, is added to
 * AssetBundleList as a path string.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using System.Runtime.Serialization.Formatters.Binary;
using RTLService;

public class GameAssetBundlesASResponse : AuthServerResponse
{
    /// <summary>
    /// Created empty in the constructor, so it is empty rather than null when the result is
    /// nonzero.
    /// </summary>
    public List<string> AssetBundleList;

    public GameAssetBundlesASResponse()
    {
        AssetBundleList = new List<string>();
    }

    protected override void HandleBody()
    {

        base.HandleBody();

        int nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");  // 결과값

        if (nResult == 0)
        {
            JsonData assetbundleinfo = LitJsonUtil.GetArrayProperty(m_joContent, "gameAssetBundles");
            foreach (JsonData assetbundleData in assetbundleinfo.Cast<JsonData>())
            {
                bool isCmmon  = LitJsonUtil.GetBooleanProperty(assetbundleData, "isCommon");
                string filename = LitJsonUtil.GetStringProperty(assetbundleData, "fileName");

                if (isCmmon || filename.CompareTo(Config.instance.GetLanguageAssetBundleName()) == 0)
                {
                    // Each entry has the form "Android/`" + file name + "`" + android version. For
                    // example, file "fonts" with android_ver 7 gives "Android/`fonts`7".
                    AssetBundleList.Add("Android/`" + filename + "`" + LitJsonUtil.GetIntProperty(assetbundleData, "android_ver"));
                }
                
            }
        }
    }
}
