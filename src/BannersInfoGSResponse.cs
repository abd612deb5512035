/*
 * Reads the result code of a Banners reply. A zero result keeps nothing, and any other value only
 * writes "Fail" to the Unity log.
 */
using UnityEngine;
using LitJson;


public class BannersInfoGSResponse : GameServerResponse
{
    public BannersInfoGSResponse()
    {

    }

    protected override void HandleBody()
    {
        base.HandleBody();
        m_nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");
        if (m_nResult == 0)
        {
        }
        else
        {
            Debug.Log("Fail");
        }
    }
}
