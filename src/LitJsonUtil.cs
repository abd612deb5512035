/*
 * Reads typed values from a LitJson object by key without throwing on a missing key. GetProperty
 * returns null unless the target is a non-null object that holds the key. Each typed getter maps
 * that null to its default (null, 0, false, a new empty array, or null) and otherwise converts
 * whatever JSON type it finds. GetBooleanProperty reuses GetIntProperty for numbers.
 */
using System;
using System.Globalization;
using LitJson;

/// <summary>
/// JsonData 객체의 속성값을 형식별로 읽는다. 속성이 없거나 null이면 형식의 기본값을 돌려준다.
/// </summary>
public static class LitJsonUtil
{
    private static JsonData GetProperty(JsonData joTarget, string sName)
    {
        if (joTarget == null || !joTarget.IsObject || !joTarget.ContainsKey(sName))
            return null;

        return joTarget[sName];
    }

    public static string GetStringProperty(JsonData joTarget, string sName)
    {
        JsonData jd = GetProperty(joTarget, sName);
        if (jd == null)
            return null;
        if (jd.IsString)
            return (string)jd;

        // Non-string values come back as their JSON text with quotes trimmed, so a number 12 gives
        // "12" and a boolean true gives "true".
        return jd.ToJson().Trim('"');
    }

    public static int GetIntProperty(JsonData joTarget, string sName)
    {
        JsonData jd = GetProperty(joTarget, sName);
        if (jd == null)
            return 0;
        if (jd.IsInt)
            return (int)jd;
        if (jd.IsLong)
            return (int)(long)jd;
        // Casting a double truncates toward zero, so 3.9 gives 3 and -3.9 gives -3.
        if (jd.IsDouble)
            return (int)(double)jd;
        if (jd.IsBoolean)
            return (bool)jd ? 1 : 0;

        int nValue;
        // Strings such as "42" are parsed with the invariant culture. Anything unparsable, such as
        // "abc" or an array, leaves nValue at 0 because TryParse sets 0 on failure.
        int.TryParse(jd.IsString ? (string)jd : jd.ToJson(), NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue);
        return nValue;
    }

    public static bool GetBooleanProperty(JsonData joTarget, string sName)
    {
        JsonData jd = GetProperty(joTarget, sName);
        if (jd == null)
            return false;
        if (jd.IsBoolean)
            return (bool)jd;
        if (jd.IsInt || jd.IsLong || jd.IsDouble)
            return GetIntProperty(joTarget, sName) != 0;
        if (jd.IsString)
        {
            string sValue = (string)jd;
            // Only "true" in any letter case, "1" or an uppercase "Y" count as true; "yes" and "y"
            // give false.
            return sValue.Equals("true", StringComparison.OrdinalIgnoreCase) || sValue == "1" || sValue == "Y";
        }

        return false;
    }

    /// <summary>
    /// 배열 속성. 없으면 빈 배열을 돌려준다.
    /// </summary>
    public static JsonData GetArrayProperty(JsonData joTarget, string sName)
    {
        JsonData jd = GetProperty(joTarget, sName);
        if (jd != null && jd.IsArray)
            return jd;

        // A new empty array is made on each call, so callers can iterate without a null check, and
        // adding to it does not change joTarget.
        JsonData jaEmpty = new JsonData();
        jaEmpty.SetJsonType(JsonType.Array);
        return jaEmpty;
    }

    public static JsonData GetObjectProperty(JsonData joTarget, string sName)
    {
        JsonData jd = GetProperty(joTarget, sName);
        if (jd != null && jd.IsObject)
            return jd;

        return null;
    }
}
