// Stands in for the Raygun4Unity crash-reporting package's start-up component. It keeps the settings the game
// gives it; crash reports are not sent anywhere.
using UnityEngine;

public class UnityRayGunInit : MonoBehaviour
{
	bool m_bUse;
	bool m_bLogCallBack;
	int m_nServerNo;
	int m_nAccountId;

	public void UseRaygun(bool bUse) { m_bUse = bUse; }
	public void SetRaygunClientUser(int nServerNo, int nAccountId) { m_nServerNo = nServerNo; m_nAccountId = nAccountId; }
	public void RegisterLogCallBack() { m_bLogCallBack = m_bUse; }
}
