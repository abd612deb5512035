/*
 * Keeps downloaded asset bundles and prefetched GUI prefabs in dictionaries, and resolves a bundle
 * either by its exact URL-plus-version key or by scanning the stored URLs for a bundle name. Asset
 * loads use a found bundle first and otherwise fall back to Resources under "bundle/asset". A
 * single font, loaded for the current Language by InitializeFont, is applied to prefab trees,
 * pooled GUI prefabs or the scene's Text components; until InitializeFont has loaded a font, every
 * font setter does nothing. The language helpers map server language values to device codes and
 * back, with English as the fallback.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Config piece: downloaded asset bundles, downloaded images, fonts and the language helpers.
/// </summary>
public partial class Config
{
    /// <summary>
    /// 받은 에셋번들 (URL + 버전 -> 번들)
    /// </summary>
    public Dictionary<string, AssetBundleRef> AssetBundleRefList = new Dictionary<string, AssetBundleRef>();

    /// <summary>
    /// 미리 읽어 둔 GUI 프리팹
    /// </summary>
    public Dictionary<string, GameObject> GuiPoolList = new Dictionary<string, GameObject>();

    public Dictionary<string, Sprite> PurchaseEventBannerImageList = new Dictionary<string, Sprite>();
    public Dictionary<int, Sprite> FreeChargeBackgroundList = new Dictionary<int, Sprite>();

    /// <summary>
    /// Null until InitializeFont finds "Fonts/&lt;Language&gt;" in Resources, and the setters below
    /// check it before touching any Text.
    /// </summary>
    private Font m_font;

    /// <summary>
    /// URL과 버전으로 받은 번들
    /// </summary>
    public AssetBundle GetAssetBundle(string sUrl, int nVersion)
    {
        // The key is the URL with the version number appended as text, so "bundles/ui" with
        // version 3 looks up "bundles/ui3"; a missing key gives null.
        AssetBundleRef abRef;
        return AssetBundleRefList.TryGetValue(sUrl + nVersion, out abRef) ? abRef.assetBundle : null;
    }

    /// <summary>
    /// 번들 이름으로 받은 번들. URL은 ... + AssetBundleVersion + 번들 이름이다.
    /// </summary>
    public AssetBundle GetAssetBundle(string sBundleName)
    {
        // This is a linear scan that returns the first match in the dictionary's enumeration
        // order, or null if no stored URL ends in the bundle name.
        foreach (AssetBundleRef abRef in AssetBundleRefList.Values)
        {
            if (abRef.url.EndsWith("/" + sBundleName) || abRef.url.EndsWith(AssetBundleVersion + sBundleName))
                return abRef.assetBundle;
        }
        return null;
    }

    public AssetBundle GetAssetBundleFromDic(string sBundleName)
    {
        return GetAssetBundle(sBundleName);
    }

    public bool ContainsBundleAsset(string sBundleName, string sAssetName)
    {
        AssetBundle bundle = GetAssetBundle(sBundleName);
        return bundle != null && bundle.Contains(sAssetName);
    }

    /// <summary>
    /// 번들의 에셋. 번들을 받지 않았으면 Resources의 같은 경로에서 읽는다.
    /// </summary>
    public T LoadBundleAsset<T>(string sBundleName, string sAssetName) where T : Object
    {
        // Only bundles already stored in AssetBundleRefList are used here; nothing is downloaded.
        AssetBundle bundle = GetAssetBundle(sBundleName);
        if (bundle != null)
            return bundle.LoadAsset<T>(sAssetName);
        // The fallback path joins both names, so bundle "ui" and asset "icon" load Resources
        // "ui/icon"; Resources.Load gives null when nothing is there.
        return Resources.Load<T>(sBundleName + "/" + sAssetName);
    }

    /// <summary>
    /// 받아 둔 이미지 파일(images/언어/이름.png)을 Image에 넣는다. 파일이 없으면 그대로 둔다.
    /// </summary>
    public void SetImage(Image image, string sImageName)
    {
        string sPath = Application.persistentDataPath + "/images/" + Language + "/" + sImageName + ".png";
        if (!File.Exists(sPath))
            return;
        // The 0x0 size is a placeholder, because LoadImage resizes the texture to the decoded PNG.
        Texture2D tex = new Texture2D(0, 0, TextureFormat.ARGB32, false);
        tex.LoadImage(File.ReadAllBytes(sPath));
        // The sprite covers the whole texture with a centred pivot.
        image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }

    #region Font
    /// <summary>
    /// 현재 언어의 글꼴을 읽는다.
    /// </summary>
    public void InitializeFont()
    {
        m_font = Resources.Load<Font>("Fonts/" + Language);
    }

    public void SetObjectFont(GameObject obj)
    {
        if (m_font == null || obj == null)
            return;
        // Passing true includes Text components on inactive children, so hidden parts of a prefab
        // get the font as well.
        foreach (Text text in obj.GetComponentsInChildren<Text>(true))
            text.font = m_font;
    }

    public void SetGameUIFont()
    {
        SetSceneFont();
    }

    public void SetGUIPoolFont()
    {
        foreach (GameObject obj in GuiPoolList.Values)
            SetObjectFont(obj);
    }

    public void SetCharacterMonitorFont()
    {
        SetSceneFont();
    }

    private void SetSceneFont()
    {
        if (m_font == null)
            return;
        // FindObjectsOfType only returns active objects, so Text on inactive objects keeps its old
        // font.
        foreach (Text text in Object.FindObjectsOfType<Text>())
            text.font = m_font;
    }
    #endregion

    #region Language
    public string GetLanguageAssetBundleName()
    {
        return "language_" + Language;
    }

    /// <summary>
    /// 언어 선택 화면의 내장 문구: 1 언어 이름, 2 확인 문구, 3 확인 버튼, 4 취소 버튼
    /// </summary>
    public string GetSelectLanguageEmbeddedText(EnServerLanguage language, int nIndex)
    {
        string[] texts;
        switch (language)
        {
            case EnServerLanguage.Korean: texts = new[] { "한국어", "한국어로 진행하시겠습니까?", "확인", "취소" }; break;
            case EnServerLanguage.Japanese: texts = new[] { "日本語", "日本語でよろしいですか？", "確認", "キャンセル" }; break;
            case EnServerLanguage.ChineseTraditional: texts = new[] { "繁體中文", "確定使用繁體中文嗎？", "確認", "取消" }; break;
            case EnServerLanguage.ChineseSimplified: texts = new[] { "简体中文", "确定使用简体中文吗？", "确认", "取消" }; break;
            case EnServerLanguage.German: texts = new[] { "Deutsch", "Auf Deutsch fortfahren?", "OK", "Abbrechen" }; break;
            case EnServerLanguage.French: texts = new[] { "Français", "Continuer en français ?", "OK", "Annuler" }; break;
            case EnServerLanguage.Thai: texts = new[] { "ภาษาไทย", "ใช้ภาษาไทยหรือไม่?", "ตกลง", "ยกเลิก" }; break;
            case EnServerLanguage.Arabic: texts = new[] { "العربية", "المتابعة باللغة العربية؟", "موافق", "إلغاء" }; break;
            default: texts = new[] { "English", "Continue in English?", "OK", "Cancel" }; break;
        }
        // nIndex is 1-based, so 1 gives the language name and 4 gives the cancel label; any value
        // outside 1 to 4 throws.
        return texts[nIndex - 1];
    }

    /// <summary>
    /// 언어 선택 제목. 지원 언어를 차례로 돈다.
    /// </summary>
    public string GetSelectLanguageText(int nCount)
    {
        string[] titles = { "Select Language", "언어 선택", "言語選択", "選擇語言", "Sprache wählen", "Choisir la langue" };
        // The modulo makes the title cycle, so nCount 7 gives index 1; a negative nCount gives a
        // negative index and throws.
        return titles[nCount % titles.Length];
    }

    /// <summary>
    /// 서버 언어 -> 기기 언어 코드 (PlayerPrefs "Language")
    /// </summary>
    public string ConvertToDeviceLanguage(EnServerLanguage language)
    {
        string sCode;
        // An entry in SupportedLanguageList takes priority over the built-in codes below.
        if (SupportedLanguageList.TryGetValue(language, out sCode))
            return sCode;
        switch (language)
        {
            case EnServerLanguage.Korean: return "ko";
            case EnServerLanguage.Japanese: return "ja";
            case EnServerLanguage.ChineseTraditional: return "zh-TW";
            case EnServerLanguage.ChineseSimplified: return "zh-CN";
            case EnServerLanguage.German: return "de";
            case EnServerLanguage.French: return "fr";
            case EnServerLanguage.Thai: return "th";
            case EnServerLanguage.Arabic: return "ar";
            default: return "en";
        }
    }

    /// <summary>
    /// 기기 언어 코드 -> 서버 언어. 모르는 코드는 영어.
    /// </summary>
    public EnServerLanguage ConvertToServerLanguage(string sLanguage)
    {
        // Every enum value is converted with ConvertToDeviceLanguage and compared as an exact,
        // case-sensitive string, so "KO" matches nothing and falls through to English.
        foreach (EnServerLanguage language in System.Enum.GetValues(typeof(EnServerLanguage)))
        {
            if (ConvertToDeviceLanguage(language) == sLanguage)
                return language;
        }
        return EnServerLanguage.English;
    }

    /// <summary>
    /// 중국어 세부 코드(zh-TW, zh-Hant, zh-HK는 번체) -> 서버 언어
    /// </summary>
    public EnServerLanguage ConvertToServerLanguageChiness(string sValues)
    {
        // These are substring checks, so "zh-Hant-TW" and "zh-HK" give Traditional, while "zh-CN",
        // any other code and non-Chinese codes all give Simplified.
        if (sValues.Contains("TW") || sValues.Contains("Hant") || sValues.Contains("HK"))
            return EnServerLanguage.ChineseTraditional;
        return EnServerLanguage.ChineseSimplified;
    }
    #endregion
}
