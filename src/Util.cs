using System.Xml.Linq;
using PubKit;

/// <summary>
/// 공용 유틸리티: 로그 출력과 XML 문자열 파싱 (PubKit.PKUtil로 처리).
/// </summary>
public static class Util
{
    public static void Log(string sMessage)
    {
        PKUtil.Log(sMessage);
    }

    public static void LogError(string sMessage)
    {
        PKUtil.LogError(sMessage);
    }

    public static XElement LoadXml(string sText)
    {
        return PKUtil.LoadXml(sText);
    }
}
