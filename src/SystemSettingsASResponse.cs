/*
 * Copies setting names and string values from a successful auth server reply into the shared
 * settings list.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 시스템 설정 응답: "systemSettings" 객체의 이름/값을 Config.instance.SystemSettingList로 옮긴다.
/// </summary>
public class SystemSettingsASResponse : AuthServerResponse
{
    protected override void HandleBody()
    {
        base.HandleBody();

        if (m_nResult != 0)
            return;

        JsonData joSettings = LitJsonUtil.GetObjectProperty(m_joContent, "systemSettings");
        if (joSettings == null)
            return;

        // The list is not cleared, so names absent from the reply keep earlier values, and names
        // in the reply overwrite them.
        foreach (string sKey in joSettings.Keys)
        {
            Config.instance.SystemSettingList[sKey] = LitJsonUtil.GetStringProperty(joSettings, sKey);
        }
    }
}
